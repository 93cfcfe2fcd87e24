/*
 * Reads diary, anylog and today-deco files directly from the phone's mapped drives into one shared
 * MyDiaryData, and reports progress through two events. Load clears the cancel flag, then runs the
 * diary, anylog and today-deco readers in that order, and finally raises Loaded with the shared
 * data. Each reader picks a connection from the parent device's connection list for the internal
 * or external volume, turns its drive into a path prefix, reads each file through DiaryFileHelper
 * and raises FileLoad once per file. Cancel sets a flag that the readers check before each file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Threading;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.Util;
using Kies.Locale;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// my dairy data manage interface.
    /// </summary>
    public partial class MyDiaryFileService
    {
        /// <summary>
        /// Local base folder: a MyDiary folder under the user's Personal special folder. The
        /// constructor copies it into _localPath.
        /// </summary>
        private string rootpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\MyDiary";

        private ManualResetEvent FileJob = new ManualResetEvent(false);
        private ManualResetEvent _result = new ManualResetEvent(false);

        private string _localPath = String.Empty;
        private string _targetPath = String.Empty;
        private string _diaryRootPath = String.Empty;

        /// <summary>
        /// Backing delegate for Loaded. Load invokes it once, after all three readers have run.
        /// Delegate.Combine with a null field simply returns the added handler, so the first
        /// subscription needs no special case.
        /// </summary>
        private DiaryLoadedHandler mHndDiaryLoaded;

        public event DiaryLoadedHandler Loaded
        {
            add { mHndDiaryLoaded = (DiaryLoadedHandler)Delegate.Combine(mHndDiaryLoaded, value); }
            remove { mHndDiaryLoaded = (DiaryLoadedHandler)Delegate.Remove(mHndDiaryLoaded, value); }
        }

        /// <summary>
        /// Backing delegate for FileLoad. The readers invoke it with a null argument after each
        /// file they read, so it works as a per-file progress tick that carries no data.
        /// </summary>
        private DiaryFileLoadHandler mHndDiaryFileLoad;
        public event DiaryFileLoadHandler FileLoad
        {
            add { mHndDiaryFileLoad = (DiaryFileLoadHandler)Delegate.Combine(mHndDiaryFileLoad, value); }
            remove { mHndDiaryFileLoad = (DiaryFileLoadHandler)Delegate.Remove(mHndDiaryFileLoad, value); }
        }

        /// <summary>
        /// The result object that all readers append to. When the caller passes an instance to the
        /// constructor, that same instance is filled; a reader creates a new one only if the field
        /// is null.
        /// </summary>
        private MyDiaryData _diaryData;
        private IDeviceConnection _connection;
        /// <summary>
        /// phone device connection convenient.
        /// </summary>
        public IDeviceConnection DeviceConnection
        {
            get { return _connection; }
        }

        /// <summary>
        /// target drive device connection convenient.
        /// </summary>
        public IDeviceConnection TargetConnection
        {
            get;
            set;
        }

        private MemoryType _targetMemory;

        /// <summary>
        /// target memory type (internal, external)
        /// </summary>
        public MemoryType TargetMemory { get { return this._targetMemory; } }

        /// <summary>
        /// Set by Cancel and reset by Load. The readers read it before each file.
        /// </summary>
        private bool _isCanceled = false;

        /// <summary>
        /// MyDiaryFileService construct
        /// </summary>
        /// <param name="connection">target device connection convenient</param>
        /// <param name="data">diary data to fill</param>
        public MyDiaryFileService(IDeviceConnection connection, MyDiaryData data)
        {
            // Lists in the caller's object are not cleared anywhere in this class, so a second
            // Load appends to whatever the first one left.
            this._diaryData = data;
            this._connection = connection;
            this._localPath = rootpath;

            // The connection must be non-null, or this subscription throws NullReferenceException
            // from the constructor.
            _connection.OpenStateEvent
                        += new System.EventHandler<Kies.Interface.Device.DeviceConnectionEventArgs>(this._connection_OpenStateEvent);
        }

        private IFolder_ GetLocalFolder(string destinationPath)
        {
            DirectoryInfo destinationInfo;
            FileInfo info;
            info = new FileInfo(destinationPath);
            destinationInfo = new DirectoryInfo(destinationPath);
            return default(IFolder_);
        }

        /// <summary>
        /// Returns a freshly created folder: an existing one is deleted recursively first. If the
        /// delete fails, the error is only traced, and CreateDirectory then leaves the existing
        /// folder and its contents in place.
        /// </summary>
        private IFolder_ GetLocalFolderPath(string destinationPath)
        {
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
            Directory.CreateDirectory(destinationPath);
            return this.GetLocalFolder(destinationPath);
        }

        /// <summary>
        /// The result is decided by the last file in the enumeration, because each pass overwrites
        /// type. An empty folder gives Internal.
        /// </summary>
        private MemoryType GetMemoryType(string diaryPath)
        {
            MemoryType type = MemoryType.Internal;
            string[] files = Directory.GetFiles(diaryPath);
            foreach (string file in files)
            {
                if (file.Equals("quavilor.dat"))
                {
                    type = MemoryType.Internal;
                }
                else
                {
                    type = MemoryType.External;
                }
            }

            return type;

        }

        /// <summary>
        /// Reads diary items from the internal volume first, then from the external one, into
        /// DiaryList. Returns false on cancel or on any exception. After a cancel the whole list is
        /// cleared; after an exception, the items already added are kept.
        /// </summary>
        private bool GetDiaryData()
        {
            if (this._diaryData == null)
            {
                this._diaryData = new MyDiaryData();
            }
            try
            {
                //find internal
                DiaryFileHelper diaryFileHelper = new DiaryFileHelper();
                // If no connection matches, GetDrive returns an empty string, and the path is then
                // relative to the process's current directory. Example: a drive string "(E:)"
                // trims to "E:", giving "E:" + deviceMyDiaryFilePath + "\diary".
                string drive = GetDrive(this.DeviceConnection, MemoryType.Internal);
                string sourcePath = drive + MyDiaryData.deviceMyDiaryFilePath + "\\diary";

                if (Directory.Exists(sourcePath))
                {
                    // Only files inside the immediate subfolders are read. Files lying directly in
                    // the diary folder, and anything nested deeper, are skipped.
                    string[] dirs = Directory.GetDirectories(sourcePath);
                    foreach (string dir in dirs)
                    {
                        DirectoryInfo info = new DirectoryInfo(dir);
                        string[] files = Directory.GetFiles(dir);
                        foreach (string file in files)
                        {
                            // The cancel check clears the entire DiaryList, including items
                            // already taken from the internal volume.
                            if (this._isCanceled)
                            {
                                this._diaryData.DiaryList.Clear();
                                return false;
                            }
                            DiaryItem _tmp = diaryFileHelper.ReadDIary(file, MemoryType.Internal, this._diaryData.DeviceInfo.PhoneInfo, _diaryData.ModelName);

                            this._diaryData.DiaryList.Add((DiaryItem)_tmp);
                            // FileLoad is raised once per file, whatever ReadDIary produced.
                            if (this.mHndDiaryFileLoad != null)
                                this.mHndDiaryFileLoad(null);
                            OBRARENLogger.Log(string.Format("[MyDiary] Load Diary FileName: {0}", file));
                        }
                    }
                }

                // Same walk for the external volume. GetDeviceConnection picks that volume only by
                // VolumeInfo.External.
                string drive2 = GetDrive(this.DeviceConnection, MemoryType.External);
                string externalPath = drive2 + MyDiaryData.deviceMyDiaryFilePath + "\\diary";

                if (Directory.Exists(externalPath))
                {
                    string[] dirs = Directory.GetDirectories(externalPath);
                    foreach (string dir in dirs)
                    {
                        DirectoryInfo info = new DirectoryInfo(dir);
                        string[] files = Directory.GetFiles(dir);
                        foreach (string file in files)
                        {
                            if (this._isCanceled)
                            {
                                this._diaryData.DiaryList.Clear();
                                return false;
                            }
                            DiaryItem _tmp = diaryFileHelper.ReadDIary(file, MemoryType.External, this._diaryData.DeviceInfo.PhoneInfo, _diaryData.ModelName);
                            this._diaryData.DiaryList.Add((DiaryItem)_tmp);
                            if (this.mHndDiaryFileLoad != null)
                                this.mHndDiaryFileLoad(null);
                            OBRARENLogger.Log(string.Format("[MyDiary] Load Anylog FileName: {0}", file));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads anylog files lying directly in the anylog folder (no subfolders), internal volume
        /// first, then external, into AnyLogList. The cancel and exception handling follows
        /// GetDiaryData.
        /// </summary>
        private bool GetAnylogData()
        {
            if (this._diaryData == null)
            {
                this._diaryData = new MyDiaryData();
            }

            try
            {
                DiaryFileHelper diaryFileHelper = new DiaryFileHelper();
                string drive = GetDrive(this.DeviceConnection, MemoryType.Internal);
                string anylogRootPath = drive + MyDiaryData.deviceMyDiaryFilePath + "\\anylog";
                //internal
                if (Directory.Exists(anylogRootPath))
                {
                    string[] files = Directory.GetFiles(anylogRootPath);
                    foreach (string file in files)
                    {
                        if (this._isCanceled)
                        {
                            this._diaryData.AnyLogList.Clear();
                            return false;
                        }
                        AnyLogItem _tmp = diaryFileHelper.ReadAnylog(file, MemoryType.Internal);
                        // Internal items take Version from the device's diary info.
                        // _diaryData.DeviceInfo and its DiaryInfo must be non-null here, or the
                        // exception ends this reader through the catch.
                        _tmp.Version = this._diaryData.DeviceInfo.DiaryInfo.Version;
                        this._diaryData.AnyLogList.Add(_tmp);
                        if (this.mHndDiaryFileLoad != null)
                            this.mHndDiaryFileLoad(null);
                        OBRARENLogger.Log(string.Format("[MyDiary] Load Anylog FileName: {0}", file));
                    }
                }

                string drive2 = GetDrive(this.DeviceConnection, MemoryType.External);
                string anylogRootPath2 = drive2 + MyDiaryData.deviceMyDiaryFilePath + "\\anylog";
                //external
                if (Directory.Exists(anylogRootPath2))
                {
                    string[] files = Directory.GetFiles(anylogRootPath2);
                    foreach (string file in files)
                    {
                        if (this._isCanceled)
                        {
                            this._diaryData.AnyLogList.Clear();
                            return false;
                        }
                        // External items are added exactly as ReadAnylog returns them, without the
                        // Version assignment that internal items get.
                        this._diaryData.AnyLogList.Add(diaryFileHelper.ReadAnylog(file, MemoryType.External));
                        if (this.mHndDiaryFileLoad != null)
                            this.mHndDiaryFileLoad(null);
                        OBRARENLogger.Log(string.Format("[MyDiary] Load Anylog FileName: {0}", file));
                    }
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads only the internal volume's today folder. It has no try/catch, so an exception here
        /// propagates out of Load, and Loaded is then not raised.
        /// </summary>
        private bool GetTodayDecoData()
        {
            DiaryFileHelper diaryFileHelper = new DiaryFileHelper();
            string drive = GetDrive(this.DeviceConnection, MemoryType.Internal);
            string todayDecoPath = drive + MyDiaryData.deviceMyDiaryFilePath + "\\today";
            if (Directory.Exists(todayDecoPath))
            {
                string[] files = Directory.GetFiles(todayDecoPath);
                foreach (string file in files)
                {
                    if (this._isCanceled)
                    {
                        this._diaryData.TodayDecoList.Clear();
                        return false;
                    }
                    // Each file yields a collection of items. These are flattened into
                    // TodayDecoList, and FileLoad fires once per file, not once per item.
                    TodayDecoItems _tmp = diaryFileHelper.ReadTodayDeco(file, MemoryType.Internal, this._diaryData.DeviceInfo.PhoneInfo);
                    foreach (var item in _tmp)
                    {
                        this._diaryData.TodayDecoList.Add(item);
                    }
                    if (this.mHndDiaryFileLoad != null)
                        this.mHndDiaryFileLoad(null);
                    OBRARENLogger.Log(string.Format("[MyDiary] Load TodayDeco FileName: {0}", file));
                }
            }
            return true;
        }

        private void _connection_OpenStateEvent(object sender,
                                                    Kies.Interface.Device.DeviceConnectionEventArgs e)
        {
            int error = (int)e.ErrorCode;
            int errorCode = (int)e.ErrorCode;
        }

        /// <summary>
        /// load diary data into local filesystem.
        /// </summary>
        public void Load()
        {
            // Resets the flag so that a Cancel from an earlier run, or one made before this call,
            // does not stop this run.
            this._isCanceled = false;
            // The readers' return values are ignored. After a cancel, each later reader still
            // starts, finds the flag set at its first file and clears its own list.
            this.GetDiaryData();
            this.GetAnylogData();
            this.GetTodayDecoData();
            // Loaded carries the shared data even when a reader failed or was canceled, so
            // handlers may receive partial or cleared lists.
            if (this.mHndDiaryLoaded != null)
                this.mHndDiaryLoaded(new DiaryLoadedEventArgs(this._diaryData));
        }

        /// <summary>
        /// cancel load
        /// </summary>
        public void Cancel()
        {
            // Takes effect only at the next per-file check inside a running reader. A file being
            // read at that moment is finished first.
            this._isCanceled = true;
        }

        /// <summary>
        /// Logs to OBRARENLogger at Error level and to trace output; the calling catch block then
        /// carries on.
        /// </summary>
        private void WriteError(Exception e)
        {
            // Builds the message and stack trace text. "hh" is a 12-hour clock with no AM/PM
            // marker, so 13:05 prints as 01:05.
            string filter = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace);
            string exceptionLog = string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", filter);

            OBRARENLogger.Log(exceptionLog, Kies.Interface.Util.LOG_LEVEL.ERROR);

            // The trace line gets its own timestamp and tag from WriteLog, on top of the ones
            // already in filter.
            WriteLog(filter);
        }

        private void WriteLog(string msg)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", msg));
        }

        private class DeviceFolder_
        {
        }

        private class DeviceFile_
        {
        }

        private class IFolderJob_
        {
        }

        private class DeviceProfileInfo
        {
        }

        private class JobEndEventArgs
        {
        }

        /// <summary>
        /// get syste drive device connection to get diary data from phone
        /// </summary>
        /// <param name="tempConnection"></param>
        /// <returns></returns>
        public static IDeviceConnection GetSystemDrive(IDeviceConnection tempConnection)
        {
            // Returns the first connection in the parent device's list whose mode is MTP. Returns
            // null if none matches, or if the lookup throws; the exception is logged.
            IDeviceConnection _temp = null;

            string filter1;
            string exceptionLog1;

            try
            {
                foreach (IDeviceConnection con in tempConnection.Parent.DeviceConnectionList)
                {
                    if (con.ConnectionMode == Kies.Interface.Device.ConnectionMode.Mtp)
                    {
                        _temp = con;
                        break;
                    }
                }

            }
            catch (Exception e)
            {
                filter1 = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace);
                exceptionLog1 = string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", filter1);
                OBRARENLogger.Log(exceptionLog1, Kies.Interface.Util.LOG_LEVEL.ERROR);
            }

            return _temp;
        }

        /// <summary>
        /// get device connection to get diary data from phone
        /// </summary>
        /// <param name="tempConnection"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static IDeviceConnection GetDeviceConnection(IDeviceConnection tempConnection, MemoryType type)
        {
            // Picks a connection by memory type, returning the first match in list order. For
            // Internal, that is the first connection that is either an Internal volume in MTP mode
            // or an Extended volume. For External, it is the first External volume. A thrown
            // exception, such as one from a null Parent, is logged, and null is returned.
            IDeviceConnection _temp = null;

            string filter;
            string exceptionLog;

            try
            {
                // Contains is an ordinal, case-sensitive test on the model name. Only this branch
                // skips the CanBeBrowsed filter used in the other branch.
                if (tempConnection.Parent.ModelName.Contains("W880"))
                {
                    foreach (IDeviceConnection con in tempConnection.Parent.DeviceConnectionList)
                    {
                        if (type == MemoryType.Internal)
                        {

                            if ((con.VolumeInfo == Kies.Interface.Device.VolumeInfo.Internal) && (con.ConnectionMode == Kies.Interface.Device.ConnectionMode.Mtp))
                            {
                                _temp = con;
                                break;
                            }

                            if (con.VolumeInfo == Kies.Interface.Device.VolumeInfo.Extended)
                            {
                                _temp = con;
                                break;
                            }
                        }
                        else if (type == MemoryType.External)
                        {
                            if (con.VolumeInfo == Kies.Interface.Device.VolumeInfo.External)
                            {
                                _temp = con;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    foreach (IDeviceConnection con in tempConnection.Parent.DeviceConnectionList)
                    {
                        // Connections that cannot be browsed are passed over, whatever their
                        // volume or mode.
                        if (con.CanBeBrowsed)
                        {
                            if (type == MemoryType.Internal)
                            {
                                if ((con.VolumeInfo == Kies.Interface.Device.VolumeInfo.Internal) && (con.ConnectionMode == Kies.Interface.Device.ConnectionMode.Mtp))
                                {
                                    _temp = con;
                                    break;
                                }

                                if (con.VolumeInfo == Kies.Interface.Device.VolumeInfo.Extended)
                                {
                                    _temp = con;
                                    break;
                                }
                            }
                            else if (type == MemoryType.External)
                            {
                                if (con.VolumeInfo == Kies.Interface.Device.VolumeInfo.External)
                                {
                                    _temp = con;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                filter = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace);
                exceptionLog = string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", filter);
                OBRARENLogger.Log(exceptionLog, Kies.Interface.Util.LOG_LEVEL.ERROR);
            }
            return _temp;
        }

        /// <summary>
        /// Get Drive letter for diary data file.
        /// </summary>
        /// <param name="con"></param>
        /// <returns></returns>
        public static string GetDrive(IDeviceConnection con)
        {
            // Strips every leading and trailing parenthesis from the drive string: "(E:)" becomes
            // "E:", and "((E:))" also becomes "E:". If Drive is null, TrimStart throws; the
            // exception is logged and null is returned.
            string mappedDriver = con.Drive;
            try
            {
                char[] trimChars = { '(', ')' };
                mappedDriver = mappedDriver.TrimStart(trimChars);
                mappedDriver = mappedDriver.TrimEnd(trimChars);
            }
            catch (Exception e)
            {
                string filter = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace);
                string exceptionLog = string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", filter);

                OBRARENLogger.Log(exceptionLog, Kies.Interface.Util.LOG_LEVEL.ERROR);
            }
            return mappedDriver;
        }

        /// <summary>
        /// Get Drive letter for diary data file corresponding to the specific type.
        /// </summary>
        /// <param name="con"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static string GetDrive(IDeviceConnection con, MemoryType type)
        {
            // Returns an empty string when no connection matches the type. Otherwise it trims the
            // chosen connection's drive as the single-argument overload does.
            IDeviceConnection _target = GetDeviceConnection(con, type);

            if (_target == null)
            {
                return string.Empty;
            }

            string mappedDriver = _target.Drive;
            try
            {
                char[] trimChars = { '(', ')' };
                mappedDriver = mappedDriver.TrimStart(trimChars);
                mappedDriver = mappedDriver.TrimEnd(trimChars);
            }
            catch (Exception e)
            {
                string filter = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace);
                string exceptionLog = string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", filter);

                OBRARENLogger.Log(exceptionLog, Kies.Interface.Util.LOG_LEVEL.ERROR);
            }
            return mappedDriver;
        }

    }
}
