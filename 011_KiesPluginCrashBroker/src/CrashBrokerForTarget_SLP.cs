/*
 * Pulls crash report files from a connected device into a per-user folder on the PC.
 * StartCrashBroker picks the first connection whose volume name is CRASH or DATA, resets the
 * gathered paths and size, and starts a recursive listing of the report folder. Callback_ListFiles
 * collects matching files and, when the listing ends, starts a single transfer. That transfer's
 * callback reports progress, records the local files it created, and finally deletes the device
 * folder. The connection, path list and total size are instance state set by StartCrashBroker, so
 * the callbacks and the getters depend on it having run first.
 */
using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;
using Kies.Common.Util;
using System;
using System.Collections.Generic;
using System.IO;

namespace Kies.Plugin.CrashBroker
{
    public class CrashBrokerForTarget_SLP : ICrashBrokerForTarget
    {
        private const string _displayNameAppInt = "OSP";
        
        /// <summary>
        /// Built once per instance under the roaming application data folder; the folder is created
        /// only just before a transfer.
        /// </summary>
        public string PATH_PC = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\CrashBrokerLogs";

        /// <summary>
        /// Device-side folder that serves both as the listing root and as the folder deleted after
        /// a successful transfer.
        /// </summary>
        public const string PATH_REPORT = "\\SLP_debug";

        private IDeviceHelper _deviceHelper;

        private List<string> _listLoadingPath;

        private IDeviceConnectionInfo _conInfo;

        /// <summary>
        /// Sum of the selected files' sizes. It is passed to TransferToPC as the total and must be
        /// nonzero for the device folder to be deleted.
        /// </summary>
        private ulong _transferFileSize;

        private List<string> _logFiles;

        public event CrashDataHandler OnTransferPC_Finished;

        public event CrashDataHandlerMore OnTransferPC_ProgressChanged;

        public CrashBrokerForTarget_SLP(IDeviceHelper deviceHelper)
        {
            _deviceHelper = deviceHelper;
            // Both lists are created here, so later calls can rely on them being non-null.
            if (_listLoadingPath == null)
            {
                _listLoadingPath = new List<string>();
            }
            if (_logFiles == null)
            {
                _logFiles = new List<string>();
            }
        }

        private bool Callback_ListFiles(CallbackInfo info)
        {
            if (info.Status == CallStatus.End)
            {
                // If nothing matched, the finished event is raised at once, with no transfer and
                // no deletion.
                if (_listLoadingPath.Count == 0)
                {
                    if (this.OnTransferPC_Finished != null)
                    {
                        this.OnTransferPC_Finished(this);
                    }
                    return true;
                }
                if (_deviceHelper != null)
                {
                    if (!Directory.Exists(PATH_PC))
                    {
                        Directory.CreateDirectory(PATH_PC);
                    }
                    // All gathered paths go out in one call with the accumulated size; its
                    // callbacks arrive at Callback_TransferToPC.
                    _deviceHelper.TransferToPC(_conInfo, _listLoadingPath.ToArray(), _transferFileSize, PATH_PC, Callback_TransferToPC, TransferPCFlag.NONE);
                }
            }
            else if (info.Status == CallStatus.List && !info.FileInfo.IsDirectory && IsSLPCrashFile(info.FileInfo.Path.ToLowerInvariant()))
            {
                // Matching files are gathered during List callbacks and sent together in
                // one transfer when the listing finishes.
                _listLoadingPath.Add(info.FileInfo.Path);
                _transferFileSize += info.FileInfo.Size;
            }
            return true;
        }

        private bool Callback_TransferToPC(CallbackInfo info)
        {
            if (info.Status == CallStatus.End)
            {
                if (this.OnTransferPC_Finished != null)
                {
                    this.OnTransferPC_Finished(this);
                    // The device folder is deleted only when the listed files had a nonzero total
                    // size, the transfer ended without an error, and only when a finished handler
                    // is subscribed. If no one listens, the reports stay on the device.
                    if (_transferFileSize > 0 && info.Error == CallError.Success)
                    {
                        try
                        {
                            _deviceHelper.Delete(_conInfo, CrashBrokerForTarget_SLP.PATH_REPORT, null, null);
                            OBRARENLogger.OutputDebugString("[jordan]<Crash_SLP> Callback_Trans : " + String.Format("{0} folder deleted", CrashBrokerForTarget_SLP.PATH_REPORT));
                        }
                        catch (Exception ex)
                        {
                            OBRARENLogger.OutputDebugString("[jordan]<SLP> Delete file error : " + ex.Message);
                        }
                    }
                }
            }
            else if (info.Status == CallStatus.Progress)
            {
                if (this.OnTransferPC_ProgressChanged != null)
                {
                    // Progress events carry the current file path and the callback's Current
                    // value.
                    this.OnTransferPC_ProgressChanged(this, info.FileInfo.Path, info.Current);
                }
            }
            else if (info.Status == CallStatus.Create && info.Error == CallError.Success && File.Exists(info.FileInfo.Path))
            {
                // A local file is recorded only if it exists after a successful Create; this list
                // is never cleared, so it grows across runs.
                _logFiles.Add(info.FileInfo.Path);
            }
            return true;
        }

        private bool IsSLPCrashFile(string filePath)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(filePath))
            {
                // Leading backslashes are trimmed before splitting. Example:
                // "\slp_debug\app\send\x.log" gives slp_debug, app, send, x.log, which is 4 parts
                // with the first and third matching, so the result is true.
                // "\slp_debug\send\x.log" gives 3 parts and is false. The caller lowercases the
                // path first.
                string[] pathParts = filePath.TrimStart(new char[]
                {
                    '\\'
                }).Split(new char[]
                {
                    '\\'
                });
                if (pathParts.Length == 4 && pathParts[0].Equals("slp_debug") && pathParts[2].Equals("send"))
                {
                    result = true;
                }
            }
            return result;
        }

        public void StartCrashBroker()
        {
            try
            {
                if (_deviceHelper == null)
                {
                    return;
                }
                foreach (IDeviceConnectionInfo info in _deviceHelper.Device.DeviceConnectionList)
                {
                    // Only the first matching connection is used. If none match, nothing is listed
                    // and no finished event is raised.
                    if (info.DisplayVolumeName.Equals("CRASH") || info.DisplayVolumeName.Equals("DATA"))
                    {
                        _conInfo = info;
                        _transferFileSize = 0uL;
                        _listLoadingPath.Clear();
                        _deviceHelper.ListAllFiles(_conInfo, PATH_REPORT, Callback_ListFiles);
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void GetCrashLogList(ref List<string> logList)
        {
            // Hands back the same list instance rather than a copy, so the caller sees later
            // additions.
            logList = _logFiles;
        }

        public int GetLogCountFromTarget()
        {
            int result = 0;
            if (_listLoadingPath != null)
            {
                // Counts the files matched by the last listing, not the files actually
                // transferred.
                result = _listLoadingPath.Count;
            }
            return result;
        }

        public void GetLogFromTarget(string pathLog, ExecCallback callback)
        {
            if (!string.IsNullOrEmpty(pathLog) && _deviceHelper != null && _conInfo != null)
            {
                try
                {
                    // Lists the single given path using the caller's callback. If StartCrashBroker
                    // never set a connection, nothing happens, and any exception is swallowed.
                    _deviceHelper.ListFile(_conInfo, pathLog, callback);
                }
                catch
                {
                }
            }
        }
    }
}
