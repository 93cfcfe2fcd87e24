using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.DeviceHost.Popup.Converter;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup
{
    // The restore view model's steps that its pieces call: the file
    // transfer loop, the result step, cancel/complete and the release of the run.
    public partial class RestoreDlgVM
    {
        #region Start

        /// <summary>The restore of the device host's device (its events, its connections, its results).</summary>
        public RestoreDlgVM(IDeviceHost devicehost, IDeviceHelper deviceHelper)
        {
            _devicehost = devicehost;
            _deviceHelper = deviceHelper;
        }

        /// <summary>
        /// Starts the restore of a batch (import/export) run: the files of the checked kinds of
        /// the batch list go to the device, the applications of the run are those of the host's
        /// list, and the device is asked to get ready for the kinds (its answer comes to
        /// RestoreEvent; each step is reported through SetRestoreResult). False without the
        /// device's connection or with no file of a checked kind.
        /// </summary>
        public bool StartBatchRestore(List<BatchRestoreFileInfo> batchList, uint checkedItems, List<Kies.Interface.Framework.BnRApplicationInfo> appInfoList)
        {
            if (!GetConnectionList())
            {
                return false;
            }
            GetBnRProfileInfo();

            ObservableCollection<RestoreContent> contents = new ObservableCollection<RestoreContent>();
            NewSBUFileInfo(null, appInfoList);
            foreach (BatchRestoreFileInfo batchInfo in BatchRestoreFiles.OfCheckedKinds(batchList, checkedItems))
            {
                RestoreFileInfo info = new RestoreFileInfo();
                info._deviceModelName = batchInfo._deviceModelName;
                info._devicePath = batchInfo._devicePath;
                info._localPath = batchInfo._localPath;
                info._deviceFolderPath = batchInfo._deviceFolderPath;
                info._localFolderPath = batchInfo._localFolderPath;
                info._contentType = batchInfo._contentType;
                info.Data = batchInfo.Data;
                _listRestoreFileInfo.Add(info);
                CurrentSBUFileInfo.ModelName = info._deviceModelName;
                if (!contents.Any(m => m.BnRContentType == info._contentType))
                {
                    contents.Add(new RestoreContent(info._contentType, RestoreState.Ready));
                }
            }
            if (_listRestoreFileInfo.Count == 0)
            {
                Log("StartBatchRestore : no file of the checked kinds " + checkedItems.ToString("X"));
                return false;
            }

            _bImportExport = true;
            RestoreItemProperty = new RestoreItem(contents);
            StartDeviceSteps(checkedItems);
            return true;
        }

        /// <summary>
        /// Starts the restore of a backup file (.sbu) that the user picked, as the popup's own run
        /// (no batch caller waits; the device's restore is finished by the steps). The file is
        /// unpacked into a work folder of this restore only (_targetPath, two levels below it;
        /// UnInitialize deletes it); the entries of the kinds that it holds and the device's
        /// profile takes become the files to restore (GetFileListFromSBU, the applications of the
        /// file's own lists with their descriptors), each kind's row is checked and the device is
        /// asked to get ready for them. False without the device's connection, when the file can't be read, or when it
        /// holds nothing that the device takes.
        /// </summary>
        public bool StartSBURestore(string sbuPath)
        {
            if (!GetConnectionList())
            {
                return false;
            }
            GetBnRProfileInfo();

            _targetPath = Path.Combine(Path.GetTempPath(), "KiesRestore" + DateTime.Now.ToFileTimeUtc().ToString()) + @"\sbu\files";
            Kies.Common.MDG.SBUManager sbu = null;
            try
            {
                Directory.CreateDirectory(_targetPath);
                sbu = new Kies.Common.MDG.SBUManager();
                sbu.TargetFilePath = _targetPath;
                sbu.FileFlag = (uint)Kies.Common.MDG.SBU_MODE.ALL;
                if (sbu.Open(sbuPath) != 0 || sbu.Parse() != 0)
                {
                    Log("StartSBURestore : the file can't be read " + sbuPath);
                    return false;
                }

                NewSBUFileInfo(sbu.header.strModelName, null);
                CurrentSBUFileInfo.FullPath = sbuPath;
                CurrentSBUFileInfo.FileName = Path.GetFileName(sbuPath);

                // Contacts, calendar, tasks and memo are kept as content blocks (each with its group's), not as entries.
                Dictionary<BackupRestoreItem, Kies.Common.MDG.ContentBlock[]> pims = new Dictionary<BackupRestoreItem, Kies.Common.MDG.ContentBlock[]>
                {
                    { BackupRestoreItem.PIMS, new[] { sbu.ContactBlock, sbu.ContGroupBlock } },
                    { BackupRestoreItem.PersonalCalendar, new[] { sbu.CalendarBlock, sbu.CalGroupBlock } },
                    { BackupRestoreItem.ToDoList, new[] { sbu.TaskBlock, sbu.TaskGroupBlock } },
                    { BackupRestoreItem.Memo, new[] { sbu.MemoBlock, new Kies.Common.MDG.ContentBlock() } }
                };
                IDeviceProfile profile = _deviceHelper.Device.GetDeviceProfile("Contents");
                List<BackupRestoreItem> kinds = SBURestoreKinds.Supported(sbu.FileList.Select(m => GetFileType(m.m_field.efileType)).Concat(pims.Keys),
                    category => profile != null && profile.GetFieldInfo((int)category) != null);
                List<RestoreFileInfo> appFiles = new List<RestoreFileInfo>();
                foreach (BackupRestoreItem kind in kinds)
                {
                    if (SBURestoreKinds.IsApplication(kind))
                    {
                        appFiles.AddRange(GetFileListFromSBU(sbu, kind));
                    }
                    else if (pims.ContainsKey(kind))
                    {
                        foreach (KeyValuePair<BackupRestoreItem, string> part in SBURestoreKinds.PimsParts(kind, pims[kind][0], pims[kind][1]))
                        {
                            RestoreFileInfo info = new RestoreFileInfo();
                            info._contentType = part.Key;
                            info._localPath = part.Value;
                            _listRestoreFileInfo.Add(info);
                        }
                    }
                    else
                    {
                        _listRestoreFileInfo.AddRange(GetFileListFromSBU(sbu, kind));
                    }
                }
                if (appFiles.Count > 0)
                {
                    CurrentSBUFileInfo._appListManager = SBURestoreKinds.FileApplications(appFiles.Select(m => m._localPath));
                    AddApplicationFiles(appFiles);
                }
            }
            catch (Exception ex)
            {
                Log("StartSBURestore : " + ex.Message);
                return false;
            }
            finally
            {
                if (sbu != null)
                {
                    sbu.Close();
                }
            }

            if (_listRestoreFileInfo.Count == 0)
            {
                Log("StartSBURestore : nothing of " + sbuPath + " that the device takes");
                return false;
            }

            // One row a kind, in the order the rows are read by (RestoreUIIndex); the rows of the
            // kinds the file holds are checked.
            ObservableCollection<RestoreContent> contents = new ObservableCollection<RestoreContent>();
            foreach (RestoreUIIndex index in Enum.GetValues(typeof(RestoreUIIndex)))
            {
                BackupRestoreItem kind = (BackupRestoreItem)Enum.Parse(typeof(BackupRestoreItem), index.ToString(), true);
                bool held = _listRestoreFileInfo.Exists(m => m._contentType == kind ||
                    (kind == BackupRestoreItem.Application && SBURestoreKinds.IsApplication(m._contentType)));
                RestoreContent content = new RestoreContent(kind, RestoreState.Ready);
                content.IsChecked = held;
                content.IsDataExist = held;
                contents.Add(content);
            }

            // The kinds asked for are the checked rows (java and widget entries go under the
            // application row).
            RestoreItemProperty = new RestoreItem(contents);
            RefreshAllCheckitems();
            _bImportExport = false;
            StartDeviceSteps(selectedItems);
            return true;
        }

        /// <summary>
        /// The application entries of the file that go to the device, those of the checked
        /// applications: on Android their data with the list (.bk); elsewhere their files with the
        /// list of their category and its descriptor, written in the work folder (MakeXMLFile).
        /// </summary>
        private void AddApplicationFiles(List<RestoreFileInfo> appFiles)
        {
            checkApplicationInfoList.Clear();
            checkApplicationInfoList.AddRange(CurrentSBUFileInfo._appListManager._ListAppListInfo.FindAll(m => m.IsChecked));

            List<RestoreFileInfo> templist = new List<RestoreFileInfo>();
            int listappcount = 0;
            string bkfilelocalpath = string.Empty;
            if (CurrentPlatformName.ToLowerInvariant().Contains("android"))
            {
                MakeApplicationFileListforAndroid(templist, appFiles, ref listappcount, ref bkfilelocalpath);
            }
            else
            {
                string appFile, appRoot, appPath, javaFile, javaRoot, javaPath, widgetFile, widgetRoot, widgetPath;
                bool badacheck, javacheck, widgetcheck;
                RestoreFileInfo xmlfileInfoBada, xmlfileInfoJava, xmlfileInfoWidget;
                DescriptorTarget(appFiles, "application.bk", out appFile, out appRoot, out appPath);
                DescriptorTarget(appFiles, "java.bk", out javaFile, out javaRoot, out javaPath);
                DescriptorTarget(appFiles, "widget.bk", out widgetFile, out widgetRoot, out widgetPath);
                MakeXMLFile(appFile, appRoot, appPath, javaFile, javaRoot, javaPath, widgetFile, widgetRoot, widgetPath,
                    out badacheck, out javacheck, out widgetcheck, out xmlfileInfoBada, out xmlfileInfoJava, out xmlfileInfoWidget);
                MakeApplicationFileList(templist, appFiles, ref listappcount, ref bkfilelocalpath, badacheck, javacheck, widgetcheck,
                    xmlfileInfoBada, xmlfileInfoJava, xmlfileInfoWidget);
            }
            Log("Application files = " + listappcount.ToString() + " / list = " + bkfilelocalpath);
            _listRestoreFileInfo.AddRange(templist);
        }

        /// <summary>A category's descriptor goes beside its list (.bk) on the device, named after it (.xml).</summary>
        private static void DescriptorTarget(List<RestoreFileInfo> appFiles, string listName, out string file, out string root, out string path)
        {
            RestoreFileInfo list = appFiles.Find(m => m._devicePath.ToLowerInvariant().Contains(listName));
            file = Path.GetFileNameWithoutExtension(listName) + ".xml";
            root = list != null ? list._deviceFolderPath : string.Empty;
            path = root + @"\" + file;
        }

        /// <summary>The record of the backup being restored: its model, no platform, the given applications (the host's, of a batch run) in its list.</summary>
        private void NewSBUFileInfo(string modelName, List<Kies.Interface.Framework.BnRApplicationInfo> appInfoList)
        {
            CurrentSBUFileInfo = new BackupedSBUFileInfo();
            CurrentSBUFileInfo.ModelName = modelName;
            CurrentSBUFileInfo.PlatformName = string.Empty;
            CurrentSBUFileInfo._appListManager = new BnRApplicationListManager();
            if (appInfoList != null)
            {
                foreach (Kies.Interface.Framework.BnRApplicationInfo app in appInfoList)
                {
                    CurrentSBUFileInfo._appListManager._ListAppListInfo.Add(ToRestoreAppInfo(app));
                }
            }
        }

        /// <summary>
        /// The device's application kinds as the install step finds them (GetTargetFolder,
        /// DeleteApplication): each one that the "Contents" profile declares, under the profile's
        /// name for it, with its folder read from its items as the backup reads them
        /// (BackUpDlgVM.GetProfileValueInProfile).
        /// </summary>
        private void GetBnRProfileInfo()
        {
            _listBnRProfileInfo = new List<BnRProfileInfo>();
            IDeviceProfile profile = _deviceHelper.Device.GetDeviceProfile("Contents");
            foreach (PROFILECATEGORY_BACKUPRESTORE category in new[] { PROFILECATEGORY_BACKUPRESTORE.ContentApplication,
                PROFILECATEGORY_BACKUPRESTORE.ContentJava, PROFILECATEGORY_BACKUPRESTORE.ContentWidget })
            {
                DataFieldInfo field = profile != null ? profile.GetFieldInfo((int)category) : null;
                IProfileItem item = field != null ? profile.GetProfileItem((int)category) : null;
                BnRProfileInfo info = field != null ? new BnRProfileInfo { Contents = field.name, type = field.dataType, TargetPaths = new List<string>() } : null;
                for (IProfileItem child = item != null ? item.FirstChild : null; child != null && info != null; child = child.NextSibling)
                {
                    if (!string.IsNullOrEmpty(child.name))
                    {
                        info = BackUpDlgVM.GetProfileValueInProfile(child.name, info, child);
                    }
                }
                if (info != null)
                {
                    _listBnRProfileInfo.Add(info);
                }
            }
        }

        /// <summary>
        /// Asks the device to get ready for the kinds (the first RestoreReady) whose rows
        /// RestoreItemProperty shows; its answers come to RestoreEvent, which runs the steps.
        /// </summary>
        private void StartDeviceSteps(uint items)
        {
            selectedItems = items;
            _restoreFileListIndex = -1;
            CurrentStep = RestoreStep.Step3;
            _deviceHelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(RestoreEvent);
            GetReadyCommand();
        }

        /// <summary>
        /// Takes the device's connections from its PC-link (modem) one: the browsable phone
        /// volume is the internal one, the memory card the external one, and the hidden volumes
        /// are kept by their names. False without a device or its connection list.
        /// </summary>
        private bool GetConnectionList()
        {
            if (_deviceHelper == null || _deviceHelper.Device == null)
            {
                return false;
            }

            _deviceConnectionInfoModem = _deviceHelper.Device.GetPCLinkConnection();
            if (_deviceConnectionInfoModem == null || _deviceConnectionInfoModem.Parent == null)
            {
                return false;
            }

            _deviceConnectionListHidden.Clear();
            foreach (IDeviceConnectionInfo connInfo in _deviceConnectionInfoModem.Parent.DeviceConnectionList)
            {
                if (connInfo == null)
                {
                    continue;
                }
                if (connInfo.VolumeInfo == VolumeInfo.Phone && connInfo.CanBeBrowsed)
                {
                    _deviceConnectionInfoInternal = connInfo;
                }
                else if (connInfo.VolumeInfo == VolumeInfo.Memory)
                {
                    _deviceConnectionInfoExternal = connInfo;
                }
                else if (connInfo.VolumeInfo == VolumeInfo.Hidden1 || connInfo.VolumeInfo == VolumeInfo.Hidden2 ||
                         connInfo.VolumeInfo == VolumeInfo.Hidden3 || connInfo.VolumeInfo == VolumeInfo.Hidden4)
                {
                    _deviceConnectionListHidden.Add(connInfo);
                }
            }
            return _deviceConnectionInfoInternal != null;
        }

        /// <summary>The host's application entry as the restore's application list holds it.</summary>
        private static BnRApplicationInfo ToRestoreAppInfo(Kies.Interface.Framework.BnRApplicationInfo app)
        {
            BnRApplicationInfo info = new BnRApplicationInfo();
            info.ApplicationPath = app.ApplicationPath;
            info.ApplicationID = app.ApplicationID;
            info.ApplicationName = app.ApplicationName;
            info.ApplicaionSize = app.ApplicaionSize;
            info.ApplicationType = app.ApplicationType;
            info.ApplicationVersion = app.ApplicationVersion;
            info.ApplicationDriveName = app.ApplicationDriveName;
            info.ApplicationTypeCategory = app.ApplicationTypeCategory;
            info.ApplicationDataPath = app.ApplicationDataPath;
            info.ApplicationFullPath = app.ApplicationFullPath;
            info.IsChecked = app.IsChecked;
            info.IsEnable = app.IsEnable;
            info.IsExist = app.IsExist;
            info.Status = app.Status;
            return info;
        }

        #endregion

        #region Ready and PIMS

        /// <summary>
        /// Asks the device to get ready for the selected kinds (hex flags, the form the device's
        /// detail answer uses).
        /// </summary>
        private void GetReadyCommand()
        {
            _command = selectedItems.ToString("X");
            Log("RestoreReady command = " + _command);
            _deviceHelper.RestoreReady(_command);
        }

        /// <summary>
        /// Goes on once the device is ready (its PC-link connection was taken by GetConnectionList
        /// when the run started): the next PIMS step, or the files when the PIMS kinds are done.
        /// </summary>
        private void ModemListing()
        {
            Log("ModemListing");
            PIMSRestore();
        }

        /// <summary>Calendar and tasks, the kinds that S Planner restores as one item.</summary>
        private bool isCalendarTask(BackupRestoreItem item)
        {
            return item == BackupRestoreItem.Calendar || item == BackupRestoreItem.Task;
        }

        #endregion

        #region Files

        /// <summary>
        /// Sends the file at _TransferCurrentIndex to its folder on the device; the answer comes
        /// to TransferToDeviceCallBack. The PIMS entries, restored by their own steps, are passed.
        /// </summary>
        private void FilesTransferToDevice()
        {
            if (bCancel)
            {
                return;
            }

            RestoreFileInfo file = _listRestoreFileInfo[_TransferCurrentIndex];
            if (IsPimsEntry(file._contentType))
            {
                if (_TransferCurrentIndex >= _listRestoreFileInfo.Count - 1)
                {
                    FilesRestoreFinished();
                }
                else
                {
                    _TransferCurrentIndex++;
                    FileTransferToDeviceIndex(0);
                }
                return;
            }

            _contentTypeState = file._contentType;
            SetCurrentBnRIndex(_TransferCurrentIndex);
            CurrentContentToLog(file._contentType);

            IDeviceConnectionInfo connection = GetConnectionOfDevicePath(file._devicePath);
            string folder = file._deviceFolderPath ?? string.Empty;
            if (_deviceConnectionListHidden.Contains(connection))
            {
                folder = @"\" + TargetPathTrim(folder);
            }
            else if (connection.ConnectionMode == ConnectionMode.WPD)
            {
                folder = connection.Drive + TargetPathTrim(folder);
            }

            restoreTransferFileinfo = new RestoreTransferFileinfo();
            restoreTransferFileinfo._RTconnection = connection;
            restoreTransferFileinfo._RTtargetPath = folder;
            restoreTransferFileinfo._RTnewname = file._devicePath.Substring(file._devicePath.LastIndexOf(@"\") + 1);
            restoreTransferFileinfo._RTContensFilePath = file._localPath;

            Log("TransferToDevice " + file._localPath + " -> " + folder + @"\" + restoreTransferFileinfo._RTnewname);
            _deviceHelper.TransferToDevice(connection, new string[] { file._localPath }, folder, restoreTransferFileinfo._RTnewname,
                TransferToDeviceCallBack, TransferDeviceSyncFlag.IsBnRCalled);
        }

        /// <summary>The entries that the file transfer passes over (their kinds, and the groups PIMSRestore sends with them, are restored by the PIMS steps).</summary>
        private static bool IsPimsEntry(BackupRestoreItem contentType)
        {
            return contentType == BackupRestoreItem.Contact || contentType == BackupRestoreItem.Group ||
                   contentType == BackupRestoreItem.Calendar || contentType == BackupRestoreItem.Sticker ||
                   contentType == BackupRestoreItem.Memo || contentType == BackupRestoreItem.TMemo ||
                   contentType == BackupRestoreItem.Task || contentType == BackupRestoreItem.Wallpaper ||
                   contentType == BackupRestoreItem.CalendarAttach || contentType == BackupRestoreItem.TaskAttach;
        }

        /// <summary>
        /// The volume a backed-up device path names before its last ':' ("Internal:\...",
        /// "External:\...", a hidden volume's name); the internal one otherwise.
        /// </summary>
        private IDeviceConnectionInfo GetConnectionOfDevicePath(string devicePath)
        {
            int colon = devicePath.LastIndexOf(":");
            if (colon > 0)
            {
                string volume = devicePath.Substring(0, colon).ToLowerInvariant();
                if (volume.Contains("external") && _deviceConnectionInfoExternal != null)
                {
                    return _deviceConnectionInfoExternal;
                }
                if (!volume.Contains("internal"))
                {
                    foreach (IDeviceConnectionInfo device in _deviceConnectionListHidden)
                    {
                        if (!string.IsNullOrEmpty(device.DisplayVolumeName) && volume.Contains(device.DisplayVolumeName.ToLowerInvariant()))
                        {
                            return device;
                        }
                    }
                }
            }
            return _deviceConnectionInfoInternal;
        }

        /// <summary>
        /// The path after the volume part (the last ':'), without its leading '\', so a drive can
        /// be put in front of it. "Internal:\Media\a.jpg" gives "Media\a.jpg".
        /// </summary>
        private static string TargetPathTrim(string path)
        {
            return path.Substring(path.LastIndexOf(":") + 1).TrimStart('\\');
        }

        /// <summary>
        /// The transfer's answers: progress moves the bar, the end of a file (complete, failed or
        /// rolled back) counts it off its kind and sends the next, and Send_Finished (sent by the steps when nothing is left)
        /// ends the file part. A dummy (zero-size) file, sent to make its folder, is deleted on
        /// the device before the next file.
        /// </summary>
        private bool TransferToDeviceCallBack(CallbackInfo info)
        {
            if (bCancel)
            {
                return false;
            }

            switch (info.Status)
            {
                case CallStatus.Progress:
                    if (info.FileInfo != null)
                    {
                        CallbackProgress(info);
                    }
                    break;
                case CallStatus.End:
                case CallStatus.Error:
                case CallStatus.Cancel:
                    if (info.FileInfo != null)
                    {
                        CallbackProgress(info);
                    }
                    bool failed = RestoreFileEnded(info);
                    RestoreFileInfo file = (_TransferCurrentIndex < _listRestoreFileInfo.Count) ? _listRestoreFileInfo[_TransferCurrentIndex] : null;
                    // The next step starts on the UI thread, after this callback has returned.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (!failed && file != null && file._localPath.ToLowerInvariant().Contains("bnrdummyzerofile"))
                        {
                            _listDeleteFileInfo.Add(file);
                            DeleteNonData();
                        }
                        else
                        {
                            RestoreNextFile();
                        }
                    }));
                    break;
                case CallStatus.Send_Finished:
                    FilesRestoreFinished();
                    break;
            }
            return true;
        }

        /// <summary>
        /// The delete of a dummy file ended: it counts off its kind like a file, then the next
        /// pending delete runs, or the next file is sent.
        /// </summary>
        private bool NonDataDeleteCallback(CallbackInfo info)
        {
            if (bCancel)
            {
                return false;
            }
            if (info.Status == CallStatus.Progress)
            {
                return true;
            }

            if (info.Error != CallError.Success)
            {
                Log("Delete dummy file fail : " + info.Error.ToString());
            }
            ReductionItemFileCount();
            GategoryStatusChange(RestoreState.Success);

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_listDeleteFileInfo.Count > 0)
                {
                    DeleteNonData();
                }
                else
                {
                    RestoreNextFile();
                }
            }));
            return true;
        }

        /// <summary>
        /// Counts one file of the current kind as done and lets the kind finish. A failed file
        /// marks the kind failed; lack of memory on the device stops the media kinds. Returns
        /// whether the file failed.
        /// </summary>
        private bool RestoreFileEnded(CallbackInfo info)
        {
            _callbackEnd = true;
            bool failed = info.Status == CallStatus.Error || info.Status == CallStatus.Cancel ||
                          (info.Error != CallError.Success && info.Error != CallError.False);
            if (failed)
            {
                Log("Transfer fail : " + info.Error.ToString() + " " + info.ErrorMessage);
                bSumFilesTransferFail = true;
                if (info.Error == CallError.NotEnoughMemory)
                {
                    bNotEnoughMemory = true;
                }
            }
            else if (restoreTransferFileinfo != null && File.Exists(restoreTransferFileinfo._RTContensFilePath))
            {
                fileTotalSize += (ulong)new FileInfo(restoreTransferFileinfo._RTContensFilePath).Length;
            }

            ReductionItemFileCount();
            GategoryStatusChange(RestoreState.Success);
            return failed;
        }

        /// <summary>Sends the next file (passing the rest of a kind stopped for lack of memory), or ends the file part.</summary>
        private void RestoreNextFile()
        {
            int skip = 1;
            if (_skipCurrentKind)
            {
                _skipCurrentKind = false;
                while (_TransferCurrentIndex + skip < _listRestoreFileInfo.Count &&
                       _listRestoreFileInfo[_TransferCurrentIndex + skip]._contentType == _contentTypeState)
                {
                    skip++;
                }
            }

            if (_TransferCurrentIndex + skip < _listRestoreFileInfo.Count)
            {
                FileTransferToDeviceIndex(skip);
            }
            else
            {
                FilesRestoreFinished();
            }
        }

        /// <summary>Every file is on the device: the device is told to start restoring them (its answer comes to RestoreEvent).</summary>
        private void FilesRestoreFinished()
        {
            Log("Files transfer finished. RestoreStart");
            SetCurrentBnRIndex(_listRestoreFileInfo.Count);
            _deviceHelper.RestoreStart(2);
        }

        /// <summary>
        /// The device has no room for the current media kind: the kind's files left are taken off
        /// the restore, it shows as disc full, and its remaining files are not sent.
        /// </summary>
        private void InternalEnoughMemory(RestoreState state)
        {
            Log("Not enough memory for " + _contentTypeState.ToString() + " (" + state.ToString() + ")");
            bNotEnoughMemory = false;
            int left = 0;
            if (_contentTypeState == BackupRestoreItem.Music)
            {
                left = _musicFileCount + _musicSettingFileCount;
                _musicFileCount = _musicSettingFileCount = 0;
                _eachItemFinish.bFInishMusic = true;
            }
            else if (_contentTypeState == BackupRestoreItem.Photo)
            {
                left = _photoFileCount + _photoSettingFileCount;
                _photoFileCount = _photoSettingFileCount = 0;
                _eachItemFinish.bFinishPhoto = true;
            }
            else if (_contentTypeState == BackupRestoreItem.Video)
            {
                left = _videoFileCount + _videoSettingFileCount;
                _videoFileCount = _videoSettingFileCount = 0;
                _eachItemFinish.bFinishVideo = true;
            }
            else if (_contentTypeState == BackupRestoreItem.Others)
            {
                left = _othersFileCount;
                _othersFileCount = 0;
                _eachItemFinish.bFinishOthers = true;
            }

            EnoughMemoryFileCount += left;
            _totalRestoreCountBk -= left;
            SetItemStatus(_contentTypeState, RestoreState.DiscFull);
            _capacityOverItems = AddName(_capacityOverItems, ContentName(_contentTypeState));
            bSumFilesTransferFail = false;
            _skipCurrentKind = left > 0;
        }

        /// <summary>
        /// Writes the descriptor of the checked applications of one category ("app", "java",
        /// "widget") in the form the application list is read in (BnRApplicationListManager).
        /// </summary>
        private void CreateXML(string filePath, string category)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(filePath, settings))
            {
                writer.WriteStartElement("Applications");
                foreach (BnRApplicationInfo app in checkApplicationInfoList)
                {
                    if (string.Compare(app.ApplicationTypeCategory, category, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        continue;
                    }
                    writer.WriteStartElement("Application");
                    writer.WriteAttributeString("AppId", app.ApplicationID ?? string.Empty);
                    writer.WriteAttributeString("Name", app.ApplicationName ?? string.Empty);
                    writer.WriteElementString("Type", app.ApplicationType ?? string.Empty);
                    writer.WriteElementString("Version", app.ApplicationVersion ?? string.Empty);
                    writer.WriteElementString("Size", app.ApplicaionSize.ToString());
                    if (!string.IsNullOrEmpty(app.ApplicationDataPath))
                    {
                        writer.WriteElementString("DataPath", app.ApplicationDataPath);
                    }
                    writer.WriteElementString("Path", app.ApplicationFullPath ?? string.Empty);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        #endregion

        #region Result

        /// <summary>
        /// The device started the restore: every checked kind still under way is done, but the
        /// applications when their install step follows.
        /// </summary>
        private void RestoreStartCheckStatus(BackupRestoreEventArgs BREvent)
        {
            Log("RestoreStartCheckStatus Param = " + BREvent.EventStringParams);
            if (RestoreItemProperty == null || RestoreItemProperty.RestoreContentList == null)
            {
                return;
            }

            bool appStepFollows = _listRestoreAppInfo.Count > 0 && !_deviceHelper.Device.Platform.ToLowerInvariant().Contains("bada");
            foreach (RestoreContent content in RestoreItemProperty.RestoreContentList)
            {
                if (!content.IsChecked || !IsUnderWay(content.BnrState))
                {
                    continue;
                }
                if (appStepFollows && content.BnRContentType == BackupRestoreItem.Application)
                {
                    continue;
                }
                content.BnrState = RestoreState.Success;
            }
        }

        /// <summary>
        /// Shows the state on every checked kind that has not finished and returns their names
        /// (comma-separated), the kinds the run stopped.
        /// </summary>
        private string DisplayAllChangeStatus(RestoreState state)
        {
            string names = string.Empty;
            if (RestoreItemProperty == null || RestoreItemProperty.RestoreContentList == null)
            {
                return names;
            }

            foreach (RestoreContent content in RestoreItemProperty.RestoreContentList)
            {
                if (content.IsChecked && IsUnderWay(content.BnrState))
                {
                    content.BnrState = state;
                    names = AddName(names, ContentName(content.BnRContentType));
                }
            }
            return names;
        }

        private static bool IsUnderWay(RestoreState state)
        {
            return state == RestoreState.None || state == RestoreState.Ready || state == RestoreState.Restoring;
        }

        /// <summary>Shows one outcome of the run (restoring, complete, failed, canceled) and hides the others.</summary>
        private void SetRestoreResultVisibility(RestoreOrder order)
        {
            RestoringVisibility = order == RestoreOrder.Restoreing ? Visibility.Visible : Visibility.Collapsed;
            RestoreCompleteVisibility = order == RestoreOrder.Complete ? Visibility.Visible : Visibility.Collapsed;
            RestoreFailVisibility = order == RestoreOrder.Fail ? Visibility.Visible : Visibility.Collapsed;
            RestoreCancelVisibility = order == RestoreOrder.Cancel ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The result step: the run is complete unless a kind failed; the kinds over the device's
        /// count or capacity and the unstable applications are listed with it. Cancel goes, and
        /// the popup can be closed again.
        /// </summary>
        private void ChangeStep4(string failItems, string countOverItems, string capacityOverItems, string unstableItems)
        {
            FailItems = failItems;
            CountOverItems = countOverItems;
            CapacityOverItems = capacityOverItems;
            UnstableItems = unstableItems;
            SetRestoreResultVisibility(string.IsNullOrEmpty(failItems) ? RestoreOrder.Complete : RestoreOrder.Fail);
            CancelEnable = false;
            CancelBtnVisibility = Visibility.Collapsed;
            CurrentStep = RestoreStep.Step4;

            IPopupFrameXButton xButton = RestoreUI as IPopupFrameXButton;
            if (xButton != null && Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => xButton.SetXButtonEnable(true)));
            }
        }

        /// <summary>Reports the end of an automated test run to the host (the file count only once the restore started).</summary>
        private void ReturnBATResult(bool bSuccess, string description, ulong size, bool bRestoreStarted)
        {
            Log("ReturnBATResult : " + bSuccess.ToString() + " / " + description);
            if (_devicehost == null || _devicehost.PluginHost == null)
            {
                return;
            }

            ActionResponse response = new ActionResponse();
            response.ActionID = _devicehost.BatActionID;
            response.Parameter.ErrorCode = bSuccess ? BATErrorCode.Success : BATErrorCode.Fail;
            response.Parameter.ErrorDescription = description;
            response.Parameter.TotalValidFileSize = (long)size;
            if (bRestoreStarted)
            {
                response.Parameter.ValidFileCount = _listRestoreFileInfo.Count;
            }
            _devicehost.PluginHost.SendBATResult(response);
        }

        private void CurrentContentToLog(BackupRestoreItem content)
        {
            Log("Current content = " + content.ToString() + " / restoring = " + _contentTypeState.ToString());
        }

        /// <summary>The kind's name as the restore list shows it.</summary>
        private static string ContentName(BackupRestoreItem content)
        {
            return new BRTypeToolTipConverter().Convert(content, typeof(string), null, null) as string;
        }

        private static string AddName(string names, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return names;
            }
            return string.IsNullOrEmpty(names) ? name : names + "," + name;
        }

        #endregion

        #region Check items

        /// <summary>The kinds to restore are the checked rows the backup holds.</summary>
        public void RefreshAllCheckitems()
        {
            uint items = 0;
            if (RestoreItemProperty != null && RestoreItemProperty.RestoreContentList != null)
            {
                foreach (RestoreContent content in RestoreItemProperty.RestoreContentList)
                {
                    if (content.IsChecked && content.IsEnabled && content.IsDataExist)
                    {
                        items |= (uint)content.BnRContentType;
                    }
                }
            }
            selectedItems = items;
        }

        /// <summary>
        /// The calendar (true) or task (false) box was checked: its row is checked, and the S
        /// Planner row too where S Planner restores the two together.
        /// </summary>
        public void ScheduleCheckItems(bool bSchedule)
        {
            SetCategoryIsChecked(bSchedule ? BackupRestoreItem.Calendar : BackupRestoreItem.Task, true);
            if (_bSupportSplanner)
            {
                SetCategoryIsChecked(BackupRestoreItem.Splanner, true);
            }
            RefreshAllCheckitems();
        }

        #endregion

        #region Commands and release

        /// <summary>Closes the popup once the run has ended (the Complete button).</summary>
        public void CompleteCommand_Execute()
        {
            UnInitialize();
            if (RestoreUI != null)
            {
                RestoreUI.Close();
            }
        }

        /// <summary>
        /// Before the restore runs, Cancel closes the popup. While it runs, the user confirms
        /// (unless the warning is skipped), the device is told to stop, the kinds not finished
        /// show as canceled and the result step shows.
        /// </summary>
        public void CancelCommand_Execute()
        {
            if (CurrentStep != RestoreStep.Step3)
            {
                CompleteCommand_Execute();
                return;
            }

            if (!_skipShowCancelWarning &&
                KiesMessageBox.Show(Res.MSG_RestoreCancelWarning, Res.MNU_RestoreCancelCaption, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }

            Log("Restore canceled");
            bCancel = true;
            if (_Timer != null)
            {
                _Timer.Stop();
            }
            _deviceHelper.RestoreCancel();
            _deviceHelper.BackupRestoreDeInit();
            SetRestoreResult(false, BackupRestoreMode.ModeRestoreFail, RestoreState.Cancel);
            CancelItems = DisplayAllChangeStatus(RestoreState.Cancel);
            SetRestoreResultVisibility(RestoreOrder.Cancel);
            CurrentStep = RestoreStep.Step4;
        }

        /// <summary>
        /// Releases the run: the work folder the backup was unpacked into (two levels above
        /// _targetPath, as SetRestoreResult does), the retry timer and the device's events.
        /// Safe to call more than once.
        /// </summary>
        public void UnInitialize()
        {
            if (!string.IsNullOrEmpty(_targetPath))
            {
                string tarpath = _targetPath.Substring(0, _targetPath.LastIndexOf("\\"));
                tarpath = tarpath.Substring(0, tarpath.LastIndexOf("\\"));
                if (!DeleteFolder(tarpath))
                {
                    Log("DeleteFolder Temp Fail_1");
                }
                _targetPath = string.Empty;
            }

            if (_Timer != null)
            {
                _Timer.Stop();
            }

            if (_deviceHelper != null)
            {
                _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(RestoreEvent);
                _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(RestoreApplicationEvent);
            }

            _totalRestoreCount = 0;
            Log("Restore UnInitialize");
        }

        /// <summary>Deletes the folder and all under it (read-only files too); true when it is gone.</summary>
        public bool DeleteFolder(string strPath)
        {
            try
            {
                if (Directory.Exists(strPath))
                {
                    foreach (FileInfo fileInfo in new DirectoryInfo(strPath).GetFiles("*.*", SearchOption.AllDirectories))
                    {
                        fileInfo.Attributes = FileAttributes.Normal;
                    }
                    Directory.Delete(strPath, true);
                }
            }
            catch (Exception ex)
            {
                Log("DeleteFolder : " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>Empties the run's lists.</summary>
        private void ListClear()
        {
            _listRestoreFileInfo.Clear();
            _listRestoreAppInfo.Clear();
            _listDeleteFileInfo.Clear();
            listRestoreMessage.Clear();
            checkApplicationInfoList.Clear();
            _deviceConnectionListHidden.Clear();
            if (_listBackupedSBUInfo != null)
            {
                _listBackupedSBUInfo.Clear();
            }
            if (_listBnRProfileInfo != null)
            {
                _listBnRProfileInfo.Clear();
            }
        }

        /// <summary>The hook on the main window's messages: it handles none and passes each on.</summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            return IntPtr.Zero;
        }

        #endregion
    }

    /// <summary>The kinds of an opened backup file (.sbu) that the phone's restore takes.</summary>
    public static class SBURestoreKinds
    {
        /// <summary>
        /// The kinds of the file's entries that the device's profile declares (its category
        /// "Content" and the kind's name, as the backup reads it), once each, in the order of the
        /// backup's kinds (BnRIndex) with java and widget after the applications. Entries of no
        /// kind stay out.
        /// </summary>
        public static List<BackupRestoreItem> Supported(IEnumerable<BackupRestoreItem> entryKinds, Predicate<PROFILECATEGORY_BACKUPRESTORE> deviceHolds)
        {
            List<string> names = Enum.GetNames(typeof(BnRIndex)).ToList();
            names.InsertRange(names.IndexOf(BnRIndex.Application.ToString()) + 1, new[] { "Java", "Widget" });
            List<BackupRestoreItem> held = entryKinds.ToList();
            List<BackupRestoreItem> kinds = new List<BackupRestoreItem>();
            foreach (string name in names)
            {
                BackupRestoreItem kind = (BackupRestoreItem)Enum.Parse(typeof(BackupRestoreItem), name, true);
                PROFILECATEGORY_BACKUPRESTORE category;
                if (held.Contains(kind) && !kinds.Contains(kind) &&
                    Enum.TryParse("Content" + name, true, out category) && deviceHolds(category))
                {
                    kinds.Add(kind);
                }
            }
            return kinds;
        }

        /// <summary>
        /// The parts of a PIMS kind of an opened file, as PIMSRestore reads them from the restore's
        /// list: the backup keeps contacts, calendar, tasks and memo as content blocks, the first
        /// three with their groups' blocks (MakePIMsBlock), and the file's parse unpacks each block
        /// to the file that its path names. A kind whose block the file holds gives that file, then
        /// its group's file under the kind that PIMSRestore sends with it (contacts: Wallpaper,
        /// the phonebook's first part; calendar: CalendarAttach; tasks: TaskAttach).
        /// </summary>
        public static List<KeyValuePair<BackupRestoreItem, string>> PimsParts(BackupRestoreItem kind, Kies.Common.MDG.ContentBlock data, Kies.Common.MDG.ContentBlock group)
        {
            List<KeyValuePair<BackupRestoreItem, string>> parts = new List<KeyValuePair<BackupRestoreItem, string>>();
            if (!string.IsNullOrEmpty(data.strBlockPath))
            {
                parts.Add(new KeyValuePair<BackupRestoreItem, string>(kind, data.strBlockPath));
                if (PimsGroupKinds.ContainsKey(kind) && !string.IsNullOrEmpty(group.strBlockPath))
                {
                    parts.Add(new KeyValuePair<BackupRestoreItem, string>(PimsGroupKinds[kind], group.strBlockPath));
                }
            }
            return parts;
        }

        private static readonly Dictionary<BackupRestoreItem, BackupRestoreItem> PimsGroupKinds = new Dictionary<BackupRestoreItem, BackupRestoreItem>
        {
            { BackupRestoreItem.PIMS, BackupRestoreItem.Wallpaper },
            { BackupRestoreItem.PersonalCalendar, BackupRestoreItem.CalendarAttach },
            { BackupRestoreItem.ToDoList, BackupRestoreItem.TaskAttach }
        };

        /// <summary>
        /// The applications of an opened file: its own lists, unpacked with it (application.bk,
        /// java.bk, widget.bk), read as the backup popup reads the device's lists (MakeXMLBody
        /// under the kinds "APP", "JAVA", "WIDGET"), each entry checked and found under its full
        /// path as the popup's rows take it. A list that can't be read adds nothing.
        /// </summary>
        public static BnRApplicationListManager FileApplications(IEnumerable<string> localPaths)
        {
            BnRApplicationListManager manager = new BnRApplicationListManager();
            foreach (string path in localPaths)
            {
                string name = path.ToLowerInvariant();
                string kind = name.EndsWith("application.bk") ? "APP" : name.EndsWith("java.bk") ? "JAVA" : name.EndsWith("widget.bk") ? "WIDGET" : null;
                if (kind != null)
                {
                    manager.MakeXMLBody("0:" + path, kind);
                }
            }
            manager._ListAppListInfo.ForEach(m => m.ApplicationPath = m.ApplicationFullPath);
            return manager;
        }

        /// <summary>The kinds that are restored as applications (their entries, lists and descriptors go together).</summary>
        public static bool IsApplication(BackupRestoreItem kind)
        {
            return kind == BackupRestoreItem.Application || kind == BackupRestoreItem.Java || kind == BackupRestoreItem.Widget;
        }
    }

    /// <summary>The files of a batch restore that the phone's restore takes.</summary>
    public static class BatchRestoreFiles
    {
        /// <summary>
        /// The entries whose kind is checked (every bit of it in the checked kinds); the entries
        /// of no kind, and those of the kinds that their own services restore (not in the mask),
        /// are left out. The order of the list stays.
        /// </summary>
        public static List<BatchRestoreFileInfo> OfCheckedKinds(IEnumerable<BatchRestoreFileInfo> batchList, uint checkedItems)
        {
            List<BatchRestoreFileInfo> files = new List<BatchRestoreFileInfo>();
            if (batchList == null)
            {
                return files;
            }
            foreach (BatchRestoreFileInfo info in batchList)
            {
                ulong kind = (ulong)info._contentType;
                if (kind != 0 && (checkedItems & kind) == kind)
                {
                    files.Add(info);
                }
            }
            return files;
        }
    }
}
