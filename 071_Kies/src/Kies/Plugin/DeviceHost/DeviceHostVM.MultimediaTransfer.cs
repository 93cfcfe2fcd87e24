/*
 * Device file transfers on the import/export page go through the device helper and report back
 * through callbacks. Each command is built on first read from its lambda and kept in its backing
 * field. The command, or the kind's button, sets the kind's processing line before the transfer
 * starts. The transfer's callback clears that line through the UI dispatcher. Device-to-PC copies
 * take two steps: a listing callback collects the matching paths and their total size, then one
 * TransferToPC call copies them. Note kinds use a one-service bundle in Basic mode, and its
 * Finished event clears the line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using Kies.Interface.Device;
using Kies.Interface.Multimedia;
using Kies.Locale.Resources;
using Kies.MVVM;
using AppType = Kies.Plugin.DeviceHost.SNoteBatchService.AppType;

namespace Kies.Plugin.DeviceHost
{
    // The multimedia rows of the import/export page (MakeMultimediaImportExortItemList): sending
    // files or a folder from the PC to the device's internal memory, saving the device's files of
    // a kind to a PC folder, and the S Note / S Memo2 / T Memo2 import, export and transfer that
    // the note buttons start (ImportStart, ExportStart with appType and appName set).
    public partial class DeviceHostVM
    {
        #region Send to device (files / folder)
        public ICommand SendtoDeviceForPhoto_ClickCommand
        {
            // The ?? builds the RelayCommand only on the first read and then keeps it, so every
            // binding gets the same command; the command parameter p is ignored.
            get { return _SendtoDeviceForPhoto_ClickCommand ?? (_SendtoDeviceForPhoto_ClickCommand = new RelayCommand(p => SendFilesToDevice(EMediaType.Photo, Res.MNU_Photo))); }
        }

        public ICommand SendtoDeviceForFolderPhoto_ClickCommand
        {
            get { return _SendtoDeviceForFolderPhoto_ClickCommand ?? (_SendtoDeviceForFolderPhoto_ClickCommand = new RelayCommand(p => SendFolderToDevice(EMediaType.Photo, Res.MNU_Photo))); }
        }

        public ICommand SendtoDeviceForMusic_ClickCommand
        {
            get { return _SendtoDeviceForMusic_ClickCommand ?? (_SendtoDeviceForMusic_ClickCommand = new RelayCommand(p => SendFilesToDevice(EMediaType.Music, Res.MNU_Music))); }
        }

        public ICommand SendtoDeviceForFolderMusic_ClickCommand
        {
            get { return _SendtoDeviceForFolderMusic_ClickCommand ?? (_SendtoDeviceForFolderMusic_ClickCommand = new RelayCommand(p => SendFolderToDevice(EMediaType.Music, Res.MNU_Music))); }
        }

        public ICommand SendtoDeviceForVideo_ClickCommand
        {
            get { return _SendtoDeviceForVideo_ClickCommand ?? (_SendtoDeviceForVideo_ClickCommand = new RelayCommand(p => SendFilesToDevice(EMediaType.Movie, Res.MNU_Video))); }
        }

        public ICommand SendtoDeviceForFolderVideo_ClickCommand
        {
            get { return _SendtoDeviceForFolderVideo_ClickCommand ?? (_SendtoDeviceForFolderVideo_ClickCommand = new RelayCommand(p => SendFolderToDevice(EMediaType.Movie, Res.MNU_Video))); }
        }

        public ICommand SendtoDeviceForRingTone_ClickCommand
        {
            get { return _SendtoDeviceForRingTone_ClickCommand ?? (_SendtoDeviceForRingTone_ClickCommand = new RelayCommand(p => SendFilesToDevice(EMediaType.Ringtone, Res.MNU_Ringtones))); }
        }

        public ICommand SendtoDeviceForMyImage_ClickCommand
        {
            get { return _SendtoDeviceForMyImage_ClickCommand ?? (_SendtoDeviceForMyImage_ClickCommand = new RelayCommand(p => SendFilesToDevice(EMediaType.MT_MYIMAGE, Res.MNU_OwnImage))); }
        }

        /// <summary>
        /// Sends the PC files the user picks to the kind's default folder in the internal memory.
        /// </summary>
        private void SendFilesToDevice(EMediaType mediaType, string title)
        {
            // Without an internal-memory connection the command returns before any dialog appears.
            if (_internalDC == null)
            {
                return;
            }

            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Multiselect = true;
            dialog.Title = title;
            // The dialog shows all files and the picked files are not checked against the kind;
            // mediaType only chooses the target folder on the device.
            dialog.Filter = string.Format("{0}|*.*", Res.MNU_AllFiles);
            // Cancelling or picking nothing returns before the processing line is set, so no line
            // is left waiting for a callback.
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK || dialog.FileNames.Length == 0)
            {
                return;
            }

            string targetFolder = this.DeviceHost.GetDefaultFolder(_internalDC, mediaType, false);
            // The last argument true starts the import line. MultimediaImportExport_Callback
            // repeats the call with false when the transfer ends.
            SetIsProcessing(CurrentImportExportTransferTab.IMPORT_TAB, title, false, true, true);
            this.DeviceHost.DeviceHelper.TransferToDevice(_internalDC, dialog.FileNames, targetFolder, null,
                info => MultimediaImportExport_Callback(info, CurrentImportExportTransferTab.IMPORT_TAB, title, true),
                TransferDeviceSyncFlag.BASE_FLAG | TransferDeviceSyncFlag.USE_TASK_PROVIDER);
        }

        /// <summary>
        /// Sends a PC folder the user picks, subfolders included, to the kind's default folder in
        /// the internal memory.
        /// </summary>
        private void SendFolderToDevice(EMediaType mediaType, string title)
        {
            if (_internalDC == null)
            {
                return;
            }

            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = title;
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK || string.IsNullOrEmpty(dialog.SelectedPath))
            {
                return;
            }

            string targetFolder = this.DeviceHost.GetDefaultFolder(_internalDC, mediaType, false);
            SetIsProcessing(CurrentImportExportTransferTab.IMPORT_TAB, title, false, true, true);
            // The folder is sent as a whole through UploadFolder rather than as a file list. It
            // reports to the same callback as the file send, so the line ends the same way.
            this.DeviceHost.DeviceHelper.UploadFolder(_internalDC, dialog.SelectedPath, targetFolder, string.Empty,
                info => MultimediaImportExport_Callback(info, CurrentImportExportTransferTab.IMPORT_TAB, title, true), true);
        }

        /// <summary>Ends the kind's processing line when the transfer ends, fails or is cancelled.</summary>
        private bool MultimediaImportExport_Callback(CallbackInfo info, CurrentImportExportTransferTab tab, string title, bool isImport)
        {
            if (info == null)
            {
                return true;
            }
            // Any error, or a Finished, End, Cancel or Fail status, counts as the end. Other
            // reports, such as progress, leave the line running. The callback returns true in
            // every case, including null info.
            if (info.Error != CallError.None || info.Status == CallStatus.Finished || info.Status == CallStatus.End || info.Status == CallStatus.Cancel || info.Status == CallStatus.Fail)
            {
                // The change is posted to the application dispatcher, so the bound processing
                // state changes on the UI thread whatever thread raises the callback.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => SetIsProcessing(tab, title, false, isImport, false)));
            }
            return true;
        }
        #endregion

        #region Upload to PC
        public ICommand UploadtoPCForPhoto_ClickCommand
        {
            // Photo, music and video pass a null folder and null formats, so the device is listed
            // by content kind and each file is kept only if IsAllowExportList reports this media
            // type.
            get { return _UploadtoPCForPhoto_ClickCommand ?? (_UploadtoPCForPhoto_ClickCommand = new RelayCommand(p => UploadToPC(_internalDC, EContentsType.PHOTO, EMediaType.Photo, Res.MNU_Photo, null, null))); }
        }

        public ICommand UploadtoPCForMusic_ClickCommand
        {
            get { return _UploadtoPCForMusic_ClickCommand ?? (_UploadtoPCForMusic_ClickCommand = new RelayCommand(p => UploadToPC(_internalDC, EContentsType.MUSIC, EMediaType.Music, Res.MNU_Music, null, null))); }
        }

        public ICommand UploadtoPCForVideo_ClickCommand
        {
            get { return _UploadtoPCForVideo_ClickCommand ?? (_UploadtoPCForVideo_ClickCommand = new RelayCommand(p => UploadToPC(_internalDC, EContentsType.VIDEO, EMediaType.Movie, Res.MNU_Video, null, null))); }
        }

        /// <summary>
        /// Voice memos are read from the folder and formats that GetVMemoInformation gave, on the
        /// system connection.
        /// </summary>
        public ICommand UploadtoPCForVMemo_ClickCommand
        {
            // The lambda reads _vmemoFolderPath and _vmemoFormatList when the command runs, not
            // when the command is built, so it sees whatever values they hold at the click.
            get { return _UploadtoPCForVMemo_ClickCommand ?? (_UploadtoPCForVMemo_ClickCommand = new RelayCommand(p => UploadToPC(_systemDCForMMDA, EContentsType.VMemo, EMediaType.None, Res.MNU_VoiceMemo, _vmemoFolderPath, _vmemoFormatList))); }
        }

        /// <summary>The voice memo folder and its file formats (filled by GetVMemoInformation).</summary>
        private string _vmemoFolderPath;
        /// <summary>
        /// The list starts empty rather than null, so a voice memo upload always takes the formats
        /// branch. If the list is still empty, no file matches and the line ends without any copy.
        /// </summary>
        private List<string> _vmemoFormatList = new List<string>();

        /// <summary>
        /// Lists the device's files of the kind (or the files of a folder whose extension is one
        /// of formats) and copies them to the PC folder the user picks.
        /// </summary>
        private void UploadToPC(IDeviceConnectionInfo conInfo, EContentsType contentType, EMediaType mediaType, string title, string folderPath, List<string> formats)
        {
            if (conInfo == null)
            {
                return;
            }

            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = title;
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK || string.IsNullOrEmpty(dialog.SelectedPath))
            {
                return;
            }
            // The picked folder is captured by the listing callback and used only when the listing
            // finishes.
            string localFolder = dialog.SelectedPath;

            // Both values build up across the listing callback's calls, and a new pair is made for
            // each click.
            List<string> files = new List<string>();
            ulong totalSize = 0;
            // Each listing report comes through here. An error ends the line, a Finished or End
            // report starts the copy, and any other report that carries a file is filtered and, if
            // it matches, collected.
            ExecCallback listed = info =>
            {
                if (info.Error != CallError.None)
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => SetIsProcessing(CurrentImportExportTransferTab.EXPORT_TAB, title, false, false, false)));
                    return false;
                }
                if (info.Status == CallStatus.Finished || info.Status == CallStatus.End)
                {
                    // When nothing matched, the line is closed and no transfer is started.
                    if (files.Count == 0)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => SetIsProcessing(CurrentImportExportTransferTab.EXPORT_TAB, title, false, false, false)));
                        return true;
                    }
                    // All collected paths are copied in one call, with their summed size. The
                    // transfer's own callback then ends the export line.
                    this.DeviceHost.DeviceHelper.TransferToPC(conInfo, files.ToArray(), totalSize, localFolder,
                        result => MultimediaImportExport_Callback(result, CurrentImportExportTransferTab.EXPORT_TAB, title, false),
                        TransferPCFlag.BASE_FLAG);
                    return true;
                }
                // Reports without file info and directory entries are skipped, so only plain files
                // reach the filters.
                if (info.FileInfo == null || info.FileInfo.IsDirectory)
                {
                    return true;
                }
                if (formats != null)
                {
                    // Example: "/Voice/rec.M4A" gives "M4A", and the format "*.m4a" is trimmed to
                    // "m4a". The comparison ignores case, so the file is kept.
                    string ext = Path.GetExtension(info.FileInfo.Path).TrimStart('.');
                    if (!formats.Exists(f => string.Equals(f.TrimStart('*', '.'), ext, StringComparison.OrdinalIgnoreCase)))
                    {
                        return true;
                    }
                }
                else
                {
                    EMediaType fileType;
                    // A file passes only when fileType holds every bit of mediaType. Example: if
                    // fileType has the Photo bit and mediaType is Photo, the AND equals Photo and
                    // the file is kept.
                    if (!this.DeviceHost.IsAllowExportList(info, out fileType) || (fileType & mediaType) != mediaType)
                    {
                        return true;
                    }
                }
                files.Add(info.FileInfo.Path);
                // The total is the sum of the kept files' sizes, and it is passed to TransferToPC
                // with the paths.
                totalSize += info.FileInfo.Size;
                return true;
            };

            // The line is set before the listing starts. The error, empty and transfer-end paths
            // above close it.
            SetIsProcessing(CurrentImportExportTransferTab.EXPORT_TAB, title, false, false, true);
            // With no folder the device is listed by content kind; with a folder it is listed by
            // path, which is how voice memos are read.
            if (string.IsNullOrEmpty(folderPath))
            {
                this.DeviceHost.DeviceHelper.ListAllFiles(conInfo, contentType, listed);
            }
            else
            {
                this.DeviceHost.DeviceHelper.ListAllFiles(conInfo, folderPath, listed);
            }
        }
        #endregion

        #region S Note, S Memo2, T Memo2
        public ICommand SNoteTransferToAnotherDeviceCommand
        {
            // Each note kind passes its AppType and its menu title. The title becomes the
            // processing line's name.
            get { return _snoteTransferToAnotherDeviceCommand ?? (_snoteTransferToAnotherDeviceCommand = new RelayCommand(p => NoteTransferToAnotherDevice(AppType.SNOTE, Res.MNU_SNote))); }
        }

        public ICommand SMemo2TransferToAnotherDeviceCommand
        {
            get { return _smemo2TransferToAnotherDeviceCommand ?? (_smemo2TransferToAnotherDeviceCommand = new RelayCommand(p => NoteTransferToAnotherDevice(AppType.SMEMO2, Res.MNU_SMemo))); }
        }

        public ICommand TMemo2TransferToAnotherDeviceCommand
        {
            get { return _tmemo2TransferToAnotherDeviceCommand ?? (_tmemo2TransferToAnotherDeviceCommand = new RelayCommand(p => NoteTransferToAnotherDevice(AppType.TMEMO2, Res.MNU_Memo))); }
        }

        /// <summary>The batch service that carries the note kind (appType) of this device.</summary>
        private BatchService GetNoteBatchService(AppType type)
        {
            // Every kind other than SMEMO2 and TMEMO2, SNOTE included, gets the S Note service.
            switch (type)
            {
                case AppType.SMEMO2:
                    // All three services get the same internal connection and the same S Note
                    // default folder.
                    return new SMemo2BatchService(this.DeviceHost, _internalDC, _SNoteDefaultFolder);
                case AppType.TMEMO2:
                    return new TMemo2BatchService(this.DeviceHost, _internalDC, _SNoteDefaultFolder);
                default:
                    return new SNoteBatchService(this.DeviceHost, _internalDC, _SNoteDefaultFolder);
            }
        }

        /// <summary>A bundle of the one note service, set up with this device's progress and folders.</summary>
        private BatchServiceBundle GetNoteBundle(AppType type, string folderPath)
        {
            // Basic mode is used here, unlike the Sync mode of a sync run's bundle, and the bundle
            // holds this one service only.
            BatchServiceBundle bundle = new BatchServiceBundle(this._ModelName, "", BatchServiceWorkMode.Basic);
            bundle.FolderPath = folderPath;
            bundle.Add(GetNoteBatchService(type));
            bundle.DeviceHost = this.DeviceHost;
            // Note transfers report through the batch export/import progress manager rather than
            // the plain ProgressManager.
            bundle.SetProgressManager(this.DeviceHost.PluginHost.BatChExportImportProgressManager);
            bundle.SetInternalDCAndSnoteDefaultFolder(this._internalDC, this._SNoteDefaultFolder);
            return bundle;
        }

        /// <summary>
        /// Imports a note file the user picks (the appName kind) into the device, through the
        /// single-file batch import that picks the service from the file's extension.
        /// </summary>
        private void ImportStart()
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Title = appName;
            // S Note accepts only .ssn files; the other kinds accept .smm and .ssn.
            dialog.Filter = appType == AppType.SNOTE
                ? string.Format("{0}|*.ssn", Res.MNU_SNote)
                : string.Format("{0}|*.smm;*.ssn", appName);
            // A cancelled dialog, or a path that no longer exists, ends the import before anything
            // starts.
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK || !File.Exists(dialog.FileName))
            {
                return;
            }
            StartEachBatchService(dialog.FileName);
        }

        /// <summary>
        /// Exports the device's notes of the appType kind to the PC folder the user picks, the
        /// kind's line processing on the export tab until the bundle finishes.
        /// </summary>
        private void ExportStart()
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = appName;
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK || string.IsNullOrEmpty(dialog.SelectedPath))
            {
                return;
            }

            // The title is copied into a local, so the Finished handler clears the line under the
            // name it was started with, even if appName changes later.
            string title = appName;
            BatchServiceBundle bundle = GetNoteBundle(appType, dialog.SelectedPath);
            // The handler is attached before Export runs, so the end of the export is not missed.
            // saveFailReason is ignored, and the line is cleared whether or not saving failed.
            bundle.BatchItemImportExport_Finished += (sender, saveFailReason) =>
            {
                SetIsProcessing(CurrentImportExportTransferTab.EXPORT_TAB, title, true, false, false);
            };
            // The last argument true starts the export line, and the Finished handler repeats the
            // call with false.
            SetIsProcessing(CurrentImportExportTransferTab.EXPORT_TAB, title, true, false, true);
            bundle.Export();
        }

        /// <summary>Sends the device's notes of the kind to the chosen other device.</summary>
        private void NoteTransferToAnotherDevice(AppType type, string title)
        {
            // If no other device is selected, nothing is started and no line is set.
            IDeviceHelper target = GetSelectedTargetDeviceHelper();
            if (target == null)
            {
                return;
            }

            // The chosen kind is stored in _TargetAppType before the bundle is built.
            _TargetAppType = type;
            // An empty folder path is passed because the notes go to another device, not to a PC
            // folder.
            BatchServiceBundle bundle = GetNoteBundle(type, string.Empty);
            bundle.BatchItemImportExport_Finished += (sender, saveFailReason) =>
            {
                SetIsProcessing(CurrentImportExportTransferTab.TRANSFER_TAB, title, true, false, false);
            };
            SetIsProcessing(CurrentImportExportTransferTab.TRANSFER_TAB, title, true, false, true);
            bundle.ExportToOtherDevice(target);
        }
        #endregion
    }
}
