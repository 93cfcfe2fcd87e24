/*
 * Specializes DeviceDownloader for this phone type. Most checks (free space, version, port,
 * battery and mode changes) succeed at once with empty messages, and the guide texts come from
 * resource strings. StartDownToDevice does the real work: it resolves three image paths from the
 * received firmware info and packs them into a length-prefixed binary message. It writes that
 * message to the IPC channel and waits up to 60 seconds for IpcEventStartRecv to signal
 * _nextWaitEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.FirmwareUpdate.Common;

namespace CalleVex.FirmwareUpdate.Downloader
{
    public class SymbianDeviceDownloader : DeviceDownloader
    {
        #region Abstractd Members

        public override bool NeedToBackUp { get { return false; } }
        public override bool KeepBinaryForEmergencyMode { get { return true; } }

        #endregion

        #region Construct

        public SymbianDeviceDownloader(UpdateDeviceInfo Info, CalleVex.Common.Interfaces.DeviceManagement.IDeviceManagement deviceManagement)
            : base(Info, deviceManagement)
        {
            // Called from the constructor so the key type is set before any lookup; for this
            // device it is always UNKNOWN.
            this.SetEmergencyKeyType();
        }

        #endregion

        #region Abstractd functions

        public override ConnectedDeviceType GetDeviceType()
        {
            return ConnectedDeviceType.PHONE;
        }

        public override String GetCautionGuide1()
        {
            return Res.FWU_Caution_DataBackup;
        }

        public override string GetEmergencyGuide1()
        {
            return Res.FWU_Recovery_Caution_Desc3;
        }

        public override string GetEmergencyGuide2()
        {
            return Res.FWU_EmergencyKeyStirngForBrooklyn;
        }

        public override void SetEmergencyKeyType()
        {
            this.emergencyKeyType = EmergencyKeyType.UNKNOWN;
        }

        public override EmergencyKeyType GetEmergencyKeyType()
        {
            return this.emergencyKeyType;
        }

        public override String GetCompleteGuide1()
        {
            return Res.FWU_Complete_Desc2; 
        }

        public override String GetCompleteGuide2()
        {
            return "";
        }

        public override String GetServiceGuide1()
        {
            // Returns the service text only when Description is a non-empty string, which
            // GetServiceGuide2 then shows.
            if (UpdateInfo.Description != null && UpdateInfo.Description != "" && UpdateInfo.Description.Length > 0)
            {
                return Res.FWU_Service_Desc1; 
            }
            else
            {
                return "";
            }
        }

        public override String GetServiceGuide2()
        {
            if (UpdateInfo.Description != null)
            {
                return UpdateInfo.Description;
            }
            else
            {
                return "";
            }
        }

        public override String GetServiceGuide3()
        {
            return "";
        }

        public override String GetServiceGuide4()
        {
            return "";
        }

        /// <summary>
        /// Reports success with isContinue false and an empty message.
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
            this.StopCommonOtherModuleService();
        }

        protected override void ReStartDeviceSpecificService()
        {
            this.StartCommonOtherModuleService();
        }

        public override bool ChangeToModemMode()
        {
            return true;
        }

        public override bool ChangeToDownloadMode()
        {
            return true;
        }

        protected override void StartBinaryLoaderMgr()
        {
            this.StartBinaryLoaderMgr("SYMBIAN");
        }

        protected override void StartDownToDevice()
        {
            this.StartBinaryLoaderMgr();

            // The array order fixes each path's position in the message. fileList always gets
            // three entries in this order, with "" for a missing or empty key, so the positions
            // never shift.
            string[] imageKeys = new string[] { "SYMBIAN_CP_PATH",     //JI-specific명으로 XML 파일명을 명기해주어야 한다.
                                                "SYMBIAN_CORE_XML_PATH",
                                                "SYMBIAN_CSC_XML_PATH"  };

            if (this.localTest == true) //Test용, XML 자동 생성
            {
                this.MakeXML(imageKeys);
            }

            List<string> fileList = new List<string>();
            foreach (string imageKey in imageKeys)
            {
                Item item = UpdateInfo.FWInfo.GetItemFromRecv(imageKey);

                if (item != null && item.Data != "")
                {
                    // Joins the item's relative name onto the unzip folder in UpgradeFilePath,
                    // using a backslash.
                    fileList.Add(UpdateInfo.UpgradeFilePath + "\\" + item.Data);
                }
                else
                {
                    fileList.Add("");
                }
            }

            // message 직렬화

            const int nMethod = 2; // UPDATE_MODEM_OPTION_PARAM_METHOD : 3->2로 
            int nIbsiLength = 0;
            // Message size in bytes: 12 header bytes, then for each file a 4-byte length plus 2
            // bytes per UTF-16 code unit. Example: paths "C:\a\b.bin" (10 chars), "" and "" give
            // 12 + (4 + 20) + 4 + 4 = 44.
            nIbsiLength += 12; // Ibsi_Length(4), Method(4), Boot_Flag(4)

            foreach (string strFile in fileList)
            {
                nIbsiLength += 4;
                nIbsiLength += strFile.Length * 2;

            }

            MemoryStream ms = new MemoryStream(nIbsiLength);
            // BitConverter writes fields in the machine's byte order, little-endian on x86
            // Windows, and this length field counts itself.
            ms.Write(BitConverter.GetBytes(nIbsiLength), 0, 4);
            ms.Write(BitConverter.GetBytes(nMethod), 0, 4);

            // boot flag
            Item item1 = UpdateInfo.FWInfo.GetItemFromRecv("SYMBIAN_BOOT_FLAG");
            // The flag is 1 only when the item exists and its data is exactly "1"; anything else,
            // including a missing item, sends 0.
            int boot_flag = (item1 != null && item1.Data == "1") ? 1 : 0;
            ms.Write(BitConverter.GetBytes(boot_flag), 0, 4);

            foreach (string strFile in fileList)
            {
                // The prefix is the character count, not the byte count. Each char then writes
                // exactly 2 bytes, which keeps the total equal to nIbsiLength.
                ms.Write(BitConverter.GetBytes(strFile.Length), 0, 4);

                for (int i = 0; i < strFile.Length; i++)
                {
                    ms.Write(BitConverter.GetBytes(strFile[i]), 0, 2);
                }
            }

            byte[] send = new byte[nIbsiLength];
            send = ms.ToArray();

            this._ipc.Write(send, nIbsiLength);

            // wait start
            if (this._nextWaitEvent.WaitOne(60000) == false)
            {
                // Only IpcEventStartRecv releases the wait; on timeout NOT_READY is reported and
                // the IPC session is ended.
                this.SendReport(DownInfo.NOT_READY, 0, "");
                this._ipc.EndIPC();
            }
        }

        /// <summary>
        /// This handler and the remaining IPC handlers accept every event with an empty message, so
        /// error, progress, end and wait events produce no report here.
        /// </summary>
        protected override bool IpcEventErrorRecv(uint code, out string displayStr)
        {
            displayStr = "";

            return true;
        }

        protected override bool IpcEventStartRecv(out string displayStr)
        {
            this._nextWaitEvent.Set();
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

        #endregion

    }
}
