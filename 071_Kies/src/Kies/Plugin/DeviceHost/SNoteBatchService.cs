using System;
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using System.IO;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Interface.Device;
using System.Runtime.InteropServices;
using Kies.Interface.Multimedia;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.Threading;
using Kies.Interface.MainUI;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.Common.Util;
using System.Windows;
using System.Runtime.ExceptionServices;
using DeviceHost.Pims;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Keeps the state for one operation at a time. Import, export and device-to-device copying
    /// reuse the same provider field, counters, lists and events, and each entry point resets part
    /// of that state before it starts.
    /// </summary>
    public class SNoteBatchService : BatchService
    {
        /// <summary>
        /// Background thread that pushes restored files to the device. Cancel aborts it, and
        /// TransferSNoteFileToDeviceThreadFunc sets it back to null in its finally block.
        /// </summary>
        private Thread _SNoteTransferToDeviceThread = null;
        /// <summary>
        /// Device paths gathered by SNoteExportList_Callback. These paths are passed to
        /// TransferToPC and to the PC memory check, and their count is the divisor for export
        /// progress.
        /// </summary>
        private List<string> _SNoteFileList = new List<string>();
        /// <summary>
        /// Service bound to the archive path. Import loads items from it, SaveSNoteFile replaces it
        /// with a new one on FilePath for saving, and Cancel calls RequestCancelData on it.
        /// </summary>
        private SNoteLocalService _SNoteLocalService = null;
        /// <summary>
        /// Value returned by the export, listing-to-PC and device-to-device TransferToPC callbacks.
        /// InitDataStructure and InitSNoteTransferToOtherDeviceTaskProvider set it to true. Cancel
        /// sets it to false, so those callbacks return false from then on, the same value
        /// TransferSNoteToDevice_Callback returns once the provider is gone.
        /// </summary>
        private bool _SNoteImportExportCanceled = false;
        /// <summary>
        /// Sum of the sizes of the files listed for export. Export goes on only when this sum and
        /// the file count are both above zero.
        /// </summary>
        private ulong _SNoteFileSize = 0;
        /// <summary>
        /// Archive items that survived the duplicate check. This list is handed to
        /// TransferSNoteFileToDeviceThreadFunc as its thread argument.
        /// </summary>
        private List<SNoteItem> _SNoteImportList = new List<SNoteItem>();
        /// <summary>
        /// One item per file copied to the PC during export, each pairing the PC path with the
        /// device path relative to the base folder.
        /// </summary>
        private List<SNoteItem> _SNoteExportList = new List<SNoteItem>();
        private Thread exportSNoteFileThread = null;
        private Thread importSNoteFileThread = null;
        /// <summary>
        /// Files already on the device, found during the import listing. GetDuplicateSNoteFileName
        /// compares each archive item against this list.
        /// </summary>
        private List<FileInfo_> ImportSNoteFileList = new List<FileInfo_>();
        /// <summary>
        /// Set by SNoteImportListing_Callback when listing finishes; StartSnoteFileToDevice blocks
        /// on it before it reads the listing.
        /// </summary>
        private AutoResetEvent ImportSNote_ResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Per-file handshake: the import thread waits on it after each transfer, and
        /// TransferSNoteToDevice_Callback sets it when that transfer finishes.
        /// </summary>
        private AutoResetEvent _waitSNoteTransferToDevice = new AutoResetEvent(false);
        /// <summary>
        /// Divisor for progress. During import it counts the items queued for transfer; during
        /// device-to-device copying it counts the files sent to the target.
        /// </summary>
        private int _SNoteImportCount = 0;
        private int _SNoteExportCount = 0;
        /// <summary>
        /// Number of finished transfer events during import; it is reported as ImportingItemsCount
        /// when the import ends.
        /// </summary>
        private int _SNoteImportSuccessCount = 0;
        /// <summary>
        /// The single progress task shared by import, export and device-to-device copying. A null
        /// value means no operation is active, and many callbacks stop or return early when it is
        /// null.
        /// </summary>
        private ITaskProvider _SNoteTransferToDeviceProvider = null;
        /// <summary>
        /// Temporary export folder on the PC. SaveSNoteFileToPc deletes it after saving.
        /// </summary>
        private string _TempFolder = string.Empty;
        /// <summary>
        /// Device app family. Code in this class only assigns these values and compares them with
        /// ==, one value for each branch of the profile checks.
        /// </summary>
        [Flags]
        public enum AppType
        {
            SNOTE = 0x0,
            SMEMO2 = 0x1,
            TMEMO2 = 0x2,
            SNOTE3 = 0x3
        }
        /// <summary>
        /// App family of the source device, chosen in InitSNoteTaskProvider or
        /// InitSNoteTransferToOtherDeviceTaskProvider; it decides which profile entry gives
        /// _SNoteDefaultFolder.
        /// </summary>
        protected AppType appType = AppType.SNOTE;
        /// <summary>
        /// Connection of the source device's phone volume. When a constructor leaves it null, the
        /// init methods pick the first phone volume that can be browsed.
        /// </summary>
        protected IDeviceConnectionInfo _internalDC = null;
        /// <summary>
        /// Localized app name, placed in the progress titles.
        /// </summary>
        protected string appName = Res.MNU_SNote;
        /// <summary>
        /// Note folder on the source device. The duplicate check and target-path mapping use the
        /// text after its first '/'.
        /// </summary>
        protected string _SNoteDefaultFolder = string.Empty;
        
        /// <summary>
        /// Set by TransferSNoteToDevice_Callback on CE_NOTENOUGHSPACE so the import loop stops
        /// after the current file; InitDataStructure clears it.
        /// </summary>
        bool _isNotEnoughMemory = false;
        
        /// <summary>
        /// Default constructor; the other device-host constructors chain to it, so they share the
        /// batch type and the default archive name.
        /// </summary>
        public SNoteBatchService()
        {
            Type = BatchServiceType.SNote;
            FileName = "SNote.ssn";
        }

        /// <summary>
        /// Sets only the host; the phone volume and note folder are found later by
        /// InitSNoteTaskProvider.
        /// </summary>
        public SNoteBatchService(IDeviceHost deviceHost)
            : this()
        {
            this.DeviceHost = deviceHost;
        }

        /// <summary>
        /// Supplies the volume up front, so the init methods skip their search for a phone volume.
        /// </summary>
        public SNoteBatchService(IDeviceHost deviceHost, IDeviceConnectionInfo internalDC)
            : this()
        {
            this.DeviceHost = deviceHost;
            _internalDC = internalDC;
        }

        /// <summary>
        /// The given defaultPath is kept only while DeviceHost or its DeviceHelper is null;
        /// otherwise InitSNoteTaskProvider replaces it with the folder read from the device
        /// profile.
        /// </summary>
        public SNoteBatchService(IDeviceHost deviceHost, IDeviceConnectionInfo internalDC, string defaultPath)
            : this()
        {
            this.DeviceHost = deviceHost;
            _internalDC = internalDC;
            _SNoteDefaultFolder = defaultPath;
        }

        /// <summary>
        /// Does not chain to the default constructor, so it sets the batch type itself; with no
        /// DeviceHost, InitSNoteTaskProvider skips all device detection.
        /// </summary>
        public SNoteBatchService(string FolderPath, string FileName)
        {
            Type = BatchServiceType.SNote;
            this.FolderPath = FolderPath;
            this.FileName = FileName;
        }

        /// <summary>
        /// Prepares the shared progress task for import (isImport true) or export, and first
        /// detects the device's app family and note folder. Both Import and Export call it after
        /// InitDataStructure and before they touch the provider.
        /// </summary>
        private void InitSNoteTaskProvider(bool isImport)
        {
            // Does nothing when a provider already exists, so detection and registration happen
            // once for each operation.
            if (_SNoteTransferToDeviceProvider == null)
            {
                if (DeviceHost != null && DeviceHost.DeviceHelper != null)
                {
                    if (_internalDC == null)
                    {
                        // Takes the first connection that is a phone volume and can be browsed; if
                        // none matches, _internalDC stays null, and Import and Export then fail
                        // with DeviceError.
                        foreach (IDeviceConnectionInfo info in DeviceHost.DeviceHelper.Device.DeviceConnectionList)
                        {
                            if (info.VolumeInfo == global::Kies.Interface.Device.VolumeInfo.VOLUME_PHONE && info.CanBeBrowsed == true)
                            {
                                _internalDC = info;
                                break;
                            }
                        }
                    }
                    // The checks run in order SMemo 2.0, TMemo 2.0, SNote 3.0, so a device that
                    // supports several of these gets the first match.
                    if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_SMEMO_2_0))
                    {
                        appType = AppType.SMEMO2;
                        appName = Res.MNU_SMemo;
                    }
                    else if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_TMEMO_2_0))
                    {
                        appType = AppType.TMEMO2;
                        appName = Res.MNU_Memo;
                    }
                    else if (DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_SNOTE30))
                    {
                        appType = AppType.SNOTE3;
                        appName = Res.MNU_SNote;
                    }
                    else
                    {
                        appType = AppType.SNOTE;
                        appName = Res.MNU_SNote;
                    }

                    // Each app family reads its own folder entry from the "Contents" profile.
                    if (appType == AppType.SMEMO2)
                    {
                        _SNoteDefaultFolder = DeviceHost.DeviceHelper.Device.GetPropertyValueFromProfile("Contents", (uint)PROFILEKIND_CONTENTS.PROFILE_KIND_CONTENTS_SMEMO2FILEDIR);
                    }
                    else if (appType == AppType.TMEMO2)
                    {
                        _SNoteDefaultFolder = DeviceHost.DeviceHelper.Device.GetPropertyValueFromProfile("Contents", (uint)PROFILEKIND_CONTENTS.PROFILE_KIND_CONTENTS_TMEMO2FILEDIR);
                    }
                    else if (appType == AppType.SNOTE3)
                    {
                        _SNoteDefaultFolder = DeviceHost.DeviceHelper.Device.GetPropertyValueFromProfile("Contents", (uint)PROFILEKIND_CONTENTS.PROFILE_KIND_CONTENTS_SNOTE3FILEDIR);
                    }
                    else
                    {
                        _SNoteDefaultFolder = DeviceHost.DeviceHelper.Device.GetPropertyValueFromProfile("Contents", (uint)PROFILEKIND_CONTENTS.PROFILE_KIND_CONTENTS_SNOTEFILEDIR);
                    }

                    // An empty profile value becomes "/", and the text after the slash is then
                    // empty, so GetDuplicateSNoteFileName and the transfer mapping work with an
                    // empty folder name.
                    if (string.IsNullOrEmpty(_SNoteDefaultFolder))
                    {
                        _SNoteDefaultFolder = @"/";
                    }
                    _SNoteDefaultFolder.Replace('/', '\\');
                }
                // Progress runs from 0 to 100 and the callbacks write percentages into Current.
                _SNoteTransferToDeviceProvider = new TaskProvider();
                if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null)
                {
                    _SNoteTransferToDeviceProvider.IMEI = DeviceHost.DeviceHelper.Device.IMEI;
                }
                _SNoteTransferToDeviceProvider.ItemType = Res.MNU_SNote;
                _SNoteTransferToDeviceProvider.Min = 0;
                _SNoteTransferToDeviceProvider.Max = 100;
                _SNoteTransferToDeviceProvider.Current = 0;
                _SNoteTransferToDeviceProvider.TaskStatus = TaskStatus.TS_INIT;
                if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null)
                {
                    // The title needs DeviceHost only in the sense that it is set under that
                    // check; the text is the restore message for import and the backup message for
                    // export.
                    if (isImport == true)
                    {
                        _SNoteTransferToDeviceProvider.Title = string.Format(Res.MSG_RestoringContent, appName);
                    }
                    else
                    {
                        _SNoteTransferToDeviceProvider.Title = string.Format(Res.MSG_BackupProgress, appName);
                    }
                }
                // Registering puts the task in the progress UI; CompleteSNoteTaskProvider
                // deregisters it.
                if (this.ProgressManager != null)
                {
                    this.ProgressManager.RegisterTask(_SNoteTransferToDeviceProvider);
                }
            }
        }

        /// <summary>
        /// Ends an import or export without a specific reason; on failure this passes None to
        /// EndBatchService.
        /// </summary>
        private void CompleteSNoteTaskProvider(bool isImport, bool isFail)
        {
            CompleteSNoteTaskProvider(isImport, isFail, BatchServiceSaveFailReason.None);
        }

        /// <summary>
        /// Ends the current import or export. On success the batch state becomes Successed. On
        /// failure the state becomes Cancel if the user cancelled, otherwise Fail with the given
        /// reason. It does nothing when no provider is active.
        /// </summary>
        private void CompleteSNoteTaskProvider(bool isImport, bool isFail, BatchServiceSaveFailReason reason)
        {
            if (_SNoteTransferToDeviceProvider != null)
            {
                // The title changes at once on the calling thread, while the status and the end of
                // the batch are queued.
                _SNoteTransferToDeviceProvider.Title = Res.MNU_PrepareToSomething;

                // State, task status and EndBatchService run on the UI dispatcher, so worker
                // threads and device callbacks can call this method.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                {
                    if (isFail == true)
                    {
                        if (_SNoteTransferToDeviceProvider != null)
                        {
                            _SNoteTransferToDeviceProvider.TaskStatus = TaskStatus.TS_FAIL;
                            _SNoteTransferToDeviceProvider.Abort();
                        }

                        // _isUserCancel comes from the base class; when it is set, a failure is
                        // reported as a user cancel, and the flag is cleared so the next run
                        // starts fresh.
                        if (_isUserCancel == true)
                        {
                            State = BatchServiceState.Cancel;
                            BatchImportingExportingViewModel.LastState = BatchServiceState.Cancel;
                            EndBatchService(BatchServiceResultState.Cancel, BatchServiceSaveFailReason.UserCancel);
                            _isUserCancel = false;
                        }
                        else
                        {
                            State = BatchServiceState.Fail;
                            EndBatchService(BatchServiceResultState.Fail, reason);
                        }

                    }
                    else
                    {
                        if (_SNoteTransferToDeviceProvider != null)
                        {
                            _SNoteTransferToDeviceProvider.TaskStatus = TaskStatus.TS_COMPLETE;
                            _SNoteTransferToDeviceProvider.Complete();
                        }
                        State = BatchServiceState.Successed;
                        EndBatchService(BatchServiceResultState.Successed, BatchServiceSaveFailReason.Success);
                    }
                    
                });

                // Deregistration and clearing happen right away and not inside the queued
                // delegate, so a second call from another failure path finds the field null and
                // returns without ending the batch twice.
                if (this.ProgressManager != null)
                {
                    this.ProgressManager.DeRegisterTask(_SNoteTransferToDeviceProvider);
                }
                _SNoteTransferToDeviceProvider = null;
            }
        }

        /// <summary>
        /// Stops every worker thread this class may have started, asks the archive service to
        /// cancel, and ends the batch as cancelled. If no provider is active, it reports a failure
        /// only when the base class flag for a full local disk is set.
        /// </summary>
        public override void Cancel()
        {
            // Thread.Abort raises ThreadAbortException in the target thread, so that thread's
            // catch and finally blocks still run.
            if (_SNoteTransferToDeviceThread != null)
            {
                _SNoteTransferToDeviceThread.Abort();
            }

            if (exportSNoteFileThread != null)
            {
                exportSNoteFileThread.Abort();
            }

            if (importSNoteFileThread != null)
            {
                importSNoteFileThread.Abort();
            }

            if (_SNoteLocalService != null)
            {
                _SNoteLocalService.RequestCancelData();
            }

            if (transferToOtherDeviceSNoteFileThread != null)
            {
                transferToOtherDeviceSNoteFileThread.Abort();
            }

            // After this, the TransferToPC callbacks that return this field return false.
            _SNoteImportExportCanceled = false;

            // An active provider means an operation is still running, so it is ended and removed
            // here directly instead of through CompleteSNoteTaskProvider.
            if (_SNoteTransferToDeviceProvider != null)
            {
                EndBatchService(BatchServiceResultState.Cancel, BatchServiceSaveFailReason.UserCancel);
                State = BatchServiceState.Cancel;
                ProgressManager.DeRegisterTask(_SNoteTransferToDeviceProvider);
                _SNoteTransferToDeviceProvider = null;
            }
            else
            {
                if (_isLocalMemoryFull == true)
                {
                    EndBatchService(BatchServiceResultState.Fail, BatchServiceSaveFailReason.LocalMemoryFull);
                    State = BatchServiceState.Fail;
                }
            }
        }

        
        
        /// <summary>
        /// Resets the import and export lists, counters and thread references before a new import
        /// or export. It sets the callback return flag to true and drops the previous archive
        /// service.
        /// </summary>
        private void InitDataStructure()
        {
            _SNoteFileSize = 0;

            _SNoteFileList.Clear();
            _SNoteExportList.Clear();
            _SNoteImportList.Clear();

            _SNoteExportCount = 0;
            _SNoteImportCount = 0;
            _SNoteImportExportCanceled = true;
            _isNotEnoughMemory = false;

            _SNoteLocalService = null;
            importSNoteFileThread = null;
            exportSNoteFileThread = null;
            _SNoteTransferToDeviceThread = null;
        }

        /// <summary>
        /// Returns the device path prefix that transferred files are measured from. When the device
        /// reports phone info, this is the drive plus the internal or external default folder of
        /// the first entry whose media type matches. When it reports none, it is just the drive.
        /// When nothing matches, it is an empty string.
        /// </summary>
        private string GetExportBaseDefaultFolder(IDeviceConnectionInfo info, EMediaType mediaType)
        {
            string tempPath = string.Empty;
            if (((IDevice)info.Parent).PhoneInfoHelper.PhoneInfoElements.Count > 0)
            {
                for (int i = 0; i < info.Parent.DevFileSystemInfo.DefaultFolders.Count; i++)
                {
                    DefaultFolder defaultFolder;

                    // Entries that are not DefaultFolder fail the cast and are skipped.
                    try
                    {
                        defaultFolder = (DefaultFolder)info.Parent.DevFileSystemInfo.DefaultFolders[i];
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    if (defaultFolder.MediaType == mediaType)
                    {
                        // A phone volume uses the internal folder and any other volume uses the
                        // external one, both added to the volume's drive.
                        if (info.VolumeInfo == global::Kies.Interface.Device.VolumeInfo.VOLUME_PHONE)
                        {
                            tempPath = info.Drive + defaultFolder.InternalDefaultFolder;
                        }
                        else
                        {
                            tempPath = info.Drive + defaultFolder.ExternalDefaultFolder;
                        }
                        // Joining the drive and folder can produce a doubled backslash, and this
                        // collapses it to one.
                        tempPath = tempPath.Replace(@"\\", @"\");
                        break;
                    }
                }
            }
            else
            {
                tempPath = info.Drive;
            }

            return tempPath;
        }
        
        /// <summary>
        /// Deletes a directory tree depth-first. Each file is made writable and deleted, each
        /// subfolder is handled by recursion, and then the now-empty folder itself is removed. IO
        /// exceptions are passed to the caller.
        /// </summary>
        public bool ForceDeleteDirectory(string target_dir)
        {
            bool retVal = false;

            
            string[] files = System.IO.Directory.GetFiles(target_dir);
            
            string[] dirs = System.IO.Directory.GetDirectories(target_dir);

           
            foreach (string dir in files)
            {
                // Setting the attributes to Normal clears read-only, which File.Delete would
                // otherwise refuse.
                System.IO.File.SetAttributes(dir, System.IO.FileAttributes.Normal);
                System.IO.File.Delete(dir);
            }

            
            foreach (string dir in dirs)
            {
                ForceDeleteDirectory(dir);
            }

            
            // A non-recursive delete is enough here because the loops above have emptied the
            // folder.
            System.IO.Directory.Delete(target_dir, false);

            return retVal;
        }
        
        /// <summary>
        /// Starts a restore. The order matters: the state is reset first, then the provider is
        /// created so that LoadSSNFile can complete it on failure, then loading begins.
        /// </summary>
        public override void Import()
        {
            InitDataStructure();
            InitSNoteTaskProvider(true);
            LoadSSNFile(this.FilePath); 
        }

        /// <summary>
        /// Sets the state to Ing and, for an archive path, starts the load thread. An empty path
        /// fails at once with ComputerError.
        /// </summary>
        private void LoadSSNFile(string filepath)
        {
            string path = filepath;
            this.State = BatchServiceState.Ing;
            if (string.IsNullOrEmpty(path))
            {
                CompleteSNoteTaskProvider(true, true, BatchServiceSaveFailReason.ComputerError);
                return;
            }

            // The match is a lower-case substring test, so ".SSN", ".sn3" or those fragments
            // anywhere in the path are accepted.
            if (path.ToLower().Contains(".ssn") || path.ToLower().Contains(".sn3"))
            {

                _SNoteLocalService = new SNoteLocalService(path, null, null, _SNoteDefaultFolder);
                if (_SNoteLocalService == null)
                {
                    return;
                }

                // Loading and transfer preparation run off the caller's thread; IsBackground keeps
                // the thread from holding the process open.
                importSNoteFileThread = new Thread(new ThreadStart(this.loadSnoteFileThread));
                importSNoteFileThread.IsBackground = true;
                importSNoteFileThread.Start();
            }
        }

        

        /// <summary>
        /// Body of the import thread: it loads the archive and then runs StartSnoteFileToDevice on
        /// the same thread. Any exception from either step ends the import as failed.
        /// </summary>
        private void loadSnoteFileThread()
        {
            try
            {
                _SNoteLocalService.LoadFileThread();
                OBRARENLogger.OutputDebugString("[alex]<S Note> File load complete start transfer to device");
                StartSnoteFileToDevice();
            }
            catch (Exception ex)
            {
                CompleteSNoteTaskProvider(true, true);
                OBRARENLogger.Log(ex.ToString());
            }
        }

        /// <summary>
        /// Lists the device's note folder, filters the archive items against it, and starts the
        /// transfer thread, or ends the import when nothing is left. It blocks on
        /// ImportSNote_ResetEvent, so it must run on a worker thread: on the UI thread the queued
        /// listing call could never run.
        /// </summary>
        private void StartSnoteFileToDevice()
        {
            ImportSNoteFileList.Clear();

            // All three must be present; otherwise the import fails with DeviceError.
            if (_internalDC != null && DeviceHost != null && DeviceHost.DeviceHelper != null)
            {
                // The listing is issued on the UI dispatcher while this thread waits for the
                // listing callback to signal that it has finished.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                {
                    this.DeviceHost.DeviceHelper.ListAllFiles(_internalDC, _SNoteDefaultFolder, ListingOption.LO_NORECURSIVE | ListingOption.LO_FILE, SNoteImportListing_Callback);
                });
                Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] Listing Wait"));
                ImportSNote_ResetEvent.WaitOne();
                Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] Listing End"));

                List<SNoteItem> transferFileList = new List<SNoteItem>();

                // Items come from the archive loaded by loadSnoteFileThread; each one holds an
                // extracted PC file path and the device path it came from.
                transferFileList = (_SNoteLocalService.GetItems() as SNoteItems).Items;

                if (transferFileList != null && transferFileList.Count > 0)
                {
                    foreach (SNoteItem transferFile in transferFileList)
                    {
                        // Items whose PC file is missing are logged and skipped.
                        if (!File.Exists(transferFile.PcFilePath))
                        {
                            Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] File is not exist : {0}", transferFile.PcFilePath));
                            continue;
                        }

                        FileInfo info = new FileInfo(transferFile.PcFilePath);

                        Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] SourceFilePath : {0}, SourceFileSize : {1}", transferFile.PcFilePath, info.Length));

                        // duplicate name check
                        string srcFileName = GetDuplicateSNoteFileName(transferFile.DeivceFilePath, (ulong)info.Length, ref ImportSNoteFileList, _SNoteDefaultFolder);
                        
                        // An empty result means a file with the same name and size already exists
                        // on the device, so the item is left out.
                        if (!string.IsNullOrEmpty(srcFileName))
                        {
                            string newFileName = Path.GetFileName(srcFileName);
                            // When the duplicate check produced a new name, the item's device path
                            // keeps its folder but takes that name.
                            if (Path.HasExtension(newFileName) && string.Compare(newFileName, Path.GetFileName(transferFile.DeivceFilePath), true) != 0)
                            {
                                transferFile.DeivceFilePath = Path.Combine(Path.GetDirectoryName(transferFile.DeivceFilePath), newFileName);
                            }
                            _SNoteImportList.Add(transferFile);
                        }
                    }
                }
                
                // The filtered list is the thread argument; with nothing to send, the import fails
                // with NoDataToSave.
                if (_SNoteImportList.Count > 0)
                {
                    _SNoteTransferToDeviceThread = new Thread(new ParameterizedThreadStart(TransferSNoteFileToDeviceThreadFunc));
                    _SNoteTransferToDeviceThread.IsBackground = true;
                    _SNoteTransferToDeviceThread.Start(_SNoteImportList);
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)delegate()
                    {
                        this.SaveFailReason = BatchServiceSaveFailReason.NoDataToSave;
                        this.CompleteSNoteTaskProvider(true, true, BatchServiceSaveFailReason.NoDataToSave);
                    });
                }
            }
            else
            {
                CompleteSNoteTaskProvider(true, true, BatchServiceSaveFailReason.DeviceError);
            }
        }
        /// <summary>
        /// Collects note files during the import listing and signals the waiting thread when
        /// listing finishes. It always returns true.
        /// </summary>
        private bool SNoteImportListing_Callback(CallbackInfo info)
        {
            if (info.Status == CallStatus.CS_EVENT_MESSAGE)
            {
                // Extensions are upper-cased and tested with Contains. ".spd" files count only
                // when the note folder is exactly "/SnoteData", while ".snb" files always count.
                if (Path.GetExtension(info.FileInfo.Path).ToUpper().Contains("SPD") == true && _SNoteDefaultFolder == @"/SnoteData")
                {
                    ImportSNoteFileList.Add(info.FileInfo);
                    Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] Listed FileName FileName : {0}, Size : {1}", info.FileInfo.Path, info.FileInfo.Size));
                }
                else if (Path.GetExtension(info.FileInfo.Path).ToUpper().Contains("SNB") == true)
                {
                    ImportSNoteFileList.Add(info.FileInfo);
                    Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] Listed FileName FileName : {0}, Size : {1}", info.FileInfo.Path, info.FileInfo.Size));
                }                
            }
            else if (CallStatus.CS_EVENT_FINISHED == info.Status)
            {
                // Releases StartSnoteFileToDevice from its WaitOne.
                this.ImportSNote_ResetEvent.Set();
                Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] Listing End"));
            }
            return true;
        }

        /// <summary>
        /// Import transfer thread: sends each item to the device one at a time, waiting for each
        /// transfer's finished callback, and stops early when the device reports no space. It
        /// always ends by queuing CompleteSNoteTaskProvider from its finally block.
        /// </summary>
        private void TransferSNoteFileToDeviceThreadFunc(object obj)
        {
            bool isFail = true;
            try
            {
                // With no provider, the completion call here and the one in the finally block both
                // find it null and do nothing.
                if (_SNoteTransferToDeviceProvider == null && DeviceHost != null && DeviceHost.DeviceHelper != null)
                {
                    _SNoteTransferToDeviceThread = null;
                    CompleteSNoteTaskProvider(true, true, BatchServiceSaveFailReason.DeviceError);
                    return;
                }

                List<SNoteItem> transferFileList = obj as List<SNoteItem>;
                _SNoteImportCount = transferFileList.Count;
                _SNoteImportSuccessCount = 0;

                for (int i = 0; i < transferFileList.Count; i++)
                {
                    SNoteItem transferFile = transferFileList[i];

                    // Missing PC files are skipped without a transfer, without a progress update
                    // and without a wait.
                    if (File.Exists(transferFile.PcFilePath))
                    {
                        // The transfer is queued on the UI dispatcher, and this thread then blocks
                        // until the callback reports that transfer finished.
                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                        {
                            // Maps the stored device folder onto the current note folder by
                            // replacing its first segment. For example, with device path
                            // "\Old\sub\a.snb" and folder "/SnoteData", "\Old\sub" is trimmed to
                            // "Old\sub" and becomes "SnoteData\sub"; with "\Old\a.snb" the result
                            // is just "SnoteData".
                            string tmpTargetFolderPath = Path.GetDirectoryName(transferFile.DeivceFilePath).TrimStart(new char[] { '\\' });
                            string tmpTargetFilePath = tmpTargetFolderPath.TrimEnd(new char[] { '\\' });
                            string tmpFileName = Path.GetFileName(transferFile.DeivceFilePath);
                            // Without a '/' in the note folder, the trimmed stored folder is used
                            // unchanged.
                            int slashIndex = _SNoteDefaultFolder.IndexOf(@"/");
                            if (slashIndex >= 0)
                            {
                                string base_def_folder = _SNoteDefaultFolder.Substring(slashIndex + 1);
                                int backslashIndex = tmpTargetFilePath.IndexOf(@"\");
                                if (backslashIndex < 0)
                                {
                                    tmpTargetFilePath = base_def_folder;
                                }
                                else
                                {
                                    tmpTargetFilePath = base_def_folder + tmpTargetFilePath.Substring(backslashIndex);
                                }
                            }
                            Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] Transfer To Device FolderPath : {0} FileName : {1}", tmpTargetFilePath, Path.GetFileName(transferFile.DeivceFilePath)));
                            this.DeviceHost.DeviceHelper.TransferToDevice(_internalDC, new string[] { transferFile.PcFilePath }, tmpTargetFilePath, tmpFileName, TransferSNoteToDevice_Callback, TransferDeviceSyncFlag.ALLF_OWRT);
                        });

                        // Progress counts the file about to finish. With 3 items it reads 33, 66
                        // and then 100; the cap keeps Current within Max.
                        _SNoteTransferToDeviceProvider.Current = (i + 1) * 100 / _SNoteImportCount;
                        if (_SNoteTransferToDeviceProvider.Current > 100)
                        {
                            _SNoteTransferToDeviceProvider.Current = 100;
                        }

                        // Released by TransferSNoteToDevice_Callback on the finished event; the
                        // loop then checks whether the device ran out of space.
                        _waitSNoteTransferToDevice.WaitOne();
                        if (_isNotEnoughMemory == true)
                        {
                            break;
                        }
                    }
                }
                isFail = false;

            }
            catch (Exception)
            {
                isFail = true;
            }
            finally
            {
                // Runs on success, on an exception and on the early return. The imported count and
                // the archive size are set on the UI thread before the batch is completed.
                Application.Current.Dispatcher.BeginInvoke((Action)delegate()
                {
                    ImportingItemsCount = _SNoteImportSuccessCount;
                    ImportingFileSize = BatchServiceBundleManagerHelper.GetFileSize(FilePath);
                    CompleteSNoteTaskProvider(true, isFail);
                });
                _SNoteTransferToDeviceThread = null;
            }
        }

        /// <summary>
        /// Finished-event handler for each import transfer. It records an out-of-space error,
        /// releases the waiting import thread and counts the transfer. It returns false once the
        /// provider has been cleared.
        /// </summary>
        private bool TransferSNoteToDevice_Callback(CallbackInfo info)
        {
            if (_SNoteTransferToDeviceProvider != null)
            {
                if (info.Status == CallStatus.CS_EVENT_FINISHED)
                {
                    
                    // The flag is set before the event is released, so the import loop sees it
                    // when it wakes.
                    if (info.Error == CallError.CE_NOTENOUGHSPACE)
                    {
                        _isNotEnoughMemory = true;
                    }
                    
                    if (_waitSNoteTransferToDevice != null)
                    {
                        _waitSNoteTransferToDevice.Set();
                    }
                    _SNoteImportSuccessCount++;
                    if (info.FileInfo != null)
                        Kies.Common.Util.OBRARENLogger.OutputDebugString(string.Format("[alex]<DH> TransferSNoteToDevice_Callback {0}->{1}",info.FileInfo.SourcePath, info.FileInfo.Path));
                }
            }
            else
            {
                return false;
            }            
            return true;
        }

        #region [export]

        /// <summary>
        /// Starts a backup. It resets state, creates the provider and lists the note folder;
        /// everything after that is driven by SNoteExportList_Callback. Without a phone volume, or
        /// if listing throws, the export fails with DeviceError.
        /// </summary>
        public override void Export()
        {
            InitDataStructure();
            InitSNoteTaskProvider(false);

            if (_internalDC != null)
            {
                try
                {
                    _SNoteTransferToDeviceProvider.TaskStatus = TaskStatus.TS_WAIT;

                    if (DeviceHost != null && DeviceHost.DeviceHelper != null)
                    {
                        // Unlike import, the listing is called directly on the calling thread and
                        // nothing waits for it here.
                        this.DeviceHost.DeviceHelper.ListAllFiles(_internalDC, _SNoteDefaultFolder, ListingOption.LO_NORECURSIVE | ListingOption.LO_FILE, SNoteExportList_Callback);
                    }                    
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log(ex.ToString());
                    CompleteSNoteTaskProvider(false, true, BatchServiceSaveFailReason.DeviceError);
                }
            }
            else
            {
                CompleteSNoteTaskProvider(false, true, BatchServiceSaveFailReason.DeviceError);
            }            
        }

        /// <summary>
        /// Gathers the note files during the export listing and, when listing finishes, starts
        /// copying them to the PC. These extension tests are exact and case-sensitive, unlike the
        /// import listing. ".spd" files count only when their path contains "SnoteData".
        /// </summary>
        public bool SNoteExportList_Callback(CallbackInfo info)
        {
            if (info.Status == CallStatus.CS_EVENT_MESSAGE)
            {
                if (Path.GetExtension(info.FileInfo.Path) == ".spd" && info.FileInfo.Path.Contains("SnoteData"))
                {
                    _SNoteFileSize += info.FileInfo.Size;
                    _SNoteFileList.Add(info.FileInfo.Path);
                }
                else if (Path.GetExtension(info.FileInfo.Path) == ".snb")
                {
                    _SNoteFileSize += info.FileInfo.Size;
                    _SNoteFileList.Add(info.FileInfo.Path);
                }
            }
            else if (info.Status == CallStatus.CS_EVENT_FINISHED)
            {
                // Files that add up to zero bytes are treated like no files at all, and the export
                // fails with NoDataToSave.
                if (_SNoteFileList.Count > 0 && _SNoteFileSize > 0)
                {
                    if (DeviceHost != null && DeviceHost.DeviceHelper != null)
                    {
                        string devBasePath = GetExportBaseDefaultFolder(_internalDC, EMediaType.MEDIA_TYPE_ALL);
                        // Builds a per-device temporary folder under the roaming application-data
                        // folder from the device name and connection ID.
                        _TempFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor\Kies\TempFiles\" + DeviceHost.DeviceHelper.DeviceName + "_" + DeviceHost.SelectConnectionInfo.DeviceConnectionID + "\\" + @"Snote\Export";
                        TransferPCParam param = new TransferPCParam(_internalDC, _SNoteFileList.ToArray(), _SNoteFileSize, _TempFolder, SNoteTransferToPC_Callback);
                        param.SetDeviceBasePath(devBasePath);
                        // Any files left in the folder from an earlier run are removed first, so
                        // the callbacks see only this run's files.
                        if (Directory.Exists(_TempFolder))
                        {
                            Directory.Delete(_TempFolder, true);
                        }
                        // Called with the synchronous flag; each copied file and the end of the
                        // copy come back through SNoteTransferToPC_Callback.
                        this.DeviceHost.DeviceHelper.TransferToPC(param, TransferPCFlag.TPF_SYNCHRONOUS);
                    }
                }
                else
                {
                    this.SaveFailReason = BatchServiceSaveFailReason.NoDataToSave;
                    CompleteSNoteTaskProvider(false, true, BatchServiceSaveFailReason.NoDataToSave);
                    return true;
                }
            }

            return _SNoteImportExportCanceled;

        }

       
        /// <summary>
        /// Handles the copy-to-PC events during export. Each copied file becomes an export item, a
        /// successful finish hands the items to SaveSNoteFile, and an error or failed finish ends
        /// the export. It returns false when the provider is gone.
        /// </summary>
        private bool SNoteTransferToPC_Callback(CallbackInfo info)
        {
            if (info == null || _SNoteTransferToDeviceProvider == null)
            {
                return false;
            }

            if (info.Status == CallStatus.CS_TC_FILE)
            {
                if (info.Error == CallError.CE_NOERROR)
                {
                    SNoteItem item = new SNoteItem();

                    string exportBaseDefaulFolder = GetExportBaseDefaultFolder(_internalDC, EMediaType.MEDIA_TYPE_ALL);

                    item.PcFilePath = info.FileInfo.Path;
                    // The device path is stored relative to the base folder. For example, with
                    // base B, the source "B\SnoteData\a.snb" becomes "\SnoteData\a.snb", which
                    // import later maps back onto the note folder.
                    item.DeivceFilePath = info.FileInfo.SourcePath.Substring(exportBaseDefaulFolder.Length);
                    Kies.Common.Util.OBRARENLogger.OutputDebugString(string.Format("[alex]<DH> SNoteTransferToPC_Callback ( {0} -> {1} )", item.DeivceFilePath, item.PcFilePath));
                    if (_SNoteExportList != null)
                    {
                        _SNoteExportList.Add(item);
                    }

                    if (_SNoteFileList != null)
                    {
                        // Post-increment means the first file shows 0. With 4 files the steps are
                        // 0, 25, 50 and 75, and the finished event adds the last step to 100.
                        _SNoteTransferToDeviceProvider.Current = (_SNoteExportCount++) * 100 / _SNoteFileList.Count;
                    }
                }
            }
            else if (info.Status == CallStatus.CS_TC_FOLDER)
            {
                _SNoteTransferToDeviceProvider.TaskStatus = TaskStatus.TS_WAIT;
            }
            else if (info.Status == CallStatus.CS_EVENT_FINISHED)
            {
                if (info.Error == CallError.CE_NOERROR)
                {
                    if (_SNoteExportList.Count > 0)
                    {
                        // SaveSNoteFile returns false only after it has already completed the
                        // provider as a failure, so the completion call below finds the field null
                        // and does nothing.
                        bool isSuccess = SaveSNoteFile();

                        if (!isSuccess)
                        {
                            CompleteSNoteTaskProvider(false, false, BatchServiceSaveFailReason.ComputerError);
                            return isSuccess;
                        }
                        // Here _SNoteExportCount equals the file count, so Current reaches 100.
                        _SNoteTransferToDeviceProvider.Current = (_SNoteExportCount++) * 100 / _SNoteFileList.Count;
                        _SNoteTransferToDeviceProvider.TaskStatus = TaskStatus.TS_COMPLETE;
                        return isSuccess;
                    }
                    else
                    {
                        // Finishing without error but with no files copied counts as a PC-side
                        // failure.
                        _SNoteTransferToDeviceProvider.TaskStatus = TaskStatus.TS_FAIL;
                        CompleteSNoteTaskProvider(false, true, BatchServiceSaveFailReason.ComputerError);
                    }                    
                }
                else
                {
                    _SNoteTransferToDeviceProvider.TaskStatus = TaskStatus.TS_FAIL;
                    CompleteSNoteTaskProvider(false, true, BatchServiceSaveFailReason.DeviceError); 
                }

            }
            else if (info.Status == CallStatus.CS_ERROR)
            {
                // A CS_ERROR event is reported as a user cancel.
                _SNoteTransferToDeviceProvider.TaskStatus = TaskStatus.TS_CANCELED;
                CompleteSNoteTaskProvider(false, true, BatchServiceSaveFailReason.UserCancel);
            }

            return _SNoteImportExportCanceled;
        }

        /// <summary>
        /// Checks the target path and the free space on its drive, then starts SaveSNoteFileToPc on
        /// a background thread with a new service bound to FilePath. It returns false, after
        /// failing the export with ComputerError, when either check fails.
        /// </summary>
        private bool SaveSNoteFile()
        {
            if (string.IsNullOrEmpty(FilePath))
            {
                CompleteSNoteTaskProvider(false, true, BatchServiceSaveFailReason.ComputerError);
                return false;
            }

            // The view model provides two helpers here: storing the last used location and
            // checking free PC space.
            PhonebookWorkspaceViewModel model = new PhonebookWorkspaceViewModel();

            try
            {
                // A failure to store the location is only logged and does not stop the save.
                model.SaveLastLocation(FilePath);
            }
            catch (Exception e)
            {
                OBRARENLogger.OutputDebugString("[Snote][FileOperation][SaveSNoteFile]" + e.ToString());
            }

            // The check gets the drive of FilePath and the device file list to decide whether
            // there is room.
            if (!model.CheckPCMemory(typeof(SNoteItems), model.GetDriveName(FilePath), _SNoteFileList))
            {
                CompleteSNoteTaskProvider(false, true, BatchServiceSaveFailReason.ComputerError);
                return false;
            }

            _SNoteLocalService = new SNoteLocalService(FilePath, null, null, _SNoteDefaultFolder);
            exportSNoteFileThread = new Thread(new ParameterizedThreadStart(SaveSNoteFileToPc));
            exportSNoteFileThread.IsBackground = true;
            exportSNoteFileThread.Start(_SNoteLocalService);
            return true;
        }

        /// <summary>
        /// Save thread: builds an SNoteItems from the export items and asks the service to save it.
        /// Whatever the outcome, it then updates the counts, deletes the temporary folder and
        /// completes the export.
        /// </summary>
        private void SaveSNoteFileToPc(object tempservice)
        {
            SNoteLocalService localService = tempservice as SNoteLocalService;
            SNoteItems snoteList = new SNoteItems();

            foreach (SNoteItem item in _SNoteExportList)
            {
                snoteList.Items.Add(item);
            }
            bool isFail = true;
            try
            {
                localService.RequestSaveData(snoteList);

                isFail = false;
            }
            catch (Exception e)
            {
                OBRARENLogger.OutputDebugString("[Snote][FileOperation][SaveSNoteFileToPc]" + e.ToString());
                isFail = true;
            }
            finally
            {
                // Both delegates are queued at the same priority, so ItemsCount and FileSize are
                // set before the completion runs.
                Application.Current.Dispatcher.BeginInvoke((Action)delegate()
                {
                    ItemsCount = snoteList.Items.Count;
                    FileSize = BatchServiceBundleManagerHelper.GetFileSize(FilePath);
                });

                try
                {
                    // The temporary copies are removed whether the save worked or not; a failed
                    // delete is ignored.
                    Directory.Delete(_TempFolder, true);
                }
                catch (Exception)
                {
                }

                Application.Current.Dispatcher.BeginInvoke((Action)delegate()
                {
                    CompleteSNoteTaskProvider(false, isFail);
                });
            }
        }
        #endregion

        #region [export other device]
        /// <summary>
        /// Worker thread for device-to-device copying; Cancel aborts it.
        /// </summary>
        private Thread transferToOtherDeviceSNoteFileThread = null;

        /// <summary>
        /// Files copied from the source to the PC, built by
        /// SNoteTransferToPCByTransOtherDevice_Callback and then sent to the target.
        /// </summary>
        private List<SNoteItem> _SNoteTransferToOtherFileList = new List<SNoteItem>();
        /// <summary>
        /// Note files listed on the source device.
        /// </summary>
        List<FileInfo_> SourceSNoteFileList = new List<FileInfo_>();
        /// <summary>
        /// Note files listed on the target device; the duplicate check for each source file runs
        /// against this list.
        /// </summary>
        List<FileInfo_> TargetSNoteFileList = new List<FileInfo_>();

        /// <summary>
        /// Set when the source listing finishes; the worker thread waits on it.
        /// </summary>
        private AutoResetEvent SourceSNote_ResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Set when the target listing finishes; the worker thread waits on it.
        /// </summary>
        private AutoResetEvent TargetSNote_ResetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Set when the copy from source to PC finishes, with or without an error, so the worker
        /// thread can go on to TransferToTargetDevice.
        /// </summary>
        private AutoResetEvent _waitSNoteTransferToOtherDevice = new AutoResetEvent(false);

        private string TargetDeviceName = string.Empty;
        /// <summary>
        /// Total size of the listed source files, passed to TransferPCParam.
        /// </summary>
        private ulong SourceSnoteFileSize = 0;
        /// <summary>
        /// First phone volume of the target that can be browsed; if it is null, the copy fails with
        /// DeviceError.
        /// </summary>
        IDeviceConnectionInfo TargetDCBySNote = null;
        /// <summary>
        /// Note folder on the target, read from the target's profile and used for the duplicate
        /// check and path mapping.
        /// </summary>
        private string _TargetDefaultFolder = string.Empty;
        private string _TargetAppName = Res.MNU_SMemo;
        private AppType _TargetAppType = AppType.SNOTE;
        private IDeviceHelper _TargetDeviceHelper = null;
        /// <summary>
        /// Names chosen for the files to copy; when the list is empty, the copy fails with
        /// NoDataToSave.
        /// </summary>
        List<string> TransferToOtherFileNameList = new List<string>();
        /// <summary>
        /// Maps an original file name to the new name it gets on the target when the names clash.
        /// </summary>
        private Dictionary<string, string> _TransferToOtherNewNameList = new Dictionary<string, string>();
        List<string> TargetPCFileNameList = new List<string>();
        /// <summary>
        /// Bytes and file count queued to the target, reported as ImportingFileSize and
        /// ImportingItemsCount on success.
        /// </summary>
        private long _TransferSizeByOtherDevice = 0;
        private int _TransferCountByOtherDevice = 0;

        /// <summary>
        /// Copies note files from this device to the device behind deviceHelper. The helper must be
        /// stored before the init call, which reads it to find the target volume and folder. The
        /// rest runs on a background thread.
        /// </summary>
        public override void ExportToOtherDevice(IDeviceHelper deviceHelper)
        {
            _TargetDeviceHelper = deviceHelper;
            _TransferSizeByOtherDevice = 0;
            _TransferCountByOtherDevice = 0;
            InitSNoteTransferToOtherDeviceTaskProvider();
            TransferToOtherFileNameList.Clear();
            _TransferToOtherNewNameList.Clear();
            _SNoteImportCount = 0;
            transferToOtherDeviceSNoteFileThread = new Thread(new ThreadStart(this.transferToOtherDeviceSNoteThread));
            transferToOtherDeviceSNoteFileThread.IsBackground = true;
            transferToOtherDeviceSNoteFileThread.Start();
        }

        /// <summary>
        /// Thread body; an exception that escapes StartSnoteTransferToAnotherDevice fails the copy
        /// without a specific reason.
        /// </summary>
        private void transferToOtherDeviceSNoteThread()
        {
            try
            {
                StartSnoteTransferToAnotherDevice();
            }
            catch (Exception)
            {
                CompleteSNoteTransferToOtherDeviceTaskProvider(true);
            }
        }

        /// <summary>
        /// Lists the source and then the target, keeps the source files that are not already on the
        /// target with the same size, copies them to the PC, waits for that copy to finish and then
        /// sends them to the target. Each listing is queued on the UI dispatcher while this thread
        /// blocks on the matching event.
        /// </summary>
        private void StartSnoteTransferToAnotherDevice()
        {
            try
            {
                //source
                SourceSNoteFileList.Clear();
                if (_internalDC != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                    {
                        this.DeviceHost.DeviceHelper.ListAllFiles(_internalDC, _SNoteDefaultFolder, ListingOption.LO_NORECURSIVE | ListingOption.LO_FILE, SNoteSourceListing_Callback);
                    });
                }
                Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] TransferToOtherDevice Source Listing Wait"));
                SourceSNote_ResetEvent.WaitOne();
                Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] TransferToOtherDevice Source Listing End"));

                //target
                TargetSNoteFileList.Clear();
                if (TargetDCBySNote != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                    {
                        _TargetDeviceHelper.ListAllFiles(TargetDCBySNote, _TargetDefaultFolder, ListingOption.LO_NORECURSIVE | ListingOption.LO_FILE, SNoteTargetListing_Callback);
                    });
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)delegate()
                    {
                        CompleteSNoteTransferToOtherDeviceTaskProvider(true, BatchServiceSaveFailReason.DeviceError);
                    });
                    return;
                }
                Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] TransferToOtherDevice Target Listing Wait"));
                TargetSNote_ResetEvent.WaitOne();
                Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] TransferToOtherDevice Target Listing End"));

                List<string> transferSourcePathList = new List<string>();
                // Same duplicate rule as import: a matching name and size skips the file, and a
                // matching name with another size gets a numbered name.
                foreach (FileInfo_ sourcefile in SourceSNoteFileList)
                {
                    string srcFileName = GetDuplicateSNoteFileName(sourcefile.Path, sourcefile.Size, ref TargetSNoteFileList, _TargetDefaultFolder);
                    if (!string.IsNullOrEmpty(srcFileName))
                    {
                        TransferToOtherFileNameList.Add(srcFileName);
                        transferSourcePathList.Add(sourcefile.Path);
                        string newFileName = Path.GetFileName(srcFileName);
                        if (Path.HasExtension(newFileName) && string.Compare(newFileName, Path.GetFileName(sourcefile.Path), true) != 0)
                        {
                            _TransferToOtherNewNameList[Path.GetFileName(sourcefile.Path)] = newFileName;
                        }
                    }
                }

                // Files are copied only when both volumes are known.
                IDeviceConnectionInfo srcDC = _internalDC;
                if (TransferToOtherFileNameList.Count > 0)
                {
                    if (srcDC != null && TargetDCBySNote != null)
                    {
                        this._SNoteTransferToOtherFileList.Clear();
                        string exportBaseDefaultFolder = GetExportBaseDefaultFolder(this._internalDC, EMediaType.MEDIA_TYPE_ALL);
                        // This folder is the parent of the export temporary folder for the same
                        // device, so the recursive delete also removes any leftover export files.
                        string tempFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor\Kies\TempFiles\" + this.DeviceHost.DeviceHelper.DeviceName + "_" + this.DeviceHost.SelectConnectionInfo.DeviceConnectionID + "\\Snote";
                        try
                        {
                            if (Directory.Exists(tempFolder))
                            {
                                Directory.Delete(tempFolder, true);
                            }
                        }
                        catch (Exception)
                        {
                        }
                        // Used as the divisor for the first half of progress while files reach the
                        // PC.
                        _SNoteExportCount = transferSourcePathList.Count;
                        TransferPCParam param = new TransferPCParam(this._internalDC, transferSourcePathList.ToArray(), SourceSnoteFileSize, tempFolder, SNoteTransferToPCByTransOtherDevice_Callback);
                        param.SetDeviceBasePath(exportBaseDefaultFolder);
                        this.DeviceHost.DeviceHelper.TransferToPC(param, TransferPCFlag.TPF_SYNCHRONOUS);
                    }
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)delegate()
                    {
                        CompleteSNoteTransferToOtherDeviceTaskProvider(true, BatchServiceSaveFailReason.NoDataToSave);
                    });
                    return;
                }

                // Released by the finished event of the copy to PC; TransferToTargetDevice then
                // works with whatever items were collected.
                _waitSNoteTransferToOtherDevice.WaitOne();
                TransferToTargetDevice();

               
            }
            catch (Exception)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)delegate()
                {
                    CompleteSNoteTransferToOtherDeviceTaskProvider(true, BatchServiceSaveFailReason.DeviceError);
                });
            }
        }
        /// <summary>
        /// Queues one transfer to the target for each collected file still on the PC, applying any
        /// rename and mapping the folder onto the target's note folder. It does not wait between
        /// files; TransferSNoteToDeviceByOtherDevice_Callback counts the finished events and
        /// completes the copy when all are done.
        /// </summary>
        private void TransferToTargetDevice()
        {
            if (_SNoteTransferToOtherFileList.Count > 0)
            {
                // The divisor for the second half of progress.
                _SNoteImportCount = _SNoteTransferToOtherFileList.Count;
                for (int i = 0; i < _SNoteTransferToOtherFileList.Count; i++)
                {
                    SNoteItem item = _SNoteTransferToOtherFileList[i];
                    if (File.Exists(item.PcFilePath))
                    {
                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                        {
                            string tmpTargetFolderPath = Path.GetDirectoryName(item.DeivceFilePath).TrimStart(new char[] { '\\' });
                            string tmpTargetFilePath = tmpTargetFolderPath.TrimEnd(new char[] { '\\' });
                            string tmpFileName = Path.GetFileName(item.DeivceFilePath);
                            // Applies the new name chosen when the file name clashed on the
                            // target.
                            if (_TransferToOtherNewNameList.ContainsKey(tmpFileName))
                            {
                                tmpFileName = _TransferToOtherNewNameList[tmpFileName];
                            }

                            // Same mapping as in import, but onto the target's note folder:
                            // "\Old\sub\a.snb" with "/SnoteData" goes to folder "SnoteData\sub".
                            int slashIndex = _TargetDefaultFolder.IndexOf(@"/");
                            if (slashIndex >= 0)
                            {
                                string base_def_folder = _TargetDefaultFolder.Substring(slashIndex + 1);
                                int backslashIndex = tmpTargetFilePath.IndexOf(@"\");
                                if (backslashIndex < 0)
                                {
                                    tmpTargetFilePath = base_def_folder;
                                }
                                else
                                {
                                    tmpTargetFilePath = base_def_folder + tmpTargetFilePath.Substring(backslashIndex);
                                }
                            }

                            this.DeviceHost.DeviceHelper.TransferToDevice(TargetDCBySNote, new string[] { item.PcFilePath }, tmpTargetFilePath, tmpFileName, TransferSNoteToDeviceByOtherDevice_Callback, TransferDeviceSyncFlag.ALLF_OWRT);

                            // Size and count are added only while the provider exists, and they
                            // become the reported totals on success.
                            if (this._SNoteTransferToDeviceProvider != null)
                            {
                                FileInfo info = new FileInfo(item.PcFilePath);
                                this._TransferSizeByOtherDevice = this._TransferSizeByOtherDevice + info.Length;
                                this._TransferCountByOtherDevice++;
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Collects source files and their total size during the source listing, and signals the
        /// worker thread when listing finishes. The ".spd" rule depends on the target's note
        /// folder, not on the source's.
        /// </summary>
        private bool SNoteSourceListing_Callback(CallbackInfo info)
        {
            if (info.Status == CallStatus.CS_EVENT_MESSAGE)
            {
                if (_TargetDefaultFolder == @"/SnoteData" && Path.GetExtension(info.FileInfo.Path).ToUpper().Contains("SPD"))
                {
                    SourceSNoteFileList.Add(info.FileInfo);
                    SourceSnoteFileSize += info.FileInfo.Size;
                    Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] Transfer To AnotherDevice Source Device Listed FileName : {0}, Size : {1}", info.FileInfo.Path, info.FileInfo.Size));
                }
                else if (Path.GetExtension(info.FileInfo.Path).ToUpper().Contains("SNB"))
                {
                    SourceSNoteFileList.Add(info.FileInfo);
                    SourceSnoteFileSize += info.FileInfo.Size;
                    Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] Transfer To AnotherDevice Source Device Listed FileName : {0}, Size : {1}", info.FileInfo.Path, info.FileInfo.Size));
                }
            }
            else if (CallStatus.CS_EVENT_FINISHED == info.Status)
            {
                SourceSNote_ResetEvent.Set();
                Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] Transfer To AnotherDevice Source Device Listing End"));
            }
            return true;
        }
        /// <summary>
        /// Collects target files during the target listing for the duplicate check, and signals the
        /// worker thread when listing finishes.
        /// </summary>
        private bool SNoteTargetListing_Callback(CallbackInfo info)
        {
            if (info.Status == CallStatus.CS_EVENT_MESSAGE)
            {
                if (_TargetDefaultFolder == @"/SnoteData" && Path.GetExtension(info.FileInfo.Path).ToUpper().Contains("SPD"))
                {
                    TargetSNoteFileList.Add(info.FileInfo);
                    Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] Transfer To AnotherDevice Target Device Listed FileName : {0}, Size : {1}", info.FileInfo.Path, info.FileInfo.Size));
                }
                else if (Path.GetExtension(info.FileInfo.Path).ToUpper().Contains("SNB"))
                {
                    TargetSNoteFileList.Add(info.FileInfo);
                    Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] Transfer To AnotherDevice Target Device Listed FileName : {0}, Size : {1}", info.FileInfo.Path, info.FileInfo.Size));
                }
            }

            else if (CallStatus.CS_EVENT_FINISHED == info.Status)
            {
                TargetSNote_ResetEvent.Set();
                Kies.Common.Util.OBRARENLogger.Log(string.Format("[SNote] Transfer To AnotherDevice Target Device Listing End"));
            }
            return true;
        }

        /// <summary>
        /// Counts the finished transfers to the target and moves progress through its second half.
        /// When the count reaches _SNoteImportCount, the copy completes successfully. For example,
        /// with 4 files progress reads 50, 62, 75 and 87, and the fourth event completes the copy.
        /// </summary>
        private bool TransferSNoteToDeviceByOtherDevice_Callback(CallbackInfo info)
        {
            if (info.Status == CallStatus.CS_EVENT_FINISHED)
            {
                if (_SNoteTransferToDeviceProvider != null)
                {
                    this._SNoteTransferToDeviceProvider.Current = 50 + ItemsCount * 50 / _SNoteImportCount;
                }

                ItemsCount++;
                if (_SNoteImportCount == ItemsCount)
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)delegate()
                    {
                        this.CompleteSNoteTransferToOtherDeviceTaskProvider(false, BatchServiceSaveFailReason.Success);
                    });
                }
            }

            return true;
        }

        /// <summary>
        /// Handles the source-to-PC copy during device-to-device copying. Each copied file becomes
        /// an item with a device path relative to the base folder, progress fills the first half,
        /// and the finished event releases the worker thread.
        /// </summary>
        private bool SNoteTransferToPCByTransOtherDevice_Callback(CallbackInfo info)
        {
            if (info.Status == CallStatus.CS_TC_FILE)
            {
                if (info.Error == CallError.CE_NOERROR)
                {
                    SNoteItem item = new SNoteItem();

                    string exportBaseDefaulFolder = GetExportBaseDefaultFolder(_internalDC, EMediaType.MEDIA_TYPE_ALL);

                    item.PcFilePath = info.FileInfo.Path;
                    item.DeivceFilePath = info.FileInfo.SourcePath.Substring(exportBaseDefaulFolder.Length);
                    _SNoteTransferToOtherFileList.Add(item);

                    // The first half of progress scales to 50. With 4 files it reads 12, 25, 37
                    // and 50.
                    this._SNoteTransferToDeviceProvider.Current = _SNoteTransferToOtherFileList.Count * 50 / this._SNoteExportCount;
                }
            }
            else if (info.Status == CallStatus.CS_EVENT_FINISHED)
            {
                // The event is set before the error check, so the worker thread wakes even when
                // the copy failed.
                _waitSNoteTransferToOtherDevice.Set();

                if (info.Error != CallError.CE_NOERROR)
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)delegate()
                    {
                        this.CompleteSNoteTransferToOtherDeviceTaskProvider(true, BatchServiceSaveFailReason.DeviceError);
                    });
                }
            }
            else if (info.Status == CallStatus.CS_ERROR)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)delegate()
                {
                    this.CompleteSNoteTransferToOtherDeviceTaskProvider(true, BatchServiceSaveFailReason.DeviceError);
                });
            }
            return this._SNoteImportExportCanceled;
        }
        /// <summary>
        /// Decides the device path a file should get in a folder listing. It returns an empty
        /// string when a file with the same relative path and size is already listed, a numbered
        /// ".snb" name when the path is taken with another size, and otherwise the mapped path. The
        /// first segment of srcPath is replaced with the folder name after the first '/' of
        /// defaultFolderName.
        /// </summary>
        private string GetDuplicateSNoteFileName(string srcPath, ulong srcSize, ref List<FileInfo_> fileList, string defaultFolderName)
        {
            string FilePath = srcPath;
            string default_folder_name = "";
            // For example, with "/SnoteData" and "\Old\a.snb", the name is "SnoteData". The search
            // for '\' starts at index 2, so the leading backslash is passed over and FilePath
            // becomes "SnoteData\a.snb".
            int test = defaultFolderName.IndexOf(@"/");
            if (test >= 0)
            {
                default_folder_name = defaultFolderName.Substring(test + 1);
                int test1 = FilePath.IndexOf(@"\", 2);
                if (test1 < 0)
                {
                    FilePath = default_folder_name;
                }
                else
                {
                    FilePath = default_folder_name + FilePath.Substring(test1);
                }
            }

            // When the folder name is empty, IndexOf returns 0, so scanPath is the whole first
            // listed path, and a leading slash or backslash there is copied onto FilePath.
            if (fileList != null && fileList.Count > 0)
            {
                string scanPath = "";
                int prev_pos = fileList[0].Path.IndexOf(default_folder_name);
                if (prev_pos >= 0 && prev_pos < fileList[0].Path.Length)
                {
                    scanPath = fileList[0].Path.Substring(prev_pos);
                }

                if (scanPath.StartsWith(@"/"))
                {
                    FilePath = @"/" + FilePath;
                }
                else if (scanPath.StartsWith(@"\"))
                {
                    FilePath = @"\" + FilePath;
                }
            }

            // Listed paths are compared from the folder name onward, ignoring case, so the drive
            // and parent folders of the listing do not matter.
            List<FileInfo_> filestemp = new List<FileInfo_>();
            foreach (FileInfo_ info in fileList)
            {
                string temppath = info.Path;
                int tempcompare = info.Path.IndexOf(default_folder_name);
                if (tempcompare >= 0)
                {
                    temppath = info.Path.Substring(tempcompare);
                }
                else
                {
                    temppath = info.Path;
                }
                if (string.Compare(temppath, FilePath, true) == 0)
                {
                    filestemp.Add(info);
                }
            }
            string resultPath;
            if (filestemp.Count > 0)
            {
                foreach (FileInfo_ info in filestemp)
                {
                    // The same name with the same size counts as the same note, so the file is not
                    // sent.
                    if (srcSize == info.Size)
                    {
                        resultPath = string.Empty;
                        return resultPath;
                    }
                }
                // The same name with a different size keeps the file but gives it the next free
                // numbered name.
                resultPath = this.GetNextFilePathByOtherDevice(FilePath, ref fileList, default_folder_name);
                return resultPath;
            }
            return FilePath;
        }

        /// <summary>
        /// Appends _001, _002 and so on to the file name until IsExistFileName finds no listed file
        /// with that path. For example, if "SnoteData\a_001.snb" is already listed,
        /// "SnoteData\a.snb" becomes "SnoteData\a_002.snb".
        /// </summary>
        private string GetNextFilePathByOtherDevice(string path, ref List<FileInfo_> fileList, string defaultFolderName)
        {
            int cnt = 1;
            bool startOver = true;
            string temppath = path;
            string targetPath = string.Empty;

            while (startOver)
            {
                // The new name always ends in ".snb", whatever the source extension was.
                targetPath = Path.GetDirectoryName(temppath) + @"\"
                    + string.Format("{0}_{1:000}.snb", Path.GetFileNameWithoutExtension(temppath), cnt++);

                startOver = IsExistFileName(targetPath, ref fileList, defaultFolderName);
            }
            return targetPath;
        }
        /// <summary>
        /// Reports whether any listed file, compared from the folder name onward and ignoring case,
        /// has exactly this path.
        /// </summary>
        private bool IsExistFileName(string path, ref List<FileInfo_> fileList, string defaultFolderName)
        {
            bool retVal = false;
            foreach (FileInfo_ info in fileList)
            {
                string temppath = info.Path;
                int tempcompare = info.Path.IndexOf(defaultFolderName);
                if (tempcompare >= 0)
                {
                    temppath = info.Path.Substring(tempcompare);
                }
                else
                {
                    temppath = info.Path;
                }
                if (string.Compare(temppath, path, true) == 0)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Sets up device-to-device copying. It creates and registers a new provider, detects the
        /// source's volume, app family and note folder the same way InitSNoteTaskProvider does, and
        /// detects the target's connection, app family and note folder from _TargetDeviceHelper.
        /// </summary>
        private void InitSNoteTransferToOtherDeviceTaskProvider()
        {
            // ItemsCount counts finished transfers to the target, so it must start at 0 for the
            // completion check.
            ItemsCount = 0;
            // Unlike InitSNoteTaskProvider, this always creates a new provider, even when one
            // already exists.
            _SNoteTransferToDeviceProvider = new TaskProvider();
            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null)
            {
                _SNoteTransferToDeviceProvider.IMEI = this.DeviceHost.DeviceHelper.Device.IMEI;
            }
            _SNoteTransferToDeviceProvider.ItemType = Res.MNU_SNote;
            _SNoteTransferToDeviceProvider.Min = 0;
            _SNoteTransferToDeviceProvider.Current = 0;
            _SNoteTransferToDeviceProvider.Max = 100;
            _SNoteTransferToDeviceProvider.TaskStatus = TaskStatus.TS_INIT;

            transferToOtherDeviceSNoteFileThread = null;
            // Makes the TransferToPC callbacks return true until Cancel sets the flag to false.
            _SNoteImportExportCanceled = true;

            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null)
            {
                if (_internalDC == null)
                {
                    foreach (IDeviceConnectionInfo info in this.DeviceHost.DeviceHelper.Device.DeviceConnectionList)
                    {
                        if (info.VolumeInfo == global::Kies.Interface.Device.VolumeInfo.VOLUME_PHONE && info.CanBeBrowsed == true)
                        {
                            _internalDC = info;
                            break;
                        }
                    }
                }
                if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_SMEMO_2_0))
                {
                    appType = AppType.SMEMO2;
                    appName = Res.MNU_SMemo;
                }
                else if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_TMEMO_2_0))
                {
                    appType = AppType.TMEMO2;
                    appName = Res.MNU_Memo;
                }
                else if (this.DeviceHost.DeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_SNOTE30))
                {
                    appType = AppType.SNOTE3;
                    appName = Res.MNU_SNote;
                }
                else
                {
                    appType = AppType.SNOTE;
                    appName = Res.MNU_SNote;
                }

                if (appType == AppType.SMEMO2)
                {
                    _SNoteDefaultFolder = this.DeviceHost.DeviceHelper.Device.GetPropertyValueFromProfile("Contents", (uint)PROFILEKIND_CONTENTS.PROFILE_KIND_CONTENTS_SMEMO2FILEDIR);
                }
                else if (appType == AppType.TMEMO2)
                {
                    _SNoteDefaultFolder = this.DeviceHost.DeviceHelper.Device.GetPropertyValueFromProfile("Contents", (uint)PROFILEKIND_CONTENTS.PROFILE_KIND_CONTENTS_TMEMO2FILEDIR);
                }
                else if (appType == AppType.SNOTE3)
                {
                    _SNoteDefaultFolder = this.DeviceHost.DeviceHelper.Device.GetPropertyValueFromProfile("Contents", (uint)PROFILEKIND_CONTENTS.PROFILE_KIND_CONTENTS_SNOTE3FILEDIR);
                }
                else
                {
                    _SNoteDefaultFolder = this.DeviceHost.DeviceHelper.Device.GetPropertyValueFromProfile("Contents", (uint)PROFILEKIND_CONTENTS.PROFILE_KIND_CONTENTS_SNOTEFILEDIR);
                }

                if (string.IsNullOrEmpty(_SNoteDefaultFolder))
                {
                    _SNoteDefaultFolder = @"/";
                }
                _SNoteDefaultFolder.Replace('/', '\\');
            }

            // The target volume is the first phone volume on the target that can be browsed.
            TargetDCBySNote = null;
            foreach (IDeviceConnectionInfo info in _TargetDeviceHelper.Device.DeviceConnectionList)
            {
                if (info.VolumeInfo == global::Kies.Interface.Device.VolumeInfo.VOLUME_PHONE && info.CanBeBrowsed == true)
                {
                    TargetDCBySNote = info;
                    break;
                }
            }

            // Target app detection uses the same priority order as the source detection.
            if (_TargetDeviceHelper != null)
            {
                if (_TargetDeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_SMEMO_2_0))
                {
                    _TargetAppType = AppType.SMEMO2;
                    _TargetAppName = Res.MNU_SMemo;
                }
                else if (_TargetDeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_TMEMO_2_0))
                {
                    _TargetAppType = AppType.TMEMO2;
                    _TargetAppName = Res.MNU_Memo;
                }
                else if (_TargetDeviceHelper.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.CATEGORY_SNOTE30))
                {
                    _TargetAppType = AppType.SNOTE3;
                    _TargetAppName = Res.MNU_Note;
                }
                else
                {
                    _TargetAppType = AppType.SNOTE;
                    _TargetAppName = Res.MNU_SNote;
                }

                if (_TargetAppType == AppType.SMEMO2)
                {
                    _TargetDefaultFolder = _TargetDeviceHelper.Device.GetPropertyValueFromProfile("Contents", (uint)PROFILEKIND_CONTENTS.PROFILE_KIND_CONTENTS_SMEMO2FILEDIR);
                }
                else if (_TargetAppType == AppType.TMEMO2)
                {
                    _TargetDefaultFolder = _TargetDeviceHelper.Device.GetPropertyValueFromProfile("Contents", (uint)PROFILEKIND_CONTENTS.PROFILE_KIND_CONTENTS_TMEMO2FILEDIR);
                }
                else if (_TargetAppType == AppType.SNOTE3)
                {
                    _TargetDefaultFolder = _TargetDeviceHelper.Device.GetPropertyValueFromProfile("Contents", (uint)PROFILEKIND_CONTENTS.PROFILE_KIND_CONTENTS_SNOTE3FILEDIR);
                }
                else
                {
                    _TargetDefaultFolder = _TargetDeviceHelper.Device.GetPropertyValueFromProfile("Contents", (uint)PROFILEKIND_CONTENTS.PROFILE_KIND_CONTENTS_SNOTEFILEDIR);
                }

                if (string.IsNullOrEmpty(_TargetDefaultFolder))
                {
                    _TargetDefaultFolder = @"/";
                }
                _TargetDefaultFolder.Replace('/', '\\');
            }

            TargetDeviceName = _TargetDeviceHelper.DeviceName;
            if (this.DeviceHost != null && this.DeviceHost.DeviceHelper != null)
            {
                // The title names the target device, the source device and the source app.
                SetTitleSNoteProvider(string.Format(Res.MSG_ExportToDevice, TargetDeviceName, this.DeviceHost.DeviceHelper.DeviceName, appName));
            }
            if (this.ProgressManager != null)
            {
                this.ProgressManager.RegisterTask(_SNoteTransferToDeviceProvider);
            }
        }

        /// <summary>
        /// Ends device-to-device copying without a specific failure reason.
        /// </summary>
        private void CompleteSNoteTransferToOtherDeviceTaskProvider(bool isFail)
        {
            CompleteSNoteTransferToOtherDeviceTaskProvider(isFail, BatchServiceSaveFailReason.None);
        }

        /// <summary>
        /// Ends device-to-device copying on the UI dispatcher: a failure reports the given reason,
        /// and a success reports the totals queued to the target. The provider is deregistered and
        /// cleared at once, so later calls do nothing. This method has no user-cancel branch.
        /// </summary>
        private void CompleteSNoteTransferToOtherDeviceTaskProvider(bool isFail, BatchServiceSaveFailReason reason)
        {
            if (_SNoteTransferToDeviceProvider != null)
            {
                SetTitleSNoteProvider(Res.MNU_PrepareToSomething);

                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                {
                    if (isFail == true)
                    {
                        if (_SNoteTransferToDeviceProvider != null)
                        {
                            _SNoteTransferToDeviceProvider.TaskStatus = TaskStatus.TS_FAIL;
                            _SNoteTransferToDeviceProvider.Abort();
                        }

                        EndBatchService(BatchServiceResultState.Fail, reason);
                        State = BatchServiceState.Fail;
                    }
                    else
                    {
                        if (_SNoteTransferToDeviceProvider != null)
                        {
                            _SNoteTransferToDeviceProvider.TaskStatus = TaskStatus.TS_COMPLETE;
                            _SNoteTransferToDeviceProvider.Complete();
                        }
                        // Totals gathered in TransferToTargetDevice become the reported import
                        // size and count.
                        ImportingFileSize = _TransferSizeByOtherDevice;
                        ImportingItemsCount = _TransferCountByOtherDevice;
                        EndBatchService(BatchServiceResultState.Successed, BatchServiceSaveFailReason.Success);
                        State = BatchServiceState.Successed;
                    }
                });

                if (this.ProgressManager != null)
                {
                    this.ProgressManager.DeRegisterTask(_SNoteTransferToDeviceProvider);
                }
                _SNoteTransferToDeviceProvider = null;
            }
        }

        /// <summary>
        /// Sets the title of the progress task only when one is active.
        /// </summary>
        private void SetTitleSNoteProvider(string title)
        {
            if (_SNoteTransferToDeviceProvider != null)
            {
                _SNoteTransferToDeviceProvider.Title = title;
            }
        }
        #endregion
    }

}
