/*
 * Copies a device's diary folders into a new local folder and parses the copies into a
 * MyDiaryData, which it hands to subscribers of the Loaded event. Load starts a chain of steps.
 * The internal memory copy runs first. When that job ends, its handler starts the external copy.
 * When the external job ends, or when there is no external connection, the diary, anylog and today
 * files are parsed from the local copy. A failed step logs the error and still raises Loaded with
 * the data gathered so far. Every step reads and writes under the per-load folder that Load puts
 * in _localPath, and Cancel stops only the parsing loops, not the copies.
 */
using System;
using System.IO;
using System.Windows;

using CalleVex.Common;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using System.Threading;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Class
    /// </summary>
    public class MyDiaryFileService
    {
        /// <summary>
        /// Field
        /// </summary>
        private DiaryLoadedHandler mHndDiaryLoaded;

        /// <summary>
        /// Event
        /// </summary>
        public event DiaryLoadedHandler Loaded
        {
            add
            {
                // Adding and removing handlers takes a lock on this instance. Raising the event
                // does not take the lock and reads mHndDiaryLoaded directly.
                lock (this)
                {
                    this.mHndDiaryLoaded += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.mHndDiaryLoaded -= value;
                }
            }
        }

        /// <summary>
        /// Field
        /// </summary>
        private MyDiaryData _diaryData;

        /// <summary>
        /// Field
        /// </summary>
        private IDevice _device;

        /// <summary>
        /// Field
        /// </summary>
        private IDeviceConnection _connection;

        /// <summary>
        /// Property
        /// </summary>
        public IDeviceConnection DeviceConnection { get { return _connection; } }
        
        /// <summary>
        /// Property
        /// </summary>
        public IDeviceConnection TargetConnection { get; set; }

        /// <summary>
        /// Field
        /// </summary>
        private MemoryType _targetMemory;

         /// <summary>
        /// Property
        /// </summary>
        public MemoryType TargetMemory { get { return _targetMemory; } }
        
        /// <summary>
        /// Field
        /// </summary>
        string rootpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\MyDiary";

        /// <summary>
        /// Field
        /// </summary>
        private ManualResetEvent FileJob = new ManualResetEvent(false);
        
        /// <summary>
        /// Field
        /// </summary>
        private ManualResetEvent _result = new ManualResetEvent(false);

        /// <summary>
        /// Field
        /// </summary>
        private string _localPath = string.Empty;
        
        /// <summary>
        /// Field
        /// </summary>
        private string _targetPath = string.Empty;
        
        /// <summary>
        /// Field
        /// </summary>
        private string _diaryRootPath = string.Empty;

        /// <summary>
        /// Field
        /// </summary>
        private bool _isCanceled = false;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="data"></param>
        public MyDiaryFileService(IDeviceConnection connection, MyDiaryData data)
        {
            // The parent device is read from the connection, so connection must not be null.
            // _localPath starts at the MyDiary root, and Load replaces it with a per-load folder.
            // The OpenStateEvent handler subscribed below has an empty body, so changes in
            // connection state do not affect a running load.
            _diaryData = data;
            _connection = connection;
            _device = connection.Parent;
            _localPath = rootpath;
            _connection.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(_connection_OpenStateEvent);
        }

        /// <summary>
        /// Method
        /// </summary>
        /// <param name="destinationPath"></param>
        /// <returns></returns>
        private IFolder_ GetLocalFolder(string destinationPath)
        {
            // Turns an existing local directory into a folder node by splitting it into parent and
            // name: for "D:\Data\MyDiary\internal" the parent is "D:\Data\MyDiary" and the name is
            // "internal". The path must have a parent directory, because Parent is null for a root
            // such as "D:\".
            FileInfo objFileInfo = new FileInfo(destinationPath);
            DirectoryInfo _objFolderInfo = new DirectoryInfo(destinationPath);

            IFolder_ _selectedFolder = FileService_.CreateLocalFolderNode(_objFolderInfo.Parent.FullName.ToString(), _objFolderInfo.Name);

            return _selectedFolder;
        }

        /// <summary>
        /// Method
        /// </summary>
        /// <param name="destinationPath"></param>
        /// <returns></returns>
        private IFolder_ GetLocalFolderPath(string destinationPath)
        {
            // Gives the caller an empty target folder: an existing directory is deleted with all
            // its contents and then created again. A failed delete is only traced. CreateDirectory
            // then leaves the old directory and any files that survived in place, so the copy can
            // land next to earlier files.
            if (Directory.Exists(destinationPath))
            {
                try
                {
                    Directory.Delete(destinationPath, true);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }
            }
            Directory.CreateDirectory(destinationPath);//new folder
            return GetLocalFolder(destinationPath);
        }


        /// <summary>
        /// Method
        /// </summary>
        /// <param name="diaryPath"></param>
        /// <returns></returns>
        private MemoryType GetMemoryType(string diaryPath)
        {

            MemoryType _type = MemoryType.Internal;
            // Each file overwrites _type, so the result depends only on the last path that
            // GetFiles returns. An empty directory gives Internal.
            string[] diaryfiles = Directory.GetFiles(diaryPath);
            foreach (string diaryfile in diaryfiles)
            {
                if (diaryfile.Equals("quavilor.dat"))
                {
                    _type = MemoryType.Internal;
                }
                else
                {
                    _type = MemoryType.External;
                }
            }

            return _type;
        }

        /// <summary>
        /// Method
        /// </summary>
        /// <param name="_destinationFolder"></param>
        private void TransferInternalMemory(string _destinationFolder)
        {
            try
            {
                // The internal copy goes into "<destination>\internal". GetLocalFolderPath deletes
                // and recreates this directory on the next lines, so it ends up empty whether or
                // not it was just created here.
                string path = string.Format(@"{0}\internal", _destinationFolder);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                IFolder_ _selectedFolder = GetLocalFolderPath(path);
                IDeviceConnection connection = GetDeviceConnection(DeviceConnection, MemoryType.Internal);
                if (connection == null)
                {
                    // With no internal connection, only the external copy runs, into "<load
                    // folder>\external", where GetDiaryData and the other readers look.
                    TransferExternalMemory(_destinationFolder);
                    return;
                }
                // The drive string is joined to "system\MYD" with no separator. A drive reported
                // as "(E:\)" is trimmed to "E:\" by GetDrive, which gives the source
                // "E:\system\MYD".
                string Drive = GetDrive(connection);
                string _sourceFile = string.Format(@"{0}system\MYD", Drive);
                IFolder_ _sourceFolder = null;
                _sourceFolder = FileService_.CreateDeviceFolderNode(_sourceFile, connection);
                // Polls every 100 ms until the device folder appears in the file system. There is
                // no timeout and Cancel does not end the loop, so this call blocks its thread
                // until the folder exists.
                do
                {
                    Thread.Sleep(100);

                } while (!Directory.Exists(_sourceFile));

                // CopyTo fills in the job through the ref argument. The end handler is attached
                // before Begin starts the job, and InternalFolderTransfer_JobEnd then starts the
                // external copy.
                IFileJob_ _transferJob = new FileJob_();
                _sourceFolder.CopyTo(_selectedFolder, ref _transferJob);
                _transferJob.JobEnd += new EventHandler<JobEndEventArgs>(InternalFolderTransfer_JobEnd);
                _transferJob.Begin();
            }
            catch (Exception e)
            {
                // A failure while setting up the internal copy is logged and ends the load. Loaded
                // is raised with the data as it stands, and no external copy is tried from here.
                WriteError(e);
                if (this.mHndDiaryLoaded != null)
                    this.mHndDiaryLoaded(new DiaryLoadedEventArgs(_diaryData));
            }
        }


        /// <summary>
        /// Method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InternalFolderTransfer_JobEnd(object sender, JobEndEventArgs e)
        {
            // Runs when the internal copy job ends. The flag is set without looking at e. The
            // external copy then goes into the same per-load folder held in _localPath.
            _diaryData.IsLoadedInternalMemory = true;
            TransferExternalMemory(_localPath);

        }

        /// <summary>
        /// Method
        /// </summary>
        /// <param name="_destinationFolder"></param>
        private void TransferExternalMemory(string _destinationFolder)
        {
            try
            {
                // The external copy goes into "<destination>\external", which is emptied the same
                // way as the internal folder.
                string path = string.Format(@"{0}\external", _destinationFolder);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                IFolder_ _selectedFolder = GetLocalFolderPath(path);
                IDeviceConnection connection = GetDeviceConnection(DeviceConnection, MemoryType.External);
                if (connection == null)
                {
                    // With no external connection, parsing starts at once from whatever the
                    // internal copy left. xferWnd__fileTransfered raises Loaded before the next
                    // line clears the flag, so handlers see the value that parsing left.
                    xferWnd__fileTransfered();
                    _diaryData.IsLoadedExternalMemory = false;
                }
                else
                {
                    string Drive = GetDrive(connection);
                    string _sourceFile = string.Format(@"{0}system\MYD", Drive);
                    IFolder_ _sourceFolder = null;
                    _sourceFolder = FileService_.CreateDeviceFolderNode(_sourceFile, connection);
                    // Unlike the internal copy, this path does not wait for the source folder to
                    // appear before the job is built.
                    IFileJob_ _transferJob = new FileJob_();
                    _sourceFolder.CopyTo(_selectedFolder, ref _transferJob);
                    _transferJob.JobEnd += new EventHandler<JobEndEventArgs>(ExternalFolderTransfer_JobEnd);
                    _transferJob.Begin();
                }
            }
            catch (Exception e)
            {
                // Setup failures are logged, and Loaded is raised with the data gathered so far.
                // When this is reached from the internal job's end, the internal copy is already
                // on disk but has not been parsed.
                WriteError(e);
                if (this.mHndDiaryLoaded != null)
                    this.mHndDiaryLoaded(new DiaryLoadedEventArgs(_diaryData));
            }
        }

        /// <summary>
        /// Method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExternalFolderTransfer_JobEnd(object sender, JobEndEventArgs e)
        {
            // Runs when the external copy job ends. As in the internal handler, e is not checked,
            // and parsing of both local copies follows.
            _diaryData.IsLoadedExternalMemory = true;
            xferWnd__fileTransfered();

        }

        /// <summary>
        /// Method
        /// </summary>
        /// <param name="diaryPath"></param>
        /// <returns></returns>
        private bool GetDiaryData(string diaryPath)
        {
            if (_diaryData == null)
                _diaryData = new MyDiaryData();

            try
            {
                DiaryFileHelper _diaryHelper = new DiaryFileHelper();
                //Internal
                {
                    string diaryfolderpath = diaryPath + "\\internal\\MYD\\diary";
                    if (Directory.Exists(diaryfolderpath))
                    {
                        // fetching all folders from the direcotry
                        string[] diaryfolders = Directory.GetDirectories(diaryfolderpath);
                        // The loaded flag is set as soon as there is at least one subfolder, even
                        // if those subfolders hold no files.
                        if (diaryfolders.Length > 0)
                        {
                            _diaryData.IsLoadedInternalMemory = true;
                        }
                        foreach (string diaryfolder in diaryfolders)
                        {
                            DirectoryInfo di = new DirectoryInfo(diaryfolder);
                            string[] diaryfiles = Directory.GetFiles(diaryfolder);
                            foreach (string diaryfile in diaryfiles)
                            {
                                // Cancel is checked before each file. A cancelled read empties
                                // DiaryList and returns false, which makes the caller skip the
                                // anylog and today parsing.
                                if (_isCanceled)
                                {
                                    _diaryData.DiaryList.Clear();
                                    return false;
                                }
                                // Each item is read with the phone info and model name already
                                // held in _diaryData, so the data given to the constructor must
                                // have DeviceInfo set. If it does not, the exception is logged and
                                // the method returns false.
                                DiaryItem diary = _diaryHelper.ReadDIary(diaryfile, MemoryType.Internal, _diaryData.DeviceInfo.PhoneInfo, _diaryData.ModelName);
                                _diaryData.DiaryList.Add(diary);
                            }
                        }
                    }
                }
                //External
                {
                    // The external pass repeats the internal layout and tagging. Its cancel check
                    // also discards the items already read from internal memory, because it clears
                    // the whole list.
                    string diaryfolderpath = diaryPath + "\\external\\MYD\\diary";
                    if (Directory.Exists(diaryfolderpath))
                    {
                        string[] diaryfolders = Directory.GetDirectories(diaryfolderpath);
                        if (diaryfolders.Length > 0)
                        {
                            _diaryData.IsLoadedExternalMemory = true;
                        }
                        foreach (string diaryfolder in diaryfolders)
                        {
                            DirectoryInfo di = new DirectoryInfo(diaryfolder);
                            string[] diaryfiles = Directory.GetFiles(diaryfolder);
                            foreach (string diaryfile in diaryfiles)
                            {
                                if (_isCanceled)
                                {
                                    _diaryData.DiaryList.Clear();
                                    return false;
                                }
                                DiaryItem diary = _diaryHelper.ReadDIary(diaryfile, MemoryType.External, _diaryData.DeviceInfo.PhoneInfo, _diaryData.ModelName);
                                _diaryData.DiaryList.Add(diary);
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // An exception from any read is logged and reported as false. Items added before
                // the failure stay in DiaryList.
                WriteError(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Method
        /// </summary>
        /// <param name="anylogPath"></param>
        /// <returns></returns>
        private bool GetAnylogData(string anylogPath)
        {
            // Unlike diary files, anylog files sit directly in "<root>\internal\MYD\anylog" and
            // "<root>\external\MYD\anylog", with one AnyLogItem per file. A non-empty folder sets
            // the matching loaded flag.
            if (_diaryData == null)
                _diaryData = new MyDiaryData();

            try
            {
                DiaryFileHelper _diaryHelper = new DiaryFileHelper();
                //Internal
                {
                    string anylogfilepath = anylogPath + "\\internal\\MYD\\anylog";
                    if (Directory.Exists(anylogfilepath))
                    {
                        string[] anylogfiles = Directory.GetFiles(anylogfilepath);
                        if (anylogfiles.Length > 0)
                        {
                            _diaryData.IsLoadedInternalMemory = true;
                        }
                        foreach (string anylog in anylogfiles)
                        {
                            // A cancel here clears AnyLogList and returns false, but DiaryList
                            // keeps the items already read.
                            if (_isCanceled)
                            {
                                _diaryData.AnyLogList.Clear();
                                return false;
                            }
                            AnyLogItem anyitem = _diaryHelper.ReadAnylog(anylog, MemoryType.Internal);
                            // Only items from internal memory get the diary version from
                            // DeviceInfo.DiaryInfo. External items keep whatever ReadAnylog gave
                            // them.
                            anyitem.Version = _diaryData.DeviceInfo.DiaryInfo.Version;
                            _diaryData.AnyLogList.Add(anyitem);
                        }
                    }
                }
                //External
                {
                    string anylogfilepath = anylogPath + "\\external\\MYD\\anylog";
                    if (Directory.Exists(anylogfilepath))
                    {
                        string[] anylogfiles = Directory.GetFiles(anylogfilepath);
                        if (anylogfiles.Length > 0)
                        {
                            _diaryData.IsLoadedExternalMemory = true;
                        }
                        foreach (string anylog in anylogfiles)
                        {
                            if (_isCanceled)
                            {
                                _diaryData.AnyLogList.Clear();
                                return false;
                            }
                            _diaryData.AnyLogList.Add(_diaryHelper.ReadAnylog(anylog, MemoryType.External));
                        }
                    }
                }

            }
            catch (Exception e)
            {
                WriteError(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Method
        /// </summary>
        /// <param name="todayDecoPath"></param>
        /// <returns></returns>
        private bool GetTodayDecoData(string todayDecoPath)
        {
            // A file under "<root>\...\MYD\today" can give several entries, because the
            // TodayDecoItems read from each file is flattened into TodayDecoList. Unlike the other
            // readers, this one does not change the loaded flags.
            if (_diaryData == null)
                _diaryData = new MyDiaryData();

            try
            {
                DiaryFileHelper _diaryHelper = new DiaryFileHelper();
                //Internal
                {
                    string todayfilepath = todayDecoPath + "\\internal\\MYD\\today";
                    if (Directory.Exists(todayfilepath))
                    {
                        string[] todayfiles1 = Directory.GetFiles(todayfilepath);
                        foreach (string todayfile in todayfiles1)
                        {
                            // A cancel clears only TodayDecoList and returns false, while the
                            // diary and anylog lists keep their items.
                            if (_isCanceled)
                            {
                                _diaryData.TodayDecoList.Clear();
                                return false;
                            }
                            TodayDecoItems todayitem = _diaryHelper.ReadTodayDeco(todayfile, MemoryType.Internal, _diaryData.DeviceInfo.PhoneInfo);
                            foreach (TodayDecoItem item in todayitem)
                            {
                                _diaryData.TodayDecoList.Add(item);
                            }

                        }

                    }
                }
                //External
                {
                    string todayfilepath = todayDecoPath + "\\external\\MYD\\today";
                    if (Directory.Exists(todayfilepath))
                    {
                        string[] todayfiles = Directory.GetFiles(todayfilepath);
                        foreach (string todayfile in todayfiles)
                        {
                            if (_isCanceled)
                            {
                                _diaryData.TodayDecoList.Clear();
                                return false;
                            }
                            TodayDecoItems todayitem = _diaryHelper.ReadTodayDeco(todayfile, MemoryType.External, _diaryData.DeviceInfo.PhoneInfo);
                            foreach (TodayDecoItem item in todayitem)
                            {
                                _diaryData.TodayDecoList.Add(item);
                            }

                        }

                    }


                }

            }
            catch (Exception e)
            {
                // Errors are logged and reported as false. Entries added before the failure stay
                // in TodayDecoList.
                WriteError(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Method
        /// </summary>
        private void xferWnd__fileTransfered()
        {
            try
            {
                // _diaryRootPath takes the per-load folder set in Load, so parsing reads the
                // copies just made. Anylog and today data are parsed only when diary parsing
                // succeeds. The results of those two readers are not checked, and Loaded is raised
                // either way.
                _diaryRootPath = _localPath;
                if (GetDiaryData(_diaryRootPath))
                {
                    GetAnylogData(_diaryRootPath);
                    GetTodayDecoData(_diaryRootPath);
                }
                if (this.mHndDiaryLoaded != null)
                    this.mHndDiaryLoaded(new DiaryLoadedEventArgs(_diaryData));
            }
            catch (Exception e)
            {
                // If a Loaded handler throws inside the try block, the exception is logged and
                // Loaded is raised again from here.
                WriteError(e);
                if (this.mHndDiaryLoaded != null)
                    this.mHndDiaryLoaded(new DiaryLoadedEventArgs(_diaryData));
            }
        }

        #region COPY

        /// <summary>
        /// Method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _connection_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
        }

        #endregion

        #region Member_Methods
        /// <summary>
        /// Method
        /// </summary>
        public void Load()
        {
            // Clears a previous cancel so the new load can run, then gives this load its own
            // folder, "<root>\Receive\<model>\<timestamp>". The "hh" field uses the 12-hour clock,
            // so loads at 01:05:09 and at 13:05:09 on the same day get the same folder name, and
            // GetLocalFolderPath then deletes the first load's copy.
            _isCanceled = false;
            _localPath = rootpath + string.Format(@"\Receive\{0}\{1}", DeviceConnection.ModelName, DateTime.Now.ToString("yyyyMMddhhmmss"));

            // Only the internal copy is started here, and the later steps run from job end
            // handlers. Callers get their results through Loaded, not from this call.
            TransferInternalMemory(_localPath);

        }

        /// <summary>
        /// Method
        /// </summary>
        public void Cancel()
        {
            // Only the parsing loops read this flag, so a cancel during a copy takes effect once
            // parsing starts. Loaded is still raised afterwards, with DiaryList emptied.
            _isCanceled = true;
        }


        /// <summary>
        /// Method
        /// </summary>
        /// <param name="e"></param>
        private void WriteError(Exception e)
        {
            // The same text goes to two sinks. OBRARENLogger gets it at level 3 with a time and
            // the "MyDiary" tag in front, and WriteLog adds its own time and tag before sending it
            // to Trace. "hh" is the 12-hour hour with no AM/PM marker.
            string message = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                "Exception",
                e.Message,
                e.StackTrace);
            string _msg = String.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", message);

            OBRARENLogger.Log(_msg, 3);
            WriteLog(message);
        }

        /// <summary>
        /// Method
        /// </summary>
        /// <param name="msg"></param>
        private void WriteLog(string msg)
        {
            System.Diagnostics.Trace.WriteLine(String.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", msg));
        }


        /// <summary>
        /// Method
        /// </summary>
        /// <param name="tempConnection"></param>
        /// <returns></returns>
        public static IDeviceConnection GetSystemDrive(IDeviceConnection tempConnection)
        {
            // The connection passed in is used only to reach its parent device's connection list,
            // so any connection of the same device gives the same result.
            IDeviceConnection _targetConn = null;
            try
            {
                foreach (IDeviceConnection connection in tempConnection.Parent.DeviceConnectionList)
                {
                    // This picks the first connection in Quavilor mode. If lookup fails, the error
                    // is logged and null is returned.
                    if (connection.ConnectionMode == ConnectionMode.Quavilor)
                    {
                        _targetConn = connection;
                        break;
                    }
                }

            }
            catch (Exception e)
            {
                string message = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                 "Exception",
                 e.Message,
                 e.StackTrace);
                string _msg = String.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", message);

                OBRARENLogger.Log(_msg, 3);

            }
            return _targetConn;
        }

        /// <summary>
        /// Method
        /// </summary>
        /// <param name="tempConnection"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static IDeviceConnection GetDeviceConnection(IDeviceConnection tempConnection, MemoryType type)
        {
            IDeviceConnection _targetConn = null;
            try
            {
                // For models whose name contains "W880", all connections are searched. For every
                // other model, a connection must also report CanBeBrowsed to qualify. The first
                // match in list order wins. Null comes back when nothing matches or the lookup
                // throws, for example when tempConnection or its Parent is null.
                if (tempConnection.ModelName.Contains("W880"))
                {
                    foreach (IDeviceConnection connection in tempConnection.Parent.DeviceConnectionList)
                    {
                        if (type == MemoryType.Internal)
                        {
                            // Internal memory means an internal volume in Quavilor mode, or any
                            // connection that reports no volume info.
                            if ((connection.VolumeInfo == VolumeInfo.Internal
                                && connection.ConnectionMode == ConnectionMode.Quavilor)
                                || (connection.VolumeInfo == VolumeInfo.None))
                            {
                                _targetConn = connection;
                                break;
                            }

                        }
                        else if (type == MemoryType.External)
                        {
                            // External memory needs only an External volume; the connection mode
                            // is not checked.
                            if (connection.VolumeInfo == VolumeInfo.External)
                            {
                                _targetConn = connection;
                                break;
                            }
                        }
                    }
                    return _targetConn;
                }
                else
                {
                    foreach (IDeviceConnection connection in tempConnection.Parent.DeviceConnectionList)
                    {
                        if (connection.CanBeBrowsed)
                        {
                            if (type == MemoryType.Internal)
                            {
                                if ((connection.VolumeInfo == VolumeInfo.Internal
                                    && connection.ConnectionMode == ConnectionMode.Quavilor)
                                    || (connection.VolumeInfo == VolumeInfo.None))
                                {
                                    _targetConn = connection;
                                    break;
                                }

                            }
                            else if (type == MemoryType.External)
                            {
                                if (connection.VolumeInfo == VolumeInfo.External)
                                {
                                    _targetConn = connection;
                                    break;
                                }
                            }
                        }

                    }
                }

            }
            catch (Exception e)
            {
                string message = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                 "Exception",
                 e.Message,
                 e.StackTrace);
                string _msg = String.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", message);

                OBRARENLogger.Log(_msg, 3);

            }
            return _targetConn;
        }

        /// <summary>
        /// Method
        /// </summary>
        /// <param name="con"></param>
        /// <returns></returns>
        public static string GetDrive(IDeviceConnection con)
        {
            // con.Drive is read before the try, so a null con throws to the caller. A null Drive
            // throws inside the try, is logged, and null is returned. Parentheses are removed from
            // the ends only: "(E:\)" becomes "E:\", and any run of leading or trailing '(' and ')'
            // is dropped.
            string _drive = con.Drive;

            try
            {
                _drive = _drive.TrimStart(new char[] { '(', ')' });
                _drive = _drive.TrimEnd(new char[] { '(', ')' });

            }
            catch (Exception e)
            {
                string message = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                "Exception",
                e.Message,
                e.StackTrace);
                string _msg = String.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", message);

                OBRARENLogger.Log(_msg, 3);

            }
            return _drive;
        }


        /// <summary>
        /// Method
        /// </summary>
        /// <param name="con"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static string GetDrive(IDeviceConnection con,MemoryType type)
        {
            // Unlike GetDrive(con), this overload first looks up the connection for the requested
            // memory. If none is found, reading Drive throws out of this method before the try is
            // reached.
            IDeviceConnection connection = GetDeviceConnection(con, type);
            string _drive = connection.Drive;

            try
            {
                _drive = _drive.TrimStart(new char[] { '(', ')' });
                _drive = _drive.TrimEnd(new char[] { '(', ')' });

            }
            catch (Exception e)
            {
                string message = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                "Exception",
                e.Message,
                e.StackTrace);
                string _msg = String.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", message);

                OBRARENLogger.Log(_msg, 3);

            }
            return _drive;
        }
        #endregion
    }
}
