/*
 * Finds Android crash dump archives on a connected device, copies them into a folder on the PC,
 * and reports progress and completion through events. StartCrashBroker picks a connection and
 * starts a one-second timer. CheckMemoryLoaded polls the device memory size until a capacity is
 * reported, then lists the report folder. Callback_ListFiles collects matching paths and their
 * total size, and when listing ends it hands them to TransferToPC with Callback_TransferToPC. That
 * callback records each created local file, forwards progress, raises the finished event and,
 * after a successful transfer with bytes expected, deletes the device's report folder.
 */
using System;
using System.IO;
using System.Threading;

using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Common.Util;
using Kies.Interface.DeviceDataService;


namespace Kies.Plugin.CrashBroker
{ 
    public class CrashBrokerForTarget_Android : ICrashBrokerForTarget
    {
        #region Variable
        /// <summary>
        /// Device access used for the memory query, listing, transfer and deletion; set once by the
        /// constructor.
        /// </summary>
        private IDeviceHelper _deviceHelper;
        //For list loading
        private List<string> _listLoadingPath;
        /// <summary>
        /// Connection chosen by StartCrashBroker; while it is null, CheckMemoryLoaded ends the wait
        /// and GetLogFromTarget does nothing.
        /// </summary>
        private IDeviceConnectionInfo _conInfo;

        //For trans
        private UInt64 _transferFileSize;
        //For logs
        private List<string> _logFiles;

        //GetMemorysize Retry Count
        private System.Threading.Timer _timerCheckMemorySize;
        /// <summary>
        /// Counts polls that found zero capacity; the wait gives up on the eleventh such poll,
        /// about eleven seconds after the timer starts.
        /// </summary>
        private int _waitMemoryLoadedCount;

        /// <summary>
        /// Local destination folder under the roaming application data directory; it is created on
        /// demand before the transfer.
        /// </summary>
        public string PATH_PC = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\CrashBrokerLogs";
        /// <summary>
        /// Relative device folder that is listed for logs and deleted after a successful transfer.
        /// </summary>
        public string PATH_REPORT = "log";
        #endregion
 
        #region OnTransferPC_Progress Event
        /// <summary>
        /// Raised when the run is over: files moved, none found, no suitable volume, missing
        /// connection, or memory wait timed out.
        /// </summary>
        public event CrashDataHandler OnTransferPC_Finished;
        public event CrashDataHandlerMore OnTransferPC_ProgressChanged;

        #endregion OnTransferPC_Progress Event

        #region Constructor & Destructor
        public CrashBrokerForTarget_Android(IDeviceHelper deviceHelper)
        {
            this._deviceHelper = deviceHelper;
            // The lists are created here so the callbacks can add to them without null checks.
            if (_listLoadingPath == null)
            {
                _listLoadingPath = new List<string>();
            }
            if (_logFiles == null)
            {
                _logFiles = new List<string>();
            }
        }
        ~CrashBrokerForTarget_Android()
        {
            // Releases the polling timer if CheckMemoryLoaded never stopped it.
            if (_timerCheckMemorySize != null)
            {
                _timerCheckMemorySize.Dispose();
                _timerCheckMemorySize = null;
            }
        }
        #endregion Constructor & Destructor

