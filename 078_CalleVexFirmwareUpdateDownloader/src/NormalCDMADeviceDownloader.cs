/*
 * Handles firmware download for a CDMA device type with a single binary. Most guide, space and
 * version queries return fixed answers. The real checks are a battery voltage query over AT
 * commands and a count of matching serial ports in the registry. StartDownToDevice starts the
 * "NORMALCDMA" loader, builds a length-prefixed block holding the binary path and an SS_DL.dll
 * path, writes it over the inherited IPC channel and waits up to 60 seconds on _nextWaitEvent.
 * IpcEventStartRecv and IpcEventProgressRecv set that event; the other IPC handlers only accept
 * their events.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Microsoft.Win32;

using CalleVex.FirmwareUpdate.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;

namespace CalleVex.FirmwareUpdate.Downloader
{
    /// <summary>
    /// Keeps no fields of its own. The emergency key type is fixed as power-only when the
    /// constructor runs.
    /// </summary>
    public class NormalCDMADeviceDownloader : DeviceDownloader
    {
        public NormalCDMADeviceDownloader(UpdateDeviceInfo Info, IDeviceManagement deviceManagement)
            : base(Info, deviceManagement)
        {
            // Always yields ANDROID_POWER_ONLY, matching the power-only text returned by
            // GetEmergencyGuide2.
            SetEmergencyKeyType();
        }

        public override bool NeedToBackUp
        {
            get
            {
                // This device type never asks for a backup before download.
                return false;
            }
        }

        public override bool KeepBinaryForEmergencyMode
        {
            get
            {
                return true;
            }
        }

        public override ConnectedDeviceType GetDeviceType()
        {
            return ConnectedDeviceType.QUAVILOR_PHONE_GENERAL;
        }

        public override string GetCautionGuide1()
        {
            return Res.FWU_Caution_DataBackup;
        }

        public override string GetEmergencyGuide1()
        {

            return Res.FWU_Recovery_Caution_Desc3;
        }

        public override string GetEmergencyGuide2()
        {
            return Res.FWU_EmergencyKeyStirngForPowerOnly;
        }

        public override string GetCompleteGuide1()
        {
            return Res.FWU_Complete_Desc2;
        }

        public override void SetEmergencyKeyType()
        {
            emergencyKeyType = EmergencyKeyType.ANDROID_POWER_ONLY;
        }

        public override EmergencyKeyType GetEmergencyKeyType()
        {
            return emergencyKeyType;
        }


        public override string GetCompleteGuide2()
        {
            return "";
        }

        public override string GetServiceGuide1()
        {
            // The heading is returned only when Description has content; GetServiceGuide2 returns
            // the Description itself.
            if ((UpdateInfo.Description != null) && (UpdateInfo.Description != "") && (UpdateInfo.Description.Length > 0))
            {
                return Res.FWU_Service_Desc1;
            }

            return "";
        }

        public override string GetServiceGuide2()
        {
            if (UpdateInfo.Description != null)
            {
                return UpdateInfo.Description;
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

        public override bool PreFreeSpaceChecker(out string errorString, out bool isContinue)
        {
            errorString = "";
            isContinue = false;
            // No free space check is done: the method always passes, with isContinue false.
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
            string[] stringValue;
            // Only the first entry is used as a marker below.
            string[] viSS_SERIAL = { "sscdserd", "" };


            //레지스트리 에딧터를 이용해서 값을 얻어옴
            RegistryKey key = Registry.LocalMachine.OpenSubKey("HARDWARE\\DEVICEMAP\\SERIALCOMM\\", RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.ExecuteKey);

            if (key == null)
            {
                return false;
            }

            // 바인딩된 유요한 키의 값들을 얻어온다
            stringValue = key.GetValueNames();

            // 각각의 키의 값들을 가져와 원하는 문자열이있는지 체크
            uint portCount = 0;

            // Counts value names containing "sscdserd", case-sensitive; e.g. two attached devices
            // give a count of 2, which fails the check below.
            for (int i = 0; i < key.ValueCount; i++)
            {
                if (stringValue[i].Contains(viSS_SERIAL[0]))
                {
                    portCount++;
                }
            }

            //유효한 포트가 넘어와야 한다
            if (portCount != 1)
            {
                return false;
            }

            return true;
        }

        public override bool BatteryLevelCheck()
        {
            int iDeviceIO = Convert.ToInt32(UpdateInfo.DeviceID);    //Device IO
            //Kies의 레지스트리 값을구한다
            IDeviceConnection deviceConnection = UpdateInfo.Device.DeviceConnectionList[0];
            // The AT command below is sent in PHONE_MODE_KIES; the mode is set back to normal
            // before return.
            deviceConnection.SetPhoneMode(TargetMode.PHONE_MODE_KIES);
            bool batteryLevelCheckValue = false;

            string retString;
            string strBatteryLevelCheck = "No Response";
            batteryLevelCheckValue = DeviceManagement.RunATCommand(iDeviceIO, "AT+BATGETLEVEL?\r\n", out retString);
            if (batteryLevelCheckValue)
            {
                //retString = "+BATGETLEVEL=1; VOLT=3900mV"
                string findString1 = "BATGETLEVEL=";
                // Expects a reply like "+BATGETLEVEL=1; VOLT=3900mV"; a reply without the voltage
                // field or unit fails the check.
                try
                {
                    // For "+BATGETLEVEL=1; VOLT=3900mV", the text between "VOLT=" and "mV" parses
                    // to 3900, which passes. Any value below 3850 fails, and a missing " VOLT=" or
                    // "mV" throws into the catch.
                    string strBATGETLEVEL = retString.Substring(0, retString.IndexOf(" VOLT="));
                    strBATGETLEVEL = strBATGETLEVEL.Substring(strBATGETLEVEL.IndexOf(findString1) + findString1.Length);
                    strBATGETLEVEL.Trim();

                    string findString2 = "VOLT=";
                    string volt = retString.Substring(retString.IndexOf(findString2) + findString2.Length);
                    volt.Trim();
                    volt = volt.Substring(0, volt.IndexOf("mV"));
                    int nVolt = int.Parse(volt);        // 3200

                    FirmwareUpdateInfo.WriteTraceNotUseReg(
                               String.Format("Response : {0}, Volt : {1} [Need more 3850mV]", retString, nVolt));

                    if (nVolt < 3850)
                    {
                        batteryLevelCheckValue = false;
                    }
                    // The voltage text is kept for the registry write even when it is under the
                    // limit.
                    strBatteryLevelCheck = nVolt.ToString();
                }
                catch (Exception ex)
                {
                    batteryLevelCheckValue = false;
                    FirmwareUpdateInfo.WriteTraceNotUseReg(ex.ToString());
                }
            }

            RegistryKey regKey;
            // The reading is written only if the per-device key already exists. "No Response" is
            // stored when the command failed or the reply did not parse.
            regKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies\\DeviceDB\\" + iDeviceIO);
            if (regKey != null)
            {
                Registry.SetValue(regKey.Name, "BatteryLv", strBatteryLevelCheck);
            }

            deviceConnection.SetPhoneMode(TargetMode.NormalMode);
            return batteryLevelCheckValue;

        }



        protected override void StopDeviceSpecificService()
        {
            // Stops the shared services first, then turns off auto-connect for "04E8" for this
            // process ID. Errors are traced and not rethrown.
            StopCommonOtherModuleService();
            try
            {
                if (DeviceManagement != null)
                {
                    DeviceManagement.DisableAutoConnectForFUS("04E8","",(uint)System.Diagnostics.Process.GetCurrentProcess().Id);
                }
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.ToString());
            }
        }

        protected override void ReStartDeviceSpecificService()
        {
            // Mirrors StopDeviceSpecificService: it restarts the shared services and re-enables
            // auto-connect for the same ID and process.
            StartCommonOtherModuleService();
            try
            {
                if(DeviceManagement != null)
                {
                    DeviceManagement.EnableAutoConnect("04E8", "", (uint)System.Diagnostics.Process.GetCurrentProcess().Id);
                }
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.ToString());
            }
        }

        public override bool ChangeToModemMode()
        {
            // 현재 SDK에서 모뎀 모드를 지원하지 않으므로 추가할 필요가 없음
            return true;
        }

        public override bool ChangeToDownloadMode()
        {

            // With no connections nothing is sent. The AT replies are ignored, and the method
            // returns true either way.
            if (UpdateInfo.Device.DeviceConnectionList.Count > 0)
            {
                IDeviceConnection deviceConnection = UpdateInfo.Device.DeviceConnectionList[0];
                deviceConnection.SetPhoneMode(TargetMode.PHONE_MODE_KIES);
                String retString;
                // ATZ and then AT+FUS? are sent in that order, after which TryToCloseReal closes
                // the connection.
                DeviceManagement.RunATCommand(deviceConnection.DeviceConnectionID, "ATZ\r\n", out retString);
                DeviceManagement.RunATCommand(deviceConnection.DeviceConnectionID, "AT+FUS?\r\n", out retString);
                DeviceManagement.TryToCloseReal(deviceConnection.DeviceConnectionID);
            }
            return true;
        }

        protected override void StartBinaryLoaderMgr()
        {
            StartBinaryLoaderMgr("NORMALCDMA");
        }

        protected override void StartDownToDevice()
        {
            // The loader is started before the index block is written to the IPC channel.
            StartBinaryLoaderMgr();
            string[] temp = {
                                                "NLCDMA_BIN_PATH"
	                                        };

            if (localTest)
            {
                MakeXML(temp);				// Test 용으로 XML 파일만 다시 만들어 준다.
            }

            List<string> downloadFileList = new List<string>();
            foreach (string function in temp)
            {
                Item item = UpdateInfo.FWInfo.GetItemFromRecv(function);
                // A missing item or empty Data still adds an empty slot, so the binary entry stays
                // first.
                if (item != null && item.Data != "")
                {
                    downloadFileList.Add(UpdateInfo.UpgradeFilePath + "\\" + item.Data);
                }
                else
                {
                    downloadFileList.Add("");
                }
            }

            // The SS_DL.dll path is always appended last, so the list always holds two entries.
            downloadFileList.Add(UpdateInfo.UpgradeFilePath + "\\" + "SS_DL.dll");

            int iDownloadMode = 5;		// JTAG : 1, PREFLASH : 2, DOWNLOAD : 3, AUTO_FOTA : 4, UPLOAD :5

            int dataSize = 0;

            // The header is two 4-byte ints, with no preconfig flag, and each entry adds 4 bytes
            // plus 2 per character. E.g. paths of 20 and 30 characters give 8 + 44 + 64 = 116
            // bytes.
            dataSize = 4		//Size
                                            + 4;      //Type

            foreach (string file in downloadFileList)
            {
                //File Name Size
                dataSize += 4;

                // File Name
                dataSize += file.Length * 2;		//유니코드로 하므로 *2를 해준다
            }


            MemoryStream msXMLIndexFile = new MemoryStream(dataSize);

            // Size of Binary
            msXMLIndexFile.Write(BitConverter.GetBytes(dataSize), 0, 4);

            // Type
            msXMLIndexFile.Write(BitConverter.GetBytes(iDownloadMode), 0, 4);

            foreach (String file in downloadFileList)
            {
                // The length is a character count; each character is then written as its 2-byte
                // UTF-16 code unit.
                msXMLIndexFile.Write(BitConverter.GetBytes(file.Length), 0, 4);
                for (int i = 0; i < file.Length; i++)
                {
                    msXMLIndexFile.Write(BitConverter.GetBytes(file[i]), 0, 2);
                }
            }

            byte[] temp2 = new byte[dataSize];
            temp2 = msXMLIndexFile.ToArray();
            _ipc.Write(temp2, dataSize);

            // Wait
            if (!_nextWaitEvent.WaitOne(60000))
            {
                // Fires when no start or progress event arrives within 60 seconds; NOT_READY is
                // reported and the IPC channel is ended.
                SendReport(DownInfo.NOT_READY, 0, "");
                _ipc.EndIPC();
            }

        }

        // Event Function

        protected override bool IpcEventErrorRecv(uint code, out string displayStr)
        {
            // The error, end and wait events need no action for this device and are accepted with
            // empty display text.
            displayStr = "";
            return true;
        }

        protected override bool IpcEventStartRecv(out string displayStr)
        {
            _nextWaitEvent.Set();
            displayStr = "";
            return true;
        }

        protected override bool IpcEventProgressRecv(uint option, out string displayStr, uint CurrentSize)
        {
            // Progress also sets the event, so either a start or a progress message ends the
            // 60-second wait.
            _nextWaitEvent.Set();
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
