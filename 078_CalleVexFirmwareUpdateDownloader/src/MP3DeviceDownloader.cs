/*
 * Updates an MP3 device by copying every file in the upgrade folder to the device's first
 * connection as file-service jobs. Job progress and completion events become progress, error and
 * finish reports. No mode switch, port search, battery check or loader is involved, and the only
 * real pre-check is the free-space test for binary updates. The file counters set before any job
 * starts are shared by the two event handlers to track completed files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Xml.Serialization;
using CalleVex.FirmwareUpdate.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.FirmwareUpdate.Downloader
{
    /// <summary>
    /// 이 클래스는 다운로드 제품 별로 각자 구현 되어야 합니다.
    /// </summary>
    public class MP3DeviceDownloader : DeviceDownloader
    {
        private int m_nCnt;                 //File 복사 횟수
        private int m_nTotalFileNum;        //전체 File 갯수

        /// <summary>
        /// Resets the counters for a new run: reporting starts at file 1 of allFiles.Length.
        /// </summary>
        private void InitFilesInformation(FileInfo[] allFiles)
        {
            m_nCnt = 1;
            m_nTotalFileNum = allFiles.Length;
        }

        public MP3DeviceDownloader( UpdateDeviceInfo Info, IDeviceManagement deviceManagement )
            : base(Info,deviceManagement)
        {
            SetEmergencyKeyType();
        }

        #region abstract method overrides
        public override Boolean NeedToBackUp
        {
            get { return false; }
        }

        public override Boolean KeepBinaryForEmergencyMode
        {
            get { return true; }
        }
        
        public override ConnectedDeviceType GetDeviceType()
        {
            return ConnectedDeviceType.MP3;
        }

        public override void SetEmergencyKeyType()
        {
            emergencyKeyType = EmergencyKeyType.UNKNOWN;
        }
        
        public override String GetCautionGuide1()
        {
            return "";
        }
        
        public override String GetEmergencyGuide1()
        {
            return Res.FWU_Recovery_Caution_Desc3;
        }

        public override String GetEmergencyGuide2()
        {
            return "";
        }
        
        public override EmergencyKeyType GetEmergencyKeyType()
        {
            return emergencyKeyType;
        }
        
        public override String GetCompleteGuide1()
        {
            // SettingInfo, when present, replaces the first completion guide and blanks the
            // second. Otherwise both fall back to the MP3 resource strings.
            if (UpdateInfo.SettingInfo == null || UpdateInfo.SettingInfo == "")
            {
                return Res.FWU_Complete_Mp3_Desc2;
            }
            return UpdateInfo.SettingInfo;
        }

        public override String GetCompleteGuide2()
        {
            if (UpdateInfo.SettingInfo == null || UpdateInfo.SettingInfo == "")
            {
                return Res.FWU_Complete_Mp3_Desc3;
            }
            return "";
        }

        public override string GetServiceGuide1()
        {
            // The service header is returned only when UpdateInfo.UpdateInfo has text, which
            // GetServiceGuide2 then shows.
            if(UpdateInfo.UpdateInfo != null && UpdateInfo.UpdateInfo !="" && UpdateInfo.UpdateInfo.Length > 0)
            {
                return Res.FWU_Service_Desc1;
            }
            return "";
        }

        public override string GetServiceGuide2()
        {
            if (UpdateInfo.UpdateInfo != null)
            {
                return UpdateInfo.UpdateInfo;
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

        public override bool PreFreeSpaceChecker(out string errorString, out Boolean isContinue)
        {
            errorString = "";
            isContinue = false;
            return true;
        }
        
        /// <summary>
        /// For binary updates only, compares the total size of the files directly in downFilePath,
        /// without subfolders, against free space on the device's first connection. Example: three
        /// 10 MB files against 20 MB free fail with FWU_Popup2. No connection, or any exception,
        /// gives FWU_Popup10. Non-binary updates always pass.
        /// </summary>
        public override Boolean PostFreeSpaceChecker(string downFilePath, out string errorString)
        {
            errorString = "";

            //Response Binary File
            if (UpdateInfo.IsBinaryUpdate)
            {
                if (UpdateInfo.Device.DeviceConnectionList.Count == 0)
                {
                    errorString = Res.FWU_Popup10;
                    return false;
                }
                try
                {
                    ulong diskfreespace = FileService_.GetDriveFreeSpace(UpdateInfo.Device.DeviceConnectionList[0], Convert.ToUInt32(UpdateInfo.Device.DeviceConnectionList[0].HarewareIndex));
                    DirectoryInfo dir = new DirectoryInfo( downFilePath);
                    FileInfo[] allfiles = dir.GetFiles();
                    long sumFileSize = 0;
                    foreach (FileInfo fileInfo in allfiles)
                    {
                        sumFileSize += fileInfo.Length;
                    }
                    if (diskfreespace < (ulong)sumFileSize)
                    {
                        errorString = Res.FWU_Popup2;
                        return false;
                    }
                }
                catch (Exception)
                {
                    errorString = Res.FWU_Popup10;
                    return false;
                }
             }

            return true;
        }

        public override Boolean CompareVersion()
        {
            return true;
        }

        public override Boolean PortSearch()
        {
            return true;
        }

        public override Boolean BatteryLevelCheck()
        {
            return true;
        }

        protected override void StopDeviceSpecificService()
        {
            StopCommonOtherModuleService();
        }
        
        protected override void ReStartDeviceSpecificService()
        {
            StartCommonOtherModuleService();
        }

        public override Boolean ChangeToModemMode()
        {
            return true;
        }

        public override Boolean ChangeToDownloadMode()
        {
            return true;
        }

        protected override void StartBinaryLoaderMgr()
        {
        }

        /// <summary>
        /// Creates one copy job per file, each to the first connection. Completion is counted in
        /// FileTransfer_JobEnd rather than in this loop. An empty folder starts no jobs and sends
        /// no report, and an exception during setup reports DOWN_ERROR.
        /// </summary>
        protected override void StartDownToDevice()
        {
            try
            {
                #region File Send
                DirectoryInfo dir = new DirectoryInfo(UpdateInfo.UpgradeFilePath);
                FileInfo[] allfiles = dir.GetFiles();
                InitFilesInformation(allfiles);

                foreach (FileInfo fileInfo in allfiles)
                {
                    LocalFile_ localFile;
                    DeviceFolder_ deviceFolder;
                    IFileJob_ fileTransfer;
                    localFile = FileService_.CreateLocalFileNode(UpdateInfo.UpgradeFilePath, fileInfo.Name);

                    deviceFolder = new DeviceFolder_(UpdateInfo.Device.DeviceConnectionList[0]);
                    fileTransfer = new FileJob_();
                    localFile.CopyTo(deviceFolder, ref fileTransfer);
                    // Both handlers are subscribed before Begin is called on the job.
                    fileTransfer.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(FileTransfer_Progress);
                    fileTransfer.JobEnd += new EventHandler<JobEndEventArgs>(FileTransfer_JobEnd);

                    fileTransfer.Begin();
                }
                #endregion
            }
            catch (Exception)
            {
                SendReport(DownInfo.DOWN_ERROR, 0, "");
            }
        }

        private void FileTransfer_Progress(object sender, ProgressChangedEventArgs e)
        {
            // The text shows which file of how many, such as "2 / 3", and the value is the job's
            // Current over Max scaled by 100.
            string displayStr = string.Format("{0} / {1}", m_nCnt, m_nTotalFileNum);
            double displayInt = e.JobInfo.Current / e.JobInfo.Max * 100;
            SendReport(DownInfo.PROGRESS, displayInt, displayStr);
        }

        /// <summary>
        /// Any job error reports DOWN_ERROR. A success when m_nCnt equals the total reports FINISH;
        /// otherwise m_nCnt advances and the new count is reported. With three files: the first
        /// success reports "2 / 3", the second "3 / 3", and the third FINISH.
        /// </summary>
        public void FileTransfer_JobEnd(object sender, JobEndEventArgs e)
        {
            if (e.JobInfo.Error != JobError.Success)
            {
                // 인터널러시 하드에러 발생
                SendReport(DownInfo.DOWN_ERROR, 0, "");
            }
            else if ((e.JobInfo.Error == JobError.Success) && (m_nCnt == m_nTotalFileNum))
            {
                // 다운로드 완료
                SendReport(DownInfo.FINISH, 0, "");
            }
            else
            {
                // 하는 중.
                string displayStr = string.Format("{0} / {1}", ++m_nCnt, m_nTotalFileNum);
                SendReport(DownInfo.PROGRESS, 0, displayStr);
            }
        }

        /// <summary>
        /// No IPC loader is used for this device, so every IPC handler returns success with empty
        /// text.
        /// </summary>
        protected override Boolean IpcEventErrorRecv( uint code,out string displayStr)
        {
            displayStr = "";
            return true;
        }

        protected override Boolean IpcEventStartRecv(out string displayStr)
        {
            displayStr = "";
            return true;
        }

        protected override Boolean IpcEventProgressRecv( uint option, out string displayStr, uint CurrentSize)
        {
            displayStr = "";
            return true;
        }

        protected override Boolean IpcEventEndRecv(out string displayStr)
        {
            displayStr = "";
            return true;
        }

        protected override Boolean IpcEventWaitRecv(uint option, out string displayStr)
        {
            displayStr = "";
            return true;
        }
        #endregion
    }
}
