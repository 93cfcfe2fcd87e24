/*
 * Copies a device's MYD folder into a fresh local folder and parses its diary, anylog and
 * today-deco files into one MyDiaryData, which it reports through the Loaded event. Load resets
 * the lists, picks a timestamped folder and starts an asynchronous copy job. When the job ends,
 * the three readers walk the local copy and fill the shared _diaryData. The Loaded handler is
 * raised once per load, with whatever data was gathered, whether parsing succeeded or threw.
 */
namespace CalleVex.Services.DeviceDataServiceImpl
{
    using CalleVex.Common.Data;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Interfaces.FileService;
    using CalleVex.Common.Util;
    using CalleVex.Services.FileServiceImpl;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows;

    public class MyDiaryFileService2
    {
        /// <summary>
        /// Base folder under the user's Personal folder; the constructor copies it to _localPath,
        /// and Load then replaces _localPath with a Receive subfolder of it.
        /// </summary>
        private string rootpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Quavilor\Kies\MyDiary";
        private string _localPath = string.Empty;
        private string _targetPath = string.Empty;
        private string _diaryRootPath = string.Empty;
        private ManualResetEvent FileJob = new ManualResetEvent(false);
        private ManualResetEvent _result = new ManualResetEvent(false);
        /// <summary>
        /// Backing delegate for Loaded; both success and error paths invoke it directly.
        /// </summary>
        private DiaryLoadedHandler r;
        private bool _isCanceled;
        /// <summary>
        /// One shared result object; Load clears its three lists rather than replacing it, so each
        /// Loaded call hands out this same instance.
        /// </summary>
        private MyDiaryData _diaryData;
        private IDevice _device;

        public event DiaryLoadedHandler Loaded
        {
            // Synchronized accessors lock on this instance, so concurrent subscribe and
            // unsubscribe calls do not lose updates to r.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.r += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.r -= value;
            }
        }

        public IDeviceConnection TargetConnection { get; set; }

        public MemoryType TargetMemory { get; set; }

        public MyDiaryFileService2(IDeviceConnection connection, MemoryType memory)
        {
            this._diaryData = new MyDiaryData();
            this.TargetMemory = memory;
            this.TargetConnection = connection;
            this._device = connection.Parent;
            this._localPath = this.rootpath;

            this.TargetConnection.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(this._connection_OpenStateEvent);
        }

