/*
 * Drives a firmware update for an MP3-class device by copying every file in the upgrade folder to
 * one drive of the device and reporting progress back through the base downloader. Most of the
 * base hooks are stubbed to succeed, because this device needs no mode switch, port search,
 * battery or version check. The real work runs in order: PostFreeSpaceChecker compares the
 * folder's total size with the device's free space, then StartDownToDevice transfers the files one
 * at a time. During the transfer, TransSyncCallback turns each callback into a progress,
 * completion or error report. The counters m_nCnt and m_nTotalFileNum are shared by that loop and
 * the callbacks.
 */
using System;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.Diagnostics;
using Kies.Locale.Resources;
using System.IO;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader
{
    public class MP3DeviceDownloader : DeviceDownloader, IFUSDeviceDownloader
    {
        // Fields
        protected bool CallBackFlag = true;
        /// <summary>
        /// One-based index of the file now being transferred; it is set to 1 by
        /// InitFilesInformation and raised only by CallBackEnd.
        /// </summary>
        private int m_nCnt;
        /// <summary>
        /// Number of files in the upgrade folder, used as the denominator of the "n / total"
        /// progress text.
        /// </summary>
        private int m_nTotalFileNum;


        // Constructors
        public MP3DeviceDownloader(IFUSUpdateDeviceInfo itfUpdateDeviceInfo, IDeviceHelper deviceHelper)
            : base(itfUpdateDeviceInfo, deviceHelper)
        {
            // The device-management object is taken from the parent of the helper's device, so
            // IDevice must be the helper's device type here.
            this._deviceManagement = ((IDevice)deviceHelper.Device).Parent;
            this._deviceHelper = deviceHelper;
            this._itfUpdateDeviceInfo = itfUpdateDeviceInfo;
            SetEmergencyKeyType();
        }

        /// <summary>
        /// Unlike the other constructor, this one gives no device helper, so PostFreeSpaceChecker
        /// and StartDownToDevice rely on _deviceHelper having been set by the base class.
        /// </summary>
        public MP3DeviceDownloader(IFUSUpdateDeviceInfo itfUpdateDeviceInfo, IDeviceManagement deviceManagement)
            : base(itfUpdateDeviceInfo)
        {
            this._itfUpdateDeviceInfo = itfUpdateDeviceInfo;
            this._deviceManagement = deviceManagement;
            SetEmergencyKeyType();
        }


        // Properties
        public IFUSUpdateDeviceInfo _itfUpdateDeviceInfo { get; set; }

        public IDeviceManagement _deviceManagement { get; set; }

        /// <summary>
        /// The device is never backed up before an update.
        /// </summary>
        public override bool NeedToBackUp
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The binary is kept after the update so that emergency recovery can reuse it.
        /// </summary>
        public override bool KeepBinaryForEmergencyMode
        {
            get
            {
                return true;
            }
        }


        // Methods
        private void InitFilesInformation(FileInfo[] allFiles)
        {
            // Starts at 1, not 0, so the first file shows as "1 / total" and CallBackEnd can
            // detect the last file by equality.
            this.m_nCnt = 1;
            this.m_nTotalFileNum = allFiles.Length;
        }

        private string[] FileInfoToStringArry(string defaultPath, FileInfo[] allFiles)
        {
            string[] dir = new string[allFiles.Length];
            int i = 0;
            FileInfo[] array = allFiles;
            for (int j = 0; j < array.Length; j++)
            {
                FileInfo f = array[j];
                dir[i++] = defaultPath + @"\" + f.Name;
            }
            return dir;
        }

        public override DeviceType GetDeviceType()
        {
            return DeviceType.MP3;
        }

        public override void SetEmergencyKeyType()
        {
            // Recovery on this device uses the internal volume-down key, and GetEmergencyKeyType
            // returns this value.
            this.emergencyKeyType = EmergencyKeyType.INTERNAL_VOLUME_DOWN;
        }

        public override string GetEmergencyGuide1()
        {
            return Res.MSG_FWU_Recovery_Caution_Desc3;
        }

        public override string GetEmergencyGuide2()
        {
            return "";
        }

        public override string GetEmergencyGuide3()
        {
            return "";
        }

        /// <summary>
        /// Passes through the composite flag from the device info held by the base update info.
        /// </summary>
        public bool IsCompositeDevice()
        {
            if (!base.UpdateInfo._deviceInfo.IsCompositeDevice)
            {
                return false;
            }
            return true;
        }

        public override EmergencyKeyType GetEmergencyKeyType()
        {
            return this.emergencyKeyType;
        }

        /// <summary>
        /// When no setting text is present, a fixed completion message is shown; otherwise the
        /// setting text replaces it, and GetCompleteGuide2 then returns empty.
        /// </summary>
        public override string GetCompleteGuide1()
        {
            if (base.UpdateInfo.SettingInfo == null || base.UpdateInfo.SettingInfo == "")
            {
                return Res.MSG_FWU_Complete_Mp3_Desc2;
            }
            return base.UpdateInfo.SettingInfo;
        }

        public override string GetCompleteGuide2()
        {
            if (base.UpdateInfo.SettingInfo == null || base.UpdateInfo.SettingInfo == "")
            {
                return Res.MSG_FWU_Complete_Mp3_Desc3;
            }
            return "";
        }

        public override string GetServiceGuide1()
        {
            // The service header is shown only when there is non-empty update text, which
            // GetServiceGuide2 then returns as the body.
            if (base.UpdateInfo.UpdateInfo != null && !(base.UpdateInfo.UpdateInfo == "") && base.UpdateInfo.UpdateInfo.Length > 0)
            {
                return Res.MSG_FWU_Service_Desc1;
            }
            return "";
        }

        public override string GetServiceGuide2()
        {
            if (base.UpdateInfo.UpdateInfo != null)
            {
                return base.UpdateInfo.UpdateInfo;
            }
            return "";
        }

        public override string GetServiceGuide3()
        {
            return "";
        }

        public override string GetServiceGuide4()
        {
            return "";
        }

        /// <summary>
        /// The free-space check is done only after download, so this pre-check always passes and
        /// isContinue is false.
        /// </summary>
        public override bool PreFreeSpaceChecker(out string errorString, out bool isContinue)
        {
            errorString = "";
            isContinue = false;
            return true;
        }

        public override bool PostFreeSpaceChecker(string downFilePath, out string errorString)
        {
            errorString = "";
            // Non-binary updates skip the space check and pass.
            if (base.UpdateInfo.IsBinaryUpdate)
            {
                // With no connection there is no drive to measure, so the check fails with the
                // same message as an exception.
                if (base.UpdateInfo._deviceInfo.DeviceConnectionList.Count == 0)
                {
                    errorString = Res.MSG_FWU_Popup15;
                    return false;
                }
                try
                {
                    long iTotalSpace = 0L;
                    long freeSpace = 0L;
                    IDeviceConnectionInfo conn = base.UpdateInfo._deviceInfo.DeviceConnectionList[0];
                    // When there are several connections, the last one whose volume is PHONE is
                    // used; if none matches, the first connection is kept. StartDownToDevice picks
                    // its target the same way, so the check and the copy use the same drive.
                    if (base.UpdateInfo._deviceInfo.DeviceConnectionList.Count > 1)
                    {
                        foreach (IDeviceConnectionInfo element in base.UpdateInfo._deviceInfo.DeviceConnectionList)
                        {
                            if (element.VolumeInfo == VolumeInfo.PHONE)
                            {
                                conn = element;
                            }
                        }
                    }
                    // Fills freeSpace for the chosen connection; only freeSpace is compared below.
                    this._deviceHelper.GetMemorySize(conn, ref iTotalSpace, ref freeSpace);
                    DirectoryInfo di = new DirectoryInfo(downFilePath);
                    FileInfo[] allFiles = di.GetFiles();
                    long needSpace = 0L;
                    // Needed space is the sum of the sizes of the files directly in downFilePath;
                    // subfolders are not counted.
                    foreach (FileInfo file in allFiles)
                    {
                        needSpace += file.Length;
                    }
                    // Exact equality passes, for example 100 MB free and 100 MB needed.
                    if (freeSpace < needSpace)
                    {
                        errorString = Res.MSG_FWU_Popup16;
                        return false;
                    }
                }
                catch (Exception)
                {
                    errorString = Res.MSG_FWU_Popup15;
                    return false;
                }
            }
            return true;
        }

        public override bool CompareVersion()
        {
            return true;
        }

        public override bool PortSearch()
        {
            return true;
        }

        public override bool BatteryLevelCheck()
        {
            return true;
        }

        protected override void StopDeviceSpecificService()
        {
            base.StopCommonOtherModuleService();
        }

        protected override void ReStartDeviceSpecificService()
        {
            base.StartCommonOtherModuleService();
        }

        public override bool ChangeToModemMode()
        {
            return true;
        }

        public override bool ChangeToDownloadMode()
        {
            return true;
        }


        /// <summary>
        /// Left empty because files are copied straight to the drive rather than through a binary
        /// loader.
        /// </summary>
        protected override void StartBinaryLoaderMgr()
        {
        }

        /// <summary>
        /// Reads the upgrade folder, resets the counters, chooses the target connection, then
        /// transfers each file in its own call. Completion is reported from the callbacks, not from
        /// this method.
        /// </summary>
        protected override void StartDownToDevice()
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(base.UpdateInfo.UpgradeFilePath);
                FileInfo[] allFiles = di.GetFiles();
                this.InitFilesInformation(allFiles);
                string[] dirs = this.FileInfoToStringArry(base.UpdateInfo.UpgradeFilePath, allFiles);
                string[] driveAndfile = new string[1];
                // An empty connection list throws here, which the catch below turns into an error
                // report.
                IDeviceConnectionInfo conn = base.UpdateInfo._deviceInfo.DeviceConnectionList[0];
                if (base.UpdateInfo._deviceInfo.DeviceConnectionList.Count > 1)
                {
                    foreach (IDeviceConnectionInfo element in base.UpdateInfo._deviceInfo.DeviceConnectionList)
                    {
                        if (element.VolumeInfo == VolumeInfo.PHONE)
                        {
                            conn = element;
                        }
                    }
                }
                // A one-element array is reused for each call so that each transfer carries
                // exactly one file, letting CallBackEnd count finished files.
                for (int i = 0; i < dirs.Length; i++)
                {
                    driveAndfile[0] = dirs[i];
                    this._deviceHelper.TransferToDevice(
                        conn, driveAndfile, conn.Drive, string.Empty,
                        new ExecCallback(this.TransSyncCallback),
                        TransferDeviceSyncFlag.UPDATE | TransferDeviceSyncFlag.RUN | TransferDeviceSyncFlag.TASKSCHE);
                }
            }
            catch (Exception)
            {
                // Any failure while listing files or transferring is reported as a plain error
                // with no progress or text.
                base.SendReport(DownloadInfo.ERROR, 0.0, "");
            }
        }

        protected override bool IpcEventErrorRecv(uint code, out string displayStr)
        {
            displayStr = "";
            return true;
        }

        protected override bool IpcEventStartRecv(out string displayStr)
        {
            displayStr = "";
            return true;
        }

        protected override bool IpcEventProgressRecv(uint option, out string displayStr, uint CurrentSize)
        {
            displayStr = "";
            return true;
        }

        protected override bool IpcEventEndRecv(out string displayStr)
        {
            displayStr = "";
            return true;

        }

        protected override bool IpcEventWaitRecv(uint option, out string displayStr)
        {
            // Do Nothing
            displayStr = "";
            return true;
        }

        /// <summary>
        /// Callback given to every transfer; a FAIL error is reported as a download error before
        /// the status is looked at.
        /// </summary>
        protected bool TransSyncCallback(CallbackInfo callInfo)
        {
            CallbackInfo callbackInfo = callInfo;
            if (callbackInfo.Error == CallError.FAIL)
            {
                Trace.WriteLine("[FUS] CallError.Fail");
                SendReport(DownloadInfo.ERROR, 0.0, "");
                // Returns CallBackFlag, which starts as true, while every other path returns true.
                return this.CallBackFlag;
            }
            switch (callbackInfo.Status)
            {
                case CallStatus.START:
                    return true;
                case CallStatus.PROGRESS:
                    CallBackProgress(callInfo);
                    return true;
                case CallStatus.END:
                    CallBackEnd(callInfo);
                    Trace.WriteLine("[FUS] CallError.End");
                    return true;
                case CallStatus.CANCEL:
                    Trace.WriteLine("[FUS] CallError.Cancel");
                    return true;
                default:
                    break;
            }
            return true;
        }

        protected virtual void CallBackEnd(CallbackInfo callInfo)
        {
            // Three files as an example: the first END raises m_nCnt to 2 and reports "2 / 3", the
            // second reports "3 / 3", and the third sees 3 == 3 and reports COMPLETE.
            if (m_nCnt == m_nTotalFileNum)
            {
                SendReport(DownloadInfo.COMPLETE, 0.0, "");
            }
            else
            {
                // The increment happens inside the format call, so the text already shows the next
                // file's number.
                string szProgress = string.Format("{0} / {1}", ((m_nCnt = m_nCnt + 1)), m_nTotalFileNum);
                SendReport(DownloadInfo.PROGRESS, 0.0, szProgress);
            }
        }

        protected virtual void CallBackProgress(CallbackInfo callInfo)
        {
            string szProgress = string.Format("{0} / {1}", m_nCnt, m_nTotalFileNum);
            // Percentage of the current file only, for example Current 512 of Max 2048 gives 25.0;
            // the "n / total" text shows overall position.
            double current = (double)callInfo.Current / (double)callInfo.Max * 100.0;
            SendReport(DownloadInfo.PROGRESS, current, szProgress);
        }

        protected virtual void CallBackCreate(CallbackInfo callInfo)
        {
        }
    }
}
