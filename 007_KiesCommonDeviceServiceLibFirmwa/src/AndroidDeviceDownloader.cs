/*
 * Firmware downloader for Android phones, built on DeviceDownloader. Most pre-checks return
 * success and do no work: free space, version, battery, port and modem mode. Most guide texts are
 * empty. ChangeToDownloadMode sends the phone to FUS mode and closes its connection, and
 * StopDeviceSpecificService turns auto-connect off for this process while flashing.
 * StartDownToDevice starts the loader for the platform, writes the image paths over IPC, then
 * blocks until IpcEventEndRecv sets _nextWaitEvent or 30 minutes pass. Steps that need
 * _deviceHelper are skipped when it is null.
 */
using System;
using System.Diagnostics;
using System.IO;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;
using Kies.Locale.Resources;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader
{
    /// <summary>
    /// Firmware downloader for Android phones (ADKR, ADCDMA, ADGSM). The phone is put in download
    /// mode, then the binary loader gets the PDA, PHONE and CSC image paths of the update and
    /// reports its progress over IPC.
    /// </summary>
    public class AndroidDeviceDownloader : DeviceDownloader, IFUSDeviceDownloader
    {
        /// <summary>
        /// The answer items that name the images, in the order the loader takes them.
        /// </summary>
        private static readonly string[] FileTypes = { "DEVICE_ANDROID_PDA_PATH", "DEVICE_ANDROID_PHONE_PATH", "DEVICE_ANDROID_CSC_PATH" };

        public IFUSUpdateDeviceInfo _itfUpdateDeviceInfo { get; set; }

        public IDeviceManagement _deviceManagement { get; set; }

        /// <summary>
        /// Takes a device helper, which the mode switch and the auto-connect calls need.
        /// </summary>
        public AndroidDeviceDownloader(IFUSUpdateDeviceInfo itfUpdateDeviceInfo, IDeviceHelper deviceHelper)
            : base(itfUpdateDeviceInfo, deviceHelper)
        {
            this._deviceHelper = deviceHelper;
            this._itfUpdateDeviceInfo = itfUpdateDeviceInfo;
            this.SetEmergencyKeyType();
        }

        /// <summary>
        /// No helper is given to this constructor, so the helper-guarded steps run only if
        /// _deviceHelper is non-null by other means.
        /// </summary>
        public AndroidDeviceDownloader(IFUSUpdateDeviceInfo itfUpdateDeviceInfo, IDeviceManagement deviceManagement)
            : base(itfUpdateDeviceInfo)
        {
            this._itfUpdateDeviceInfo = itfUpdateDeviceInfo;
            this._deviceManagement = deviceManagement;
            this.SetEmergencyKeyType();
        }

        public override bool NeedToBackUp
        {
            get { return false; }
        }

        public override bool KeepBinaryForEmergencyMode
        {
            get { return true; }
        }

        public bool IsCompositeDevice()
        {
            // False when no device info is attached.
            return this.UpdateInfo._deviceInfo != null && this.UpdateInfo._deviceInfo.IsCompositeDevice;
        }

        public override DeviceType GetDeviceType()
        {
            return DeviceType.Phone;
        }

        public override string GetEmergencyGuide1()
        {
            return (Res.MSG_FWU_Recovery_Caution_Desc3);
        }

        public override string GetEmergencyGuide2()
        {
            return (Res.MSG_FWU_Recovery_Caution_Desc4);
        }

        public override string GetEmergencyGuide3()
        {
            return ("");
        }

        public override void SetEmergencyKeyType()
        {
            // Both constructors call this, so the key type is set before GetEmergencyKeyType can
            // be asked.
            this.emergencyKeyType = EmergencyKeyType.ANDROID_OK;
        }

        public override EmergencyKeyType GetEmergencyKeyType()
        {
            return this.emergencyKeyType;
        }

        public override string GetCompleteGuide1()
        {
            return ("");
        }

        public override string GetCompleteGuide2()
        {
            return ("");
        }

        public override string GetServiceGuide1()
        {
            return ("");
        }

        public override string GetServiceGuide2()
        {
            // A null description becomes "".
            return this.UpdateInfo.Description ?? "";
        }

        public override string GetServiceGuide3()
        {
            return ("");
        }

        public override string GetServiceGuide4()
        {
            return ("");
        }

        public override bool PreFreeSpaceChecker(out string errorString, out bool isContinue)
        {
            // No space is measured: both checks pass with no error text, and the update continues.
            errorString = "";
            isContinue = true;
            return true;
        }

        public override bool PostFreeSpaceChecker(string downFilePath, out string errorString)
        {
            errorString = "";
            return true;
        }

        public override bool CompareVersion()
        {
            // Always passes, so no version comparison blocks the update.
            return true;
        }

        public override bool BatteryLevelCheck()
        {
            return true;
        }

        public override bool PortSearch()
        {
            return true;
        }

        public override bool ChangeToModemMode()
        {
            return true;
        }

        /// <summary>
        /// Asks the phone to restart in download mode; the connection then goes, as the phone
        /// comes back as a download device.
        /// </summary>
        public override bool ChangeToDownloadMode()
        {
            // With no helper, nothing is sent, yet the method still reports success.
            if (this._deviceHelper != null)
            {
                string response;
                // The mode is set first, then the AT command is sent. The connection is closed
                // last, since the phone leaves its current mode. The command's response is not
                // read.
                this._deviceHelper.SetPhoneMode(TargetMode.FUS);
                this._deviceHelper.RunATCommand("AT+FUS?\r\n", out response);
                this._deviceHelper.Device.Close(DisconnectionOrigin.UserSelect);
            }
            return true;
        }

        /// <summary>
        /// While flashing, the host must not take the phone's port back: auto-connect is off for
        /// this process until ReStartDeviceSpecificService.
        /// </summary>
        protected override void StopDeviceSpecificService()
        {
            this.StopCommonOtherModuleService();
            if (this._deviceHelper != null)
                this._deviceHelper.DisableAutoConnectForFUS("04E8", "", (uint)Process.GetCurrentProcess().Id);
        }

        protected override void ReStartDeviceSpecificService()
        {
            this.StartCommonOtherModuleService();
            if (this._deviceHelper != null)
                this._deviceHelper.EnableAutoConnect("04E8", "", (uint)Process.GetCurrentProcess().Id);
        }

        protected override void StartBinaryLoaderMgr()
        {
            // The platform is upper-cased, so "adgsm" and "ADGSM" start the same loader.
            StartBinaryLoaderMgr(this.UpdateInfo.DevicePlatform.ToUpperInvariant());
        }

        /// <summary>
        /// Sends the loader the number of images and each image path (4-byte length, then UTF-16
        /// chars); an image the answer doesn't name goes as an empty path. Then waits up to 30
        /// minutes for the loader's end.
        /// </summary>
        protected override void StartDownToDevice()
        {
            if (localTest == true)
            {
                MakeXML(FileTypes);
            }

            this.StartBinaryLoaderMgr();

            // The packet is a 4-byte count (3), then for each image a 4-byte length and 2 bytes
            // per char, in the machine's byte order. A 10-char path takes 4 + 20 bytes, and a
            // missing image takes just a 4-byte zero.
            MemoryStream stream = new MemoryStream();
            stream.Write(BitConverter.GetBytes(FileTypes.Length), 0, 4);
            foreach (string fileType in FileTypes)
            {
                Item item = UpdateInfo.FWInfo.GetItemFromRecv(fileType);
                // Example: UpgradeFilePath "C:\t\a.zipfolder" and Data "PDA.tar" give
                // "C:\t\a.zipfolder\PDA.tar".
                string path = (item != null && !string.IsNullOrEmpty(item.Data)) ? UpdateInfo.UpgradeFilePath + "\\" + item.Data : "";
                stream.Write(BitConverter.GetBytes(path.Length), 0, 4);
                for (int i = 0; i < path.Length; i++)
                {
                    stream.Write(BitConverter.GetBytes(path[i]), 0, 2);
                }
            }
            byte[] data = stream.ToArray();
            this._ipc.Write(data, data.Length);

            // 1800000 ms is 30 minutes. On timeout only TIMEOUT is reported, IPC is ended and no
            // END follows.
            if (!this._nextWaitEvent.WaitOne(1800000))
            {
                this.SendReport(DownloadInfo.TIMEOUT, 0, "");
                this._ipc.EndIPC();
                return;
            }
            // On success, 100% progress is reported before END.
            this.SendReport(DownloadInfo.PROGRESS, 100, "");
            this.SendReport(DownloadInfo.END, 0, "");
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
            // This releases the wait in StartDownToDevice. It is the only handler here that
            // returns false.
            this._nextWaitEvent.Set();
            displayStr = "";
            return false;
        }

        protected override bool IpcEventWaitRecv(uint option, out string displayStr)
        {
            displayStr = "";
            return true;
        }
    }
}