        void _connection_OpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
        }

        /// <summary>
        /// Builds the local target _destinationFolder\internal or \external to match TargetMemory,
        /// wraps it and the device folder {drive}system\MYD as folder nodes, and starts the copy. A
        /// failure before Begin still raises Loaded, with the emptied data.
        /// </summary>
        private void CopyToLocalTemp(string _destinationFolder)
        {
            try
            {                
                string _path = string.Format(@"{0}\{1}", _destinationFolder, (TargetMemory == MemoryType.Internal ? "internal" : "external"));
                if (!Directory.Exists(_path))
                {
                    Directory.CreateDirectory(_path);
                }

                // GetLocalFolderPath deletes the folder just created and recreates it, so the copy
                // always starts from an empty target.
                IFolder_ localFolderNode = GetLocalFolderPath(_path);
                string drive = GetDrive(TargetConnection);
                // The drive string is concatenated with no separator, so it must already end in
                // one, e.g. "(E:\)" from GetDrive becomes "E:\system\MYD".
                string sourceFolder = string.Format(@"{0}system\MYD", drive);
                IFolder_ deviceFolderNode = null;
                deviceFolderNode = FileService_.CreateDeviceFolderNode(sourceFolder, TargetConnection);

                IFileJob_ internalFile = new FileJob_();
                deviceFolderNode.CopyTo(localFolderNode, ref internalFile);
                // The handler is attached after CopyTo has set up the job but before Begin, so it
                // is in place when the job runs.
                internalFile.JobEnd += new EventHandler<JobEndEventArgs>(InternalFolderTransfer_JobEnd);
                internalFile.Begin();
            }
            catch (Exception e)
            {
                WriteError(e);
                r.Invoke(new DiaryLoadedEventArgs(_diaryData));
            }

        }

        private void InternalFolderTransfer_JobEnd(object sender, JobEndEventArgs e)
        {
            xferWnd__fileTransfered();
        }

        /// <summary>
        /// Runs after the transfer. Anylog and today-deco data are read only if the diary pass
        /// returned true, so a cancelled or failed diary read leaves those two lists empty.
        /// </summary>
        private void xferWnd__fileTransfered()
        {
            try
            {
                // The readers look under _localPath\{internal|external}\MYD, so they expect the
                // copied MYD folder to appear inside the memory-type folder that CopyToLocalTemp
                // created.
                _diaryRootPath = _localPath;
                if (GetDiaryData(_diaryRootPath))
                {
                    GetAnylogData(_diaryRootPath);
                    GetTodayDecoData(_diaryRootPath);
                }

                r.Invoke(new DiaryLoadedEventArgs(_diaryData));
            }
            catch (Exception e)
            {
                WriteError(e);
                r.Invoke(new DiaryLoadedEventArgs(_diaryData));
            }
        }

        public void Load()
        {
            _isCanceled = false;
            _diaryData.DiaryList.Clear();
            _diaryData.AnyLogList.Clear();
            _diaryData.TodayDecoList.Clear();
            // Each load gets its own folder, e.g. model M gives rootpath\Receive\M\ followed by a
            // 14-digit timestamp, so earlier copies are not overwritten.
            _localPath = this.rootpath + string.Format(@"\Receive\{0}\{1}", TargetConnection.ModelName, DateTime.Now.ToString("yyyyMMddhhmmss"));
            CopyToLocalTemp(_localPath);
        }

        /// <summary>
        /// Reads only files one level down, in each subfolder of MYD\diary; files lying directly in
        /// the diary folder are not read. A missing folder counts as success with no items.
        /// </summary>
        private bool GetDiaryData(string diaryPath)
        {
            try
            {
                DiaryFileHelper helper = new DiaryFileHelper();

                string fileroot = string.Format(@"{0}\{1}\MYD\diary", diaryPath, (TargetMemory == MemoryType.Internal ? "internal" : "external"));

                if (Directory.Exists(fileroot))
                {
                    string[] directorys = Directory.GetDirectories(fileroot);
                    foreach (string directory in directorys)
                    {
                        string[] datafiles = Directory.GetFiles(directory);
                        foreach (string datafile in datafiles)
                        {
                            // Checked before every file; on cancellation the list is emptied so no
                            // partial result is reported.
                            if (this._isCanceled)
                            {
                                _diaryData.DiaryList.Clear();
                                return false;
                            }

                            DiaryItem diaryItem = helper.ReadDIary(datafile, TargetMemory, _diaryData.DeviceInfo.PhoneInfo);
                            _diaryData.DiaryList.Add(diaryItem);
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
        /// Reads every file directly in MYD\anylog, stamping each item with the diary version from
        /// _diaryData.DeviceInfo.
        /// </summary>
        private bool GetAnylogData(string anylogPath)
        {
            try
            {
                DiaryFileHelper helper = new DiaryFileHelper();

                string fileroot = string.Format(@"{0}\{1}\MYD\anylog", anylogPath, (TargetMemory == MemoryType.Internal ? "internal" : "external"));

                if (Directory.Exists(fileroot))
                {
                    string[] datafiles = Directory.GetFiles(fileroot);
                    foreach (string datafile in datafiles)
                    {
                        if (this._isCanceled)
                        {
                            _diaryData.AnyLogList.Clear();
                            return false;
                        }

                        AnyLogItem anyItem = helper.ReadAnylog(datafile, TargetMemory);
                        anyItem.Version = _diaryData.DeviceInfo.DiaryInfo.Version;
                        _diaryData.AnyLogList.Add(anyItem);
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
        /// Each today file can yield several items, which are flattened into TodayDecoList in file
        /// order.
        /// </summary>
        private bool GetTodayDecoData(string todayDecoPath)
        {
            try
            {
                DiaryFileHelper helper = new DiaryFileHelper();

                string fileroot = string.Format(@"{0}\{1}\MYD\today", todayDecoPath, (TargetMemory == MemoryType.Internal ? "internal" : "external"));

                if (Directory.Exists(fileroot))
                {
                    string[] datafiles = Directory.GetFiles(fileroot);
                    foreach (string datafile in datafiles)
                    {
                        if (this._isCanceled)
                        {
                            _diaryData.TodayDecoList.Clear();
                            return false;
                        }

                        TodayDecoItems todays = helper.ReadTodayDeco(datafile, TargetMemory, _diaryData.DeviceInfo.PhoneInfo);
                        foreach (TodayDecoItem today in todays)
                        {
                            _diaryData.TodayDecoList.Add(today);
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
        /// Splits the path into its parent and leaf name for CreateLocalFolderNode, e.g.
        /// "...\X\internal" gives parent "...\X" and name "internal".
        /// </summary>
        private IFolder_ GetLocalFolder(String destinationPath)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(destinationPath);
            IFolder_ localFolderNode = FileService_.CreateLocalFolderNode(directoryInfo.Parent.FullName.ToString(), directoryInfo.Name);

            return localFolderNode;
        }

        private IFolder_ GetLocalFolderPath(String destinationPath)
        {
            if (Directory.Exists(destinationPath))
            {
                try
                {
                    // A failed delete is only traced; CreateDirectory then runs on the
                    // still-existing folder, so its old contents can remain.
                    Directory.Delete(destinationPath, true);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }

            Directory.CreateDirectory(destinationPath);

            return GetLocalFolder(destinationPath);
        }

        /// <summary>
        /// Removes surrounding parentheses from the connection's drive text, e.g. "(E:\)" becomes
        /// "E:\". If Drive is null the trim throws, the exception is logged and null is returned.
        /// </summary>
        public static string GetDrive(IDeviceConnection con)
        {
            string drive = con.Drive;
            try
            {
                drive = drive.TrimStart(new char[] { '(', ')' });
                drive = drive.TrimEnd(new char[] { '(', ')' });
            }
            catch (Exception e)
            {
                string detailMsg = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace);
                string toLogFormat = string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", detailMsg);
                OBRARENLogger.Log(toLogFormat, 3);
            }

            return drive;
        }

        /// <summary>
        /// Sends the message and stack trace to OBRARENLogger at level 3 and also writes it to
        /// Trace through WriteLog.
        /// </summary>
        private void WriteError(Exception e)
        {
            string msg = string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace);
            string toLogFormat = string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", msg);
            
            OBRARENLogger.Log(toLogFormat, 3);
            WriteLog(msg);
        }

        private void WriteLog(string msg)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiary", msg));
        }
    }
}
