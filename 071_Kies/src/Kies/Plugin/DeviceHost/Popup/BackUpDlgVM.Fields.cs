using System;
using System.Collections.Generic;
using Kies.Common.MDG;
using Kies.Common.Util;
using Kies.Interface.Framework;
using Kies.Interface.Device;
using Kies.Interface.Util;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// The blocks of one backup file, one a content kind: AddBlock2SBU fills each, and the save step
    /// hands them to the SBU manager.
    /// </summary>
    public struct BnRContentBlock
    {
        public ContentBlock _configurationBlock;
        public ContentBlock _bookmarkBlock;
        public ContentBlock _phonebookBlock;
        public ContentBlock _phonebookGroupBlock;
        public ContentBlock _calendarBlock;
        public ContentBlock _calendarGroupBlock;
        public ContentBlock _taskBlock;
        public ContentBlock _taskGroupBlock;
        public ContentBlock _memoBlock;
        public ContentBlock _messageBlock;
        public ContentBlock _emailBlock;
        public ContentBlock _accountBlock;
        public ContentBlock _NetworkBlock;
        public ContentBlock _callBlock;
        public ContentBlock _minidiaryBlock;
        public ContentBlock _penmemoBlock;
        public ContentBlock _smemoBlock;
    }

    /// <summary>Where a backup or restore was started from (the popups' Caller).</summary>
    public enum BackUpAndRestoreCaller
    {
        DeviceTab,
        SideBar,
        ImportExport,
        SyncShell
    }

    /// <summary>The Caller values that the backup popup tells apart.</summary>
    public static class AppCaller
    {
        /// <summary>A backup asked from the device page's own popup: only it keeps the X button.</summary>
        public const int iLinkBackUp = (int)BackUpAndRestoreCaller.DeviceTab;
    }

    /// <summary>The device's event messages for the PIMS kinds during a backup.</summary>
    public struct BnREventMsg
    {
        public string _phonebookEventMsg;
        public string _calendarEventMsg;
        public string _taskEventMsg;
        public string _memoEventMsg;
    }

    // The state the backup popup's pieces share.
    public partial class BackUpDlgVM
    {
        private IDeviceHost _devicehost;
        private IDeviceProfile _deviceProfile;
        /// <summary>The backup folder (default or chosen) and the model's folder under it that the backup file goes to.</summary>
        private string strDefaultFolder = "";
        private string _workingPath = "";
        /// <summary>Set when the user cancels; the transfer steps stop at it.</summary>
        private bool bCancelOperation;
        /// <summary>The names of the dropped kinds, comma-separated, for the notice.</summary>
        private string _discardItemstr = "";
        /// <summary>The device's PC-link (modem) and external-storage connections, and the hidden ones opened for app data.</summary>
        private IDeviceConnectionInfo _deviceConnectionInfoModem;
        private IDeviceConnectionInfo _deviceConnectionInfoExternal;
        private List<IDeviceConnectionInfo> _deviceConnectionListHidden = new List<IDeviceConnectionInfo>();
        /// <summary>The device profile's backup version and platform, written into the backup file.</summary>
        private string _bnrversion;
        private string _devicePlatform;
        /// <summary>The file extensions the device lists for photo, video and music.</summary>
        private string _supportPhotoType;
        private string _supportVideoType;
        private string _supportMusicType;
        /// <summary>"TRUE"/"FALSE" from the device profile: several local calendars, task groups.</summary>
        private string _SupportMultiLocalCalendar;
        private string _SupportTodoGroup;
        private bool _bSupportSplanner;
        /// <summary>The device paths of the settings kinds (one a SettingsIndex).</summary>
        private string[] _settingsList = new string[Enum.GetValues(typeof(SettingsIndex)).Length];
        /// <summary>The files to copy from the device, one list a TargetFileListIndex, with their counts and sizes.</summary>
        private List<string>[] _listTargetFiles = NewFileLists(Enum.GetValues(typeof(TargetFileListIndex)).Length - 1);
        private int[] _transferTotalCount = new int[Enum.GetValues(typeof(TargetFileListIndex)).Length - 1];
        private ulong[] _transferTotalSIze = new ulong[Enum.GetValues(typeof(TargetFileListIndex)).Length - 1];
        private bool[] _bCountTarget = new bool[Enum.GetValues(typeof(TargetFileListIndex)).Length - 1];
        /// <summary>The files of the transfer in progress, and the app files listed in the profile.</summary>
        private List<string> _listAllFiles = new List<string>();
        private List<string> _listApplicationFiles = new List<string>();
        private List<MusicFileListInfo> _listMusicFileInfo;
        private List<CalleVex.Common.Data.EContentsType> _listContentType = new List<CalleVex.Common.Data.EContentsType>();
        private List<SBUFile> _SBUTempFileItemList = new List<SBUFile>();
        /// <summary>The app being backed up now, and how many are checked.</summary>
        private BnRApplicationInfo _currentapplication;
        private int _numberOfApp;
        private ulong _configurationTotalSize;
        private ulong _applicationTotalSize;
        /// <summary>Files written into the backup file so far, all files of this transfer, and those done in it.</summary>
        private int _fileCount;
        private int _totalTransferFileCount;
        private int _tempCount;
        /// <summary>The device's event messages for the PIMS kinds, parsed when their settings are listed.</summary>
        private BnREventMsg _stBnREventMsg;

        /// <summary>Where the backup was started from (a BackUpAndRestoreCaller value); Import/Export puts each kind in its own folder.</summary>
        public int Caller { get; set; }

        private StepLevel _currentStep;
        /// <summary>The popup's step: choosing, transferring, result.</summary>
        public StepLevel CurrentStep
        {
            get { return _currentStep; }
            set { _currentStep = value; OnPropertyChanged("CurrentStep"); }
        }

        private bool _isBackupFailed;
        /// <summary>The run ended in failure (the result step shows it).</summary>
        public bool IsBackupFailed
        {
            get { return _isBackupFailed; }
            set { _isBackupFailed = value; OnPropertyChanged("IsBackupFailed"); }
        }

        private static BackupRestoreItem GetBnRContentsByBnRIndex(BnRIndex index)
        {
            return RestoreDlgVM.GetBnRContentsByBnRIndex(index);
        }

        /// <summary>Sets the state of the backup list's row for the kind.</summary>
        private void ChangeContentState(BackupRestoreItem content, BackupState state)
        {
            if (BackupItemProperty == null || BackupItemProperty.BackupContentList == null)
            {
                return;
            }
            foreach (BackupContent row in BackupItemProperty.BackupContentList)
            {
                if (row.BnRContentType == content)
                {
                    row.BnrState = state;
                }
            }
        }

        void Log(string strMsg) { OBRARENLogger.Log("[BackUpDlgVM] " + strMsg, LOG_LEVEL.DEBUG); }

        private static List<string>[] NewFileLists(int count)
        {
            List<string>[] lists = new List<string>[count];
            for (int i = 0; i < count; i++)
            {
                lists[i] = new List<string>();
            }
            return lists;
        }

        private IDeviceHelper _deviceHelper;
        private SBUManager _sbuManager = new SBUManager();
        private BnRContentBlock _stBnRContentBlock;
        private BnRApplicationListManager _appListManager;
        private List<BnRProfileInfo> _listBnRProfileInfo;
        private IDeviceConnectionInfo _deviceConnectionInfoInternal;
        /// <summary>The content kinds checked for backup (BackupRestoreItem flags), and those of them the SBU file holds.</summary>
        private uint _checkedItem;
        private uint _checkedItemForSBU;
        /// <summary>The kind being backed up now.</summary>
        private BackupRestoreItem _currentContent;
        /// <summary>The backup file of this run, and the registry key (under \BnR\) named after it.</summary>
        private string _sbuFilePath;
        private string _regRoot;
        /// <summary>Items left to back up, and the work folder their files are gathered in.</summary>
        private int _totalCount;
        private string _tempPath;
        /// <summary>Kinds dropped from this backup (they fail or are not supported).</summary>
        private uint _discardItem;

        private BackupItem _backupItemProperty;
        /// <summary>The kinds listed on the backup screen, with the progress of the run.</summary>
        public BackupItem BackupItemProperty
        {
            get { return _backupItemProperty; }
            set
            {
                _backupItemProperty = value;
                OnPropertyChanged("BackupItemProperty");
            }
        }

        /// <summary>Whether every flag of the kind is set in the item flags (a kind may span several flags).</summary>
        private static bool IsContainContentInItem(BackupRestoreItem content, uint item)
        {
            return (item & (uint)content) == (uint)content;
        }
    }

    /// <summary>Which content kinds of a restore have finished, one flag a kind.</summary>
    public class EachItemFinish
    {
        public bool bFinishConfiguration;
        public bool bFinishBookmark;
        public bool bFinishMessage;
        public bool bFinishEmail;
        public bool bFinishAccount;
        public bool bFinishNetwork;
        public bool bFinishCall;
        public bool bFinishApplication;
        public bool bFinishMinidiary;
        public bool bFinishPenmemo;
        public bool bFinishSMemo;
        public bool bFinishSMemo2;
        public bool bFinishTMemo2;
        public bool bFinishSnote;
        public bool bFinishNavigation;
        public bool bFinishEbook;
        public bool bFInishMusic;
        public bool bFinishPhoto;
        public bool bFinishVideo;
        public bool bFinishOthers;
    }

    // The state the restore popup's pieces share.
    public partial class RestoreDlgVM
    {
        private IDeviceHelper _deviceHelper;
        /// <summary>Applications restored so far; the progress is this over checkApplicationInfoList.</summary>
        private int _numberOfApp;
        private List<BnRProfileInfo> _listBnRProfileInfo;
        private IDeviceConnectionInfo _deviceConnectionInfoInternal;
        private EachItemFinish _eachItemFinish = new EachItemFinish();
        /// <summary>The applications the user checked for restore.</summary>
        private List<BnRApplicationInfo> checkApplicationInfoList = new List<BnRApplicationInfo>();
        private IDeviceHost _devicehost;
        /// <summary>Files to restore, and the count left to restore once the files that do not fit are taken off.</summary>
        private int _totalRestoreCount;
        private int _totalRestoreCountBk;
        /// <summary>Set while an application waits for the user's verification on the device.</summary>
        private bool bAppVerification;
        private System.Windows.Threading.DispatcherTimer _Timer;
        /// <summary>The kind whose restore state the device reports now.</summary>
        private BackupRestoreItem _contentTypeState;
        /// <summary>The "Restoring ..." line of each file to restore, in transfer order.</summary>
        private List<string> listRestoreMessage = new List<string>();
        /// <summary>The files of the backup that are restored, in transfer order.</summary>
        private List<RestoreFileInfo> _listRestoreFileInfo = new List<RestoreFileInfo>();

        /// <summary>The backup file chosen for restore.</summary>
        private BackupedSBUFileInfo _currentSBUFileInfo;
        public BackupedSBUFileInfo CurrentSBUFileInfo
        {
            get { return _currentSBUFileInfo; }
            set
            {
                _currentSBUFileInfo = value;
                OnPropertyChanged("CurrentSBUFileInfo");
            }
        }
        /// <summary>The restore was started from Import/Export (no per-kind result notice).</summary>
        private bool _bImportExport;
        /// <summary>The work folder the backup file is unpacked into.</summary>
        private string _targetPath;
        /// <summary>The kinds checked for restore (BackupRestoreItem flags).</summary>
        private uint selectedItems;
        /// <summary>Bytes restored so far (the result written to the backup file's record).</summary>
        private ulong fileTotalSize;
        /// <summary>Set by the cancel; the device events after it are dropped.</summary>
        private bool bCancel;
        /// <summary>The device reported too little memory; the media kinds stop.</summary>
        private bool bNotEnoughMemory;
        /// <summary>The PIMS kinds are done.</summary>
        private bool bFinishPIMs;
        /// <summary>The application verify popup is showing.</summary>
        private bool bAppPopup;
        /// <summary>The names of the kinds that failed, went over the device's count or capacity, or are unstable apps, for the result step.</summary>
        private string _Restorefailitems;
        private string _countOverItems;
        private string _capacityOverItems;
        private string _unstableItems;
        /// <summary>The application files of the backup to restore.</summary>
        private List<RestoreFileInfo> _listRestoreAppInfo = new List<RestoreFileInfo>();
        /// <summary>The index of the file being transferred, install attempts of the current app and the apps that failed.</summary>
        private int _TransferCurrentIndex;
        private int _restoreStartCount;
        private int _restoreFailCountOfApp;
        /// <summary>Files left to restore, one counter a kind (the ...Fix counters keep the first total, the ...Setting counters the media settings files).</summary>
        private int _ApplicationFileCount;
        private int _ApplicationFileCountFix;
        private int _appDeleteFileCount;
        private int _othersFileCount;
        private int _othersFileCountFix;
        private int EnoughMemoryFileCount;
        private int _configurationFileCount;
        private int _bookmarkFileCount;
        private int _messageFileCount;
        private int _emailFileCount;
        private int _accountFileCount;
        private int _networkFileCount;
        private int _callFileCount;
        private int _minidiaryFileCount;
        private int _penmemoFileCount;
        private int _smemoFileCount;
        private int _snoteFileCount;
        private int _smemo2FileCount;
        private int _tmemo2FileCount;
        private int _navigationFileCount;
        private int _ebookFileCount;
        private int _drmFileCount;
        private int _photoFileCount;
        private int _photoFileCountFix;
        private int _photoSettingFileCount;
        private int _videoFileCount;
        private int _videoFileCountFix;
        private int _videoSettingFileCount;
        private int _musicFileCount;
        private int _musicFileCountFix;
        private int _musicSettingFileCount;

        private RestoreItem _restoreItemProperty;
        /// <summary>The kinds listed on the restore screen, each with its check and state.</summary>
        public RestoreItem RestoreItemProperty
        {
            get { return _restoreItemProperty; }
            set
            {
                _restoreItemProperty = value;
                OnPropertyChanged("RestoreItemProperty");
            }
        }

        /// <summary>Shows the state of one kind on its row of the restore screen.</summary>
        private void SetItemStatus(BackupRestoreItem contentType, RestoreState state)
        {
            if ((RestoreItemProperty == null) || (RestoreItemProperty.RestoreContentList == null))
                return;

            foreach (RestoreContent content in RestoreItemProperty.RestoreContentList)
            {
                if (content.BnRContentType == contentType)
                {
                    content.BnrState = state;
                    return;
                }
            }
        }

        private string _transferTitle;
        /// <summary>What is being restored now ("Restoring ..."), shown above the progress bar.</summary>
        public string TransferTitle
        {
            get { return _transferTitle; }
            set
            {
                _transferTitle = value;
                OnPropertyChanged("TransferTitle");
            }
        }

        private int _progressValue;
        public int ProgressValue
        {
            get { return _progressValue; }
            set
            {
                _progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        private string _progressString;
        public string ProgressString
        {
            get { return _progressString; }
            set
            {
                _progressString = value;
                OnPropertyChanged("ProgressString");
            }
        }

        void Log(string strMsg) { OBRARENLogger.Log("[RestoreDlgVM] " + strMsg, LOG_LEVEL.DEBUG); }
    }
}
