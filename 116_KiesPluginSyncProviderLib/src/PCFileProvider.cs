/*
 * Synchronizes a chosen set of PC files to a connected device. It deletes device copies the PC
 * selection no longer holds and transfers new or missing files. An entry method loads the metadata
 * list at m_SyncInfo.MetaDataPath, which is rewritten at the end of each pass, then asks the
 * device helper to list each connection's default folder. Once the listings end, SyncStart
 * compares the PC, metadata and device lists into DELETE and UPDATE and queues delete jobs ahead
 * of update jobs. Jobs run one at a time, each finishing callback starting the next. The shared
 * CallBackFlag, once an abort clears it, stops every stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Threading;

using Kies.Interface.Device;
using Kies.Interface.Framework;

using Kies.Interface.Multimedia;
using Kies.Interface.Sync;
using Kies.Locale.Resources;
using Kies.Interface.MainUI;

namespace Kies.Plugin.SyncProviderLib {
    /// <summary>
    /// Abstract base for one content type's sync; derived classes supply progress texts and the
    /// FileSyncBaseInfo, and may override the virtual steps.
    /// </summary>
    public abstract class PCFileProvider : PCFileBaseInfo {
        #region enum, delegate, event, property, field, constructor
        /// <summary>
        /// Signature of Completed; both the completion path and the abort path pass LogType, true
        /// and callBackList, so the flag does not tell success from cancellation.
        /// </summary>
        public delegate void FileSyncEventHandler( SYNC_TYPE SyncType, bool flag, List<string> callBackList );
        /// <summary>
        /// Invoked directly without a null check in FileSyncProvider_Aborted and
        /// FileSyncCompletedForProvider, so a Completed subscriber must be attached before a sync
        /// starts.
        /// </summary>
        private FileSyncEventHandler fileSyncPCStore;
        public event FileSyncEventHandler Completed {
            add { fileSyncPCStore += value; }
            remove { fileSyncPCStore -= value; }
        }

        /// <summary>
        /// Raised by SyncNotEnoughMemory with a map from file name to its parsed FileSize, plus the
        /// content type's name.
        /// </summary>
        public delegate void FileSyncStateEventHandler( Dictionary<string, long> data, string syncName );
        /// <summary>
        /// Like fileSyncPCStore it is called without a null check, so FileSyncState needs a
        /// subscriber whenever a run can run out of space.
        /// </summary>
        private FileSyncStateEventHandler fileSyncState;
        public event FileSyncStateEventHandler FileSyncState {
            add { fileSyncState += value; }
            remove { fileSyncState -= value; }
        }

        /// <summary>
        /// Pending jobs of the current run, filled by DeleteSyncEnQueue and then UpdateSyncEnQueue,
        /// drained one job per finished device callback through SyncDeQueue, and cleared on abort.
        /// </summary>
        protected Queue<FileSyncJob> FileSyncQueue = null;
        /// <summary>
        /// Connections still available as update targets; DeviceConnInfoEnQueue fills it and takes
        /// the first as TransferConnInfo, and out-of-space handling dequeues the next one.
        /// FindVolumeInfo searches only what remains here.
        /// </summary>
        protected Queue<FileSyncConnInfo> FileSyncConnInfoQueue = null;
        protected IDeviceHelper m_DeviceHelper = null;
        protected IPluginHost m_PluginHost = null;

        protected string m_MetaDataPath = String.Empty;
        protected FileSyncBaseInfo m_SyncInfo;
        protected FileSyncBaseData m_FileSyncBaseData = null;
        protected FileSyncTransferData m_FileSyncTransferData = null;

        /// <summary>
        /// The constructor replaces this instance with the caller's dictionary; its keys, First to
        /// Fourth, select connections and also index m_SyncInfo.DefaultPath.
        /// </summary>
        protected Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo> m_ConnInfoDict = new Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo>();
        protected Dictionary<IDeviceConnectionInfo, string> ConnInfoQueue = new Dictionary<IDeviceConnectionInfo, string>();
        /// <summary>
        /// Counts listing End replies in the current run; reset in PCFileSyncBase and compared with
        /// the number of connections.
        /// </summary>
        private int DeviceConnectionCount = 0;

        /// <summary>
        /// Index into UPDATE of the transfer awaiting its Create or FileExist reply; this works
        /// because update jobs are queued in UPDATE order after all deletes and each such reply
        /// moves the index on by one.
        /// </summary>
        protected int UpdateFileCount = 0;
        protected int DeleteFileCount = 0;
        protected int TransDeleteFileCount = 0;
        protected int TransTotalCount = 0;

        /// <summary>
        /// 100 units per counted file (SyncTotalCount * 100); the denominator in CallBackProgress.
        /// </summary>
        protected double MaxTaskValue = 0;
        /// <summary>
        /// Jobs finished so far in the transfer phase; CallBackEnd increments it before starting
        /// the next job.
        /// </summary>
        protected int SyncCount = 0;
        protected int SyncTotalCount = 0;

        /// <summary>
        /// Connection and device folder that updates currently go to; replaced by the next queued
        /// connection when the device reports, or FreeMemoryCheck_VM finds, too little space.
        /// </summary>
        protected FileSyncConnInfo TransferConnInfo = null;
        /// <summary>
        /// The job in flight, kept so callbacks can rerun it or list it as not transferred.
        /// </summary>
        protected FileSyncJob TransferJob = null;
        /// <summary>
        /// True while a run is active. FileSyncProvider_Aborted clears it; each stage checks it and
        /// returns early, and the device callbacks return it, so after an abort they answer false.
        /// </summary>
        protected bool CallBackFlag = true;
        /// <summary>
        /// Handed as is to Completed subscribers; the constructor replaces this initial list.
        /// </summary>
        protected List<string> callBackList = new List<string>();

        /// <summary>
        /// Localized volume labels that may lead a selected device path; the internal label is
        /// removed when default paths are built, the external one before device calls.
        /// </summary>
        protected readonly string InternalMemoryPath = Res.MNU_InternalMemory;
        protected readonly string ExternalMemoryPath = Res.MNU_ExteriorMemory;
        /// <summary>
        /// Tags every debug line; the Podcast value also lets the first finished listing start the
        /// sync.
        /// </summary>
        protected SYNC_TYPE LogType = SYNC_TYPE.Multimedia_PCFile;
        private string selectedDevicePath = string.Empty;
        /// <summary>
        /// Setting it recomputes m_SyncInfo.DefaultPath for every connection from the new value and
        /// CurrentMediaType, so m_SyncInfo must already exist; an empty value selects each
        /// connection's own default media folder.
        /// </summary>
        public string SelectedDevicePath {
            get { return selectedDevicePath; }
            set {
                selectedDevicePath = value;
                m_SyncInfo.DefaultPath = GetDeviceDefaultPath( selectedDevicePath, CurrentMediaType );
                foreach ( KeyValuePair<FileSyncConnectionOrder, string> pair in m_SyncInfo.DefaultPath )
                {
                    Log( string.Format( "{0} selected path: {1}", pair.Key, pair.Value ) );
                }
            }
        }
        /// <summary>
        /// Media type looked up among the device's default folders when SelectedDevicePath is
        /// empty.
        /// </summary>
        protected EMediaType CurrentMediaType = EMediaType.Folder;

        /// <summary>
        /// Supplies the task title for the progress, cancel and completed states.
        /// </summary>
        protected abstract string GetProgressMessage( FileSyncProgressMessage flag );
        protected abstract Dictionary<FileSyncConnectionOrder, string> GetDeviceDefualtPath();
        /// <summary>
        /// Called from the base constructor, so an override runs before the derived constructor
        /// body; the returned info supplies DefaultPath, Filter, TaskProvider, SyncJob and
        /// MetaDataPath to every later step.
        /// </summary>
        protected abstract FileSyncBaseInfo SetFileSyncInfo();
        #endregion

        public PCFileProvider( IDeviceHelper device, IPluginHost pluginhost, Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo> connInfo, int deviceID ) {
            m_DeviceHelper = device;
            m_PluginHost = pluginhost;
            m_ConnInfoDict = connInfo;
            // A per-device folder under the roaming application-data folder, keyed by model name
            // and deviceID and ending in a backslash; the sync itself reads and writes
            // m_SyncInfo.MetaDataPath instead.
            m_MetaDataPath = String.Format( "{0}\\Quavilor\\Kies\\FileSync_{1}_{2}\\" , System.Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), m_DeviceHelper.Device.ModelName, deviceID.ToString());

            // The loop below reads DefaultPath at once, so SetFileSyncInfo must return an object
            // with a non-null DefaultPath.
            m_SyncInfo = SetFileSyncInfo();

            foreach ( KeyValuePair<FileSyncConnectionOrder, string> pair in m_SyncInfo.DefaultPath )
            {
                Log( string.Format( "{0} default path: {1}", pair.Key, pair.Value ) );
            }

            FileSyncQueue = new Queue<FileSyncJob>();
            FileSyncConnInfoQueue = new Queue<FileSyncConnInfo>();
            callBackList = new List<string>();
        }
        #region virtual functions
        /// <summary>
        /// Syncs a plain file selection: duplicates are dropped, IsPCStore is set, and any
        /// exception during setup or listing aborts the task instead of propagating.
        /// </summary>
        public virtual void PCStoreSync( List<FileObject> fileObjectList ) {
            try
            {
                SyncHelper.DebugPrint( " =====> PCStoreSync", LogType );
                m_SyncInfo.IsPCStore = true;
                PCFileSyncBase( DuplicationCheck( fileObjectList ) );
            }
            catch ( Exception e )
            {
                SyncHelper.DebugPrint( " =====> " + e.ToString(), LogType );
                // Aborting marks the task cancelled and raises Completed, so callers hear back
                // even when preparation fails.
                FileSyncProvider_Aborted( m_SyncInfo.TaskProvider );
            }
        }
        /// <summary>
        /// Flattens each playlist's items into one de-duplicated list and also keeps the playlists
        /// in PlayListFileList for derived classes.
        /// </summary>
        public virtual void PlayListSync( List<PlayListObject> playList ) {
            try
            {
                SyncHelper.DebugPrint( " =====> PlayListSync", LogType );
                m_SyncInfo.IsPlayList = true;
                PCFileSyncBase( PlayListToFileObject( playList ), playList );
            }
            catch ( Exception e )
            {
                SyncHelper.DebugPrint( " =====> " + e.ToString(), LogType );
                FileSyncProvider_Aborted( m_SyncInfo.TaskProvider );
            }
        }
        /// <summary>
        /// Same flattening as PlayListSync, but the playlists are not kept and IsFolder is set.
        /// </summary>
        public virtual void FolderSync( List<PlayListObject> playList ) {
            try
            {
                SyncHelper.DebugPrint( " =====> FolderSync", LogType );
                m_SyncInfo.IsFolder = true;
                PCFileSyncBase( PlayListToFileObject( playList ) );
            }
            catch ( Exception e )
            {
                SyncHelper.DebugPrint( " =====> " + e.ToString(), LogType );
                FileSyncProvider_Aborted( m_SyncInfo.TaskProvider );
            }
        }
        
        /// <summary>
        /// Listing callback for every connection. List replies add files to DeviceFileList; End
        /// replies are counted, and when the listings are complete the comparison and transfer
        /// start from inside this callback.
        /// </summary>
        protected bool DeviceFileListCallback( CallbackInfo callInfo ) {
            if ( !CallBackFlag )
            {
                return CallBackFlag;
            }
            
            // CallError.Unknown marks a reply without error; any other value is only logged and
            // the reply is still handled below.
            if ( callInfo.Error != CallError.Unknown )
            {
                Log( string.Format( "DeviceFileListCallback Error: {0}, Status: {1}, Msg: {2}", callInfo.Error.ToString(), callInfo.Status.ToString(), callInfo.ErrorMessage ) );
                if ( callInfo.FileInfo != null )
                {
                    Log( string.Format( "DeviceFileListCallback Error file: {0}", callInfo.FileInfo.Path ) );
                }
            }

            if ( callInfo.Status == CallStatus.List )
            {
                SetDeviceFileList( callInfo );
            }
            else if ( callInfo.Status == CallStatus.End )
            {
                ++DeviceConnectionCount;
                // Example: with two connections the sync starts on the second End reply; for
                // podcasts it starts on the first End, whatever the count.
                if ( m_ConnInfoDict.Count == DeviceConnectionCount || LogType == SYNC_TYPE.Multimedia_PodCast )
                {
                    SyncHelper.DebugPrint( " =====> Device ListFile End", LogType );
                    // The comparison and the start of the transfer phase run inside this listing
                    // callback, on whatever thread delivers it.
                    SyncStart();
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the task's current value, 0 to 100 during preparation, and returns false once
        /// aborted so the preparing loops can stop.
        /// </summary>
        protected bool PreProgress( int value ) {
            if ( CallBackFlag == false )
                return false;

            
            // The update is handed to the calling thread's dispatcher at SystemIdle priority.
            Dispatcher.CurrentDispatcher.Invoke( new Action( () => {
                m_SyncInfo.TaskProvider.Current = value;
            } ), DispatcherPriority.SystemIdle );
            return true;
        }

        #endregion

        #region PCFileSyncBase
        private void PCFileSyncBase( List<FileObject> fileObjectList ) {
            PCFileSyncBase( fileObjectList, null );
        }

        /// <summary>
        /// Starts one run: hooks the abort handler, resets the run state, loads metadata and
        /// requests device listings; the rest continues in DeviceFileListCallback.
        /// </summary>
        private void PCFileSyncBase( List<FileObject> fileObjectList, List<PlayListObject> PlayListObjectList ) {
            m_SyncInfo.TaskProvider.Aborted += new Action<ITaskProvider>( FileSyncProvider_Aborted );
            m_SyncInfo.TaskProvider.Max = 100;

            // CallBackFlag must be true before PreProgress, which returns false otherwise; this
            // also lets a run that follows an abort start again.
            CallBackFlag = true;
            DeviceConnectionCount = 0;

            if ( PreProgress( 20 ) == false )
                return;

            // Fresh containers per run, so lists from an earlier run never enter this comparison.
            m_FileSyncBaseData = new FileSyncBaseData();
            m_FileSyncTransferData = new FileSyncTransferData();
            m_FileSyncBaseData.LocalFileList = fileObjectList;
            // Reads the list MetaDataSerialize wrote; an absent file yields an empty list, which
            // makes CheckUpdateList treat every local file as new.
            m_FileSyncBaseData.MetaFileList = MetaDataDeserialize( m_SyncInfo.MetaDataPath );
            m_FileSyncBaseData.PlayListFileList = PlayListObjectList;
            GetDeviceFileList();
        }
        #endregion


        #region FileSyncStart, FileSyncCheck, FileSyncReady

        /// <summary>
        /// Runs the three transfer-phase stages in order, each reading what the previous one built
        /// (DELETE and UPDATE, then the job queue); any exception aborts the task.
        /// </summary>
        private void SyncStart() {
            try
            {
                SyncHelper.DebugPrint( " =====> SncStt_SyncStart", LogType );
                FileSyncCheck();
                FileSyncReady();
                FileSyncDeviceToTransfer();
            }
            catch ( Exception e )
            {
                SyncHelper.DebugPrint( " =====> " + e.ToString(), LogType );
                FileSyncProvider_Aborted( m_SyncInfo.TaskProvider );
            }
        }

        /// <summary>
        /// Asks the helper to list each connection's default folder, with the external-memory label
        /// removed from the path first; replies arrive in DeviceFileListCallback.
        /// </summary>
        protected virtual void GetDeviceFileList() {
            foreach ( KeyValuePair<FileSyncConnectionOrder, IDeviceConnectionInfo> pair in m_ConnInfoDict )
            {
                m_DeviceHelper.ListFile( pair.Value, m_SyncInfo.DefaultPath[pair.Key].Replace( ExternalMemoryPath, string.Empty ), DeviceFileListCallback );
                Log( string.Format( "ListFile connInfo: {0}_{1}, path: {2}", pair.Value.VolumeInfo.ToString(), pair.Value.DisplayVolumeName, (m_SyncInfo.DefaultPath[pair.Key].Replace( ExternalMemoryPath, string.Empty )) ) );
            }
        }

        /// <summary>
        /// Turns one listed device file into a FileObject, skipping folders and files whose
        /// extension is not in the filter.
        /// </summary>
        protected virtual void SetDeviceFileList( CallbackInfo info ) {
            if ( info.FileInfo.IsDirectory == true )
                return;

            bool checkInclude = false;
            foreach (string filter in m_SyncInfo.Filter) 
            {
                // Extensions come back with their dot and are lower-cased, so filter entries must
                // be lower-case with a leading dot, for example ".mp3".
                if ( Path.GetExtension( info.FileInfo.Path ).ToLowerInvariant().Equals( filter ) )
                    checkInclude = true;
            }
            if ( checkInclude == false )
                return;

            FileObject fileObjectItem = new FileObject();
            // Both the PC-side and device-side fields get device values, so FileName and FileSize
            // here describe the device copy, which RenamingDuplicatedObject relies on when it
            // matches by FileName.
            fileObjectItem.FilePath = info.FileInfo.Path;
            fileObjectItem.FileDate = info.FileInfo.ModifiedTime.ToString();
            fileObjectItem.FileName = Path.GetFileName( info.FileInfo.Path );
            fileObjectItem.FileSize = info.FileInfo.Size.ToString();

            fileObjectItem.DeviceFileInfo = info.FileInfo.ConInfo.VolumeInfo;
            fileObjectItem.DeviceFilePath = info.FileInfo.Path;
            fileObjectItem.DeviceFileName = Path.GetFileName( info.FileInfo.Path );
            fileObjectItem.DeviceFileSize = info.FileInfo.Size.ToString();
            // DeviceFileDate holds the connection's HardwareIndex, not a date; DeviceDelete_VM
            // parses it back with int.Parse to choose the connection.
            fileObjectItem.DeviceFileDate = info.FileInfo.ConInfo.HardwareIndex.ToString();
            fileObjectItem.DevicePUOID = info.FileInfo.PUOID.ToString();

            fileObjectItem.FileType = m_SyncInfo.ContentsType;

            m_FileSyncBaseData.DeviceFileList.Add( fileObjectItem );
        }

        /// <summary>
        /// Builds DELETE and UPDATE; DELETE must come first because CheckUpdateList leaves out
        /// metadata entries already in DELETE.
        /// </summary>
        protected virtual void FileSyncCheck() {
            SyncHelper.DebugPrint( " =====> FilSncChk", LogType );
            if ( CallBackFlag == false )
                return;

            // The delete candidates are metadata entries, replaced by copies with IsLocalFile
            // false; a candidate without a metadata match would be dropped.
            m_FileSyncTransferData.DELETE = LocalToDeviceObject( CheckDeleteList() );

            if ( PreProgress( 30 ) == false )
                return;

            // Renaming runs on the finished list so each name is checked against the device list
            // and against items accepted earlier in the same pass.
            m_FileSyncTransferData.UPDATE = RenamingDuplicatedObject( CheckUpdateList() );
            if ( PreProgress( 50 ) == false )
                return;

            if (m_FileSyncTransferData.UPDATE.Count > 0)
            {
                // Orders transfers by NeedConvert, then by size ascending. Example: sizes "900"
                // and "80" sort as 80 then 900, which string order would reverse. FileSize must
                // parse as ulong, or the FormatException ends in SyncStart's abort.
                m_FileSyncTransferData.UPDATE.Sort(delegate(FileObject n1, FileObject n2)
                {
                    int compNeedConvertResult = n1.NeedConvert.CompareTo(n2.NeedConvert);
                    if (compNeedConvertResult != 0)
                        return compNeedConvertResult;

                    ulong n1_fileSize = ulong.Parse(n1.FileSize);
                    ulong n2_fileSize = ulong.Parse(n2.FileSize);
                    return n1_fileSize.CompareTo(n2_fileSize);
                });
            }
        }

        /// <summary>
        /// Turns DELETE and UPDATE into queued jobs and moves preparation progress from 50 up to
        /// 100.
        /// </summary>
        protected void FileSyncReady() {
            
            SyncHelper.DebugPrint( " =====> FilSncRdy", LogType );
            if ( CallBackFlag == false )
                return;
            
            //If transfer items are zero, just finish FileSync
            if ( m_FileSyncTransferData.DELETE.Count == 0 && m_FileSyncTransferData.UPDATE.Count == 0 && CallBackFlag)
            {
                Log( "Delete & Update count is 0" );
                
                // Returning leaves the queue empty, so FileSyncDeviceToTransfer goes straight to
                // FileSyncCompleted and metadata is still rewritten.
                return;
            }

            // Counters are reset before any job runs, since CallBackProgress divides by
            // MaxTaskValue.
            GetFileSyncCount();
            DeleteSyncEnQueue();

            if ( PreProgress( 70 ) == false )
                return;


            UpdateSyncEnQueue();

            PreProgress( 100 );
        }

        /// <summary>
        /// Example: 2 deletes and 3 updates give SyncTotalCount 5 and MaxTaskValue 500. Delete
        /// items later skipped for an empty DeviceFilePath are still counted here.
        /// </summary>
        protected virtual void GetFileSyncCount() {
            Log( string.Format( "=====> GetFilSncCnt_deleteCoutn: {0}, updateCount: {1}", m_FileSyncTransferData.DELETE.Count.ToString(), m_FileSyncTransferData.UPDATE.Count.ToString() ) );
            if ( CallBackFlag == false )
                return;

            SyncCount = 0;
            UpdateFileCount = 0;

            DeleteFileCount = m_FileSyncTransferData.DELETE.Count;
            SyncTotalCount = m_FileSyncTransferData.DELETE.Count + m_FileSyncTransferData.UPDATE.Count;
            MaxTaskValue = SyncTotalCount * 100;
        }
        #endregion

        #region FileSyncDeviceToTransfer

        /// <summary>
        /// Starts the transfer phase by resetting the task bar to 0 of 100 and running the first
        /// job.
        /// </summary>
        protected virtual void FileSyncDeviceToTransfer() {
            SyncHelper.DebugPrint( " =====> FilSncDvcToTrf, Total transfer count: " + FileSyncQueue.Count.ToString(), LogType );
            if ( CallBackFlag == false )
                return;

            if ( FileSyncQueue.Count == 0 )
            {
                Log( "FileSyncQueue count is 0" );
                FileSyncCompleted();
                return;
            }

            m_SyncInfo.TaskProvider.Title = GetProgressMessage( FileSyncProgressMessage.FileSyncProgress );
            m_SyncInfo.TaskProvider.Max = 100;
            m_SyncInfo.TaskProvider.Current = 0;

            // Only the first job starts here; each later one starts from CallBackEnd.
            if ( FileSyncQueue.Count > 0 )
                SyncDeQueue();
        }

        #region Actual Job to be Transfered
        /// <summary>
        /// Deletes a device file on the connection whose volume matches the item's DeviceFileInfo;
        /// windows mobile devices go through DeviceDelete_VM. When neither First nor Second
        /// matches, no Delete call is made.
        /// </summary>
        protected virtual void DeviceDelete( FileObject fileInfo ) {
            // The platform name is lower-cased and its spaces turned into underscores, so a name
            // written with a space can equal the windows_mobile member name.
            if ( m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace( " ", "_" ) == FileSyncDevicePlatform.windows_mobile.ToString() )
            {
                DeviceDelete_VM( fileInfo );
                return;
            }
            if ( m_ConnInfoDict[FileSyncConnectionOrder.First].VolumeInfo == fileInfo.DeviceFileInfo )
            {
                string defaultPath = m_SyncInfo.DefaultPath[FileSyncConnectionOrder.First];
                // Makes the folder end with a separator before the file name is appended.
                if ( defaultPath[defaultPath.Length - 1] != 0x5C )
                    defaultPath += "\\";
                // Only the path change is used here: with a selected device path, a leading
                // external-memory label is removed; the returned connection is ignored.
                GetConnInfoByDefaultPath( ref defaultPath );

                m_DeviceHelper.Delete( m_ConnInfoDict[FileSyncConnectionOrder.First], defaultPath + fileInfo.DeviceFileName, null, DeleteSyncCallback );

                Log( string.Format( "DeviceDelete FileSyncConnectionOrder.First path: {0}, file: {1}", defaultPath, fileInfo.DeviceFileName ) );
            }
            else if ( m_ConnInfoDict.Keys.Contains( FileSyncConnectionOrder.Second ) == true && m_ConnInfoDict[FileSyncConnectionOrder.Second].VolumeInfo == fileInfo.DeviceFileInfo )
            {
                string defaultPath = m_SyncInfo.DefaultPath[FileSyncConnectionOrder.Second];
                if ( defaultPath[defaultPath.Length - 1] != 0x5C )
                    defaultPath += "\\";
                GetConnInfoByDefaultPath( ref defaultPath );

                m_DeviceHelper.Delete( m_ConnInfoDict[FileSyncConnectionOrder.Second], defaultPath + fileInfo.DeviceFileName, null, DeleteSyncCallback );
                Log( string.Format( "DeviceDelete FileSyncConnectionOrder.Second path: {0}, file: {1}", defaultPath, fileInfo.DeviceFileName ) );
            }
        }

        /// <summary>
        /// Windows mobile variant: matches both the volume and the HardwareIndex stored in
        /// DeviceFileDate against up to four connections, and joins default path and name without
        /// adding a separator. int.Parse throws when a reached DeviceFileDate is not numeric.
        /// </summary>
        protected virtual void DeviceDelete_VM( FileObject item ) {

            if ( m_ConnInfoDict[FileSyncConnectionOrder.First].VolumeInfo == item.DeviceFileInfo &&
                    m_ConnInfoDict[FileSyncConnectionOrder.First].HardwareIndex == int.Parse( item.DeviceFileDate ) ) 
            {
                SyncHelper.DebugPrint( " =====> Before DeviceDelete", LogType );
                m_DeviceHelper.Delete( m_ConnInfoDict[FileSyncConnectionOrder.First], m_SyncInfo.DefaultPath[FileSyncConnectionOrder.First] + item.DeviceFileName, null, DeleteSyncCallback );
                SyncHelper.DebugPrint( " =====> After DeviceDelete", LogType );
            }
            else if ( m_ConnInfoDict.Keys.Contains(FileSyncConnectionOrder.Second) == true &&
                        m_ConnInfoDict[FileSyncConnectionOrder.Second].VolumeInfo == item.DeviceFileInfo &&
                        m_ConnInfoDict[FileSyncConnectionOrder.Second].HardwareIndex == int.Parse( item.DeviceFileDate ) ) 
            {
                SyncHelper.DebugPrint( " =====> Before DeviceDelete", LogType );
                m_DeviceHelper.Delete( m_ConnInfoDict[FileSyncConnectionOrder.Second], m_SyncInfo.DefaultPath[FileSyncConnectionOrder.Second] + item.DeviceFileName, null, DeleteSyncCallback );
                SyncHelper.DebugPrint( " =====> After DeviceDelete", LogType );
            }
            else if ( m_ConnInfoDict.Keys.Contains(FileSyncConnectionOrder.Third) == true &&
                        m_ConnInfoDict[FileSyncConnectionOrder.Third].VolumeInfo == item.DeviceFileInfo &&
                        m_ConnInfoDict[FileSyncConnectionOrder.Third].HardwareIndex == int.Parse( item.DeviceFileDate ) ) 
            {
                SyncHelper.DebugPrint( " =====> Before DeviceDelete", LogType );
                m_DeviceHelper.Delete( m_ConnInfoDict[FileSyncConnectionOrder.Third], m_SyncInfo.DefaultPath[FileSyncConnectionOrder.Third] + item.DeviceFileName, null, DeleteSyncCallback );
                SyncHelper.DebugPrint( " =====> After DeviceDelete", LogType );
            }
            else if ( m_ConnInfoDict.Keys.Contains(FileSyncConnectionOrder.Fourth) == true &&
                        m_ConnInfoDict[FileSyncConnectionOrder.Fourth].VolumeInfo == item.DeviceFileInfo &&
                        m_ConnInfoDict[FileSyncConnectionOrder.Fourth].HardwareIndex == int.Parse( item.DeviceFileDate ) ) 
            {
                SyncHelper.DebugPrint( " =====> Before DeviceDelete", LogType );
                m_DeviceHelper.Delete( m_ConnInfoDict[FileSyncConnectionOrder.Fourth], m_SyncInfo.DefaultPath[FileSyncConnectionOrder.Fourth] + item.DeviceFileName, null, DeleteSyncCallback );
                SyncHelper.DebugPrint( " =====> After DeviceDelete", LogType );
            }
        }

        /// <summary>
        /// Sends one PC file to TransferConnInfo's folder, on the connection chosen by
        /// GetConnInfoByDefaultPath; the source path is FilePath, a backslash and FileName.
        /// </summary>
        protected virtual void DeviceUpdate( FileObject fileInfo ) {
            string defaultPath = TransferConnInfo.DefaultPath;
            IDeviceConnectionInfo connInfo = GetConnInfoByDefaultPath( ref defaultPath );

            // An empty DeviceFileName means no rename was planned, so the file keeps its PC name
            // and goes into the given folder; otherwise the name from RenamingDuplicatedObject is
            // passed as the target name. RenameIfExist is set either way.
            if ( string.IsNullOrEmpty( fileInfo.DeviceFileName ) ) 
            {
                SyncHelper.DebugPrint( " =====> IsNullOrEmpty Before Transfer To Device", LogType );
                m_DeviceHelper.TransferToDevice( connInfo, new string[] { fileInfo.FilePath + "\\" + fileInfo.FileName }, defaultPath, string.Empty, UpdateSyncCallback, TransferDeviceSyncFlag.RenameIfExist | TransferDeviceSyncFlag.TransferToSpecificFolder | TransferDeviceSyncFlag.TransferFileByFile );
                SyncHelper.DebugPrint( " =====> After Transfer To Device", LogType );
                SyncHelper.DebugPrint( " =====> UPDATE [" + TransferConnInfo.ConnInfo.VolumeInfo.ToString() + "][" + TransferConnInfo.DefaultPath + "] Local Path: " + fileInfo.FilePath + "\\" + fileInfo.FileName, LogType );
            }
            else 
            {
                SyncHelper.DebugPrint( " =====> Before Transfer To Device_", LogType );
                m_DeviceHelper.TransferToDevice( connInfo, new string[] { fileInfo.FilePath + "\\" + fileInfo.FileName }, defaultPath, fileInfo.DeviceFileName, UpdateSyncCallback, TransferDeviceSyncFlag.RenameIfExist | TransferDeviceSyncFlag.TransferFileByFile );
                SyncHelper.DebugPrint( " =====> After Transfer To Device_", LogType );
                SyncHelper.DebugPrint( " =====> UPDATE [" + TransferConnInfo.ConnInfo.VolumeInfo.ToString() + "][" + TransferConnInfo.DefaultPath + "] Local Path: " + fileInfo.FilePath + "\\" + fileInfo.FileName + " Rename: " + fileInfo.DeviceFileName, LogType );
            }

            
        }

        /// <summary>
        /// Builds a connection's default folder for a media type: the drive plus the first
        /// DefaultFolder entry of that type. Internal volumes, and phone volumes in PC_Sync mode,
        /// append InternalDefaultFolder as is; all others use ExternalDefaultFolder. A missing
        /// entry for the chosen side, or no entry of the type, leaves just the drive.
        /// </summary>
        protected string GetDefaultFolder( IDeviceConnectionInfo connInfo, EMediaType type ) {
            string path = connInfo.Drive;

            foreach ( DefaultFolder folder in connInfo.Parent.DevFileSystemInfo.DefaultFolders )
            {
                if ( folder.MediaType == type )
                {
                    if ( connInfo.VolumeInfo == VolumeInfo.Internal || (connInfo.VolumeInfo == VolumeInfo.Phone && connInfo.ConnectionMode == ConnectionMode.PC_Sync) )
                    {
                        if ( folder.InternalDefaultFolder == null )
                        {
                            break;
                        }
                        path += folder.InternalDefaultFolder.ToString();
                    }
                    else
                    {
                        if ( folder.ExternalDefaultFolder == null )
                        {
                            break;
                        }
                        if ( connInfo.VolumeInfo == VolumeInfo.External && connInfo.ConnectionMode == ConnectionMode.Storage ) {
                            // External volumes in Storage mode get an extra External Memory folder
                            // before the media folder.
                            path += "External Memory\\";
                        }

                        // Example: an ExternalDefaultFolder of /Music/ becomes Music, with no
                        // trailing separator; GetDeviceDefaultPath adds one.
                        path += folder.ExternalDefaultFolder.Replace( '/', '\\' ).TrimStart( new char[] { '\\' } ).TrimEnd( new char[] { '\\' } );
                    }

                    break;
                }

            }
            return path;
        }

        #endregion

        /// <summary>
        /// Queues a delete job for each DELETE item that has a device path, moving progress from 50
        /// toward 70. Example: with 4 items the values are 50, 55, 60 and 65.
        /// </summary>
        protected virtual void DeleteSyncEnQueue() {
            SyncHelper.DebugPrint( " =====> DelSnc EQ", LogType );
            if ( CallBackFlag == false )
                return;

            
            int i = 0;
            foreach ( FileObject fileObjectItem in m_FileSyncTransferData.DELETE )
            {
                // An item without DeviceFilePath is logged and skipped, and does not advance the
                // progress index i.
                if ( string.IsNullOrEmpty( fileObjectItem.DeviceFilePath ) == true )
                {
                    SyncHelper.DebugPrint( " =====> DELETE Path !!IsNullOrEmpty!! " + fileObjectItem.DeviceFileName + " [" + fileObjectItem.DeviceFilePath + "]", LogType );
                    continue;
                }

                FileSyncJob job = new FileSyncJob();
                job.Func = DeviceDelete;
                job.FileInfo = fileObjectItem;

                FileSyncQueue.Enqueue( job );


                if ( PreProgress( 50 + (int)(20.0 * ((double)i++ / (double)m_FileSyncTransferData.DELETE.Count)) ) == false )
                    break;
            }
        }

        /// <summary>
        /// Prepares the connection queue, then queues one update job per UPDATE item in list order,
        /// moving progress from 70 toward 100. That order is what CallBackCreate relies on to match
        /// replies to UPDATE entries.
        /// </summary>
        protected virtual void UpdateSyncEnQueue() {
            SyncHelper.DebugPrint( " =====> UpdSnc EQ", LogType );
            DeviceConnInfoEnQueue();
            if ( CallBackFlag == false )
                return;


            int i = 0;
            foreach ( FileObject fileObjectItem in m_FileSyncTransferData.UPDATE )
            {
                FileSyncJob job = new FileSyncJob();
                job.Func = DeviceUpdate;
                job.FileInfo = fileObjectItem;
                FileSyncQueue.Enqueue( job );


                if ( PreProgress( 70 + (int)(30.0 * ((double)i++ / (double)m_FileSyncTransferData.UPDATE.Count)) ) == false )
                    break;
            }
        }

        /// <summary>
        /// Queues every connection with its default folder and takes the first as TransferConnInfo;
        /// the rest serve as fallbacks when a volume fills up. With no connections Dequeue throws,
        /// which SyncStart turns into an abort.
        /// </summary>
        protected virtual void DeviceConnInfoEnQueue() {
            SyncHelper.DebugPrint( " =====> DvcConIn EQ_DeviceConnInfoEnQueue", LogType );
            if ( CallBackFlag == false )
                return;

            foreach ( KeyValuePair<FileSyncConnectionOrder, IDeviceConnectionInfo> pair in m_ConnInfoDict )
            {
                FileSyncConnInfo connInfo = new FileSyncConnInfo() ;
                connInfo.ConnInfo = pair.Value;
                // Each connection needs a DefaultPath entry, or this lookup throws.
                connInfo.DefaultPath = m_SyncInfo.DefaultPath[pair.Key];

                FileSyncConnInfoQueue.Enqueue( connInfo );
            }

            // DeviceUpdate and GetConnInfoByDefaultPath read TransferConnInfo without a null
            // check, so it has to be set here before any update job runs.
            TransferConnInfo = FileSyncConnInfoQueue.Dequeue();
        }
        
        /// <summary>
        /// Returns the first browsable connection with the given volume, or null when none matches.
        /// </summary>
        protected IDeviceConnectionInfo GetEqualVoluminfoConnInfo( VolumeInfo vInfo ) {
            IDeviceConnectionInfo connInfo = null;
            foreach ( KeyValuePair<FileSyncConnectionOrder, IDeviceConnectionInfo> pair in m_ConnInfoDict )
            {
                if ( pair.Value.CanBeBrowsed == true && pair.Value.VolumeInfo == vInfo )
                {
                    connInfo = pair.Value;
                    break;
                }
            }
            return connInfo;
        }

        /// <summary>
        /// Runs the next queued job. The job's finishing callback calls CallBackEnd, which calls
        /// this again, so the queue drains one job per callback.
        /// </summary>
        private void SyncDeQueue() {
            Log( "SyncDeQueue s_count: " + FileSyncQueue.Count.ToString() );
            if ( CallBackFlag == false )
            {
                SyncHelper.DebugPrint( " =====> DQ NULL(1)", LogType );
                return;
            }
            if ( FileSyncQueue.Count == 0 )
            {
                SyncHelper.DebugPrint( " =====> DQ Empty", LogType );
                return;
            }

            TransferJob = FileSyncQueue.Dequeue();

            if ( m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace( " ", "_" ) == FileSyncDevicePlatform.windows_mobile.ToString() )
            {
                // On this platform free space is checked before each update job. When it fails, the
                // current job and everything still queued are reported as not transferred.
                if ( TransferJob.Func != new FileSyncFunc( DeviceDelete ) && FreeMemoryCheck_VM() == false )
                {
                    SyncNotEnoughMemory();
                }
                else
                {
                    if ( CallBackFlag == false )
                    {
                        SyncHelper.DebugPrint( " =====> DQ NULL(VM)", LogType );
                        return;
                    }

                    SyncHelper.DebugPrint( " =====> DQ Before TransferJob(VM)", LogType );
                    // Runs DeviceDelete or DeviceUpdate on the job's file.
                    TransferJob.Func( TransferJob.FileInfo );
                    SyncHelper.DebugPrint( " =====> DQ After TransferJob(VM)", LogType );
                }
            }
            else
            {
                if ( CallBackFlag == false )
                {
                    SyncHelper.DebugPrint( " =====> DQ NULL(normal)", LogType );
                    return;
                }

                SyncHelper.DebugPrint( " =====> DQ Before TransferJob(normal)", LogType );
                TransferJob.Func( TransferJob.FileInfo );
                SyncHelper.DebugPrint( " =====> DQ After TransferJob(normal)", LogType );
            }

            Log( "SyncDeQueue e" );
        }

        /// <summary>
        /// Space check for TransferJob on windows mobile devices. On failure it moves
        /// TransferConnInfo to the next queued connection and returns true without measuring that
        /// one; it returns false only when none is left, and true once aborted. Example: free 1000
        /// against FileSize 1000 fails, since the test is &lt;=.
        /// </summary>
        protected bool FreeMemoryCheck_VM() {
            if ( CallBackFlag == false )
                return true;

            long TotalFreeMemory_T = 0, TotalFreeMemory_Ext = 0;
            SyncHelper.DebugPrint( " =====> Before GetMemorySize", LogType );
            m_DeviceHelper.GetMemorySize( TransferConnInfo.ConnInfo, ref TotalFreeMemory_T, ref TotalFreeMemory_Ext );
            SyncHelper.DebugPrint( " =====> After GetMemorySize", LogType );

            FileSyncJob job = TransferJob;

            if ( string.IsNullOrEmpty( job.FileInfo.FileSize ) )
            {
                // An empty size is stored back as "0" on the job's FileObject so long.Parse here
                // cannot fail on it.
                job.FileInfo.FileSize = "0";
            }

            if ( TotalFreeMemory_T <= long.Parse( job.FileInfo.FileSize ) )
            {

                if ( FileSyncConnInfoQueue.Count > 0 )
                {
                    SyncHelper.DebugPrint( " =====> TransferCallback -  CallError.NotEnoughMemory", LogType );
                    TransferConnInfo = FileSyncConnInfoQueue.Dequeue();
                    return true;
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Finishing callback for deletes: errors and successes are only logged, and on End the job
        /// counts as finished either way and the next one starts.
        /// </summary>
        protected bool DeleteSyncCallback( CallbackInfo callInfo ) {
            if ( callInfo.Error != CallError.Unknown )
            {
                SyncHelper.DebugPrint( " =====> DELETE - Error", LogType );

                if ( callInfo.FileInfo != null )
                {
                    Log( "Fail - FileInfo: " + callInfo.FileInfo.Path + ", " + callInfo.Error.ToString() );
                }
            }
            else
            {
                SyncHelper.DebugPrint( " =====> DELETE - Success", LogType );
                if ( callInfo.FileInfo != null )
                {
                    Log( "Success - FileInfo: " + callInfo.FileInfo.Path + ", " + callInfo.Error.ToString() );
                }
            }

            if ( callInfo.Status == CallStatus.End && CallBackFlag == true )
            {
                CallBackProgress( 100 );
                CallBackEnd( callInfo );
            }

            return CallBackFlag;
        }

        /// <summary>
        /// Reports the current job and all still-queued jobs as not transferred, then aborts. Names
        /// are keys, so a later job with an already listed name is left out; the loop empties the
        /// queue.
        /// </summary>
        protected virtual void SyncNotEnoughMemory() {
            if ( CallBackFlag == false )
                return;

            Dictionary<string, long> notTranseList = new Dictionary<string, long>();
            notTranseList.Add( TransferJob.FileInfo.FileName, long.Parse( TransferJob.FileInfo.FileSize ) );

            while ( FileSyncQueue.Count > 0 )
            {
                FileObject fileObject = FileSyncQueue.Dequeue().FileInfo;

                if ( !notTranseList.Keys.Contains( fileObject.FileName ) )
                {
                    notTranseList.Add( fileObject.FileName, long.Parse( fileObject.FileSize ) );
                }
            }

            fileSyncState( notTranseList, m_SyncInfo.ContentsType.ToString() );

            FileSyncProvider_Aborted( m_SyncInfo.TaskProvider );
        }

        /// <summary>
        /// Transfer callback for update jobs. The error value decides first; errors other than the
        /// four handled, including Unknown, fall through to the status switch.
        /// </summary>
        protected virtual bool UpdateSyncCallback( CallbackInfo callInfo ) {
            if ( CallBackFlag == false )
            {
                SyncHelper.DebugPrint( " =====> TransferCallback - NULL", LogType );
                return CallBackFlag;
            }

            switch ( callInfo.Error )
            {
                case CallError.NotInstallCodec:
                    SyncHelper.DebugPrint( " =====> TransferCallback - CallError.NotInstallCodec ", LogType );
                    FileSyncProvider_Aborted( m_SyncInfo.TaskProvider );
                    return CallBackFlag;

                case CallError.Fail:
                    SyncHelper.DebugPrint( " =====> TransferCallback -  CallError.Fail ", LogType );
                    // With no local list the method returns without CallBackEnd, so this reply
                    // starts no next job.
                    if ( m_FileSyncBaseData.LocalFileList == null )
                    {
                        SyncHelper.DebugPrint( " =====> TransferCallback -  CallError.Fail(LocalFileList=NULL)", LogType );
                        return CallBackFlag;
                    }
                    if ( callInfo.FileInfo == null )
                    {
                        SyncHelper.DebugPrint( " =====> TransferCallback -  CallError.Fail(FileInfo=NULL)", LogType );
                    }
                    else
                    {
                        Log( "Fail- fileinfo: " + callInfo.FileInfo.Path + ", " + callInfo.ErrorMessage.ToString() );

                        // The failed file is matched by the file name of the device path and
                        // removed from both lists, so it is neither written to metadata nor kept
                        // as an update.
                        FileObject failFileItem = m_FileSyncBaseData.LocalFileList.Find( p => p.FileName == Path.GetFileName( callInfo.FileInfo.Path ) );
                        if ( !ReferenceEquals( failFileItem, null ) )
                        {
                            m_FileSyncBaseData.LocalFileList.Remove( failFileItem );
                            m_FileSyncTransferData.UPDATE.Remove(failFileItem);
                        }
                    }

                    if ( CallBackFlag == true )
                    {
                        CallBackProgress( 100 );
                        CallBackEnd( callInfo );
                    }

                    return CallBackFlag;

                // Out of space on the current volume: if another connection is queued, the same
                // job is retried there; otherwise the remaining jobs are reported through
                // SyncNotEnoughMemory and the run aborts.
                case CallError.NotEnoughMemory:
                    SyncHelper.DebugPrint( " =====> TransferCallback -  CallError.NotEnoughMemory", LogType );

                    if ( callInfo.FileInfo != null )
                        Log( "NotEnoughMemory- fileinfo: " + callInfo.FileInfo.Path + ", " + callInfo.ErrorMessage.ToString() );

                    string log = "Queue Count: {0}, CurrentConn: {1}";
                    int count = FileSyncConnInfoQueue.Count;
                    Log( string.Format( log, count.ToString(), TransferConnInfo.ConnInfo.DisplayVolumeName ) );
                    if ( FileSyncConnInfoQueue.Count > 0 )
                    {
                        TransferConnInfo = FileSyncConnInfoQueue.Dequeue();

                        Log( string.Format( "change CurrentConn: {0}", TransferConnInfo.ConnInfo.DisplayVolumeName ) );

                        // Reruns the same job, now aimed at the new TransferConnInfo; its replies
                        // come back to this method.
                        TransferJob.Func( TransferJob.FileInfo );
                    }
                    else
                    {
                        SyncNotEnoughMemory();
                    }

                    return CallBackFlag;

                // The file already exists on the device: the device list entry with the same name,
                // compared case-insensitively, supplies the device fields for the current UPDATE
                // entry, which then counts as done.
                case CallError.FileExist:
                    SyncHelper.DebugPrint( " =====> TransferCallback - Duplicate", LogType );
                    Log( "Duplicate- fileinfo: " + callInfo.FileInfo.Path + ", " + callInfo.ErrorMessage.ToString() );

                    FileObject duplicateFileItem = m_FileSyncBaseData.DeviceFileList.Find( p => p.DeviceFileName.ToLowerInvariant() == TransferJob.FileInfo.FileName.ToLowerInvariant() );
                    m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileName = duplicateFileItem.DeviceFileName;
                    m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFilePath = duplicateFileItem.DeviceFilePath + "\\" + duplicateFileItem.DeviceFileName;
                    m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileInfo = duplicateFileItem.DeviceFileInfo;
                    m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileSize = duplicateFileItem.DeviceFileSize;
                    m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileDate = duplicateFileItem.DeviceFileDate;
                    m_FileSyncTransferData.UPDATE[UpdateFileCount].DevicePUOID = duplicateFileItem.DevicePUOID;
                    ++UpdateFileCount;

                    if ( CallBackFlag == true )
                    {
                        CallBackProgress( 100 );
                        CallBackEnd( callInfo );
                    }

                    return CallBackFlag;

                default:
                    switch ( callInfo.Status )
                    {
                        // Create replies for folders are ignored; for files CallBackCreate records
                        // where the file landed.
                        case CallStatus.Create:

                            if ( callInfo.FileInfo.IsDirectory )
                            {
                                SyncHelper.DebugPrint( " =====> TransferCallback - CR Dir", LogType );
                                return CallBackFlag;
                            }
                            SyncHelper.DebugPrint( " =====> TransferCallback - CR Fil", LogType );

                            if ( callInfo.FileInfo != null )
                                Log( "Create file: " + callInfo.FileInfo.Path );

                            CallBackCreate( callInfo );
                            return CallBackFlag;

                        case CallStatus.Progress:
                            // Progress runs 0 to 100 for the current file; only the two ends are
                            // logged.
                            if ( callInfo.Current == 0.0 || callInfo.Current == 100.0 )
                            {
                                SyncHelper.DebugPrint( " =====> TransferCallback - PRGS(" + callInfo.Current + ")", LogType );
                            }

                            CallBackProgress( (int)callInfo.Current );
                            return CallBackFlag;

                        case CallStatus.End:
                            SyncHelper.DebugPrint( " =====> TransferCallback - ED", LogType );

                            if ( callInfo.FileInfo != null )
                                Log( "End file: " + callInfo.FileInfo.Path );

                            CallBackEnd( callInfo );
                            return CallBackFlag;

                        case CallStatus.Cancel:
                            SyncHelper.DebugPrint( " =====> TransferCallback - CNC", LogType );
                            return CallBackFlag;

                        default:
                            return CallBackFlag;
                    }
            }
        }

        /// <summary>
        /// Either starts the next queued job or, with the queue empty, finishes the run; the last
        /// job's End therefore leads to metadata being saved.
        /// </summary>
        protected virtual void CallBackEnd( CallbackInfo callInfo ) {
            if ( CallBackFlag == false )
                return;

            //if SyncQueue has items, continue SyncDeQueue(), if not, return FileSyncCompleted()
            if ( FileSyncQueue.Count > 0 )
            {
                // Counting before dequeuing makes SyncCount the number of finished jobs while the
                // next one reports progress.
                ++SyncCount;
                SyncDeQueue();
            }
            else
            {
                FileSyncCompleted();
            }
        }

        /// <summary>
        /// Overall percent from finished jobs plus the current job's percent. Example: 5 jobs give
        /// MaxTaskValue 500; with SyncCount 2 and value 50, (200 + 50) / 500 * 100 = 50.
        /// </summary>
        protected virtual void CallBackProgress( int value ) {
            double percent = ((double)SyncCount * 100.0 + (double)value) / MaxTaskValue * 100.0;

            m_SyncInfo.TaskProvider.Current = (int)percent;
        }

        /// <summary>
        /// Copies the new file's path, volume, size, HardwareIndex and PUOID into
        /// UPDATE[UpdateFileCount] and moves the index on; replies past the end of UPDATE are
        /// ignored.
        /// </summary>
        protected virtual void CallBackCreate( CallbackInfo callInfo ) {
            if ( UpdateFileCount < 0 )
            {
                SyncHelper.DebugPrint( " =====> UpdateFileCount < 0", LogType );
                UpdateFileCount = 0;
            }

            if ( m_FileSyncTransferData.UPDATE.Count <= UpdateFileCount )
            {
                SyncHelper.DebugPrint( " =====> UPDATE.Count <= UpdateFileCount", LogType );
                return;
            }
            
            m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileName = Path.GetFileName( callInfo.FileInfo.Path );
            m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFilePath = callInfo.FileInfo.Path;
            m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileInfo = callInfo.FileInfo.ConInfo.VolumeInfo;
            m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileSize = callInfo.FileInfo.Size.ToString();
            m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileDate = callInfo.FileInfo.ConInfo.HardwareIndex.ToString();
            m_FileSyncTransferData.UPDATE[UpdateFileCount].DevicePUOID = callInfo.FileInfo.PUOID.ToString();
            ++UpdateFileCount;
        }

        /// <summary>
        /// Cancels the task once: the IsCanceled check keeps repeated calls, from the TaskProvider
        /// event and from internal error paths, from raising Completed twice. CallBackFlag is then
        /// cleared and pending jobs dropped, so callbacks still in flight stop the chain.
        /// </summary>
        protected virtual void FileSyncProvider_Aborted( ITaskProvider obj ) {
            try
            {
                if ( !m_SyncInfo.SyncJob.IsCanceled )
                {
                    m_SyncInfo.TaskProvider.Title = GetProgressMessage( FileSyncProgressMessage.FileSyncCancel );

                    m_PluginHost.ProgressManager.DeRegisterTask( m_SyncInfo.TaskProvider );

                    m_SyncInfo.TaskProvider.Complete();
                    m_SyncInfo.SyncJob.Cancel();
                    m_SyncInfo.SyncJob.SimulateJobEndEvent( new JobInfo( DeviceJobState.Cancelled, DeviceJobError.Cancelled, "", "", 0, "" ) );

                    // Completed is raised with true here even though the run was cancelled.
                    fileSyncPCStore( LogType, true, callBackList );
                }

                CallBackFlag = false;
                if ( !ReferenceEquals( FileSyncQueue, null ) )
                {
                    if(FileSyncQueue.Count > 0)
                        FileSyncQueue.Clear();
                }
            }
            catch ( Exception e )
            {
                // If cancelling fails part-way, the job is cancelled again and Completed is still
                // raised.
                SyncHelper.DebugPrint( " =====> " + e.ToString(), LogType );
                m_SyncInfo.SyncJob.Cancel();
                m_SyncInfo.SyncJob.SimulateJobEndEvent( new JobInfo( DeviceJobState.Cancelled, DeviceJobError.Cancelled, "", "", 0, "" ) );
                fileSyncPCStore( LogType, true, callBackList );
            }
        }

        /// <summary>
        /// Metadata is written before the CallBackFlag check, so it is saved even when the run was
        /// aborted meanwhile; completion is reported only for a live run.
        /// </summary>
        protected virtual void FileSyncCompleted() {
            SyncHelper.DebugPrint( " =====> FilSnc Compl", LogType );
            try
            {
                MetaDataSerialize();
                if ( CallBackFlag == false )
                    return;
                FileSyncCompletedForProvider();
            }
            catch ( Exception e )
            {
                SyncHelper.DebugPrint( " =====> " + e.ToString(), LogType );
                FileSyncProvider_Aborted( m_SyncInfo.TaskProvider );
            }
        }

        /// <summary>
        /// Finishes the task at 100, removes it from the progress manager, reports the job as
        /// Completed and Succeeded, and raises Completed.
        /// </summary>
        protected virtual void FileSyncCompletedForProvider() {
            Log( "s" );
            m_SyncInfo.TaskProvider.Current = 100;
            m_SyncInfo.TaskProvider.Title = GetProgressMessage( FileSyncProgressMessage.FileSyncCompleted );
            m_SyncInfo.TaskProvider.Complete();

            m_PluginHost.ProgressManager.DeRegisterTask( m_SyncInfo.TaskProvider );
            m_SyncInfo.SyncJob.SimulateJobEndEvent( new JobInfo( DeviceJobState.Completed, DeviceJobError.Succeeded, "", "", 0, "" ) );
            fileSyncPCStore( LogType, true, callBackList);
            SyncHelper.DebugPrint( " =====> " + m_SyncInfo.ContentsType.ToString() + " End", LogType );
            Log( "e" );
        }

        #endregion
        /// <summary>
        /// Find LocalObject in MetaFileList, and if it is not null, return meaningful Object
        /// </summary>
        #region Util

        protected FileObject LocalToDeviceObject( FileObject localObject ) {
            // A match needs equal name, size and PC path; the result is a new copy with
            // IsLocalFile false, and the metadata entry itself is not changed.
            FileObject fileObjectInfo = m_FileSyncBaseData.MetaFileList.Find( p => p.FileName == localObject.FileName && p.FileSize == localObject.FileSize && p.FilePath == localObject.FilePath);
            if ( !ReferenceEquals( fileObjectInfo, null ) )
            {
                 return new FileObject() {
                    FileDate = fileObjectInfo.FileDate,
                    FileName = fileObjectInfo.FileName,
                    FilePath = fileObjectInfo.FilePath,
                    FileSize = fileObjectInfo.FileSize,
                    FileType = fileObjectInfo.FileType,

                    DeviceFileInfo = fileObjectInfo.DeviceFileInfo,
                    DeviceFilePath = fileObjectInfo.DeviceFilePath,
                    DeviceFileName = fileObjectInfo.DeviceFileName,
                    DeviceFileSize = fileObjectInfo.DeviceFileSize,
                    DeviceFileDate = fileObjectInfo.DeviceFileDate,
                    DevicePUOID = fileObjectInfo.DevicePUOID,
                    IsLocalFile = false
                 };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Maps each item through the single-item overload and drops those without a metadata
        /// match, so the result can be shorter than the input.
        /// </summary>
        protected List<FileObject> LocalToDeviceObject( List<FileObject> fileList ) {
            List<FileObject> updateList = new List<FileObject>();
            foreach ( FileObject item in fileList )
            {
                FileObject updateFile = LocalToDeviceObject( item );

                if ( !ReferenceEquals( updateFile, null ) )
                {
                    updateList.Add( updateFile );
                }
            }
            return updateList;
        }

        /// <summary>
        /// A null argument gives an empty list; otherwise all items are joined in playlist order
        /// and duplicates removed by DuplicationCheck.
        /// </summary>
        protected List<FileObject> PlayListToFileObject( List<PlayListObject> playList ) {
            List<FileObject> fileObjectlist = new List<FileObject>();

            if ( ReferenceEquals( playList, null ) )
            {
                return fileObjectlist;
            }

            foreach ( PlayListObject playListItem in playList )
            {
                fileObjectlist.AddRange( playListItem.PlayListItem );
            }
            fileObjectlist = DuplicationCheck( fileObjectlist );

            return fileObjectlist;
        }

        /// <summary>
        /// Builds a FileObject for an existing PC file, tagged with the volume and HardwareIndex of
        /// the given connection; returns null when the file does not exist. FilePath is set to the
        /// file's folder only for First and Second.
        /// </summary>
        protected FileObject FileToFileObject( string path, FileSyncConnectionOrder order ) {
            if ( !File.Exists( path ) )
            {
                return null;
            }
            FileObject fileObjectItem = new FileObject();
            FileInfo fileInfo = new FileInfo( path );
            fileObjectItem.FileType = m_SyncInfo.ContentsType;

            if ( order == FileSyncConnectionOrder.First )
            {
                // Inside each branch the conditional always takes its first arm, so both branches
                // simply store the directory.
                fileObjectItem.FilePath = order == FileSyncConnectionOrder.First ? Path.GetDirectoryName( path ) : "";
            }
            else if ( order == FileSyncConnectionOrder.Second )
            {
                fileObjectItem.FilePath = order == FileSyncConnectionOrder.Second ? Path.GetDirectoryName( path ) : "";
            }

            fileObjectItem.FileName = fileInfo.Name;
            fileObjectItem.FileDate = fileInfo.LastWriteTime.ToString();
            fileObjectItem.FileSize = fileInfo.Length.ToString();

            // order must be a key of m_ConnInfoDict, or this lookup throws.
            fileObjectItem.DeviceFileInfo = m_ConnInfoDict[order].VolumeInfo;
            fileObjectItem.DeviceFileDate = m_ConnInfoDict[order].HardwareIndex.ToString();
            fileObjectItem.IsLocalFile = false;
            return fileObjectItem;
        }

        /// <summary>
        /// Copies the list element by element into a new array of the same length; an empty list
        /// gives an empty array.
        /// </summary>
        protected string[] ListToStringArry( List<string> list ) {
            string[] array = new string[list.Count];
            for ( int i = 0; i < list.Count; i++ )
            {
                array[i] = list[i];
            }
            return array;
        }

        /// <summary>
        /// Keeps the first of each group of items that DuplicationFileComparer treats as equal, in
        /// input order.
        /// </summary>
        private List<FileObject> DuplicationCheck( List<FileObject> fileList ) {
            SyncHelper.DebugPrint( " =====> DuplChk_DuplicationCheck", LogType );

            List<FileObject> resultList = new List<FileObject>();
            resultList.AddRange( fileList.Distinct( new DuplicationFileComparer() ) );

            return resultList;
        }

        #endregion

        #region CheckDeleteList
        /// <summary>
        /// Chooses device copies to delete from metadata entries only, so a file never recorded in
        /// metadata is never deleted.
        /// </summary>
        protected virtual List<FileObject> CheckDeleteList() {
            SyncHelper.DebugPrint( " =====> ChkDelLst", LogType );
            List<FileObject> deleteList = new List<FileObject>();

            int i = 0, count = m_FileSyncBaseData.MetaFileList.Count;

            // An empty device listing means there is nothing to delete.
            if ( m_FileSyncBaseData.DeviceFileList.Count == 0 )
            {
                return deleteList;
            }

            // With no local files selected, every metadata entry still found on the device is
            // deleted; this branch reports no progress.
            if ( m_FileSyncBaseData.LocalFileList.Count == 0 )
            {
                if ( m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace( " ", "_" ) == FileSyncDevicePlatform.windows_mobile.ToString() )
                {
                    DeviceFileComparer_VM deviceFileCompare_VM = new DeviceFileComparer_VM(); 
                    foreach ( FileObject metaFile in m_FileSyncBaseData.MetaFileList )
                    {
                        if ( m_FileSyncBaseData.DeviceFileList.Contains( metaFile, deviceFileCompare_VM ) )
                        {
                            deleteList.Add( metaFile );
                        }
                    }
                }
                else
                {
                    DeviceFileComparer   deviceFileCompare = new DeviceFileComparer(); 
                    foreach ( FileObject metaFile in m_FileSyncBaseData.MetaFileList )
                    {
                        if ( m_FileSyncBaseData.DeviceFileList.Contains( metaFile, deviceFileCompare ) )
                        {
                            deleteList.Add( metaFile );
                        }
                    }
                }
                return deleteList;
            }
            else
            {
                // Otherwise an entry is deleted when the PC selection no longer holds it but the
                // device does. Progress moves from 20 toward 30; example: with 10 metadata entries
                // the sixth gives 20 + (int)(10 * 5 / 10) = 25.
                if ( m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace( " ", "_" ) == FileSyncDevicePlatform.windows_mobile.ToString() )
                {
                    DeviceFileComparer_VM deviceFileCompare_VM = new DeviceFileComparer_VM();
                    // Windows mobile devices use the _VM comparers; the other branch uses
                    // DeviceFileComparer and PCFileComparer_PC, not the PCFileComparer that
                    // CheckUpdateList uses.
                    PCFileComparer_VM compareFileCompare_VM = new PCFileComparer_VM(); 
                    foreach ( FileObject metaFile in m_FileSyncBaseData.MetaFileList )
                    {
                        if ( !m_FileSyncBaseData.LocalFileList.Contains( metaFile ,compareFileCompare_VM) && m_FileSyncBaseData.DeviceFileList.Contains(metaFile ,deviceFileCompare_VM) )
                        {
                            deleteList.Add( metaFile );
                        }
                        if ( PreProgress( 20 + (int)(10.0 * ((double)i++ / (double)count)) ) == false )
                            break;
                    }
                }
                else
                {
                    DeviceFileComparer deviceFileCompare = new DeviceFileComparer();
                    PCFileComparer_PC compareFileCompare = new PCFileComparer_PC(); 
                    foreach ( FileObject metaFile in m_FileSyncBaseData.MetaFileList )
                    {
                        if ( !m_FileSyncBaseData.LocalFileList.Contains( metaFile, compareFileCompare ) && m_FileSyncBaseData.DeviceFileList.Contains( metaFile, deviceFileCompare ) )
                        {
                            deleteList.Add( metaFile );
                        }
                        if ( PreProgress( 20 + (int)(10.0 * ((double)i++ / (double)count)) ) == false )
                            break;
                    }
                }
                return deleteList;
            }
        }
        #endregion

        #region CheckUpdateList

        /// <summary>
        /// Chooses what to transfer: local files missing from metadata, plus metadata entries
        /// absent on the device, not being deleted and still selected on the PC. Progress runs from
        /// 30 toward 50 across both loops together.
        /// </summary>
        protected virtual List<FileObject> CheckUpdateList() {
            SyncHelper.DebugPrint( " =====> ChkUpdLst", LogType );
            List<FileObject> updateList = new List<FileObject>();

            int i = 0, count = m_FileSyncBaseData.LocalFileList.Count + m_FileSyncBaseData.MetaFileList.Count;

            // Items taken from LocalFileList, here and in the loops below, are the same objects,
            // so RenamingDuplicatedObject's edits show up in LocalFileList.
            if ( m_FileSyncBaseData.MetaFileList.Count == 0 )
            {
                return m_FileSyncBaseData.LocalFileList;
            }

            if ( m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace( " ", "_" ) == FileSyncDevicePlatform.windows_mobile.ToString() )
            {
                DeviceFileComparer_VM deviceFileCompare_VM = new DeviceFileComparer_VM();
                PCFileComparer_VM compareFileCompare_VM = new PCFileComparer_VM(); 
                foreach ( FileObject localFile in m_FileSyncBaseData.LocalFileList )
                {
                    if ( !m_FileSyncBaseData.MetaFileList.Contains( localFile, compareFileCompare_VM ) )
                    {
                        updateList.Add( localFile );
                    }
                    // Example: 3 local and 2 metadata files give count 5; the fifth step uses i =
                    // 4 and reports 30 + (int)(80.0 / 5) = 46.
                    if ( PreProgress( 30 + (int)((20.0 * (double)i++) / (double)count) ) == false )
                        break;
                }
                foreach ( FileObject metaFile in m_FileSyncBaseData.MetaFileList )
                {
                    // The DELETE test only holds because FileSyncCheck fills DELETE before this
                    // runs.
                    if ( !m_FileSyncBaseData.DeviceFileList.Contains( metaFile,deviceFileCompare_VM ) && !m_FileSyncTransferData.DELETE.Contains( metaFile, compareFileCompare_VM ) && m_FileSyncBaseData.LocalFileList.Contains( metaFile, compareFileCompare_VM ) )
                    {
                        updateList.Add( metaFile );
                    }
                    if ( PreProgress( 30 + (int)((20.0 * (double)i++) / (double)count) ) == false )
                        break;
                }
            }
            else
            {
                DeviceFileComparer deviceFileCompare = new DeviceFileComparer();
                PCFileComparer compareFileCompare = new PCFileComparer(); 
                foreach ( FileObject localFile in m_FileSyncBaseData.LocalFileList )
                {
                    if ( !m_FileSyncBaseData.MetaFileList.Contains( localFile, compareFileCompare ) )
                    {
                        updateList.Add( localFile );
                    }
                    if ( PreProgress( 30 + (int)((20.0 * (double)i++) / (double)count) ) == false )
                        break;
                }
                foreach ( FileObject metaFile in m_FileSyncBaseData.MetaFileList )
                {
                    if ( !m_FileSyncBaseData.DeviceFileList.Contains( metaFile, deviceFileCompare ) && !m_FileSyncTransferData.DELETE.Contains( metaFile, compareFileCompare ) && m_FileSyncBaseData.LocalFileList.Contains( metaFile, compareFileCompare ) )
                    {
                        updateList.Add( metaFile );
                    }
                    if ( PreProgress( 30 + (int)((20.0 * (double)i++) / (double)count) ) == false )
                        break;
                }
            }
            
            return updateList;
        }
        #endregion
        /// <summary>
        ///If same name file exist in Device, rename updatetransferdatafile and add UPDATE List     
        /// </summary>

        #region RenamingDuplicatedObject
        protected List<FileObject> RenamingDuplicatedObject( List<FileObject> fileList ) {
            // Chooses each item's device name: its own name when the device has a same-name file
            // of the same size or nothing clashes, otherwise its name plus the first free suffix.
            // Every item gets IsLocalFile false, and every added item a non-null DeviceFileName.
            List<FileObject> resultList = new List<FileObject>();

            foreach ( FileObject objectItem in fileList )
            {
                FileObject updateItem;

                objectItem.IsLocalFile = false;

                // A same-name, same-size device file leaves DeviceFileName empty, so DeviceUpdate
                // sends the file under its own name with RenameIfExist.
                if ( !ReferenceEquals( ( updateItem = m_FileSyncBaseData.DeviceFileList.Find( p => p.FileName.ToLowerInvariant() == objectItem.FileName.ToLowerInvariant() && p.DeviceFileSize == objectItem.FileSize ) ), null ) )
                {
                    objectItem.DeviceFileName = string.Empty;
                    resultList.Add( objectItem );
                }
                else
                {
                    // A clash is a same-name device file of another size, or an item accepted
                    // earlier in this pass under that name or device name; names compare
                    // case-insensitively.
                    if ( !ReferenceEquals( ( updateItem = m_FileSyncBaseData.DeviceFileList.Find( p => p.FileName.ToLowerInvariant() == objectItem.FileName.ToLowerInvariant() ) ), null ) || 
                        !ReferenceEquals( ( updateItem = resultList.Find( p => p.FileName.ToLowerInvariant() == objectItem.FileName.ToLowerInvariant() || p.DeviceFileName.ToLowerInvariant() == objectItem.FileName.ToLowerInvariant() ) ), null ) )
                    {
                        string strNewDeviceFileName = string.Empty;
                        string fileIndex;
                        int i = 1;
                        for ( ; i < int.MaxValue - 1; i++ )
                        {
                            // Example: song.mp3 tries song_001.mp3, then song_002.mp3 and so on;
                            // from 1000 the number is not padded, as in song_1000.mp3. A candidate
                            // must be free both in this result and on the device.
                            if ( i <= 999 )
                                fileIndex = string.Format( "_{0:D3}", i );
                            else
                                fileIndex = string.Format( "_{0}", i );


                            strNewDeviceFileName = Path.GetFileNameWithoutExtension( objectItem.FileName ) + fileIndex + Path.GetExtension( objectItem.FileName );

                            if ( ReferenceEquals( resultList.Find( p => p.FileName.ToLowerInvariant() == strNewDeviceFileName.ToLowerInvariant() || p.DeviceFileName.ToLowerInvariant() == strNewDeviceFileName.ToLowerInvariant() ), null ) &&
                                ReferenceEquals( m_FileSyncBaseData.DeviceFileList.Find( p => p.FileName.ToLowerInvariant() == strNewDeviceFileName.ToLowerInvariant() ), null ) )
                            {
                                objectItem.DeviceFileName = strNewDeviceFileName;
                                resultList.Add( objectItem );
                                break;
                            }
                        }

                        // If no suffix is free, the item is only logged and left out of the
                        // result, so it is not transferred.
                        if ( i == int.MaxValue - 1 )
                        {
                            SyncHelper.DebugPrint( " No more name for renaming is available.", LogType );
                        }
                    }
                    else
                    {
                        objectItem.DeviceFileName = string.Empty;
                        resultList.Add( objectItem );
                    }
                }
            }

            return resultList;
        }
        #endregion
        /// <summary>
        /// Merge if there is update list
        /// </summary>

        #region MetaData
        protected virtual void MetaDataMerge() {
            // Updates the PC list before it is saved as metadata: device fields from UPDATE
            // entries, then from the earlier metadata, are copied onto matching LocalFileList
            // items. Any exception aborts the task.
            Log( "base.MetaDataMerge s" );
            try
            {
                FileObject metaDataItem;
                if ( m_FileSyncTransferData.UPDATE.Count > 0 )
                {
                    foreach ( FileObject updateFile in m_FileSyncTransferData.UPDATE )
                    {
                        // Matching is by FileName and DeviceFileName; an UPDATE item that came
                        // from LocalFileList can match itself, which leaves it unchanged.
                        if ( !ReferenceEquals( ( metaDataItem = m_FileSyncBaseData.LocalFileList.Find( p => p.FileName == updateFile.FileName && p.DeviceFileName == updateFile.DeviceFileName ) ), null ) )
                        {
                            metaDataItem.DeviceFileInfo = updateFile.DeviceFileInfo;
                            metaDataItem.DeviceFilePath = updateFile.DeviceFilePath;
                            metaDataItem.DeviceFileName = updateFile.DeviceFileName;
                            metaDataItem.DeviceFileSize = updateFile.DeviceFileSize;
                            metaDataItem.Tag = updateFile.Tag;
                            metaDataItem.DevicePUOID = updateFile.DevicePUOID;
                        }
                    }
                }

                foreach ( FileObject metaFile in m_FileSyncBaseData.MetaFileList )
                {
                    // An earlier metadata entry matches by name, size and volume; its Tag is
                    // carried over except for pictures, whose Tag stays as set above.
                    if ( !ReferenceEquals( ( metaDataItem = m_FileSyncBaseData.LocalFileList.Find( p => p.FileName == metaFile.FileName && p.FileSize == metaFile.FileSize && p.DeviceFileInfo == metaFile.DeviceFileInfo ) ), null ) )
                    {
                        metaDataItem.DeviceFileInfo = metaFile.DeviceFileInfo;
                        metaDataItem.DeviceFilePath = metaFile.DeviceFilePath;
                        metaDataItem.DeviceFileName = metaFile.DeviceFileName;
                        metaDataItem.DeviceFileSize = metaFile.DeviceFileSize;
                        metaDataItem.DevicePUOID = metaFile.DevicePUOID;
                        if ( m_SyncInfo.ContentsType != EContentsType.Picture )
                        {
                           metaDataItem.Tag = metaFile.Tag;
                        }
                    }
                }
            }
            catch ( Exception )
            {
                FileSyncProvider_Aborted( m_SyncInfo.TaskProvider );
            }
            Log( "base.MetaDataMerge e" );
        }

        /// <summary>
        /// Serialize Multimedia contents(PC) to the meta data file
        /// </summary>

        protected virtual void MetaDataSerialize() {
            // Merges, then writes LocalFileList as XML to m_SyncInfo.MetaDataPath, replacing the
            // file and creating its folder if needed; nothing is written when the list is null or
            // the path empty. Errors are logged and abort the task.
            Log( "s" );
            try
            {
                MetaDataMerge();

                Log( "XmlSerializer s" );
                if ( ReferenceEquals( m_FileSyncBaseData.LocalFileList, null ) ) return;
                if ( string.IsNullOrEmpty( m_SyncInfo.MetaDataPath ) ) return;


                if ( !Directory.Exists( Path.GetDirectoryName( m_SyncInfo.MetaDataPath ) ) )
                {
                    Directory.CreateDirectory( Path.GetDirectoryName( m_SyncInfo.MetaDataPath ) );
                }

                XmlSerializer seri = new XmlSerializer( typeof( List<FileObject> ) );
                using ( StreamWriter writer = new StreamWriter( m_SyncInfo.MetaDataPath ) )
                {
                    seri.Serialize( writer, m_FileSyncBaseData.LocalFileList );
                    writer.Close();
                }
                Log( "XmlSerializer e" );
            }
            catch ( Exception e )
            {
                Log( "MetaDataSerialize error: " + e.Message );
                Log( "metadatapath: " + m_SyncInfo.MetaDataPath );
                FileSyncProvider_Aborted( m_SyncInfo.TaskProvider );
            }
            Log( "e" );
        }
        /// <summary>
        /// Deserialize Multimedia contents(PC) from the meta data file
        /// </summary>

        protected List<FileObject> MetaDataDeserialize( string metaPath ) {
            // An absent file gives an empty list. DTD processing is prohibited and no XmlResolver
            // is set, so a file with a DOCTYPE fails to load; any error goes back to the caller,
            // where the entry methods abort the task.
            try
            {
                SyncHelper.DebugPrint( " =====> MetaDeSeRL_MetaDataDeserialize", LogType );

                List<FileObject> fileList = new List<FileObject>();
                if ( !File.Exists( metaPath ) )
                {
                    return fileList;
                }

                XmlSerializer seri = new XmlSerializer( typeof( List<FileObject> ) );
                using ( FileStream fs = new FileStream( metaPath, FileMode.Open ) )
                using ( XmlReader reader = XmlReader.Create( fs, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null } ) )
                {
                    fileList = (List<FileObject>)seri.Deserialize( reader );
                }

                return fileList;
            }
            catch ( Exception exp )
            {
                throw exp;
            }
        }
        #endregion

        #region GetDefaultPath
        /// <summary>
        /// Builds one folder per connection. With no path, each connection gets its own default
        /// media folder plus a separator; with a path, every connection gets that path with the
        /// internal-memory label removed and a leading separator. Slashes become backslashes and
        /// each doubled backslash is reduced once.
        /// </summary>
        protected Dictionary<FileSyncConnectionOrder, string> GetDeviceDefaultPath( string path, EMediaType type ) {
            Dictionary<FileSyncConnectionOrder, string> defaultPaths = new Dictionary<FileSyncConnectionOrder, string>();
            
            foreach ( KeyValuePair<FileSyncConnectionOrder, IDeviceConnectionInfo> pair in m_ConnInfoDict )
            {
                string defaultPath;
                if ( string.IsNullOrEmpty( path ) )
                {
                    defaultPath = GetDefaultFolder( pair.Value, type ) + "\\";
                    if ( string.IsNullOrEmpty( defaultPath ) )
                    {
                        continue;
                    }
                }
                else
                {
                    string sPath = path.Replace( InternalMemoryPath, "" );
                    defaultPath = "\\" + sPath;
                }

                // Example: the internal-memory label followed by \Music becomes \\Music, then
                // \Music. Paths starting with the external-memory label keep it; callers remove it
                // before use.
                defaultPaths.Add( pair.Key, defaultPath.Replace( '/', '\\' ).Replace( @"\\", @"\" ) );
            }

            return defaultPaths;
        }
        #endregion

        /// <summary>
        /// Writes to the debug log under LogType.
        /// </summary>
        protected void Log( string log ) {
            SyncHelper.DebugPrint( log, LogType );
        }

        /// <summary>
        /// Picks the connection for a device path: TransferConnInfo's by default or, when a device
        /// path was selected, a queued connection of the external or internal volume. A path whose
        /// external-memory label sits at index 0 or 1, after a leading separator, also loses that
        /// label. TransferConnInfo must already be set.
        /// </summary>
        protected IDeviceConnectionInfo GetConnInfoByDefaultPath( ref string defaultDevicePath ) {
            IDeviceConnectionInfo connInfo = TransferConnInfo.ConnInfo;
            if ( !string.IsNullOrEmpty( SelectedDevicePath ) )
            {
                if ( defaultDevicePath.IndexOf( ExternalMemoryPath ) == 0 || defaultDevicePath.IndexOf( ExternalMemoryPath ) == 1 )
                {
                    defaultDevicePath = defaultDevicePath.Replace( ExternalMemoryPath, "" );
                    connInfo = FindVolumeInfo( connInfo, VolumeInfo.External );
                }
                else
                {
                    connInfo = FindVolumeInfo( connInfo, VolumeInfo.Internal );
                }
            }
            return connInfo;
        }

        /// <summary>
        /// Searches only the connections left in FileSyncConnInfoQueue, which excludes the current
        /// TransferConnInfo, and falls back to the given connection when none matches.
        /// </summary>
        protected IDeviceConnectionInfo FindVolumeInfo( IDeviceConnectionInfo connInfo, VolumeInfo volumeInfo ) {
            foreach ( FileSyncConnInfo info in FileSyncConnInfoQueue )
            {
                if ( info.ConnInfo.VolumeInfo == volumeInfo )
                {
                    return info.ConnInfo;
                }
            }
            return connInfo;

        }

        /// <summary>
        /// When a device path was selected, marks every local file External or Internal by whether
        /// First's default path starts with the external-memory label; needs LocalFileList and a
        /// First entry in DefaultPath.
        /// </summary>
        protected void SetDeviceFileInfoBySelectedFolder() {
            if (!string.IsNullOrEmpty(SelectedDevicePath))
            {
                foreach (FileObject info in m_FileSyncBaseData.LocalFileList)
                {
                    if (m_SyncInfo.DefaultPath[FileSyncConnectionOrder.First].IndexOf(ExternalMemoryPath) == 0 || m_SyncInfo.DefaultPath[FileSyncConnectionOrder.First].IndexOf(ExternalMemoryPath) == 1)
                    {
                        info.DeviceFileInfo = VolumeInfo.External;
                    }
                    else
                    {
                        info.DeviceFileInfo = VolumeInfo.Internal;
                    }
                }
            }
        }

        //Job to be Transfered/Deleted
        protected class FileSyncJob {
            /// <summary>
            /// A queued unit of work: SyncDeQueue, and the out-of-space retry, call Func, which is
            /// DeviceDelete or DeviceUpdate, with FileInfo.
            /// </summary>
            public FileSyncFunc Func;
            public FileObject FileInfo;
        }

        //Info for Kies Connection
        protected class FileSyncConnInfo {
            /// <summary>
            /// A connection paired with its device folder, as queued by DeviceConnInfoEnQueue.
            /// </summary>
            public IDeviceConnectionInfo ConnInfo;
            public String DefaultPath;
        }
        /// <summary>
        /// Signature shared by DeviceDelete and DeviceUpdate so both kinds of job fit one queue.
        /// </summary>
        protected delegate void FileSyncFunc( FileObject fileInfo );

    }
}
