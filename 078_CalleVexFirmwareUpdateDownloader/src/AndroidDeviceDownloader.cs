/*
 * Most checks and mode switches in the Android phone variant of the downloader report success
 * without doing anything, and its guide texts come from resource strings or from the update
 * description. The real work is in StartDownToDevice: it starts the binary loader in ANDROID mode,
 * writes the file list of the upgrade folder to it, and waits up to a minute for the loader's
 * start event. IpcEventStartRecv ends that wait through _nextWaitEvent, while the other IPC
 * handlers only clear the display text and return true. The constructor fixes the emergency key
 * type as power-only, and GetEmergencyKeyType reports it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalleVex.FirmwareUpdate.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;

namespace CalleVex.FirmwareUpdate.Downloader
{
    /// <summary>
    /// Device-specific steps of the Android phones (ADGSM, ADKR, ADCDMA): the files of the
    /// downloaded firmware folder are handed to the binary loader over IPC.
    /// </summary>
    public class AndroidDeviceDownloader : DeviceDownloader
    {
        public AndroidDeviceDownloader(UpdateDeviceInfo Info, IDeviceManagement deviceManagement)
            : base(Info, deviceManagement)
        {
            SetEmergencyKeyType();
        }

        public override bool NeedToBackUp { get { return false; } }
        public override bool KeepBinaryForEmergencyMode { get { return true; } }

        public override ConnectedDeviceType GetDeviceType()
        {
            return ConnectedDeviceType.PHONE;
        }

        public override string GetCautionGuide1() { return Res.FWU_Caution_DataBackup; }
        public override string GetEmergencyGuide1() { return Res.FWU_Recovery_Caution_Desc3; }
        public override string GetEmergencyGuide2() { return ""; }

        public override void SetEmergencyKeyType()
        {
            emergencyKeyType = EmergencyKeyType.ANDROID_POWER_ONLY;
        }

        public override EmergencyKeyType GetEmergencyKeyType() { return emergencyKeyType; }
        public override string GetCompleteGuide1() { return Res.FWU_Complete_Desc2; }
        public override string GetCompleteGuide2() { return ""; }

        public override string GetServiceGuide1()
        {
            // The lead-in appears only when a description exists, so it and GetServiceGuide2 are
            // either both shown or both empty.
            return string.IsNullOrEmpty(UpdateInfo.Description) ? "" : Res.FWU_Service_Desc1;
        }

        public override string GetServiceGuide2() { return UpdateInfo.Description ?? ""; }
        public override string GetServiceGuide3() { return ""; }
        public override string GetServiceGuide4() { return ""; }

        public override bool PreFreeSpaceChecker(out string errorString, out bool isContinue)
        {
            errorString = "";
            isContinue = false;
            return true;
        }

        public override bool PostFreeSpaceChecker(string downFilePath, out string errorString)
        {
            errorString = "";
            return true;
        }

        /// <summary>
        /// Each of these returns true without any device I/O.
        /// </summary>
        public override bool CompareVersion() { return true; }
        public override bool BatteryLevelCheck() { return true; }
        public override bool PortSearch() { return true; }
        public override bool ChangeToModemMode() { return true; }
        public override bool ChangeToDownloadMode() { return true; }

        protected override void StopDeviceSpecificService() { StopCommonOtherModuleService(); }
        protected override void ReStartDeviceSpecificService() { StartCommonOtherModuleService(); }

        protected override void StartBinaryLoaderMgr()
        {
            StartBinaryLoaderMgr("ANDROID");
        }

        protected override void StartDownToDevice()
        {
            // The loader is started first because the file list goes out over _ipc.
            StartBinaryLoaderMgr();
            SendFileList(_ipc, UpdateInfo.UpgradeFilePath);

            // IpcEventStartRecv sets this event when the loader reports that it has started. If no
            // start comes within 60000 ms, NOT_READY is reported and the IPC session is ended.
            if (!_nextWaitEvent.WaitOne(60000))
            {
                SendReport(DownInfo.NOT_READY, 0, "");
                _ipc.EndIPC();
            }
        }

        /// <summary>
        /// Sends the loader [total size int32][mode int32] and then, for each file of the folder in
        /// name order, [char count int32][UTF-16 chars].
        /// </summary>
        private static void SendFileList(IPCLib ipc, string folder)
        {
            // Paths are kept as Directory.GetFiles returns them, with the folder joined to the
            // file name, and are sorted with ordinal, case-insensitive comparison.
            List<string> files = new List<string>(Directory.GetFiles(folder));
            files.Sort(StringComparer.OrdinalIgnoreCase);

            int downloadMode = 3;       // JTAG : 1, PREFLASH : 2, DOWNLOAD : 3, AUTO_FOTA : 4
            MemoryStream packet = new MemoryStream();
            packet.Write(BitConverter.GetBytes(0), 0, 4);
            packet.Write(BitConverter.GetBytes(downloadMode), 0, 4);
            foreach (string file in files)
            {
                // The length counts UTF-16 chars, not bytes. Each char takes two bytes in the
                // machine's byte order.
                packet.Write(BitConverter.GetBytes(file.Length), 0, 4);
                foreach (char c in file)
                    packet.Write(BitConverter.GetBytes(c), 0, 2);
            }

            byte[] data = packet.ToArray();
            // The packet's own byte count, header included, is copied over its first four bytes.
            // One path of 10 chars gives 4 + 4 + 4 + 20 = 32.
            BitConverter.GetBytes(data.Length).CopyTo(data, 0);
            ipc.Write(data, data.Length);
        }

        protected override bool IpcEventErrorRecv(uint code, out string displayStr)
        {
            displayStr = "";
            return true;
        }

        protected override bool IpcEventStartRecv(out string displayStr)
        {
            // This releases the wait in StartDownToDevice so that it does not time out.
            _nextWaitEvent.Set();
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
            displayStr = "";
            return true;
        }
    }
}
