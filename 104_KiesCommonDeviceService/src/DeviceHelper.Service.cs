/*
 * Supplies the remaining DeviceHelper members: file-service wrappers, lookups in the
 * per-connection listed-file caches, a background transfer to the device, firmware-update (FUS)
 * queries, and backup and restore. The transfer checks the subscription, the free memory and the
 * conversion needs before it turns each file into a job on one shared task provider. Every FUS
 * query goes through RequestFUSInfo, which stores the reply in a field, sets an AutoResetEvent and
 * then runs a follow-up. That is how SendFUSSysScope leads to SendFUSBatteryLevel, then to an
 * optional size check, and then to the start handler registered by InitStartFUSFunc. Backup and
 * restore need BackupRestoreInit first; every later call is one tagACTION sent to the PCSYNC
 * engine it opened, and engine replies come back as BackupRestoreEvent raises. Dispose removes the
 * engine, clears both job queues under their locks and empties the media caches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.MainUI;
using Kies.Interface.Sync;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.FileService;
using Kies.Common.DeviceServiceLib.FileService.CoreWrapper;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.Util;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;
using DeviceDataServiceLib;

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// The members of IDeviceHelper that the other pieces leave out: the file-service calls, the
    /// firmware update (FUS) queries that go to the phone through its system metadata service,
    /// and backup and restore, which run through a PCSYNC data engine on the connection.
    /// </summary>
    public partial class DeviceHelper
    {
        /// <summary>
        /// Created on first read of PodcastManager and kept for the life of the helper.
        /// </summary>
        private PodcastManagement _podcastManagement;

        public bool PDF_IsDoNotAskLater { get; set; }

        /// <summary>
        /// The arguments of an asynchronous transfer to the device, handed to its thread as one
        /// object.
        /// </summary>
        private class TransferToDeviceInfo
        {
            /// <summary>
            /// Must be an IDeviceConnection at run time; otherwise TransferToDeviceThread returns
            /// at once without calling the callback.
            /// </summary>
            public IDeviceConnectionInfo conInfo;
            public string[] sourcePath;
            public ExecCallback callback;
            /// <summary>
            /// A non-empty name makes the thread raise PlaylistUpdateEvent after every file has
            /// been handed to a job.
            /// </summary>
            public string playlistName;
            public string deviceBasePath;
            public string targetFolderPath;
            public string[] reName;
            /// <summary>
            /// UseTaskProvider registers the provider with the progress manager; when neither it
            /// nor UseJobQueue is set, DisUseTaskProviderBegin runs at the end of the thread.
            /// </summary>
            public TransferToDeviceOpt transferOpt;
        }

        private sealed partial class ax
        {
            /// <summary>
            /// Carries a count, source paths with matching target device files, a result code, and
            /// the ay state shared through mb.
            /// </summary>
            public int nCount;
            public string[] sourceFiles;
            public IFile_[] targetFiles;
            public int result;
            public ay mb;
        }

        /// <summary>
        /// The state that an update upload shares with its ax counter.
        /// </summary>
        private sealed class ay
        {
            /// <summary>
            /// ma refers back to the owning helper and con to the connection in use; orgPath and
            /// desPath hold the source and destination paths.
            /// </summary>
            public DeviceHelper ma;
            public IDeviceConnectionInfo con;
            public string orgPath;
            public string desPath;
        }

        /// <summary>
        /// Reads the plugin host's manager once and caches it in _metadataManager, so every later
        /// read returns that same instance.
        /// </summary>
        private IMetadataManager MetadataManager
        {
            get
            {
                if (_metadataManager == null)
                    _metadataManager = this.DeviceCenter.PluginHost.MetadataManager;
                return _metadataManager;
            }
        }

        /// <summary>
        /// Passes EContentsType._NONE as the content type to the two-argument overload.
        /// </summary>
        private bool IsMobilePhoneForListAllFiles(IDeviceConnectionInfo conInfo)
        {
            return IsMobilePhoneForListAllFiles(conInfo, EContentsType._NONE);
        }

        /// <summary>
        /// Passes no media type and uses CompareDuplicateCache.Path as the matching mode for cache
        /// entries.
        /// </summary>
        public void DeleteCacheFile(FileInfo_ fileInfo)
        {
            DeleteCacheFile(fileInfo, EMediaType._NONE, CompareDuplicateCache.Path);
        }

        /// <summary>
        /// Polls the battery while a device operation runs, and stops when it ends.
        /// </summary>
        private void SetOperationBatteryLevelChecker(bool isOperation, IDeviceConnectionInfo conInfo)
        {
            // GetDeviceBatteryLevelChecker creates the checker on the first call; isOperation is
            // forwarded to its timer unchanged.
            GetDeviceBatteryLevelChecker().SetBatterCheckTimer(isOperation);
        }

        /// <summary>
        /// Releases the waiting duplicate copy once the deletion of the old file has ended.
        /// </summary>
        private bool DuplicateDeleteCallback(CallbackInfo info)
        {
            // Sets the event on completion or on any error, so a copy waiting on it is released
            // even when the deletion fails; progress reports leave it unset. The return value is
            // always true.
            if (info.Status == CallStatus.Finish || info.Error != CallError.None)
                _duplicateDeleteEvent.Set();
            return true;
        }

        /// <summary>
        /// Sizes in the largest FileSizeUnit that keeps the number at or above 1, e.g. 1536 gives
        /// "1.5 KB".
        /// </summary>
        private static string FormatByteSize(long bytes)
        {
            // Divides by 1024 until the value drops below 1024, e.g. 5,242,880 gives 5120 KB and
            // then "5 MB". The unit < YB bound stops the loop at the last unit. Negative or small
            // values stay in B. unit++ follows FileSizeUnit's numeric order, and "0.##" rounds to
            // two places and drops trailing zeros.
            double size = bytes;
            FileSizeUnit unit = FileSizeUnit.B;
            while (size >= 1024 && unit < FileSizeUnit.YB)
            {
                size /= 1024;
                unit++;
            }
            return string.Format("{0:0.##} {1}", size, unit);
        }

        /// <summary>
        /// Stops the job threads and forgets the listed caches; the helper is not used after
        /// its device is gone.
        /// </summary>
        public void Dispose()
        {
            // Set first so that a transfer thread reaching its IsDisConnected check stops before
            // it registers a new task.
            IsDisConnected = true;
            // Only stops a checker that already exists; Dispose never creates one.
            if (_deviceBatteryLevelChecker != null)
                _deviceBatteryLevelChecker.SetBatterCheckTimer(false);
            // Releases the PCSYNC engine and its callback; does nothing if backup and restore were
            // never initialised.
            BackupRestoreDeInit();
            // Cleared under the same lock that CancelEjectedMemoryJob holds while it enumerates,
            // so the two never overlap. Clear drops the queued jobs without calling Cancel on
            // them.
            lock (_jobQueue)
            {
                _jobQueue.Clear();
            }
            lock (_subJobQueue)
            {
                _subJobQueue.Clear();
            }
            // Empties the per-connection file lists that GetFileSizeInDevice searches, so later
            // lookups return 0.
            _dicDeviceMusicCache.Clear();
            _dicDeviceVideoCache.Clear();
            _dicDevicePhotoCache.Clear();
            _dicDeviceEbookCache.Clear();
            _dicDeviceSMICache.Clear();
        }

        /// <summary>
        /// The asynchronous transfer to the device: the files are sorted into plain and
        /// to-be-converted ones, the batch is checked against the free memory, and each file
        /// becomes one transfer job of one task provider.
        /// </summary>
        private void TransferToDeviceThread(object obj)
        {
            // The thread start passes a single object, so all arguments travel in this one
            // instance.
            TransferToDeviceInfo info = (TransferToDeviceInfo)obj;
            IDeviceConnection con = info.conInfo as IDeviceConnection;
            // With no connection, no sources or no file service, the thread ends without calling
            // the callback.
            if (con == null || info.sourcePath == null || info.sourcePath.Length <= 0 || FileService == null)
                return;

            // Checked against the device that owns the connection. On refusal the callback gets a
            // failure with reason key "NotSupportUnlimitPackage", progress 100 of 100, and no
            // provider.
            if (!CheckSubscription(info.conInfo.Parent, info.sourcePath))
            {
                if (info.callback != null)
                    info.callback.Invoke(new CallbackInfo(CallError.Fail, CallStatus.Fail, "NotSupportUnlimitPackage", 100, 100, null, null));
                return;
            }

            // The provider is set up for the PC-to-device direction (ToPC false), with hidden
            // value text and an empty unit, before any check can fail.
            FileTaskProvider provider = new FileTaskProvider();
            provider.IsShowValue = false;
            provider.ToPC = false;
            provider.Aborted += new Action<ITaskProvider>(provider_Aborted);
            provider.UnitFormat = "";
            provider.TransferInfo = new TransferInfo();

            long freeSize = 0;
            long totalSize = 0;
            // A totalSize of zero or less is treated like a lack of space. The comparison uses the
            // sizes of all source files, taken before the sorting below; e.g. 120 MB of sources
            // against 100 MB free fails.
            FileService.GetMemorySize(con, ref freeSize, ref totalSize);
            if (totalSize <= 0 || GetFilesSize(info.sourcePath) > freeSize)
            {
                // The provider is passed to the callback here even though it has not been
                // registered yet.
                if (info.callback != null)
                    info.callback.Invoke(new CallbackInfo(CallError.FreeSizeInteralError, CallStatus.Fail, "", 100, 100, null, provider));
                return;
            }

            // These collections are filled by CheckIsTransVideoFiles through ref. The two maps are
            // then passed unchanged to every ExeuteTransferToDevice call.
            List<string> listNormalFiles = new List<string>();
            List<string> listConvertFiles = new List<string>();
            Dictionary<string, bool> forceConvertFiles = new Dictionary<string, bool>();
            Dictionary<string, string> reNameSort = new Dictionary<string, string>();
            ConvertPopupResult result = ConvertPopupResult.NONE;
            CheckIsTransVideoFiles(info, ref listNormalFiles, ref listConvertFiles, ref forceConvertFiles, ref result, ref reNameSort);

            // Plain files come first, then the ones to convert. An empty list ends the thread with
            // no callback and no task registered.
            List<string> files = listNormalFiles.Concat(listConvertFiles).ToList();
            if (files.Count == 0)
                return;

            // The whole batch is labelled by the first file's media type. A filter matches only
            // when all of its bits are set. The tests run audio, video, image, ebook in that
            // order, so a type carrying several flags takes the first match, and no match leaves
            // Type at its default.
            EMediaType type = RetrieveFileMediaType(files[0]);
            if ((type & EMediaType.AudioMediaFilterFlag) == EMediaType.AudioMediaFilterFlag)
                provider.TransferInfo.Type = TransferInfo.MediaType.Music;
            else if ((type & EMediaType.VideoMediaFilterFlag) == EMediaType.VideoMediaFilterFlag)
                provider.TransferInfo.Type = TransferInfo.MediaType.Video;
            else if ((type & EMediaType.ImageMediaFilterFlag) == EMediaType.ImageMediaFilterFlag)
                provider.TransferInfo.Type = TransferInfo.MediaType.Photo;
            else if ((type & EMediaType.EbookMediaFilterFlag) == EMediaType.EbookMediaFilterFlag)
                provider.TransferInfo.Type = TransferInfo.MediaType.Ebook;

            // Registration happens only on this path, and is skipped if Dispose has run since the
            // thread started.
            if (info.transferOpt.UseTaskProvider)
            {
                if (IsDisConnected)
                    return;
                // The title includes the device's display name, shortened by AbbreviateDeviceName.
                provider.Title = string.Format(Res.MSG_TransferFileToDevice2, AbbreviateDeviceName(info.conInfo.Parent.DisplayName));
                this.DeviceCenter.PluginHost.ProgressManager.RegisterTask(provider);
            }
            // Set after the optional registration but before any job is created, so every job sees
            // the 0 to 100 range.
            provider.Min = 0;
            provider.Max = 100;

            // Jobs are created in list order, each with its own media type, the shared provider
            // and the total file count.
            foreach (string path in files)
            {
                ExeuteTransferToDevice(con, info, path, RetrieveFileMediaType(path), forceConvertFiles, reNameSort, provider, files.Count);
            }

            // Runs only after every file has been handed to a job, so the playlist update covers
            // the whole batch.
            if (!string.IsNullOrEmpty(info.playlistName))
                PlaylistUpdateEvent(info);

            // When neither the progress manager nor the job queue drives the provider,
            // DisUseTaskProviderBegin is called after all jobs are set up.
            if (!info.transferOpt.UseTaskProvider && !info.transferOpt.UseJobQueue)
                DisUseTaskProviderBegin(provider);
        }

        public partial class TransferToDeviceOpt
        {
            /// <summary>
            /// Takes over every option of another transfer, as for the subtitle or rich-info
            /// file that goes with a video or a song.
            /// </summary>
            public void SetOptionalInfo(TransferToDeviceOpt opt)
            {
                // Field values are copied at call time, so later assignments to opt's fields do
                // not carry over. The task-provider and queue choices are copied too, so the extra
                // file is handled the same way as the main one.
                _useTaskProvider = opt._useTaskProvider;
                _ignoreCount = opt._ignoreCount;
                _isShowFailMsgBox = opt._isShowFailMsgBox;
                _isMDGCalled = opt._isMDGCalled;
                _isShowCodecsInstall = opt._isShowCodecsInstall;
                _availVideoConvertOption = opt._availVideoConvertOption;
                _isBnRCalled = opt._isBnRCalled;
                _fileVisibility = opt._fileVisibility;
                _isAdditionalFile = opt._isAdditionalFile;
                _disableCRMLog = opt._disableCRMLog;
                _useJobQueue = opt._useJobQueue;
                _useSubJobQueue = opt._useSubJobQueue;
            }
        }

        #region File service
        public EMediaType RetrieveFileMediaType(string filePath)
        {
            // Takes the type from the plugin host's format manager, which judges by the path
            // alone.
            return this.DeviceCenter.PluginHost.FileFormatManager.RetrieveFileMediaType(filePath);
        }

        public int GetDriveCount(IDeviceConnectionInfo con)
        {
            // Returns 0 drives without a file service. The as-cast passes null for a connection
            // that is not an IDeviceConnection.
            if (this.FileService == null)
                return 0;
            return this.FileService.GetDriveCount(con as IDeviceConnection);
        }

        public void OpenBrowser(string path)
        {
            if (this.FileService != null)
                this.FileService.OpenBrowser(path);
        }

        public void CreateFolderInDevice(IDeviceConnectionInfo conInfo, string folderPath, string folderName, ExecCallback callback)
        {
            // The direct cast requires conInfo to be an IDeviceConnection; any other type throws
            // InvalidCastException.
            IFile_ folder = FileService.GetDeviceFile((IDeviceConnection)conInfo, folderPath);
            IFileJob_ fileJob_ = new FileJob_();
            FileService.CreateFolderInDevice(folder, folderName, ref fileJob_);
            // The callback is stored under "callback" in TemporaryDic for CreatePlaylist_JobEnd to
            // find. It is stored, and the handler attached, before Begin, so the end event can
            // always reach it.
            fileJob_.TemporaryDic.Add("callback", callback);
            fileJob_.JobEnd += new EventHandler<JobEventArgs>(CreatePlaylist_JobEnd);
            fileJob_.Begin();
        }

        /// <summary>
        /// Looks the file name up in the listed cache of the given type, on conIn first and then
        /// on conOut; 0 when neither holds it.
        /// </summary>
        public ulong GetFileSizeInDevice(IDeviceConnectionInfo conIn, IDeviceConnectionInfo conOut, EContentsType type, string fileName)
        {
            // Only the four media types have a cache; any other type, subtitles included, returns
            // 0 without a lookup.
            Dictionary<IDeviceConnectionInfo, List<FileInfo_>> cache;
            switch (type)
            {
                case EContentsType.Music: cache = _dicDeviceMusicCache; break;
                case EContentsType.Video: cache = _dicDeviceVideoCache; break;
                case EContentsType.Photo: cache = _dicDevicePhotoCache; break;
                case EContentsType.Ebook: cache = _dicDeviceEbookCache; break;
                default: return 0;
            }

            // The cache's lock is held while both connections are scanned.
            lock (cache)
            {
                // Matches on the file name alone, ignoring case, and returns the first match, so
                // conIn wins over conOut. Example: if only conOut lists ".../A.MP3" with size
                // 4096, asking for "a.mp3" returns 4096.
                foreach (IDeviceConnectionInfo con in new IDeviceConnectionInfo[] { conIn, conOut })
                {
                    if (con == null || !cache.ContainsKey(con))
                        continue;
                    foreach (FileInfo_ info in cache[con])
                    {
                        if (string.Equals(System.IO.Path.GetFileName(info.Path), fileName, StringComparison.OrdinalIgnoreCase))
                            return info.Size;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Cancels the queued jobs that still wait for the ejected memory.
        /// </summary>
        public void CancelEjectedMemoryJob(IDeviceConnectionInfo conInfo)
        {
            // Holds the queue lock while cancelling. Any file job whose source or destination is
            // this exact connection object is cancelled, and non-file jobs are left alone.
            lock (_jobQueue)
            {
                foreach (IDeviceJob job in _jobQueue)
                {
                    IFileJob_ fileJob = job as IFileJob_;
                    if (fileJob != null && (fileJob.SrcConnection == conInfo || fileJob.DstConnection == conInfo))
                        job.Cancel();
                }
            }
        }

        public void EventsetEBookSourcePathHandler(string[] sourcePath)
        {
            // Raised only when there are subscribers; the source paths are passed through
            // unchanged.
            if (setEBookSourcePathEvent != null)
                setEBookSourcePathEvent(sourcePath);
        }

        public void UpdateTimeTableForMTPDevice(IDeviceConnectionInfo con)
        {
            // The time table is updated for the device that owns the connection, not for the
            // connection itself.
            if (con != null)
                this.DeviceCenter.SetUpdateTimeTable(con.Parent);
        }

        public bool CertificateDosirak(string phoneNumber)
        {
            // Each failure adds one to _dosirakErrorCnt; a success does not reset it.
            bool ok = DevFileServiceWrapper.CertificateDosirak(phoneNumber);
            if (!ok)
                _dosirakErrorCnt++;
            return ok;
        }

        /// <summary>
        /// A KT device whose music goes over as DCF needs the certification.
        /// </summary>
        public bool CheckSupportMusicWithCertDosirak()
        {
            // False without a device or a transfer type. Otherwise the transfer type must contain
            // "dcf" in any case, and the operator name, compared in upper case, must contain the
            // checked text.
            if (this.Device == null || string.IsNullOrEmpty(this.Device.MusicInfo.transferType))
                return false;
            return this.Device.MusicInfo.transferType.ToLowerInvariant().Contains("dcf")
                && !string.IsNullOrEmpty(this.Device.Operator)
                && this.Device.Operator.ToUpperInvariant().Contains("KT");
        }
        #endregion

        #region Checkers and podcast
        public IDeviceBatteryLevelChecker GetDeviceBatteryLevelChecker()
        {
            // Created on first request and kept, so every caller shares one battery checker.
            if (_deviceBatteryLevelChecker == null)
                _deviceBatteryLevelChecker = new DeviceBatteryLevelChecker(this);
            return _deviceBatteryLevelChecker;
        }

        public IAutoWiFiConnection GetAutoConnectionChecker()
        {
            // Stays null while Device is null. Once created, it stays bound to the PC link
            // connection that existed at that moment.
            if (_autoWiFiConnectionChecker == null && this.Device != null)
                _autoWiFiConnectionChecker = new AutoWiFiConnection(this.Device.GetPCLinkConnection());
            return _autoWiFiConnectionChecker;
        }

        public IMetaFileCreater GetMetaFileCreater()
        {
            // Same lazy pattern: null without a device, and afterwards bound to the first PC link
            // connection seen.
            if (_MetafileCreaterChecker == null && this.Device != null)
                _MetafileCreaterChecker = new MetafileCreater(this.Device.GetPCLinkConnection());
            return _MetafileCreaterChecker;
        }

        private PodcastManagement PodcastManager
        {
            get
            {
                // Built on first use with this helper and the plugin host; both podcast calls
                // below share that instance.
                if (_podcastManagement == null)
                    _podcastManagement = new PodcastManagement(this, this.DeviceCenter.PluginHost);
                return _podcastManagement;
            }
        }

        public List<string> GetPodcastXmlFileList(IDeviceConnectionInfo con, Dictionary<string, List<PostItemInfo>> list, bool fromMDG)
        {
            return PodcastManager.GetPodcastXmlFileList(con, list, fromMDG);
        }

        public List<ChannelObject> GetPodcastChannelData()
        {
            return PodcastManager.GetPodcastChannelData();
        }
        #endregion

        #region FUS
        private ISystemMetadata SystemMetadata
        {
            // Fetched anew from the data service on every read; it can be null, and each caller
            // checks for that.
            get { return ((IDeviceHelper)this).GetDataService<ISystemMetadata>(); }
        }

        public void InitStartFUSFunc(FUSStartHandler FusStartFunc)
        {
            // Must be set before a battery or size-check chain finishes; otherwise StartFUS does
            // nothing.
            _fusStartFunc = FusStartFunc;
        }

        /// <summary>
        /// Sends one FUS query; the answer is kept, its wait handle set, and then the follow-up
        /// runs (for instance the start of the update once the battery is known).
        /// </summary>
        private void RequestFUSInfo(FUSAction action, AutoResetEvent responseEvent, Action<string> store, Action next)
        {
            // Without a system metadata service nothing is sent, and neither the wait handle nor
            // the follow-up is ever triggered.
            ISystemMetadata systemMetadata = this.SystemMetadata;
            if (systemMetadata == null)
                return;
            systemMetadata.GetFUSInfo(action, (string response) =>
            {
                // The reply is stored before the event is set, so a thread woken by the event
                // reads the new value. The follow-up runs last, on the thread that delivers the
                // reply.
                store(response);
                responseEvent.Set();
                if (next != null)
                    next();
            });
        }

        private void StartFUS()
        {
            // Passes the binary type stored by the last SendFUSBatteryLevel or SendFUSSysScope
            // call.
            if (_fusStartFunc != null)
                _fusStartFunc(_BinaryType);
        }

        /// <summary>
        /// nMemSizeCheck above zero asks for the size check after the battery level; the update
        /// starts after the last answer.
        /// </summary>
        public void SendFUSBatteryLevel(int nMemSizeCheck, int nBinaryType)
        {
            // Stored in fields because the follow-up reads them after the reply arrives, and a new
            // call before then overwrites them. Example: (1, 2) queries the battery, then the
            // size, then starts with type 2; (0, 2) starts right after the battery reply.
            _nFusMemSizeCheck = nMemSizeCheck;
            _BinaryType = nBinaryType;
            RequestFUSInfo(FUSAction.BatteryLevel, _FusBatterCheckObexResponseEvent, r => _FusBatteryResponse = r, () =>
            {
                if (_nFusMemSizeCheck > 0)
                    RequestFUSInfo(FUSAction.SizeCheck, _FusSizeCheckObexResponseEvent, r => _FusMemSizeResponse = r, StartFUS);
                else
                    StartFUS();
            });
        }

        public void SendFUSBatteryLevel_WifiObex(int nMemSizeCheck, int nBinaryType)
        {
            // Takes exactly the same path as SendFUSBatteryLevel.
            SendFUSBatteryLevel(nMemSizeCheck, nBinaryType);
        }

        public void SendFUSSizeCheck()
        {
            // Stores the reply and sets the event, with no follow-up, so the update is not started
            // from here.
            RequestFUSInfo(FUSAction.SizeCheck, _FusSizeCheckObexResponseEvent, r => _FusMemSizeResponse = r, null);
        }

        public void SendFUSSysScope(int nMemSizeCheck, int nBinaryType)
        {
            // Starts the full chain: system scope, then battery, then the optional size check,
            // then the start handler.
            _nFusMemSizeCheck = nMemSizeCheck;
            _BinaryType = nBinaryType;
            RequestFUSInfo(FUSAction.SysScope, _FusSyscopeObexResponseEvent, r => _FusRootingResponse = r,
                () => SendFUSBatteryLevel(nMemSizeCheck, nBinaryType));
        }

        public void EnterFUSMode(FUSCloseConnectAllDeviceHandler FusDisconnectDevice)
        {
            _fusDisconnectDevice = FusDisconnectDevice;
            // Once the device answers, the handler registered here is called to close the
            // connections.
            RequestFUSInfo(FUSAction.EnterFUSMode, _EnterFusModeResponseEvent, r => _EnterFusModeResponse = r, () =>
            {
                if (_fusDisconnectDevice != null)
                    _fusDisconnectDevice();
            });
        }

        public string GetFusBatteryResponse() { return _FusBatteryResponse; }
        public string GetFusMemSizeResponse() { return _FusMemSizeResponse; }
        public string GetFusRootingResponse() { return _FusRootingResponse; }
        public string GetEnterFusModeResponse() { return _EnterFusModeResponse; }
        public string GetFusExtSDCardEncryptionCheckResponse() { return _FusExtSDCardEncryptionCheckResponse; }

        /// <summary>
        /// The menu variants are the test menu's: each sends one query and shows the answer.
        /// </summary>
        private void ShowFUSResponse(string response)
        {
            // Skipped when there is no WPF application. Dispatcher.Invoke is synchronous, so the
            // reply thread waits until the message box on the UI thread is closed.
            if (Application.Current == null)
                return;
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                KiesMessageBox.Show(response, this.DeviceName, MessageBoxButton.OK);
            }));
        }

        public void SendFUSBatteryLevel_Menu()
        {
            // Each menu variant stores its reply in the same field the update flow reads, then
            // shows it.
            RequestFUSInfo(FUSAction.BatteryLevel, _FusBatterCheckObexResponseEvent, r => _FusBatteryResponse = r, () => ShowFUSResponse(_FusBatteryResponse));
        }

        public void SendFUSSizeCheck_Menu()
        {
            RequestFUSInfo(FUSAction.SizeCheck, _FusSizeCheckObexResponseEvent, r => _FusMemSizeResponse = r, () => ShowFUSResponse(_FusMemSizeResponse));
        }

        public void SendFUSSysScope_Menu()
        {
            RequestFUSInfo(FUSAction.SysScope, _FusSyscopeObexResponseEvent, r => _FusRootingResponse = r, () => ShowFUSResponse(_FusRootingResponse));
        }

        public void EnterFUSMode_Menu()
        {
            RequestFUSInfo(FUSAction.EnterFUSMode, _EnterFusModeResponseEvent, r => _EnterFusModeResponse = r, () => ShowFUSResponse(_EnterFusModeResponse));
        }

        public void FUSExtSDCardEncryptionCheck_Menu()
        {
            RequestFUSInfo(FUSAction.ExtSDCardEncryptionCheck, _FusExtSDCardEncryptionCheckResponseEvent, r => _FusExtSDCardEncryptionCheckResponse = r,
                () => ShowFUSResponse(_FusExtSDCardEncryptionCheckResponse));
        }

        public void SendGetBatteryLevel_Obex_System()
        {
            // Unlike the FUS queries there is no wait handle; the response code and level go to
            // fields and then to OnBatteryLevelResponse subscribers.
            ISystemMetadata systemMetadata = this.SystemMetadata;
            if (systemMetadata == null)
                return;
            systemMetadata.GetBatteryLevel((long response, uint batteryLevel) =>
            {
                _lBatteryLevelResponse = response;
                _uBatteryLevel = batteryLevel;
                if (OnBatteryLevelResponse != null)
                    OnBatteryLevelResponse(response, batteryLevel);
            });
        }
        #endregion

        #region Backup and restore
        public event EventHandler<BackupRestoreEventArgs> BackupRestoreEvent
        {
            // Subscribers are kept in _backupRestoreHandler, which BackupRestore_LoadingCallBack
            // calls for every engine reply.
            add { _backupRestoreHandler += value; }
            remove { _backupRestoreHandler -= value; }
        }

        public int totalAppCount
        {
            get { return _totalAppCount; }
            set { _totalAppCount = value; }
        }

        public BnRState BnRResultState
        {
            get { return _BnRResultState; }
            set { _BnRResultState = value; }
        }

        /// <summary>
        /// BackupReady clears this flag before it sends the backup start.
        /// </summary>
        public bool bBnRReady
        {
            get { return _bBnRReady; }
            set { _bBnRReady = value; }
        }

        public bool bExceptAppRestore
        {
            get { return _bExceptAppRestore; }
            set { _bExceptAppRestore = value; }
        }

        /// <summary>
        /// Also overwritten by BackupRestore_LoadingCallBack on every engine reply.
        /// </summary>
        public bool bIsPimsOverFlow
        {
            get { return _bIsPimsOverFlow; }
            set { _bIsPimsOverFlow = value; }
        }

        /// <summary>
        /// Opens the PCSYNC data engine of the connection; every backup and restore step after it
        /// is one action on that engine, and each answer comes back as a BackupRestoreEvent.
        /// </summary>
        public bool BackupRestoreInit(IDeviceConnectionInfo connectionInfo, BackupRestoreMode mode, uint tagData)
        {
            try
            {
                // The mode is stored before any check, so it changes even when initialisation
                // fails; every later event carries it.
                _CurrentMode = mode;
                _connection = connectionInfo as IDeviceConnection;
                if (_connection == null)
                    return false;

                // The key is built from "BACKUPRESTORE", the connection and the PCSYNC store. An
                // engine created by an earlier call is reused rather than replaced.
                _key = DeviceDataProvider.MakeKeyForDictionary("BACKUPRESTORE", _connection, tagDATASTORE.DATASTORE_PCSYNC);
                if (_dataService == null)
                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);

                // On failure the engine is removed from the provider and the field cleared, so the
                // next call creates a fresh one.
                if (!_dataService.IsInitDataEngine("BACKUPRESTORE", (uint)_connection.DeviceConnectionID, tagDATASTORE.DATASTORE_PCSYNC, tagData))
                {
                    CoreDataEngineProvider.RemoveValue(_key);
                    _dataService = null;
                    return false;
                }
                // Removing before adding keeps exactly one subscription when Init runs more than
                // once on the same engine; delegates for the same method and target compare equal.
                _dataService.LoadingCallBack -= new RoutedEventHandler(BackupRestore_LoadingCallBack);
                _dataService.LoadingCallBack += new RoutedEventHandler(BackupRestore_LoadingCallBack);
            }
            catch (Exception e)
            {
                // Any exception is logged and reported as false; the mode and connection fields
                // keep their new values.
                OBRARENLogger.Log("[DH] BackupRestoreInit : " + e.Message);
                return false;
            }
            return true;
        }

        public void BackupRestoreDeInit()
        {
            // Unsubscribes before disposing so that no late reply raises an event. The field is
            // then cleared, which makes a second call do nothing.
            if (_dataService != null)
            {
                _dataService.LoadingCallBack -= new RoutedEventHandler(BackupRestore_LoadingCallBack);
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        private void BackupRestore_LoadingCallBack(object sender, RoutedEventArgs e)
        {
            DeviceDataServiceMessageArgs args = e as DeviceDataServiceMessageArgs;
            if (args == null)
                return;

            BackupRestoreEventArgs msgArgs = new BackupRestoreEventArgs(_CurrentMode);
            // Null parameters become an empty string, so subscribers never see null.
            msgArgs.EventStringParams = args.action.@params == null ? string.Empty : args.action.@params.ToString();
            // The action's luid is read as the item the reply concerns.
            msgArgs.BnRContent = (BackupRestoreItem)args.action.luid;
            // An isOverflown of -1 marks failure and every other value counts as success; values
            // above zero also set the overflow flag. Example: 2 gives Success with bIsPimsOverFlow
            // true, and 0 gives Success with the flag false.
            msgArgs.BnRState = args.isOverflown == -1 ? BackupRestoreState.Failed : BackupRestoreState.Success;
            _bIsPimsOverFlow = args.isOverflown > 0;
            _backupRestoreHandler(this, msgArgs);
        }

        /// <summary>
        /// Drops the action without a sound before BackupRestoreInit succeeds or after
        /// BackupRestoreDeInit.
        /// </summary>
        private void SendBackupRestoreAction(tagACTIONFLAG flag, uint luid, object param)
        {
            if (_dataService == null)
                return;
            tagACTION action;
            // Declared without new, so every field is assigned before the struct is passed to the
            // engine.
            action.actionFlag = flag;
            action.dataStore = tagDATASTORE.DATASTORE_PCSYNC;
            action.dataType = tagDATATYPE.DATATYPE_PCSYNC;
            action.luid = luid;
            // A null param is replaced by a new object, so the engine never receives null
            // parameters.
            action.@params = param == null ? new object() : param;
            _dataService.Do(action);
        }

        public void BackupReady(uint uFlag)
        {
            // Cleared before the start is sent.
            _bBnRReady = false;
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_START, 0, uFlag);
        }

        public void BackupFinish()
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_FINISH, 0, null);
        }

        public void BackupCancel()
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_CANCEL, 0, null);
        }

        public void RestoreReady(string sParam)
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_READY, 0, sParam);
        }

        public void RestoreStart(uint luid)
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_START, luid, null);
        }

        public void RestoreCancel()
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_CANCEL, 0, null);
        }

        public void RestoreFinish()
        {
            // Sent with the NCISDS_RESTORE_FINISH flag instead of a PCSYNC restore flag.
            SendBackupRestoreAction(tagACTIONFLAG.NCISDS_RESTORE_FINISH, 0, null);
        }

        public void PhonebookBackupStart(int nVersion, string strDetail)
        {
            // The luid names the phonebook and the parameter is "version;detail", e.g. 3 and "x"
            // give "3;x".
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_START, (uint)BackupRestoreItem.PHONEBOOK, nVersion + ";" + strDetail);
        }

        public void PhonebookRestroeReady(string path)
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_READY, (uint)BackupRestoreItem.PHONEBOOK, path);
        }

        public void PhonebookRestoreStart()
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_START, (uint)BackupRestoreItem.PHONEBOOK, null);
        }

        public void PhonebookRestoreCancel()
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_CANCEL, (uint)BackupRestoreItem.PHONEBOOK, null);
        }

        public void CalendarBackupStart(uint detail)
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_START, (uint)BackupRestoreItem.CALENDAR, detail);
        }

        public void CalendarRestroeReady(uint luid, string path)
        {
            // The parameter joins the caller's luid and path, e.g. 7 and "p" give "7;p"; the
            // action's own luid names the calendar.
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_READY, (uint)BackupRestoreItem.CALENDAR, luid + ";" + path);
        }

        public void CalendarRestoreStart()
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_START, (uint)BackupRestoreItem.CALENDAR, null);
        }

        public void CalendarRestoreCancel()
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_RESTORE_CANCEL, (uint)BackupRestoreItem.CALENDAR, null);
        }

        public void BackupApplicationList(uint loadType, string appID)
        {
            // The load type travels in the luid slot and the application id as the parameter.
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_LIST, loadType, appID);
        }

        public void BackupApplicationReady(string param)
        {
            // Uses the same start flag as BackupReady but with a string parameter, and leaves
            // bBnRReady unchanged.
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_PCSYNC_BACKUP_START, 0, param);
        }

        public void BackupApplicationStart(string param)
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_BACKUP, 0, param);
        }

        public void RestoreApplicationStart(string param)
        {
            SendBackupRestoreAction(tagACTIONFLAG.ACTIONFLAG_RESTORE, 0, param);
        }
        #endregion
    }
}
