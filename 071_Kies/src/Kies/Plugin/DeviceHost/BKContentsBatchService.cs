using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.Plugin.DeviceHost.Popup;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Base of the services whose content the phone itself packs into backup ("BK") files:
    /// settings, bookmarks, e-mail, messages, call logs, applications and the like, and the
    /// restore-finish step. Backup: the phone is prepared (BackupReady), the first such item of a
    /// run (BKFileListing) and the Application item list the phone's backup folders of every
    /// checked content, and each
    /// item copies the files of its own profile entry into FolderPath\FileName, under the folder
    /// they have on the phone. Restore: the device host runs the phone's restore, and each item
    /// ends when the phone reports its content.
    /// </summary>
    public class BKContentsBatchService : CommonBnRService
    {
        /// <summary>
        /// The phone's backup files, listed by the first BK item of a run and read by the later
        /// ones.
        /// </summary>
        protected static List<FileInfo_> _bkFileList = new List<FileInfo_>();

        public bool BKFileListing { get; set; }

        public BKContentsBatchService()
        {
        }

        protected BKContentsBatchService(IDeviceHost deviceHost, BatchServiceType type)
        {
            InitContentService(deviceHost, type, type.ToString() + "\\");
        }

        public override void Export()
        {
            BeginItem(string.Format(Res.MSG_BackupProgress, ItemType));
            if (DeviceHelper == null || DeviceHelper.Device == null)
            {
                EndItem(BatchServiceResultState.Fail, BatchServiceSaveFailReason.DeviceError);
                return;
            }

            bSupportBnR = IsExistInProfileList("backuprestore");
            GetContentsProfile();
            BackupReady();
            _BackupThread = new Thread(WaitBackupReady);
            _BackupThread.IsBackground = true;
            _BackupThread.Start();
        }

        /// <summary>
        /// The phone answers BackupReady through BackupEventToListing, which sets _waitReadyEvent
        /// or, on a failure, ends the item.
        /// </summary>
        private void WaitBackupReady()
        {
            while (!_waitReadyEvent.WaitOne(1000))
            {
                if (_itemEnded)
                    return;
            }
            RunOnUI(ListBackupFiles);
        }

        private void ListBackupFiles()
        {
            // The bundle never makes the Application item the lister, and it may run before the
            // lister does, so it lists for itself.
            if (!BKFileListing && Type != BatchServiceType.Application)
            {
                CopyOwnFiles();
                return;
            }

            lock (_bkFileList)
            {
                _bkFileList.Clear();
            }
            List<string> folders = new List<string>();
            foreach (BnRProfileInfo profileInfo in _listBnRProfileInfo)
            {
                if (profileInfo.contentValue == BackupRestoreItem.NONE || !IsCheckedItem(profileInfo.contentValue, CheckedItems) || profileInfo.TargetPaths == null)
                    continue;
                foreach (string path in profileInfo.TargetPaths)
                {
                    if (!folders.Contains(GetDeviceFolder(path)))
                        folders.Add(GetDeviceFolder(path));
                }
            }

            List<Action<ExecCallback>> listings = new List<Action<ExecCallback>>();
            foreach (string folder in folders)
            {
                string listedFolder = folder;
                listings.Add(callback => DeviceHelper.ListFile(GetModemDC(), listedFolder, callback));
            }
            _taskProvider.Title = Res.MSG_ReadyToGetDeviceFileList;
            ListEach(listings, file => { lock (_bkFileList) { _bkFileList.Add(file); } }, CopyOwnFiles);
        }

        private void CopyOwnFiles()
        {
            List<FileInfo_> ownFiles;
            lock (_bkFileList)
            {
                ownFiles = _bkFileList.FindAll(file => IsOwnFile(file.Path));
            }
            if (ownFiles.Count == 0)
            {
                EndBackupItem(BatchServiceResultState.Fail, BatchServiceSaveFailReason.NoDataToSave);
                return;
            }

            _taskProvider.Title = string.Format(Res.MSG_BackupProgress, ItemType);
            List<string> paths = new List<string>();
            foreach (FileInfo_ file in ownFiles)
            {
                paths.Add(file.Path);
                SetBKProfileFileSize(StripDrive(file.Path), file.Size);
            }
            TransferEach(paths, delegate(string path, ExecCallback callback)
            {
                string localFolder = LocalSavedFolder + GetDeviceFolder(path);
                Directory.CreateDirectory(localFolder);
                DeviceHelper.TransferToPC(GetModemDC(), new string[] { path }, 0, localFolder, callback, TransferPCFlag.Default | TransferPCFlag.Toast_Disable);
            }, delegate(int copied)
            {
                ItemsCount = copied;
                GetBKProfileInfo();
                BatchServiceSaveFailReason reason;
                BatchServiceResultState result = CopyResult(copied, paths.Count, out reason);
                EndBackupItem(result, reason);
            });
        }

        /// <summary>
        /// A file is this item's when its path, without the drive, is a target path of the
        /// profile entry of this item's content (CurrentIndex); a target ending in "*" takes the
        /// whole folder. The case is ignored.
        /// </summary>
        protected bool IsOwnFile(string path)
        {
            string devicePath = StripDrive(path);
            foreach (BnRProfileInfo profileInfo in _listBnRProfileInfo)
            {
                if ((uint)profileInfo.contentValue != CurrentIndex || profileInfo.TargetPaths == null)
                    continue;
                foreach (string target in profileInfo.TargetPaths)
                {
                    string targetPath = StripDrive(target);
                    if (targetPath.EndsWith("*"))
                    {
                        if (devicePath.StartsWith(targetPath.TrimEnd('*'), StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                    else if (string.Compare(targetPath, devicePath, true) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// "system:\BR\a.bk" gives "\BR"; a file at the root gives "".
        /// </summary>
        protected static string GetDeviceFolder(string path)
        {
            string devicePath = StripDrive(path);
            int pos = devicePath.LastIndexOf('\\');
            return pos < 0 ? string.Empty : devicePath.Substring(0, pos);
        }

        public override void Import()
        {
            BeginItem(string.Format(Res.MSG_RestoringContent, ItemType));
            if (DeviceHelper == null)
            {
                EndItem(BatchServiceResultState.Fail, BatchServiceSaveFailReason.DeviceError);
                return;
            }

            // The finish step closes the phone's restore session; its FINISH report ends it.
            if (Type == BatchServiceType.BKServiceFinish)
            {
                if (DeviceHelper.bBnRReady)
                    RestoreFinish();
                else
                    EndItem(BatchServiceResultState.Successed, BatchServiceSaveFailReason.Success);
                return;
            }
            DeviceHelper.BackupRestoreEvent += RestoreEventToStatus;
        }

        /// <summary>
        /// The device host runs the phone's restore (StartRestore); each of the phone's reports
        /// goes to UpdateWorkingStatus_Restore, which ends this item once the phone is done
        /// with it.
        /// </summary>
        private void RestoreEventToStatus(object sender, BackupRestoreEventArgs e)
        {
            if (_itemEnded || UpdateWorkingStatus_Restore(ItemType))
            {
                DeviceHelper.BackupRestoreEvent -= RestoreEventToStatus;
            }
        }

        /// <summary>
        /// The phone packs these files only for its own backup; they are not copied to another
        /// phone.
        /// </summary>
        public override void ExportToOtherDevice(IDeviceHelper deviceHelper)
        {
            BeginItem(string.Format(Res.MSG_BackupProgress, ItemType));
            EndItem(BatchServiceResultState.Fail, BatchServiceSaveFailReason.NotSupportFuction);
        }

        public override void Cancel()
        {
            if (DeviceHelper != null)
            {
                DeviceHelper.BackupRestoreEvent -= RestoreEventToStatus;
            }
            base.Cancel();
        }
    }

    /// <summary>
    /// One device's backup choices, kept in the settings' BackupSettingTable: whether automatic
    /// backup is on and which services are selected.
    /// </summary>
    [Serializable]
    public class BackupSettings
    {
        public BackupSettings()
        {
            SelectedServices = new List<BatchServiceType>();
        }

        public AutoBackupSetting AutoBackupSetting { get; set; }

        public List<BatchServiceType> SelectedServices { get; set; }
    }

    /// <summary>
    /// The applications installed on the phone; the list of them (AppInfoList) is kept with the
    /// backup so that a restore can offer them again.
    /// </summary>
    public class ApplicationService : BKContentsBatchService
    {
        public ApplicationService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.Application)
        {
        }

        public override void Export()
        {
            if (DeviceHost != null)
            {
                AppInfoList = DeviceHost.AppInfoList;
            }
            base.Export();
        }
    }

    public class BookMarkService : BKContentsBatchService
    {
        public BookMarkService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.BookMark)
        {
        }
    }

    public class CallLogService : BKContentsBatchService
    {
        public CallLogService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.BnRCallLog)
        {
        }
    }

    public class ConfigureService : BKContentsBatchService
    {
        public ConfigureService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.Configuration)
        {
        }
    }

    public class EMailService : BKContentsBatchService
    {
        public EMailService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.EMail)
        {
        }
    }

    public class MessageService : BKContentsBatchService
    {
        public MessageService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.BnRMessage)
        {
        }
    }

    public class MiniDiaryService : BKContentsBatchService
    {
        public MiniDiaryService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.MiniDiary)
        {
        }
    }

    public class NavigationService : BKContentsBatchService
    {
        public NavigationService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.Navigation)
        {
        }
    }

    public class NetworkService : BKContentsBatchService
    {
        public NetworkService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.Network)
        {
        }
    }

    public class PenMemoService : BKContentsBatchService
    {
        public PenMemoService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.PenMemo)
        {
        }
    }
}
