/*
 * Groups several BatchService items for one device into one bundle that can back up, restore or
 * copy to another device, and stores the bundle's metadata in a BatchServiceBuldleInformation. The
 * folder path comes from model, identifier, mode and save time, and each item gets its own folder
 * from it. Import, Export and ExportToOtherDevice run the items strictly one after another: start
 * index 0, subscribe to that item's finished event, and in the handler unsubscribe and start the
 * next index. After the last item the handler drops failed items and raises the bundle's own
 * finished event. Cancel sets CurrentItemIndex to -2, so the next finished callback computes index
 * -1 and reports UserCancel. The first restorable BK item of an Import run also starts the device
 * restore on a background thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Framework;
using Kies.Common.Util;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Is itself a BatchService, so a bundle runs and reports results through the same
    /// Import/Export/finished-event pattern it uses to drive each item.
    /// </summary>
    [Serializable]
    public class BatchServiceBundle : BatchService, IHaveBatchInformation
    {
        /// <summary>
        /// Backing delegate for BatchItemImportExport_Finished, raised with the whole bundle's
        /// result by the finish handlers, CleanUpTheServices and DontStartBatchService.
        /// </summary>
        private BatchServiceEventHandler _batchItemImportExportFinished;

        /// <summary>
        /// Set once the first multimedia item of an Export or ExportToOtherDevice run has been told
        /// to list files, so later multimedia items in that run skip listing; those two entry
        /// points reset it.
        /// </summary>
        private bool           _multimediaFileListed   = false;
        /// <summary>
        /// Set by Import() and cleared when the first BKContentsBatchService with a nonzero mask
        /// calls InitRestore, so the restore thread starts at most once per Import run.
        /// </summary>
        private bool _bFirstRestore = false;

        /// <summary>
        /// Static and shared by every bundle; set when a BnRMessage item is exported and not
        /// cleared anywhere in this class.
        /// </summary>
        public static bool _bkFileTransfer = false;
        /// <summary>
        /// Like _multimediaFileListed but for BKContentsBatchService items other than Application;
        /// Export() resets it.
        /// </summary>
        private bool _bkFileListed = false;

        /// <summary>
        /// Keyed by service type, then by connection; every multimedia item receives this same
        /// dictionary by ref, so they fill and read one shared container during a run.
        /// </summary>
        private Dictionary<BatchServiceType, Dictionary<IDeviceConnectionInfo, MultimediaTransferItem>> _multimediaItems;
        /// <summary>
        /// Stored in Information, not in this object; the setter writes only when the value
        /// changes.
        /// </summary>
        public string FolderPath { get { return Information.FolderPath; } set { if( Information.FolderPath != value) Information.FolderPath = value; } }

        public string          _UniqueValue { get; set; }
        /// <summary>
        /// These wrappers cast Information to BatchServiceBuldleInformation, so they rely on the
        /// constructor's assignment of that type; with any other type the cast gives null and
        /// access throws.
        /// </summary>
        public string PhoneNumber { get { return ((Information as BatchServiceBuldleInformation).PhoneNumber); } set { if ((Information as BatchServiceBuldleInformation).PhoneNumber != value) (Information as BatchServiceBuldleInformation).PhoneNumber = value; } }
        public string UserInputName { get { return ((Information as BatchServiceBuldleInformation).UserInputName); } set { if ((Information as BatchServiceBuldleInformation).UserInputName != value) (Information as BatchServiceBuldleInformation).UserInputName = value; } }
        public string ModelName { get { return ((Information as BatchServiceBuldleInformation).ModelName); } set { if ((Information as BatchServiceBuldleInformation).ModelName != value) (Information as BatchServiceBuldleInformation).ModelName = value; } }
        public DateTime SavedTime { get { return ((Information as BatchServiceBuldleInformation).SavedTime); } set { if ((Information as BatchServiceBuldleInformation).SavedTime != value) (Information as BatchServiceBuldleInformation).SavedTime = value; } }

        /// <summary>
        /// Model name followed by the user's name in parentheses, e.g. ModelName "M1" and
        /// UserInputName "Home" give "M1(Home)".
        /// </summary>
        public string          DisplayName { get { return string.Format("{0}({1})", ModelName, UserInputName); } }
        /// <summary>
        /// Formats the save time with the culture of the localized resources, not the thread
        /// culture.
        /// </summary>
        public string          SavedTimeCulture { get { return SavedTime.ToString(Kies.Locale.Resources.Res.Culture); } }

        public int ItemsCount { get { return Information.ItemsCount; } set { if (Information.ItemsCount != value) Information.ItemsCount = value; } }
        public Int64 FileSize { get { return Information.FileSize; } set { if (Information.FileSize != value) Information.FileSize = value; } }
        public IDeviceHost DeviceHost { get; set; }
        public IProgressManager ProgressManager { get; set; }

        /// <summary>
        /// Adding and removing lock on the bundle so handlers attached from other threads do not
        /// lose updates to the delegate.
        /// </summary>
        public event BatchServiceEventHandler BatchItemImportExport_Finished
        {
            add { lock (this) { _batchItemImportExportFinished += value; } }
            remove { lock (this) { _batchItemImportExportFinished -= value; } }
        }

        public List<BatchService> ItemList { get; set; }
        public List<string> FailorCancelItemList { get; set; }

        public BatchService CurrentItem { get { return (BatchService)GetValue(CurrentItemProperty); } set { SetValue(CurrentItemProperty, value); } }
        /// <summary>
        /// Reads and writes the same CurrentItemProperty as CurrentItem, so both properties always
        /// hold the same value.
        /// </summary>
        public BatchService CurrentItem2 { get { return (BatchService)GetValue(CurrentItemProperty); } set { SetValue(CurrentItemProperty, value); } }

        public bool AllServicesSuccess { get; set; }
        /// <summary>
        /// Position of the running item in ItemList; -2 after Cancel, CancelByLocalMemoryFull or
        /// DontStartBatchService, which makes the next finished handler compute -1 and stop.
        /// </summary>
        public int CurrentItemIndex { get; set; }

        private IDeviceConnectionInfo _internalDC { get; set; }
        private string _SNoteDefaultFolder { get; set; }

        /// <summary>
        /// Dependency property so bound UI can follow which item is running.
        /// </summary>
        public static readonly DependencyProperty CurrentItemProperty
            = DependencyProperty.Register("CurrentItem", typeof(BatchService), typeof(BatchServiceBundle), new UIPropertyMetadata(null));

        /// <summary>
        /// Creates the empty item list and the information object that every property wrapper above
        /// casts to.
        /// </summary>
        public BatchServiceBundle()
        {
            ItemList = new List<BatchService>();
            Information = new BatchServiceBuldleInformation();
        }

        /// <summary>
        /// Mode and SavedTime must be set before SetBundleFolderPath, because both decide the
        /// folder layout and name.
        /// </summary>
        public BatchServiceBundle(string modelName, string identifyValue, BatchServiceWorkMode mode)
            : this()
        {
            ModelName = modelName;
            SavedTime = System.DateTime.Now;
            Mode = mode;

            SetBundleFolderPath(identifyValue);
        }

        /// <summary>
        /// Basic (the user's own) and FUS backups go into a per-run folder, DefaultFolder\Model_Id\Model_timestamp.
        /// Other modes share one AUTOBACKUP folder per device.
        /// </summary>
        private void SetBundleFolderPath(string identifyValue)
        {
            if (Mode == BatchServiceWorkMode.Basic || Mode == BatchServiceWorkMode.FUS)
            {
                // Gives "<DefaultFolderPath>\M1_ID\M1_<14-digit time>" for model "M1" and
                // identifier "ID", so each run gets a new folder; "hh" is the 12-hour clock.
                FolderPath = string.Format("{0}\\{1}_{2}\\{3}_{4}",
                                           BatchServiceBundleManagerHelper.DefaultFolderPath,
                                           GetRidOfInvaildCharForFolderPath(ModelName),
                                           GetRidOfInvaildCharForFolderPath(identifyValue),
                                            GetRidOfInvaildCharForFolderPath(ModelName),
                                           SavedTime.ToString("yyyyMMddhhmmss"));
            }
            else
            {
                
                // Gives "<DefaultFolderPath>\M1_ID\AUTOBACKUP", the same folder on every run for
                // that device.
                FolderPath = string.Format("{0}\\{1}_{2}\\AUTOBACKUP",
                                           BatchServiceBundleManagerHelper.DefaultFolderPath,
                                           GetRidOfInvaildCharForFolderPath(ModelName),
                                           GetRidOfInvaildCharForFolderPath(identifyValue));
            }
        }

        /// <summary>
        /// Strips the nine characters Windows forbids in file names, e.g. "A/B:1?" becomes "AB1"; a
        /// null value throws.
        /// </summary>
        private string GetRidOfInvaildCharForFolderPath(string value)
        {
            return value.Replace("\\", "")
                        .Replace("/", "")
                        .Replace("*", "")
                        .Replace(":", "")
                        .Replace("?", "")
                        .Replace("\"", "")
                        .Replace("<", "")
                        .Replace(">", "")
                        .Replace("|", "");
        }

        /// <summary>
        /// Add gives the item a folder under the bundle (creating it for backups) before adding;
        /// AddForRestore keeps whatever folder the item already has.
        /// </summary>
        public void Add(BatchService item)
        {
            OBRARENLogger.Log(string.Format("added service : {0}", item.Type));

            SetItemsFolderPath(item);
            ItemList.Add(item);
        }

        public void AddForRestore(BatchService item)
        {
            ItemList.Add(item);
        }

        /// <summary>
        /// In Basic and FUS mode items share the bundle folder. In other modes multimedia items
        /// share AUTOBACKUP, and the rest go into "AUTOBACKUP\&lt;14-digit time&gt;", so each run's
        /// data sits in its own subfolder.
        /// </summary>
        private void SetItemsFolderPath(BatchService item)
        {
            if (Mode == BatchServiceWorkMode.Basic || Mode == BatchServiceWorkMode.FUS)
            {
                item.FolderPath = FolderPath;
            }
            else
            {
                if (MenuViewModel.GetDisPlayTypeFromServiceType(item.Type) == DisplayType.Multimedia)
                {
                    item.FolderPath = FolderPath;
                }
                else
                {
                    item.FolderPath = string.Format("{0}\\{1}", FolderPath, SavedTime.ToString("yyyyMMddhhmmss"));
                }
            }

            // The directory is created only for backup bundles; a restore must not create an empty
            // folder.
            if (Purpose == BundlePurpose.BackUp && !Directory.Exists(item.FolderPath))
            {
                Directory.CreateDirectory(item.FolderPath);
            }
        }

        public void SetProgressManager(IProgressManager progressManager)
        {
            ProgressManager = progressManager;
        }

        /// <summary>
        /// DeviceHost and ProgressManager must be set before Import, which starts nothing when
        /// DeviceHost is null, and before Export, which passes ProgressManager to each item.
        /// </summary>
        public void Init(IDeviceHost deviceHost, IProgressManager progressManager)
        {
            this.DeviceHost = deviceHost;
            SetProgressManager(progressManager);
        }

        /// <summary>
        /// Lists the item types with a trailing comma each, e.g. Contacts and Photo give
        /// "Contacts,Photo,"; an empty list gives "".
        /// </summary>
        public string GetAllServiceString()
        {
            string result = "";
            ItemList.ForEach(delegate(BatchService tempItem) { result += string.Format("{0},", tempItem.Type); });
            return result;
        }

        /// <summary>
        /// Starts a restore of the whole bundle. A missing folder fails every ready item through
        /// DontStartBatchService; a null DeviceHost starts nothing and raises no event.
        /// </summary>
        public void Import()
        {
            OBRARENLogger.Log("");
            if (!Directory.Exists(this.FolderPath))
            {
                DontStartBatchService();                
                return;
            }

            if (ListBnRProfileInfo == null)
            {
                ListBnRProfileInfo = new List<BnRProfileInfo>();
            }

            if (BadaAdditionalPathList == null)
            {
                BadaAdditionalPathList = new List<string>();
            }


      if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null)
      {
        // Marks the device's backup/restore side not ready before the first item starts.
        this.DeviceHost.DeviceHelper.bBnRReady = false;
      }
            // Allows the first qualifying BK item of this run to start the device restore thread.
            _bFirstRestore = true;
            if (this.DeviceHost != null)
            {
                Import(0);
            }
        }

        /// <summary>
        /// Runs one item; an index outside ItemList returns false without raising any event.
        /// </summary>
        public bool Import(int index)
        {
            if (index < 0 || index > ItemList.Count - 1)
            {
                return false;
            }

            // Bit mask of everything being restored: each non-PIMS type's BackupRestoreItem value
            // ORed in; types that map to 0 add nothing.
            UInt32 CheckedItems = 0;
            foreach (BatchService _item in ItemList)
            {
                if (IsPIMSType(_item.Type) == false)
                {
                    try
                    {
                        CheckedItems |= (UInt32)(ConvertBatchServiceTypetoBnRItem(_item.Type));
                    }
                    catch (ArgumentException)
                    {
                        continue;
                    }
                }
            }

            // CurrentItem must be set before Init and before the CommonBnRService settings below,
            // which all read it.
            CurrentItem = ItemList[index];
            this.CurrentItemIndex = index;
            CurrentItem.Init(this.DeviceHost, ProgressManager);
            if (CurrentItem is CommonBnRService)
            {
                // A CommonBnRService narrows the mask for restore, gets its own bit as
                // CurrentIndex, and learns which type is the last restorable one in the list.
                CheckedItems = (CurrentItem as CommonBnRService).GetRestoreCheckedItem(CheckedItems);
                (CurrentItem as CommonBnRService).CheckedItems = CheckedItems;
                (CurrentItem as CommonBnRService).CurrentIndex = (UInt32)((CurrentItem as CommonBnRService).ConvertBatchServiceTypetoBnRItem(CurrentItem.Type));
                (CurrentItem as CommonBnRService).LastBnRType = FindLastRestoreItem();
            }

            // Only the first BKContentsBatchService, and only with a nonzero mask, launches the
            // device restore; later BK items in the same run do not.
            if( CurrentItem is BKContentsBatchService && _bFirstRestore == true && CheckedItems > 0)
            {
                _bFirstRestore = false;
                InitRestore(CheckedItems);
            }
            OBRARENLogger.Log(string.Format("ImportItem = {0}", CurrentItem.Type));
            // Subscribes before calling Import so the chaining handler is attached even if the
            // item finishes during the call.
            CurrentItem.BatchItemImportExport_Finished += new BatchServiceEventHandler(CurrentItem_BatchItemImport_Finished);
            CurrentItem.Import();

            return true;
        }

        /// <summary>
        /// Types listed here are left out of the restore mask built by Import(int); Export(int)
        /// puts every type in its mask.
        /// </summary>
        private bool IsPIMSType(BatchServiceType type)
        {
            switch (type)
            {
                case BatchServiceType.Contacts:
                case BatchServiceType.SPlanner:
                 case BatchServiceType.Calendar:
                    case BatchServiceType.Task:
                    case BatchServiceType.Memo:
                    case BatchServiceType.SMemo:
                    case BatchServiceType.SMemo2:
                    case BatchServiceType.TMemo2:
                    case BatchServiceType.SNote:
                    case BatchServiceType.Calllog:
                    case BatchServiceType.Wallpaper:
                    case BatchServiceType.Alarm:
                    case BatchServiceType.SHealth:
                    case BatchServiceType.Message:
                    case BatchServiceType.StoryAlbum:
                    case BatchServiceType.LocationServiceGartatra:
                    case BatchServiceType.WIFI:
                    case BatchServiceType.LockScreen:
                    case BatchServiceType.AsyncRingtone:
                    case BatchServiceType.Radio:
                    case BatchServiceType.SNote3:
                    case BatchServiceType.NMemo:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Prepares the shared device state, then starts the restore on a new thread. The three
        /// AutoResetEvents are created only if missing and are reused across runs.
        /// GetRestoreFileInfo must fill BatchRestoreInfoList and BackupCheckedItems must be set
        /// before the thread starts, because StartRestore runs on it.
        /// </summary>
        private void InitRestore(UInt32 checkedItem)
        {
			OBRARENLogger.Log("[BatchService] InitRestore()");
            if(this.DeviceHost.UpdateBnREvent == null)
            {
                this.DeviceHost.UpdateBnREvent = new System.Threading.AutoResetEvent(false);
            }

            if (this.DeviceHost.UpdateInEEvent == null)
            {
                this.DeviceHost.UpdateInEEvent = new System.Threading.AutoResetEvent(false);
            }

            if(this.DeviceHost.BnRCancelEvent == null)
            {
                this.DeviceHost.BnRCancelEvent = new System.Threading.AutoResetEvent(false);
            }
            
            DeviceHost.BnRAllFail = false;
            this.DeviceHost.DeviceHelper.bExceptAppRestore = false;

            GetRestoreFileInfo(CurrentItem);

            DeviceHost.BackupCheckedItems = checkedItem;
            _RestoreThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(StartRestoreFunc));
            _RestoreThread.Start(this);
        }

        /// <summary>
        /// Thread body: resets both update events, then blocks on the UI dispatcher while SBUPath
        /// is cleared and StartRestore is called there.
        /// </summary>
        void StartRestoreFunc(object obj)
        {
           OBRARENLogger.Log("[BatchService] StartRestoreFunc()");
           DeviceHost.UpdateBnREvent.Reset();
           DeviceHost.UpdateInEEvent.Reset();
           Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.DeviceHost.SBUPath = string.Empty;
                    this.DeviceHost.StartRestore();
                }));
        }
        
        /// <summary>
        /// Builds one BatchRestoreFileInfo per item from the profile entries and stores them on
        /// DeviceHost. The parameter hides the CurrentItem property and is expected to be a
        /// CommonBnRService.
        /// </summary>
        private void GetRestoreFileInfo(BatchService CurrentItem)
        {            
            if(DeviceHost == null)
            {
              return;
            }

            OBRARENLogger.Log("[BatchService] GetRestoreFileInfo()");
            
            (CurrentItem as CommonBnRService)._listBnRProfileInfo = ListBnRProfileInfo;
            (CurrentItem as CommonBnRService).GetContentsProfile();

            // The list is reused across restores, so it is cleared to drop the previous run's
            // entries.
            if (DeviceHost.BatchRestoreInfoList == null)
            {
                DeviceHost.BatchRestoreInfoList = new List<BatchRestoreFileInfo>();
            }
            else
            {
                DeviceHost.BatchRestoreInfoList.Clear();
            }

            foreach (BatchService item in ItemList)
            {
                // When several items carry app info, the last one in the list wins.
                if (item.AppInfoList != null && item.AppInfoList.Count > 0)
                {
                    this.DeviceHost.AppInfoList = item.AppInfoList;
                }

                BatchRestoreFileInfo restoreFileInfo = new BatchRestoreFileInfo();

                // Each item starts from the bundle folder. For each matching profile target path,
                // the local path is the bundle folder plus the part after the first backslash,
                // prefixed with the item's FileName.
                string batchFilePath = FolderPath;
                // The item type is converted to a BackupRestoreItem, which selects the matching
                // profile entries.
                BackupRestoreItem contentsType = (CurrentItem as CommonBnRService).ConvertBatchServiceTypetoBnRItem(item.Type);                

                //Find TargetPath
                foreach (BnRProfileInfo profileInfo in ListBnRProfileInfo)
                {
                    if (profileInfo.contentValue == contentsType)
                    {
                        // With several target paths the last one wins. Each path needs a
                        // backslash, e.g. "a\b\c.bk" gives device folder "a\b" and file part
                        // "b\c.bk", so the local path is FolderPath + "\" + item.FileName +
                        // "b\c.bk", with no separator after FileName.
                        foreach (string path in profileInfo.TargetPaths)
                        {
                            restoreFileInfo._devicePath = path;

                            int index = path.LastIndexOf('\\');
                            restoreFileInfo._deviceFolderPath = path.Substring(0, index);

                            // COMMON items keep the bundle folder itself as their local path.
                            if (contentsType != BackupRestoreItem.COMMON)
                            {
                                index = path.IndexOf('\\') + 1;
                                string batchFileName = path.Substring(index, path.Length - index);
                                batchFilePath = FolderPath + '\\' + item.FileName + batchFileName;
                            }
                        }
                    }
                }

                restoreFileInfo._contentType = contentsType;
                restoreFileInfo._deviceModelName = ModelName;
                restoreFileInfo._localPath = batchFilePath;

                Kies.Common.MDG.ContentBlock data = new Kies.Common.MDG.ContentBlock();
                data.strBlockPath = batchFilePath;
                data.strTitle = item.BnRType;
                data.strVersion = item.BnRVersion;

                // A size of 0 is filled in from the file on disk when the file exists, and the
                // item keeps it; otherwise the block size stays 0.
                if (item.FileSize == 0 && File.Exists(batchFilePath))
                {
                    FileInfo fileInfo = new FileInfo(batchFilePath);
                    item.FileSize = fileInfo.Length;
                }

                data.ulBlockSize = (ulong)item.FileSize;

                restoreFileInfo.Data = data;

                DeviceHost.BatchRestoreInfoList.Add(restoreFileInfo);
            }

            OBRARENLogger.Log("[BatchService] BatchRestoreInfoList count = " + DeviceHost.BatchRestoreInfoList.Count);
        }

        /// <summary>
        /// Chains restore items. Past the end it cleans the list, sets FileSize and raises the
        /// bundle event. Device memory full or a call during work while more items remain cancels
        /// the rest and reports Fail; any other result moves on to the next item.
        /// </summary>
        void CurrentItem_BatchItemImport_Finished(BatchServiceResultState resultState, BatchServiceSaveFailReason saveFailReason)
        {
            CurrentItem.BatchItemImportExport_Finished -= CurrentItem_BatchItemImport_Finished;

            int nextIndex = CurrentItemIndex + 1;
            // nextIndex is -1 only when CurrentItemIndex was set to -2 by a cancel, so that case
            // reports UserCancel instead of Successful.
            if (nextIndex == -1 || nextIndex >= ItemList.Count)
            {
                CleanUpTheList();
                // When the whole bundle was one Music item with nothing to save, the size is
                // forced to 0 instead of being read from the list.
                if (saveFailReason == BatchServiceSaveFailReason.NoDataToSave && ItemList.Count == 1 && ItemList[0].Type == BatchServiceType.Music)
                {
                    FileSize = 0;
                }
                else
                {
                    FileSize = BatchServiceBundleManagerHelper.GetImportFileSize(ItemList);
                }
                BatchServiceResultState result = nextIndex == -1 ? BatchServiceResultState.UserCancel : BatchServiceResultState.Successful;
                OBRARENLogger.Log(string.Format("Batch Import Completed : {0}", result));
                if (_batchItemImportExportFinished != null)
                {
                    _batchItemImportExportFinished(result, saveFailReason);
                }
            }
            else
            {
                if (resultState == BatchServiceResultState.Fail &&
                   (saveFailReason == BatchServiceSaveFailReason.DeviceMemoryFull ||
                    saveFailReason == BatchServiceSaveFailReason.CallingWhileProcess))
                {
                    // Cancel(false) sets the index to -2 and marks the remaining ready items Fail
                    // with the current item's reason before the list is cleaned.
                    Cancel(false);

                    CleanUpTheList();
                    if (_batchItemImportExportFinished != null)
                    {
                        _batchItemImportExportFinished(resultState, saveFailReason);
                    }
                }
                else
                {
                    Import(nextIndex);
                }
            }
        }

        /// <summary>
        /// Starts a backup of the whole bundle: creates the folder if needed, resets the per-run
        /// listing flags and shared multimedia container, and makes sure both path lists exist
        /// before item 0 starts.
        /// </summary>
        public void Export()
        {
            OBRARENLogger.Log("");
            if (!Directory.Exists(this.FolderPath))
            {
                Directory.CreateDirectory(FolderPath);
            }

            if (_multimediaItems != null)
            {
                _multimediaItems.Clear();
                _multimediaFileListed = false;
            }
            _bkFileListed = false;
            
            if (ListBnRProfileInfo == null)
            {
                ListBnRProfileInfo = new List<BnRProfileInfo>();
            }

      if (BadaAdditionalPathList == null)
      {
          BadaAdditionalPathList = new List<string>();
      }

      if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null)
      {
        this.DeviceHost.DeviceHelper.bBnRReady = false;
      }

            Export(0);
        }

        /// <summary>
        /// Runs one item; an index outside ItemList returns false without raising any event. Unlike
        /// Import(int), the mask includes every type.
        /// </summary>
        public bool Export(int index)
        {
            if (index < 0 || index > ItemList.Count - 1)
            {
                return false;
            }

            UInt32 CheckedItems = 0;
            foreach (BatchService _item in ItemList)
            {
                try
                {
                    CheckedItems |= (UInt32)(ConvertBatchServiceTypetoBnRItem(_item.Type));
                }
                catch (ArgumentException)
                {
                    continue;
                }
            }

            CurrentItem = ItemList[index];
            // The folder is set again here because items added with AddForRestore, or reused, may
            // not have it yet.
            SetItemsFolderPath(CurrentItem);
            CurrentItem.ProgressManager = ProgressManager;
            CurrentItem.State = BatchServiceState.Ing;
            CurrentItemIndex = index;
            CurrentItem.BatchItemImportExport_Finished += new BatchServiceEventHandler(CurrentItem_BatchItemExport_Finished);
            if (CurrentItem is CommonBnRService)
            {
                (CurrentItem as CommonBnRService).CheckedItems = CheckedItems;
                (CurrentItem as CommonBnRService).CurrentIndex = (UInt32)((CurrentItem as CommonBnRService).ConvertBatchServiceTypetoBnRItem(CurrentItem.Type));
                (CurrentItem as CommonBnRService)._listBnRProfileInfo = ListBnRProfileInfo;
                (CurrentItem as CommonBnRService)._BadaAdditionalPathList = BadaAdditionalPathList;
                (CurrentItem as CommonBnRService).LastBnRType = FindLastBackupItem();
            }

            if (CurrentItem is MultimediaBatchService)
            {
                if (_multimediaItems == null)
                {
                    _multimediaItems = new Dictionary<BatchServiceType, Dictionary<IDeviceConnectionInfo, MultimediaTransferItem>>();
                }
                (CurrentItem as MultimediaBatchService).SetListContainer(ref _multimediaItems);
                // Only the first multimedia item of the run lists files into the shared container.
                if (!_multimediaFileListed)
                {
                    (CurrentItem as MultimediaBatchService).MultimediaListing = true;            
                    _multimediaFileListed = true;
                }
            }
            else if (CurrentItem is BKContentsBatchService && !_bkFileListed && CurrentItem.Type != BatchServiceType.Application)
            {
                (CurrentItem as BKContentsBatchService).BKFileListing = true;
                _bkFileListed = true;
            }

            if (CurrentItem.Type == BatchServiceType.BnRMessage)
            {
                _bkFileTransfer = true;
            }

            if (CurrentItem is MultimediaBatchService == false)
            {
                // The first character of FilePath is used as the drive letter, e.g. "C:\..." gives
                // "C".
                string strDriveLetter = FilePath.Substring(0, 1);
                DriveInfo driveInfo = new DriveInfo(strDriveLetter);

                // Below 10,000,000 free bytes the remaining items are failed as not enough
                // storage. CurrentItem.Export still runs, and its finished callback then sees
                // index -1.
                if (driveInfo.AvailableFreeSpace < 10 * 1000 * 1000)
                {
                    CurrentItem._isLocalMemoryFull = true;
                    CancelByLocalMemoryFull(true);
                }
            }

            OBRARENLogger.Log(string.Format("ExportItem = {0}", CurrentItem.Type));
            CurrentItem.Export();
            return true;
        }

        /// <summary>
        /// Returns the last item, in list order, whose type is one of the listed device
        /// backup/restore types, or None if there is none. FindLastBackupItem adds Video, Music,
        /// Photo and Others to the set.
        /// </summary>
        private BatchServiceType FindLastRestoreItem()
        {
            BatchServiceType lastItem = BatchServiceType.None;

            foreach (BatchService _item in ItemList)
            {
                if (_item.Type == BatchServiceType.EMail ||
                    _item.Type == BatchServiceType.Configuration ||
                    _item.Type == BatchServiceType.BookMark ||
                    _item.Type == BatchServiceType.MiniDiary ||
                    _item.Type == BatchServiceType.Network ||
                    _item.Type == BatchServiceType.Navigation ||
                    _item.Type == BatchServiceType.PenMemo ||
                    _item.Type == BatchServiceType.BnRMessage ||
                    _item.Type == BatchServiceType.BnRCallLog ||
                    _item.Type == BatchServiceType.Application)
                {
                    lastItem = _item.Type;
                }
            }

            return lastItem;
        }

        private BatchServiceType FindLastBackupItem()
        {
            BatchServiceType lastItem = BatchServiceType.None;

            foreach (BatchService _item in ItemList)
            {
                if (_item.Type == BatchServiceType.EMail ||
                    _item.Type == BatchServiceType.Configuration ||
                    _item.Type == BatchServiceType.BookMark ||
                    _item.Type == BatchServiceType.MiniDiary ||
                    _item.Type == BatchServiceType.Network ||
                    _item.Type == BatchServiceType.Navigation ||
                    _item.Type == BatchServiceType.PenMemo ||
                    _item.Type == BatchServiceType.BnRMessage ||
                    _item.Type == BatchServiceType.BnRCallLog ||
                    _item.Type == BatchServiceType.Application ||
                    _item.Type == BatchServiceType.Video ||
                    _item.Type == BatchServiceType.Music ||
                    _item.Type == BatchServiceType.Photo ||
                    _item.Type == BatchServiceType.Others)
                {
                    lastItem = _item.Type;
                }
            }

            return lastItem;
        }

        /// <summary>
        /// Chains backup items the same way as the import handler. At the end, or after device
        /// memory full or a call during work, the bundle totals are taken from the folder on disk.
        /// </summary>
        void CurrentItem_BatchItemExport_Finished(BatchServiceResultState resultState, BatchServiceSaveFailReason saveFailReason)
        {
            CurrentItem.BatchItemImportExport_Finished -= CurrentItem_BatchItemExport_Finished;

            int nextIndex = CurrentItemIndex + 1;
            if (nextIndex == -1 || nextIndex >= ItemList.Count)
            {
                CleanUpTheServices(saveFailReason, nextIndex == -1);
            }
            else
            {
                if (resultState == BatchServiceResultState.Fail &&
                   (saveFailReason == BatchServiceSaveFailReason.DeviceMemoryFull ||
                    saveFailReason == BatchServiceSaveFailReason.CallingWhileProcess))
                {
                    Cancel(false);
                    CleanUpTheServices(saveFailReason, nextIndex == -1);
                }
                else
                {
                    Export(nextIndex);
                }
            }
        }

        /// <summary>
        /// Counts and sizes come from the folder on disk, not from the items. The result is
        /// UserCancel or Successful even after an abort, and saveFailReason carries the cause.
        /// </summary>
        private void CleanUpTheServices(BatchServiceSaveFailReason saveFailReason, bool userCancel)
        {
            CleanUpTheList();

            ItemsCount = BatchServiceBundleManagerHelper.GetItemsCountOnDirectory(FolderPath);
            FileSize = BatchServiceBundleManagerHelper.GetDirectorySize(FolderPath);
            BatchServiceResultState result = userCancel ? BatchServiceResultState.UserCancel : BatchServiceResultState.Successful;
            OBRARENLogger.Log(string.Format("Batch Export completed : {0}", result));
            if (_batchItemImportExportFinished != null)
            {
                _batchItemImportExportFinished(result, saveFailReason);
            } 
        }

        /// <summary>
        /// Copies the bundle to another device. The helper is stored for every item, and multimedia
        /// listing is reset so the first multimedia item lists again.
        /// </summary>
        public void ExportToOtherDevice(IDeviceHelper otherdeviceHelper)
        {
            OBRARENLogger.Log("");
            this.OtherdeviceHelper = otherdeviceHelper;

            if (_multimediaItems != null)
            {
                _multimediaItems.Clear();
            }
            _multimediaFileListed = false;

            ExportToOtherDevice(0);
        }

        /// <summary>
        /// Unlike Export(int), there is no mask, no free-space check and no folder creation; every
        /// item uses the bundle folder directly.
        /// </summary>
        public bool ExportToOtherDevice(int index)
        {
            if (index < 0 || index > ItemList.Count - 1)
            {
                return false;
            }

            CurrentItem = ItemList[index];
            CurrentItem.FolderPath = FolderPath;
            CurrentItem.ProgressManager = ProgressManager;
            CurrentItem.State = BatchServiceState.Ing;
            CurrentItemIndex = index;
            CurrentItem.BatchItemImportExport_Finished += new BatchServiceEventHandler(CurrentItem_BatchItemTransferItems_Finished);
            if (CurrentItem is MultimediaBatchService)
            {
                if (_multimediaItems == null)
                {
                    _multimediaItems = new Dictionary<BatchServiceType, Dictionary<IDeviceConnectionInfo, MultimediaTransferItem>>();
                }
                (CurrentItem as MultimediaBatchService).SetListContainer(ref _multimediaItems);
                if (!_multimediaFileListed)
                {
                    (CurrentItem as MultimediaBatchService).MultimediaListing = true;
                    _multimediaFileListed = true;
                }
            }
            OBRARENLogger.Log(string.Format("ExportToOtherDeviceItem = {0}", CurrentItem.Type));
            CurrentItem.ExportToOtherDevice(OtherdeviceHelper);
            return true;
        }

        /// <summary>
        /// Adds each multimedia item's size to the bundle total. In this path a failed item never
        /// stops the chain; only a cancel (-1) ends it early.
        /// </summary>
        void CurrentItem_BatchItemTransferItems_Finished(BatchServiceResultState resultState, BatchServiceSaveFailReason saveFailReason)
        {
            CurrentItem.BatchItemImportExport_Finished -= CurrentItem_BatchItemTransferItems_Finished;

            if (CurrentItem is MultimediaBatchService)
            {
                FileSize += CurrentItem.FileSize;
            }
            int nextIndex = CurrentItemIndex + 1;
            if (nextIndex == -1 || nextIndex >= ItemList.Count)
            {
                CleanUpTheList();
                BatchServiceResultState result = nextIndex == -1 ? BatchServiceResultState.UserCancel : BatchServiceResultState.Successful;
                OBRARENLogger.Log(string.Format("Batch TransferITems Complated : {0}", result));
                if (_batchItemImportExportFinished != null)
                {
                    _batchItemImportExportFinished(result, saveFailReason);
                }
            }
            else
            {
                ExportToOtherDevice(nextIndex);
            }
        }

        /// <summary>
        /// Removes items in Fail, Cancel, CanNotTransfer or Pass state and records their type names
        /// in a fresh FailorCancelItemList. AllServicesSuccess is true only when none were removed.
        /// Removal goes through a separate list so ItemList is not changed while being searched.
        /// </summary>
        public void CleanUpTheList()
        {
            FailorCancelItemList = new List<string>();
            List<BatchService> tobeRemovedList = ItemList.FindAll(delegate(BatchService item) { return item.State == BatchServiceState.Fail ||
                                                                                                       item.State == BatchServiceState.Cancel ||                                                                                                      
                                                                                                       item.State == BatchServiceState.CanNotTransfer ||
                                                                                                       item.State == BatchServiceState.Pass; });

            AllServicesSuccess = tobeRemovedList.Count == 0 ? true : false;
            tobeRemovedList.ForEach(delegate(BatchService rItem) 
            {
                FailorCancelItemList.Add(rItem.Type.ToString());
                ItemList.Remove(rItem); 
            });
        }

        /// <summary>
        /// Deletes the folder and everything in it; any failure, such as a missing folder or a
        /// locked file, is only logged.
        /// </summary>
        public void CleanUptheBackupFolder()
        {
            try
            {
                System.IO.Directory.Delete(FolderPath, true);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
            }
        }

        public BatchServiceState State
        {
            get { return (BatchServiceState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// Defaults to Ready.
        /// </summary>
        public static readonly DependencyProperty StateProperty
            = DependencyProperty.Register("State", typeof(BatchServiceState), typeof(BatchServiceBundle), new UIPropertyMetadata(BatchServiceState.Ready));

        public BatchServiceSaveFailReason SaveFailReason { get; set; }

        public int ImportingItemsCount { get; set; }
        public Int64 ImportingFileSize { get; set; }

        /// <summary>
        /// Ends the bundle before it starts: index -2, every still-ready item fails with
        /// FolderNotExist, and the bundle event reports Fail.
        /// </summary>
        public void DontStartBatchService()
        {
            CurrentItemIndex = -2;
            foreach (BatchService item in ItemList)
            {
                if (item.State == BatchServiceState.Ready)
                {
                    item.State = BatchServiceState.Fail;
                    item.SaveFailReason = BatchServiceSaveFailReason.FolderNotExist;
                }
            }
            BatchServiceResultState result = BatchServiceResultState.Fail;
            if (_batchItemImportExportFinished != null)
            {
                _batchItemImportExportFinished(result, BatchServiceSaveFailReason.FolderNotExist);
            }
        }

        /// <summary>
        /// The static user-cancel flag is set even when nothing is running. A negative index means
        /// no run or an earlier cancel, so the method returns. Otherwise the index becomes -2, so
        /// the running item's finished callback ends the chain.
        /// </summary>
        public void Cancel(bool userCancel)
        {
            BatchService._isUserCancel = userCancel;
            if (this.CurrentItemIndex < 0)
            {
                return;
            }

            CurrentItemIndex = -2;
            if (CurrentItem != null)
            {
                // Only a user cancel stops the running item. The flag is cleared right after,
                // while a non-user cancel leaves it false.
                if (userCancel)
                {
                    if (CurrentItem.State != BatchServiceState.Successed)
                    {
                        BatchImportingExportingViewModel.LastState = BatchServiceState.Cancel;
                    }
                    CurrentItem.Cancel();
                    BatchService._isUserCancel = false;
                }


            }

            foreach (BatchService item in ItemList)
            {
                if (item.State == BatchServiceState.Ready)
                {
                    item.State = BatchServiceState.Fail;
                    if (userCancel)
                    {
                        BatchImportingExportingViewModel.LastState = BatchServiceState.Cancel;
                        item.SaveFailReason = BatchServiceSaveFailReason.UserCancel;
                    }
                    else
                    {
                        // Remaining items take over the current item's reason when it was a call
                        // or device memory full; any other reason is reported as DeviceError.
                        if (CurrentItem.SaveFailReason == BatchServiceSaveFailReason.CallingWhileProcess ||
                             CurrentItem.SaveFailReason == BatchServiceSaveFailReason.DeviceMemoryFull)
                        {
                            item.SaveFailReason = CurrentItem.SaveFailReason;
                        }
                        else
                        {
                            item.SaveFailReason = BatchServiceSaveFailReason.DeviceError;
                        }
                    }
                }
            }
            OBRARENLogger.Log("Batch Service Cancel");
        }

        /// <summary>
        /// The flag selects both action and reason. True cancels the running item and uses
        /// NotEnoughStorage; false leaves the running item alone and uses DeviceMemoryFull. Both
        /// mark the ready items as local-memory-full.
        /// </summary>
        public void CancelByLocalMemoryFull(bool bMemoryFull)
        {
            if (this.CurrentItemIndex < 0)
            {
                return;
            }

            CurrentItemIndex = -2;
            if (CurrentItem != null)
            {
                if (bMemoryFull)
                {
                    CurrentItem.Cancel();
                }
            }

            foreach (BatchService item in ItemList)
            {
                if (item.State == BatchServiceState.Ready)
                {
                    item.State = BatchServiceState.Fail;
                    item.SaveFailReason = bMemoryFull ? BatchServiceSaveFailReason.NotEnoughStorage : BatchServiceSaveFailReason.DeviceMemoryFull;
                    item._isLocalMemoryFull = true;
                }
            }
        }

        /// <summary>
        /// Same as a user cancel.
        /// </summary>
        public void Cancel()
        {
            Cancel(true);
        }

        /// <summary>
        /// True only when some item has exactly the SMemo type; SMemo2 and the other memo types do
        /// not count.
        /// </summary>
        public bool IsSupportSMemo()
        {

            if (this.ItemList == null || this.ItemList.Count == 0)
                return false;
            foreach (BatchService item in ItemList)
            {
                if (item.Type == BatchServiceType.SMemo)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Stores the connection info and folder in private fields.
        /// </summary>
        public void SetInternalDCAndSnoteDefaultFolder(IDeviceConnectionInfo info, string snoteDefaultFolder)
        {
            _internalDC = info;
            _SNoteDefaultFolder = snoteDefaultFolder;
        }

        /// <summary>
        /// Maps by enum name: Contacts to PHONEBOOK, BnRMessage to MESSAGE, BnRCallLog to CALL, and
        /// Message and Calllog to 0. Any other name is parsed case-insensitively; a failed parse is
        /// logged and gives 0, so this method never throws.
        /// </summary>
        private BackupRestoreItem ConvertBatchServiceTypetoBnRItem(BatchServiceType type)
        {
            BackupRestoreItem item = 0;
            try
            {
                String strType = type.ToString();

                if (strType == "Contacts")
                {
                    strType = "PHONEBOOK";
                }
                else if (strType == "BnRMessage")
                {
                    strType = "MESSAGE";
                }
                else if (strType == "BnRCallLog")
                {
                    strType = "CALL";
                }
                else if (strType == "Message" || strType == "Calllog")
                    return 0;
                            
                item = (BackupRestoreItem)Enum.Parse(typeof(BackupRestoreItem), strType, true);                
                
            }
            catch (Exception)
            {
                OBRARENLogger.Log("ConvertBatchServiceTypetoBnRItem Fail : " + type.ToString());
            }

            return item;
        }

        /// <summary>
        /// Set by ExportToOtherDevice(helper) and passed to each item by ExportToOtherDevice(int).
        /// </summary>
        private IDeviceHelper OtherdeviceHelper;
        /// <summary>
        /// Runs StartRestoreFunc; started by InitRestore.
        /// </summary>
        protected System.Threading.Thread _RestoreThread;
        /// <summary>
        /// Created empty by Import or Export when null and handed by reference to CommonBnRService
        /// items; GetRestoreFileInfo matches its entries by contentValue.
        /// </summary>
        private List<BnRProfileInfo> ListBnRProfileInfo ;
        /// <summary>
        /// Created empty by Import or Export when null and handed to CommonBnRService items during
        /// export.
        /// </summary>
        public List<string> BadaAdditionalPathList ;
    }
}