        #region Windows Callback Event
        /// <summary>
        /// Listing callback. File entries that pass IsAndroidCrashFile are collected, and the End
        /// event either reports completion at once when nothing matched or starts the transfer; it
        /// returns true in every case.
        /// </summary>
        private bool Callback_ListFiles(CallbackInfo info)
        {
            if (info.Status == CallStatus.End)
            {
                OBRARENLogger.OutputDebugString("[jdoe]<Android> File listing ended");
                if (_listLoadingPath.Count == 0)
                {
                    if (OnTransferPC_Finished != null)
                    {
                        OnTransferPC_Finished(this);
                    }
                    return true;
                }
                if (this._deviceHelper != null)
                {
                    // CreateDirectory also creates any missing parent folders, so the transfer has
                    // a place to write.
                    if (!Directory.Exists(PATH_PC))
                    {
                        Directory.CreateDirectory(PATH_PC);
                    }

                    _deviceHelper.TransferToPC(_conInfo, _listLoadingPath.ToArray(), this._transferFileSize,
                          PATH_PC, Callback_TransferToPC, TransferPCFlag.NONE);
                }
            }
            else if (info.Status == CallStatus.List && !info.FileInfo.IsDirectory
                     && IsAndroidCrashFile(info.FileInfo.Path))
            {
                OBRARENLogger.OutputDebugString(String.Format("[jdoe]<Android> {0} listed", info.FileInfo.Path));
                _listLoadingPath.Add(info.FileInfo.Path);
                // Example: listed files of 1200 and 800 bytes give a total of 2000, which is
                // passed to TransferToPC.
                this._transferFileSize += info.FileInfo.Size;
            }
            return true;
        }
        /// <summary>
        /// Transfer callback; any exception is caught and logged, so it still returns true.
        /// </summary>
        private bool Callback_TransferToPC(CallbackInfo info)
        {
            try
            {
                if (info.Status == CallStatus.End)
                {
                    OBRARENLogger.OutputDebugString("[jdoe]<Android> File transfer ended");

                    if (OnTransferPC_Finished != null)
                    {
                        OnTransferPC_Finished(this);
                        
                        //For crash only
                        if (this._transferFileSize > 0 && info.Error == CallError.Success)
                        {
                            try
                            {
                                string log_source = string.Empty;
                                // For FENLEVEL connections the drive and folder name are joined by
                                // plain concatenation with no separator added; modes other than
                                // FENLEVEL and NETWORK leave the source empty, so nothing is
                                // deleted.
                                if (_conInfo.ConnectionMode == ConnectionMode.FENLEVEL)
                                {
                                    log_source = this._conInfo.Drive + PATH_REPORT;
                                }
                                else if (_conInfo.ConnectionMode == ConnectionMode.NETWORK)
                                {
                                    log_source = PATH_REPORT;
                                }

                                if (!string.IsNullOrEmpty(log_source))
                                {
                                    _deviceHelper.Delete(this._conInfo, log_source, null, null);
                                    OBRARENLogger.OutputDebugString(string.Format("[jdoe]<Android> Callback_Trans : {0} folder deleted", PATH_REPORT));
                                }
                            }
                            catch (Exception ex)
                            {
                                OBRARENLogger.OutputDebugString("[jdoe]<Android> Delete file error : " + ex.Message);
                            }
                        }
                        
                    }
                }
                else if (info.Status == CallStatus.Progress)
                {
                    if (this.OnTransferPC_ProgressChanged != null)
                    {
                        this.OnTransferPC_ProgressChanged(this, info.FileInfo.Path, info.Current);
                    }
                }
                else if (info.Status == CallStatus.Create && info.Error == CallError.Success && File.Exists(info.FileInfo.Path))
                {
                    OBRARENLogger.OutputDebugString("[jdoe]<Android> Local Log Path is " + info.FileInfo.Path);
                    _logFiles.Add(info.FileInfo.Path);
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.OutputDebugString(String.Format("[jdoe]<Crash_And> Callback_Trans Exception : {0}", ex.Message));
            }
            return true;
        }

        /// <summary>
        /// Leading backslashes are trimmed before slashes are converted. Example:
        /// "/LOG/dumpstate_1.txt.gz" becomes "\log\dumpstate_1.txt.gz", which contains
        /// "log\dumpstate_" and ends in ".gz", so the method returns true. The match is on a
        /// substring, so "/mylog/dumpstate_1.gz" also passes, while "/log/dumpstate_1.txt" fails on
        /// its extension.
        /// </summary>
        private bool IsAndroidCrashFile(string filePath)
        {
            bool bReturn = false;
            if (!string.IsNullOrEmpty(filePath))
            {
                string strFilePath = filePath.ToLowerInvariant().TrimStart(new char[]{'\\'}).Replace('/', '\\');
                string extension = Path.GetExtension(strFilePath);

                if (strFilePath.Contains("log\\dumpstate_") || strFilePath.Contains("log\\dumpstate#"))
                {
                    if (!string.IsNullOrEmpty(extension) && extension.Equals(".gz"))
                    {

                        OBRARENLogger.OutputDebugString(String.Format("[jdoe]<Android> {0} is crash file!", filePath));
                        bReturn = true;
                    }
                }
            }

            return bReturn;
        }
        #endregion Windows Callback Event

        #region ICrashBrokerForTarget Method

        /// <summary>
        /// Takes the first connection whose display volume name is exactly CRASH or DATA, resets
        /// the path list and byte total, and starts polling with a one-second delay and period. The
        /// early return skips the exit log line. If no volume matches, the finished event is
        /// raised, and any exception is swallowed.
        /// </summary>
        public void StartCrashBroker()
        {
            OBRARENLogger.OutputDebugString("[jdoe]<Android> StartCrashBroker(+)");
            try
            {
                foreach (IDeviceConnectionInfo info in _deviceHelper.Device.DeviceConnectionList)
                {
                    OBRARENLogger.OutputDebugString("[jdoe]<Android> Volume name is " + info.VolumeInfo.ToString());
                    if (info.DisplayVolumeName.Equals("CRASH") || info.DisplayVolumeName.Equals("DATA"))
                    {
                        _conInfo = info;
                        this._transferFileSize = 0;
                        _listLoadingPath.Clear();
                        _timerCheckMemorySize = new System.Threading.Timer(CheckMemoryLoaded, null, 1000, 1000);
                        return;
                    }
                }
                if (OnTransferPC_Finished != null)
                {
                    OnTransferPC_Finished(this);
                }
            }
            catch (Exception)
            {
            }
            OBRARENLogger.OutputDebugString("[jdoe]<Android> StartCrashBroker(-)");
        }

        /// <summary>
        /// Timer callback; it runs on a thread-pool thread.
        /// </summary>
        private void CheckMemoryLoaded(Object obj)
        {
            //Wait Loading Memory Size
            if (_conInfo != null && _deviceHelper != null)
            {
                long memory = 0;
                long capacity = 0;
                _deviceHelper.GetMemorySize(_conInfo, ref memory, ref capacity);
                // A positive capacity is taken as the sign that device storage is ready; the timer
                // is disposed first so polling stops before the listing begins.
                if (capacity > 0)
                {
                    if (_timerCheckMemorySize != null)
                    {
                        _timerCheckMemorySize.Dispose();
                        _timerCheckMemorySize = null;
                    }
                    _deviceHelper.ListAllFiles(_conInfo, PATH_REPORT, Callback_ListFiles);
                }
                else
                {
                    OBRARENLogger.OutputDebugString("[jdoe]<Android> Waiting load memory");

                    _waitMemoryLoadedCount++;
                    if (_waitMemoryLoadedCount > 10)
                    {
                        // The exchange takes the timer and clears the field in one atomic step, so
                        // only one callback that reaches the timeout disposes it and raises the
                        // event; any other callback gets null and returns.
                        System.Threading.Timer timer = Interlocked.Exchange(ref _timerCheckMemorySize, null);
                        if (timer == null)
                        {
                            return;
                        }
                        timer.Dispose();
                        if (OnTransferPC_Finished != null)
                        {
                            OnTransferPC_Finished(this);
                        }
                        OBRARENLogger.OutputDebugString("[jdoe]<Android> Waiting load memory [TimeOut]");
                    }
                }
            }
            else
            {
                // Without a connection or a helper there is nothing to poll, so polling stops and
                // completion is reported.
                if (_timerCheckMemorySize != null)
                {
                    _timerCheckMemorySize.Dispose();
                    _timerCheckMemorySize = null;
                }
                if (OnTransferPC_Finished != null)
                {
                    OnTransferPC_Finished(this);
                }
            }
        }

        public void GetCrashLogList(ref List<string> logList)
        {
            // The caller's reference is replaced by the internal list itself, so later additions
            // are visible through it.
            logList = this._logFiles;
        }

        /// <summary>
        /// Counts the paths found by the listing, not the files that were actually transferred.
        /// </summary>
        public int GetLogCountFromTarget()
        {
            int nLogCount = 0;
            if (_listLoadingPath != null)
            {
                nLogCount = _listLoadingPath.Count;
            }

            return nLogCount;
        }

        /// <summary>
        /// Lists one device path on the chosen connection with the caller's callback; an empty
        /// path, a missing helper or connection, or an exception makes the call do nothing.
        /// </summary>
        public void GetLogFromTarget(string pathLog, ExecCallback callback)
        {
            if (!string.IsNullOrEmpty(pathLog) && _deviceHelper != null && _conInfo != null)
            {
                try
                {
                    _deviceHelper.ListFile(_conInfo, pathLog, callback);
                }
                catch { }
            }
        }
        #endregion ICrashBrokerForTarget Method
    }
}
