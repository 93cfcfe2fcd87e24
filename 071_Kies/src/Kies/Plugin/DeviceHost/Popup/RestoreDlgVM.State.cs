using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Kies.Interface.Device;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup
{
    // The restore view model's run state that its pieces share.
    public partial class RestoreDlgVM
    {
        /// <summary>A file of the category being restored failed; the category then finishes as Failed.</summary>
        private bool bSumFilesTransferFail;

        /// <summary>The previous file's transfer ended, so the next new path counts one more file.</summary>
        private bool _callbackEnd = true;

        /// <summary>The path of the last transfer callback (one file counts once however often it reports).</summary>
        private string prevName;

        /// <summary>Files counted so far, against TransferProgressMax.</summary>
        private int _tempProgressValue;

        private int _transferProgressMax;
        /// <summary>The number of files that make 100 percent.</summary>
        public int TransferProgressMax
        {
            get { return _transferProgressMax; }
            set { _transferProgressMax = value; OnPropertyChanged("TransferProgressMax"); }
        }

        /// <summary>Part of the restore (of the applications) did not complete.</summary>
        private bool bRestorePartComliete;
        private bool bRestoreappPartComliete;

        /// <summary>The message file shown now, of the restore's message list.</summary>
        private int _restoreFileListIndex;

        /// <summary>The applications restored, failed, and failed for lack of memory, by name.</summary>
        private List<string> _restoreSucceed = new List<string>();
        private List<string> _restoreFailed = new List<string>();
        private List<string> _restoreFailed_NEM = new List<string>();

        /// <summary>The memory that the applications' restore needs, summed from the device's answer.</summary>
        private uint _requireMemorySize;

        /// <summary>The categories (a bit mask) that the device cannot take for lack of memory.</summary>
        private uint _discardItem;

        /// <summary>The device's hidden volumes, searched by their volume name for a restore file's drive.</summary>
        private List<IDeviceConnectionInfo> _deviceConnectionListHidden = new List<IDeviceConnectionInfo>();

        /// <summary>The cancel warning is not shown again.</summary>
        private bool _skipShowCancelWarning;

        /// <summary>The restore has started.</summary>
        private bool bRestoreStart;

        /// <summary>The PIMS categories are finished (the Temp flags: their finish is still to be handled).</summary>
        private bool bFinishFiles;
        private bool bFinishCals;
        private bool bFinishCalsTemp;
        private bool bFinishTasks;
        private bool bFinishTasksTemp;
        private bool bFinishMemos;
        private bool bFinishMemosTemp;
        private bool bFinishPIMsTemp;

        private bool _cancelEnable = true;
        /// <summary>The Cancel button can be pressed.</summary>
        public bool CancelEnable
        {
            get { return _cancelEnable; }
            set { _cancelEnable = value; OnPropertyChanged("CancelEnable"); }
        }

        private Visibility _cancelBtnVisibility = Visibility.Visible;
        /// <summary>The Cancel button shows.</summary>
        public Visibility CancelBtnVisibility
        {
            get { return _cancelBtnVisibility; }
            set { _cancelBtnVisibility = value; OnPropertyChanged("CancelBtnVisibility"); }
        }

        /// <summary>The category is chosen for the restore (its row is checked).</summary>
        private bool IsSelecetedItem(BackupRestoreItem item)
        {
            return GetCategoryIsChecked(item);
        }

        /// <summary>The app-verification popup while it is up (null once closed), and the answer of the last one.</summary>
        private ApplicationRestoreVerifyPopup AppVerifyPopup;
        private ApplicationRestoreVerifyPopupResult AppPopupResult;

        /// <summary>The connected device's platform ("" without a device); a backup of another model restores its media only onto the same platform.</summary>
        private string CurrentPlatformName
        {
            get
            {
                if (_deviceHelper == null || _deviceHelper.Device == null || _deviceHelper.Device.Platform == null)
                    return string.Empty;
                return _deviceHelper.Device.Platform;
            }
        }
        /// <summary>The dummy (zero-size) entries whose device copy is deleted once sent, taken first in first out.</summary>
        private List<RestoreFileInfo> _listDeleteFileInfo = new List<RestoreFileInfo>();

        /// <summary>The device's PC-link (modem) and external-storage connections.</summary>
        private IDeviceConnectionInfo _deviceConnectionInfoModem;
        private IDeviceConnectionInfo _deviceConnectionInfoExternal;

        /// <summary>The main window's message source while a hook is on it, and the backup's version list.</summary>
        private HwndSource _hWndSource;
        private List<string> versionList;

        /// <summary>The file being sent now: its connection, folder, name on the device and PC path.</summary>
        private RestoreTransferFileinfo restoreTransferFileinfo;

        /// <summary>The backup files found for the restore list.</summary>
        private List<BackupedSBUFileInfo> _listBackupedSBUInfo = new List<BackupedSBUFileInfo>();

        /// <summary>The device restores calendar and tasks as one S Planner item.</summary>
        private static bool _bSupportSplanner;

        /// <summary>The device's memo kinds (S Memo 2, T Memo 2), and memo is restored with T Memo.</summary>
        private bool _bSupportSmemo2;
        private bool _bSupportTmemo2;
        private bool _bMemo;

        /// <summary>The RestoreReady parameter (the selected kinds), and the device's last event.</summary>
        private string _command;
        private BackupRestoreEventArgs _BREvent;

        /// <summary>The thread that goes on after RestoreReady, and the event it waits on while the app-verification popup is up.</summary>
        private Thread _BackupReadyThread;
        private AutoResetEvent AppReadyEvent = new AutoResetEvent(false);

        /// <summary>The rest of the current media kind is skipped (the device ran out of memory).</summary>
        private bool _skipCurrentKind;

        /// <summary>The popup view showing this view model (RestorePopup or RestoreDlg).</summary>
        public IPopupFrame RestoreUI { get; set; }

        /// <summary>Automated test run: each end of the restore is reported to the host.</summary>
        public bool isBATMode { get; set; }

        /// <summary>The guide text of the app-verification popup.</summary>
        public string AppVerificationType { get; set; }

        private RestoreStep _currentStep;
        public RestoreStep CurrentStep
        {
            get { return _currentStep; }
            set { _currentStep = value; OnPropertyChanged("CurrentStep"); }
        }

        private string _transferFileName;
        /// <summary>The message of the file being restored.</summary>
        public string TransferFileName
        {
            get { return _transferFileName; }
            set { _transferFileName = value; OnPropertyChanged("TransferFileName"); }
        }

        private string _cancelItems;
        /// <summary>The kinds that were stopped (canceled or failed) before they finished, comma-separated.</summary>
        public string CancelItems
        {
            get { return _cancelItems; }
            set { _cancelItems = value; OnPropertyChanged("CancelItems"); }
        }

        private string _resultFailItems;
        private string _resultCountOverItems;
        private string _resultCapacityOverItems;
        private string _resultUnstableItems;
        /// <summary>The result step's lists: failed kinds, kinds over the device's count or capacity, unstable apps.</summary>
        public string FailItems { get { return _resultFailItems; } set { _resultFailItems = value; OnPropertyChanged("FailItems"); } }
        public string CountOverItems { get { return _resultCountOverItems; } set { _resultCountOverItems = value; OnPropertyChanged("CountOverItems"); } }
        public string CapacityOverItems { get { return _resultCapacityOverItems; } set { _resultCapacityOverItems = value; OnPropertyChanged("CapacityOverItems"); } }
        public string UnstableItems { get { return _resultUnstableItems; } set { _resultUnstableItems = value; OnPropertyChanged("UnstableItems"); } }

        private Visibility _restoringVisibility = Visibility.Visible;
        private Visibility _restoreCompleteVisibility = Visibility.Collapsed;
        private Visibility _restoreFailVisibility = Visibility.Collapsed;
        private Visibility _restoreCancelVisibility = Visibility.Collapsed;
        /// <summary>Which of the restore's outcomes shows (one at a time, see SetRestoreResultVisibility).</summary>
        public Visibility RestoringVisibility { get { return _restoringVisibility; } set { _restoringVisibility = value; OnPropertyChanged("RestoringVisibility"); } }
        public Visibility RestoreCompleteVisibility { get { return _restoreCompleteVisibility; } set { _restoreCompleteVisibility = value; OnPropertyChanged("RestoreCompleteVisibility"); } }
        public Visibility RestoreFailVisibility { get { return _restoreFailVisibility; } set { _restoreFailVisibility = value; OnPropertyChanged("RestoreFailVisibility"); } }
        public Visibility RestoreCancelVisibility { get { return _restoreCancelVisibility; } set { _restoreCancelVisibility = value; OnPropertyChanged("RestoreCancelVisibility"); } }

        private ObservableCollection<BackupedSBUFileInfo> _FileList;
        /// <summary>The backup files offered for restore.</summary>
        public ObservableCollection<BackupedSBUFileInfo> FileList
        {
            get
            {
                if (_FileList == null)
                {
                    _FileList = new ObservableCollection<BackupedSBUFileInfo>();
                    _FileList.CollectionChanged += new NotifyCollectionChangedEventHandler(_FileList_CollectionChanged);
                }
                return _FileList;
            }
            set { _FileList = value; OnPropertyChanged("FileList"); }
        }

        private void _FileList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("FileList");
        }

        /// <summary>"TRUE" when the device keeps several local calendars, or groups its tasks (Calendar profile; "FALSE" when it does not say).</summary>
        private string SupportMultiLocalCalendar { get { return GetCalendarProfileValue(589932); } }
        private string SupportTodoGroup { get { return GetCalendarProfileValue(589939); } }

        private string GetCalendarProfileValue(int ePath)
        {
            try
            {
                string value = _deviceHelper.Device.GetPropertyValueFromProfile("Calendar", ePath);
                return value ?? "FALSE";
            }
            catch (Exception)
            {
                return "FALSE";
            }
        }
    }
}
