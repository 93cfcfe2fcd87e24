/*
 * Loads diary, anylog and today-deco data for one connection and one memory type, reading them
 * from a local copy under the MyDiary folder in the user's Personal folder. Load clears the three
 * lists, then CopyToLocalTemp recreates an empty internal or external subfolder and builds the
 * device source path. When the transfer ends, xferWnd__fileTransfered runs the three readers over
 * <local root>\<internal|external>\MYD, reading anylog and today-deco only if the diary step
 * succeeded, and then raises Loaded. Cancel is not exposed here, so the readers' cancel checks
 * only see the value Load sets.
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
    public partial class MyDiaryFileService2
    {
        /// <summary>
        /// Local base folder, copied into _localPath by the constructor. It serves both as the copy
        /// destination and as the root the readers search.
        /// </summary>
        private string rootpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\MyDiary";

        private string _localPath = String.Empty;
        private string _targetPath = String.Empty;
        private string _diaryRootPath = String.Empty;

        private ManualResetEvent FileJob = new ManualResetEvent(false);
        private ManualResetEvent _result = new ManualResetEvent(false);

        /// <summary>
        /// Backing delegate for Loaded. It is invoked without a null check, so a handler must be
        /// attached before Load runs.
        /// </summary>
        private DiaryLoadedHandler _hndDiaryLoaded;
        public event DiaryLoadedHandler Loaded
        {
            add { _hndDiaryLoaded = (DiaryLoadedHandler)Delegate.Combine(_hndDiaryLoaded, value); }
            remove { _hndDiaryLoaded = (DiaryLoadedHandler)Delegate.Remove(_hndDiaryLoaded, value); }
        }

        /// <summary>
        /// target drive device connection convenient.
        /// </summary>
        public IDeviceConnection TargetConnection { get; set; }

        /// <summary>
        /// target memory type (internal, external)
        /// </summary>
        public MemoryType TargetMemory { get; set; }

        private MyDiaryData _diaryData;

        private bool _isCanceled = false;

        /// <summary>
        /// MyDiaryFileService construct
        /// </summary>
        /// <param name="connection">target device connection convenient</param>
        /// <param name="memory">target memory type</param>
        public MyDiaryFileService2(IDeviceConnection connection, MemoryType memory)
        {
            // Always starts with its own empty MyDiaryData, so the results can only be reached
            // through the Loaded event arguments.
            this._diaryData = new MyDiaryData();

            this.TargetMemory = memory;
            this.TargetConnection = connection;
            this._localPath = rootpath;

            // The connection must be non-null, or this subscription throws from the constructor.
            this.TargetConnection.OpenStateEvent
                += new System.EventHandler<Kies.Interface.Device.DeviceConnectionEventArgs>(this._connection_OpenStateEvent);
        }

        private void _connection_OpenStateEvent(object sender,
                                                    Kies.Interface.Device.DeviceConnectionEventArgs e)
        {
        }

        private void CopyToLocalTemp(string _destinationFolder)
        {
            //copy files, create subfolders etc.
            try
            {
                // Example: for Internal, the destination "<Personal>\...\MyDiary" becomes
                // "<Personal>\...\MyDiary\internal".
                string _folder = String.Format("{0}\\{1}", _destinationFolder, this.TargetMemory == MemoryType.Internal ? "internal" : "external");
                if (!Directory.Exists(_folder))
                {
                    Directory.CreateDirectory(_folder);
                }
                // Deletes and recreates the folder, so each Load starts with an empty local copy
                // for this memory type.
                this.GetLocalFolderPath(_folder);
                //make device source path to get data
                string driveName = GetDrive(this.TargetConnection);
                // The drive is used as a prefix with no separator added. A trimmed drive ending in
                // a backslash, such as "E:\", gives "E:\system\MYD".
                string sourcePath = String.Format("{0}system\\MYD",
                                                          driveName);

                IFileJob_ job = null;
                job.Begin();
            }
            catch (Exception ex)
            {
                // On failure, Loaded still fires, carrying the lists Load just cleared, so
                // subscribers receive empty data.
                WriteError(ex);
                _hndDiaryLoaded(new DiaryLoadedEventArgs(this._diaryData));
            }
        }

        private void InternalFolderTransfer_JobEnd(object sender, JobEndEventArgs e)
        {
            this.xferWnd__fileTransfered();
        }

        private void xferWnd__fileTransfered()
        {
            try
            {
                // The readers append "\internal\MYD\..." or "\external\MYD\..." to this root.
                _diaryRootPath = _localPath;
                // Anylog and today-deco are read only when the diary step returns true, that is,
                // with no cancel and no exception.
                if (this.GetDiaryData(_diaryRootPath))
                {
                    this.GetAnylogData(_diaryRootPath);
                    this.GetTodayDecoData(_diaryRootPath);
                }
                // Raised whether or not the later readers succeeded.
                _hndDiaryLoaded(new DiaryLoadedEventArgs(this._diaryData));
            }
            catch (Exception ex)
            {
                WriteError(ex);
                _hndDiaryLoaded(new DiaryLoadedEventArgs(this._diaryData));
            }
        }

        /// <summary>
        /// load diary data into local filesystem.
        /// </summary>
        public void Load()
        {
            // Clearing first means repeated loads replace the data instead of appending to it.
            this._isCanceled = false;
            this._diaryData.DiaryList.Clear();
            this._diaryData.AnyLogList.Clear();
            this._diaryData.TodayDecoList.Clear();
            this.CopyToLocalTemp(this._localPath);
        }

        private bool GetDiaryData(string diaryPath)
        {
            try
            {
                DiaryFileHelper diaryFileHelper = new DiaryFileHelper();
                // Example: for Internal, the path is "<local root>\internal\MYD\diary". Only the
                // files inside its immediate subfolders are read.
                string sourcePath = String.Format("{0}\\{1}\\MYD\\diary", diaryPath, this.TargetMemory == MemoryType.Internal ? "internal" : "external");

                if (Directory.Exists(sourcePath))
                {
                    string[] dirs = Directory.GetDirectories(sourcePath);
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
                            // Unlike the direct-read service, the model name is not passed here.
                            DiaryItem _tmp = diaryFileHelper.ReadDIary(file, this.TargetMemory, this._diaryData.DeviceInfo.PhoneInfo);
                            this._diaryData.DiaryList.Add((DiaryItem)_tmp);

                            OBRARENLogger.Log(string.Format("[MyDiary] Load Diary FileName: {0}", file));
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

        private bool GetAnylogData(string anylogPath)
        {
            try
            {
                DiaryFileHelper diaryFileHelper = new DiaryFileHelper();
                string anylogRootPath = String.Format("{0}\\{1}\\MYD\\anylog", anylogPath, this.TargetMemory == MemoryType.Internal ? "internal" : "external");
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
                        AnyLogItem _tmp = diaryFileHelper.ReadAnylog(file, this.TargetMemory);
                        // Every anylog item gets the device's diary version, so
                        // DeviceInfo.DiaryInfo must be non-null, or the catch ends this reader.
                        _tmp.Version = this._diaryData.DeviceInfo.DiaryInfo.Version;
                        this._diaryData.AnyLogList.Add(_tmp);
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

        private bool GetTodayDecoData(string todayDecoPath)
        {
            try
            {
                DiaryFileHelper diaryFileHelper = new DiaryFileHelper();
                string todayDecoPath2 = String.Format("{0}\\{1}\\MYD\\today", todayDecoPath, this.TargetMemory == MemoryType.Internal ? "internal" : "external");
                if (Directory.Exists(todayDecoPath2))
                {
                    string[] files = Directory.GetFiles(todayDecoPath2);
                    foreach (string file in files)
                    {
                        if (this._isCanceled)
                        {
                            this._diaryData.TodayDecoList.Clear();
                            return false;
                        }
                        // Each file's items are flattened into TodayDecoList, in file order.
                        TodayDecoItems _tmp = diaryFileHelper.ReadTodayDeco(file, this.TargetMemory, this._diaryData.DeviceInfo.PhoneInfo);
                        foreach (var item in _tmp)
                        {
                            this._diaryData.TodayDecoList.Add(item);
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

        private IFolder_ GetLocalFolder(string destinationPath)
        {
            DirectoryInfo destinationInfo;
            FileInfo info;
            info = new FileInfo(destinationPath);
            destinationInfo = new DirectoryInfo(destinationPath);
            return default(IFolder_);
        }

        /// <summary>
        /// Deletes an existing folder recursively, then creates it again. A failed delete is only
        /// traced, and the old contents stay.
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
        /// Get Drive letter for diary data file.
        /// </summary>
        public static string GetDrive(IDeviceConnection con)
        {
            // Strips leading and trailing parentheses: "(E:)" becomes "E:". A null Drive throws
            // inside the try; the exception is logged and null is returned.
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
        /// Logs to OBRARENLogger and trace output; the calling catch block then carries on.
        /// </summary>
        private void WriteError(Exception e)
        {
            // Same format as in MyDiaryFileService: a 12-hour "hh" timestamp without AM/PM,
            // written to the logger at error level and to the trace through WriteLog.
            string filter = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace);
            string exceptionLog = string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", filter);

            OBRARENLogger.Log(exceptionLog, Kies.Interface.Util.LOG_LEVEL.ERROR);

            WriteLog(filter);
        }

        private void WriteLog(string msg)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", msg));
        }
    }
}
