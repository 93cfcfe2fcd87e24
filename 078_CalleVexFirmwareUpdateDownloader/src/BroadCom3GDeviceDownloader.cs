/*
 * Drives the firmware download for one phone family, with a QSC variant chosen from the device
 * platform and a preconfig mode chosen from the registry and the firmware item list. Pre-download
 * checks talk to the phone with AT commands. Before each query the connection is switched to
 * TargetMode.PHONE_MODE_KIES, and afterwards it is switched back to NormalMode. Other checks read
 * serial port names from the registry. StartDownToDevice starts the loader, packs the firmware
 * file paths into a length-prefixed binary block, writes it over the inherited IPC channel and
 * blocks on _nextWaitEvent. The IPC event handlers set that event or _isWaitStart, so they pace
 * those waits; in preconfig mode they also report WAIT_END.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.AccessControl;
using Microsoft.Win32;
using CalleVex.FirmwareUpdate.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Resources;

namespace CalleVex.FirmwareUpdate.Downloader
{
    /// <summary>
    /// _isQSC and _isPreConfig are settled once in the constructor. The later checks, the loader
    /// name, the file key prefix and the extra preconfig wait phase all branch on them.
    /// </summary>
    public class BroadCom3GDeviceDownloader : DeviceDownloader
    {
        /// <summary>
        /// True when DevicePlatform equals "QSCGSM", ignoring case. It switches the loader name,
        /// the file key prefix and the serial port marker.
        /// </summary>
        private bool _isQSC = false;
        /// <summary>
        /// True only for QSC devices whose registry PreConfig is "true" and whose firmware info
        /// holds a non-empty QSCGSM_FACTORYFS_PATH item. It skips the free space check, sets the
        /// preconfig flag word in the IPC block and adds the wait phase after download starts.
        /// </summary>
        private bool _isPreConfig = false;
        /// <summary>
        /// Set by IpcEventWaitRecv for any option other than 1 and read by the preconfig loop in
        /// StartDownToDevice. Being volatile, it is reread on every pass of that loop instead of
        /// being cached.
        /// </summary>
        private volatile bool _isWaitStart = false;
        public BroadCom3GDeviceDownloader(UpdateDeviceInfo Info, IDeviceManagement deviceManagement)
            : base(Info, deviceManagement)
        {
            // ToUpper makes the match case-insensitive, so "qscgsm" also selects the QSC path.
            if (UpdateInfo.DevicePlatform.ToUpper().CompareTo("QSCGSM") == 0)
            {
                _isQSC = true;
            }

            if (_isQSC)
            {

                // A missing FUS key or a missing PreConfig value both leave the default "true", so
                // preconfig stays possible unless the registry says otherwise. Only an exact,
                // case-sensitive "true" passes the check below.
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");
                string PreConfig = "true";
                if (regKey != null)
                {
                    PreConfig = (string)regKey.GetValue("PreConfig", "true");
                }


                if (PreConfig.CompareTo("true") == 0)
                {
                    // Preconfig also needs a factory file system image in the received firmware
                    // info; null or empty data leaves _isPreConfig false.
                    Item item = UpdateInfo.FWInfo.GetItemFromRecv("QSCGSM_FACTORYFS_PATH");
                    if (item != null && item.Data != null && item.Data != "")
                    {
                        _isPreConfig = true;
                    }
                }
            }
            // Called last, so emergencyKeyType is settled before any guide text is requested; it
            // depends only on ModelName.
            SetEmergencyKeyType();
        }

        public override bool NeedToBackUp
        {
            get
            {
                // Backup is required only when the Setting_1 value under the FUS key equals
                // 91929394 and the device supports the app profile category. A missing key or
                // value gives 0, and so false.
                int nCheckBackUp = 0;
                RegistryKey regKey;
                regKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");
                if (regKey != null)
                {
                    nCheckBackUp = (int)regKey.GetValue("Setting_1", 0);
                }
                if (nCheckBackUp == 91929394 && UpdateInfo.Device.CheckSupportApp(PROFILECATEGORY_DEVICE.SupportApp))
                {
                    return true;
                }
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
            //특정 통신사의 경우, 데이터 백업을 제거한다
            if ((UpdateInfo.ProductCode.ToUpper().CompareTo("LGT") == 0) ||
                (UpdateInfo.ProductCode.ToUpper().CompareTo("RENLENIX") == 0) ||
                (UpdateInfo.ProductCode.ToUpper().CompareTo("SKT") == 0))
            {
                // The product code comparisons use ToUpper, so case does not matter; the empty
                // string means no backup caution text for these codes.
                return "";
            }
            return Res.FWU_Caution_DataBackup;
        }

        public override string GetEmergencyGuide1()
        {
            return Res.FWU_Recovery_Caution_Desc3;
        }

        public override string GetEmergencyGuide2()
        {
            // emergencyKeyType comes from SetEmergencyKeyType, which the constructor runs, so this
            // branch follows ModelName.
            if (emergencyKeyType == EmergencyKeyType.ANDROID_POWER_ONLY)
            {
                return Res.FWU_EmergencyKeyStirngForPowerOnly;
            } 
            else
            {
                return Res.FWU_EmergencyKeyStirngForBrooklyn;
            }
                       
        }

        public override void SetEmergencyKeyType()
        {
            // Only the models SHW-M120S and GT-B2710, in any case, use the power-only key type;
            // every other model gets NORMAL.
            if ((UpdateInfo.ModelName.ToUpper().CompareTo("SHW-M120S") == 0) || (UpdateInfo.ModelName.ToUpper().CompareTo("GT-B2710") == 0))
            {
                emergencyKeyType = EmergencyKeyType.ANDROID_POWER_ONLY;
            }
            else
            {
                emergencyKeyType = EmergencyKeyType.NORMAL;
            }
        }

        public override EmergencyKeyType GetEmergencyKeyType()
        {
            return emergencyKeyType;
        }

        public override string GetCompleteGuide1()
        {
            return Res.FWU_Complete_Desc2;
        }

        public override string GetCompleteGuide2()
        {
            return "";
        }

        public override string GetServiceGuide1()
        {
            // The heading text is returned only when Description has content; GetServiceGuide2
            // supplies the Description itself.
            if ((UpdateInfo.Description != null) && (UpdateInfo.Description != "") && (UpdateInfo.Description.Length > 0))
            {
                return Res.FWU_Service_Desc1;
            }

            return "";
        }

        public override string GetServiceGuide2()
        {
            // Returns the raw description, so an empty Description yields "" just as null does.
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
            // isContinue is always false on return; only the bool result signals pass or fail.
            errorString = "";
            isContinue = false;

            // This registry read only writes a trace line when PreConfig is "false"; it does not
            // change the result.
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");
            if (regKey != null)
            {
                string PreConfig = (string)regKey.GetValue("PreConfig", "true");
                if (PreConfig.CompareTo("false") == 0)
                {
                    FirmwareUpdateInfo.WriteTraceNotUseReg("Check PreConfig Pass");
                }
            }

            //항상 Pass
            if (_isPreConfig)
            {
                // Preconfig skips the device check entirely and returns before the phone mode is
                // touched.
                return true;
            }

            int iDeviceIO = Convert.ToInt32(UpdateInfo.DeviceID);    //Device IO
            //Kies의 레지스트리 값을구한다
            IDeviceConnection deviceConnection = UpdateInfo.Device.DeviceConnectionList[0];
            bool bAT = false;
            String retString;
            ulong PFSMinSize = 0;

            string strCaution = "";
            try
            {
                // The first PSFMemory entry is a byte count, turned into megabytes plus a 5 MB
                // margin for the default caution; e.g. "10485760" gives 10 + 5 = 15. A parse
                // failure is only logged and leaves strCaution empty.
                PFSMinSize = Convert.ToUInt64(UpdateInfo.PSFMemory[0]);
                PFSMinSize = PFSMinSize / 1024 / 1024 + 5;
                strCaution = String.Format(Res.FWU_PFS_Low_Caution, PFSMinSize);
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.StackTrace);
            }

            // The AT query runs in TargetMode.PHONE_MODE_KIES. Both the normal return and the
            // exception path below restore NormalMode.
            deviceConnection.SetPhoneMode(TargetMode.PHONE_MODE_KIES);
            bAT = DeviceManagement.RunATCommand(iDeviceIO, "AT+PFS?\r\n", out retString);

            if (bAT)
            {
                string strCMD = "";
                // The reply prefix decides the parse; with "+EPFS:" each value is matched against
                // the next PSFMemory slot.
                if (retString.Contains("EPFS")) //not supported yet in OneNand
                {
                    strCMD += "+EPFS:";
                }
                else //nand
                {
                    strCMD += "+PFS:";
                }

                //retString = +PFS: CURRENT;TARGET, ex) "+PFS: 472528;1401500"
                string strPFSValue = retString.Substring(retString.IndexOf(strCMD) + strCMD.Length);
                // Drops the trailing OK status so the last field parses as a number. E.g. "+PFS:
                // 472528;1401500\r\n\r\nOK" leaves " 472528;1401500", and Convert.ToUInt64 accepts
                // the leading space.
                strPFSValue = strPFSValue.Replace("\r\n\r\nOK", "");
                strPFSValue.Trim();

                // Each field is a current free size, compared in order with the minimum held at a
                // PSFMemory index.
                string[] splitValue = strPFSValue.Split(new Char[] { ';' });

                try
                {
                    // KIES는 + EOM;PFS;CFS;ATFS;UBIFS 이렇게 5개가 온다'
                    // OneNand 는 PFS만 Return,  When phone is OneNand device, phone sends only received PFS value.
                    for (int i = 0; i < splitValue.Length; i++)
                    {
                        // posMinSize is the PSFMemory index for this field: i for +PFS, and i + 1
                        // for +EPFS, where the final field is not compared at all.
                        int posMinSize = i;
                        // PFS가 + EOM;PFS;CFS;ATFS 이렇게 되므로 index를 하나씩 증가 시킨다.
                        if (strCMD.Contains("EPFS"))
                        {
                            posMinSize++;
                            if (i == splitValue.Length - 1)
                            {
                                break;
                            }
                        }

                        // A field at or below its minimum fails the check; e.g. 472528 against a
                        // minimum of 500000 fails. The loop goes on, so when several fields fail,
                        // the message for the last one is kept.
                        if (Convert.ToUInt64(splitValue[i]) <= Convert.ToUInt64(UpdateInfo.PSFMemory[posMinSize]))
                        {
                            bAT = false;
                            // The message shows the minimum in megabytes plus 5; e.g. 2097152
                            // bytes gives 2 + 5 = 7. Index 0 reuses strCaution, and indexes above
                            // 4 set no message.
                            ulong u64TargetSize = Convert.ToUInt64(UpdateInfo.PSFMemory[posMinSize]);
                            u64TargetSize = u64TargetSize / 1024 / 1024 + 5;
                            switch (posMinSize)
                            {
                                case 0:
                                    errorString = strCaution;
                                    break;

                                case 1:
                                    errorString = String.Format(Res.FWU_Caution_PFS1, u64TargetSize);
                                    break;

                                case 2:
                                    errorString = String.Format(Res.FWU_Caution_PFS2, u64TargetSize);
                                    break;

                                case 3:
                                    errorString = String.Format(Res.FWU_Caution_PFS3, u64TargetSize);
                                    break;

                                case 4:
                                    errorString = String.Format(Res.FWU_Caution_PFS4, u64TargetSize);
                                    break;
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                    // Any parse or index error fails the check with this fixed message, for
                    // example a non-numeric field or more fields than PSFMemory holds.
                    errorString = "PFS Exception";
                    deviceConnection.SetPhoneMode(TargetMode.NormalMode);
                    FirmwareUpdateInfo.WriteTraceNotUseReg(errorString);
                    return false;
                }
            }

            deviceConnection.SetPhoneMode(TargetMode.NormalMode);
            // True only when the AT command succeeded and no field fell to or below its minimum.
            return bAT;
        }

        #region ForDebug

        private bool CheckNavigation()
        {
            // Returns true only when the AT command succeeds and the number after "+CHKNAVI:" is
            // 1. A non-numeric reply throws out of the method.
            bool navigation = false;
            int iDeviceIO = Convert.ToInt32(UpdateInfo.DeviceID);    //Device IO
            String responsText;

            navigation = DeviceManagement.RunATCommand(iDeviceIO, "AT+CHKNAVI?\r\n", out responsText);
            if (navigation)
            {
                string findString = "+CHKNAVI:";
                string strChkMemSize = responsText.Substring(responsText.IndexOf(findString) + findString.Length);
                strChkMemSize = strChkMemSize.Replace("\r\n\r\nOK", "");
                strChkMemSize.Trim();

                if (Convert.ToInt32(strChkMemSize) == 1)
                {
                    navigation = true;
                }
                else
                {
                    navigation = false;
                }
            }

            return navigation;
        }

        private bool CheckMMC()
        {
            // Returns true only when the AT command succeeds, the number after "+DEVEXTMEMINSCHK:"
            // is non-zero, and a removable disk on the same device has at least 100 MB free.
            bool bMmc = false;
            int iDeviceIO = Convert.ToInt32(UpdateInfo.DeviceID);    //Device IO
            String responsText;

            bMmc = DeviceManagement.RunATCommand(iDeviceIO, "AT+DEVEXTMEMINSCHK?\r\n", out responsText);
            if (bMmc)
            {
                string findString = "+DEVEXTMEMINSCHK:";
                string strChkMemSize = responsText.Substring(responsText.IndexOf(findString) + findString.Length);
                strChkMemSize = strChkMemSize.Replace("\r\n\r\nOK", "");
                strChkMemSize.Trim();

                if (Convert.ToInt32(strChkMemSize) == 0)
                {
                    bMmc = false;
                }

                if (bMmc == true)
                {
                    IDeviceConnection selectedDeviceConnection = null;
                    // Finds the connection whose ID matches the device ID, so the removable disks
                    // of its parent device can be scanned next.
                    foreach (IDevice device in DeviceManagement.DeviceList)
                    {
                        foreach (IDeviceConnection deviceConnection in device.DeviceConnectionList)
                        {
                            if (deviceConnection.DeviceConnectionID == iDeviceIO)
                            {
                                selectedDeviceConnection = deviceConnection;
                                break;
                            }
                        }
                    }

                    ulong ulFreeSize = 0;
                    foreach (IDeviceConnection deviceConnection in selectedDeviceConnection.Parent.DeviceConnectionList)
                    {
                        if (deviceConnection.VolumeInfo == VolumeInfo.VOLUME_REMOVABLE_DISK)
                        {
                            // Converts free space from bytes to whole megabytes; with several
                            // removable disks, the last one scanned decides. E.g. 2147483648 bytes
                            // gives 2048 MB, which passes.
                            ulFreeSize = FileService_.GetDriveFreeSpace(deviceConnection, (uint)deviceConnection.HarewareIndex);
                            ulFreeSize = ulFreeSize / 1024 / 1024;
                        }
                    }

                    if (ulFreeSize < 100)
                    {
                        bMmc = false;
                    }
                }
            }
            return bMmc;
        }

        #endregion

        public override bool PostFreeSpaceChecker(string downFilePath, out string errorString)
        {
            // No post-download space check is done for this family; CompareVersion below likewise
            // always succeeds.
            errorString = "";
            return true;
        }

        public override bool CompareVersion()
        {
            return true;
        }

        //Check Port
        public override bool PortSearch()
        {
            // Substring markers for serial port value names, checked in order. The empty last
            // entry stops the inner loop below.
            string[] extension = {"sscdserd", 
                                   "sscd", 
                                   "ssudserd", 
                                   "ssudmdm", 
                                   "ssce", 
                                   "qcusb", 
                                   "\\device\\ssbcmdm", 
                                   "\\device\\ss_bmdm", 
                                   ""}; //It must end with padding

            string[] stringValue;

            //레지스트리 에딧터를 이용해서 값을 얻어옴
            RegistryKey key = Registry.LocalMachine.OpenSubKey("HARDWARE\\DEVICEMAP\\SERIALCOMM\\", RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.ExecuteKey);

            // Without the SERIALCOMM key no port can be found, so the search fails.
            if (key == null)
            {
                return false;
            }

            // 바인딩된 유요한 키의 값들을 얻어온다
            stringValue = key.GetValueNames();

            // 각각의 키의 값들을 가져와 원하는 문자열이있는지 체크
            uint portCount = 0;
            // Only the value names from GetValueNames are matched against the markers.
            for (int i = 0; i < key.ValueCount; i++)
            {
                string port = (string)Registry.GetValue(key.Name, stringValue[i], "");
                port = port.Substring(3);
                // QSC devices count names containing "ssceserd", case-sensitive. Other devices
                // count names containing any marker, after lowercasing the name.
                if (_isQSC)
                {
                    if (stringValue[i].Contains("ssceserd"))
                    {
                        portCount++;
                    }
                }
                else
                {
                    // One value name can match several markers (for example "sscdserd" also
                    // contains "sscd"); it is counted once.
                    for (int j = 0; extension[j].Length > 0; j++)
                    {
                        if (stringValue[i].ToLower().Contains(extension[j]))
                        {
                            portCount++;
                            break;
                        }
                    }
                }
            }

            // Exactly one matching port is required; none, or several such as two attached phones
            // giving 2, both fail.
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
            // The AT query runs in TargetMode.PHONE_MODE_KIES, and NormalMode is set again just
            // before returning.
            deviceConnection.SetPhoneMode(TargetMode.PHONE_MODE_KIES);
            bool batteryLevelCheckValue = false;

            string retString;
            string strBatteryLevelCheck = "No Response";
            batteryLevelCheckValue = DeviceManagement.RunATCommand(iDeviceIO, "AT+BATGETLEVEL?\r\n", out retString);
            if (batteryLevelCheckValue)
            {
                //retString = "+BATGETLEVEL=1; VOLT=3900mV"
                // A reply without the voltage field or unit fails the check.
                try
                {
                    string findString1 = "BATGETLEVEL=";
                    // For "+BATGETLEVEL=1; VOLT=3900mV", the text between "VOLT=" and "mV" parses
                    // to 3900, which is not below 3850, so the check passes; 3800 would fail.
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
                    // The voltage is kept as text for the registry write below, even when it is
                    // under the limit.
                    strBatteryLevelCheck = nVolt.ToString();
                }
                catch (Exception ex)
                {
                    batteryLevelCheckValue = false;
                    FirmwareUpdateInfo.WriteTraceNotUseReg(ex.ToString());
                }
            }

            RegistryKey regKey;
            // The reading is stored only if the per-device key already exists. It holds the
            // voltage, or "No Response" when the command failed or its reply did not parse.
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
                    DeviceManagement.DisableAutoConnectForFUS("04E8", "", (uint)System.Diagnostics.Process.GetCurrentProcess().Id);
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
                if (DeviceManagement != null)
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
            // The loader name is "QSCGSM" for QSC devices, "BROADCOM3G_CDMA" for model SCH-F859 in
            // any case, and "BROADCOM3G" otherwise.
            if (_isQSC)
            {
                StartBinaryLoaderMgr("QSCGSM");
            }
            else
            {
                if (UpdateInfo.ModelName.ToUpper().CompareTo("SCH-F859") == 0)
                {
                    StartBinaryLoaderMgr("BROADCOM3G_CDMA");
                }
                else
                {
                    StartBinaryLoaderMgr("BROADCOM3G");
                }
            }
        }

        protected override void StartDownToDevice()
        {
            // The loader is started before the index block is written to the IPC channel.
            StartBinaryLoaderMgr();

            string[] temp = { /*NORMALGSM*/
                                                "NORMALGSM_AMSS_PATH",		 			    /*Binary1*/
                                                "NORMALGSM_BOOT_PATH",				        /*Binary2*/
                                                "NORMALGSM_FACTORYFS_PATH",		            /*Binary3*/
                                                "NORMALGSM_RSRC1_PATH",		                /*Binary4*/
                                                "NORMALGSM_RSRC2_PATH",		                /*Binary5*/
                                                "NORMALGSM_IMEI_PATH",		                /*Binary6*/
                                                "NORMALGSM_APPS_PATH",		                /*Binary7*/
                                                "NORMALGSM_SHP_APP_PATH",		            /*Binary8*/
                                                "NORMALGSM_PFS_PATH",		                /*Binary9*/
                                                "NORMALGSM_FOTA_PATH"				        /*Binary10*/
                                             };

            // For QSC devices every key swaps the "NORMAL" prefix for "QSC"; e.g.
            // "NORMALGSM_AMSS_PATH" becomes "QSCGSM_AMSS_PATH".
            if (_isQSC)
            {
                for (int i = 0; i < temp.Length; i++)
                {
                    temp[i] = temp[i].Replace("NORMAL", "QSC");
                }
            }

            if (localTest)
            {
                MakeXML(temp);				// Test 용으로 XML 파일만 다시 만들어 준다.
            }

            // Each key keeps its slot: a missing or empty item adds "", so the ten positions stay
            // in order.
            List<string> downloadFileList = new List<string>();
            foreach (string function in temp)
            {
                Item item = UpdateInfo.FWInfo.GetItemFromRecv(function);
                if (item != null && item.Data != null && item.Data != "")
                {
                    downloadFileList.Add(UpdateInfo.UpgradeFilePath + "\\" + item.Data);
                }
                else
                {
                    downloadFileList.Add("");
                }
            }

            int iDownloadMode = 4;		// JTAG : 1, PREFLASH : 2, DOWNLOAD : 3, AUTO_FOTA : 4

            int dataSize = 0;

            // The header is three 4-byte ints, and each file adds a 4-byte length plus 2 bytes per
            // character. E.g. ten empty slots give 12 + 10 * 4 = 52 bytes.
            dataSize = 4		//Size
                                            + 4		//Type
                                            + 4;		//Delete flag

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

            // Preconfig
            int isPreConfig = 0;
            if (_isPreConfig)
            {
                isPreConfig = 1;
            }
            // The header order is total size, download mode, preconfig flag (1 or 0), followed by
            // the file entries in slot order.
            msXMLIndexFile.Write(BitConverter.GetBytes(isPreConfig), 0, 4);


            foreach (String file in downloadFileList)
            {
                // The length is a character count, not a byte count; each character is then
                // written as its 2-byte UTF-16 code unit.
                msXMLIndexFile.Write(BitConverter.GetBytes(file.Length), 0, 4);
                for (int i = 0; i < file.Length; i++)
                {
                    msXMLIndexFile.Write(BitConverter.GetBytes(file[i]), 0, 2);
                }
            }
            byte[] temp2 = new byte[dataSize];
            temp2 = msXMLIndexFile.ToArray();
            // The whole block, whose length equals dataSize, goes to the loader in one write.
            _ipc.Write(temp2, dataSize);

            // Wait
            if (!_nextWaitEvent.WaitOne(60000))
            {
                // Fires when neither IpcEventStartRecv nor IpcEventWaitRecv with option 1 sets the
                // event within 60 seconds; NOT_READY is reported and the IPC channel is ended.
                SendReport(DownInfo.NOT_READY, 0, "");
                _ipc.EndIPC();
                return;
            }

            if (_isPreConfig)
            {
                // The preconfig phase loops until IpcEventWaitRecv sets _isWaitStart, then waits
                // up to 120 seconds per signal. The third signal ends the phase, and a timeout
                // reports WAIT_END then DOWN_ERROR.
                int waitCnt = 0;
                while (_isPreConfig)
                {
                    if (_isWaitStart)
                    {
                        if (!_nextWaitEvent.WaitOne(120000))
                        {
                            SendReport(DownInfo.WAIT_END, 0, "");
                            SendReport(DownInfo.DOWN_ERROR, 0, "");
                            break;
                        }
                        else
                        {
                            if (++waitCnt == 3)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        // NAVIGATION 은 Download 지원 CMD 이므로 사용하지 않음.
        private bool StartNavigationDownload()
        {
            // Always returns false.
            bool bValue = false;
            return bValue;
        }

        protected override bool IpcEventErrorRecv(uint code, out string displayStr)
        {
            // BROADCOM3G's error codes are different slightly from QSC's error codes
            // Disable Waiting the user response for QSC
            if (_isPreConfig)
            {
                // In preconfig mode an error reports WAIT_END; the error code itself is not
                // examined, and the event is accepted.
                SendReport(DownInfo.WAIT_END, 0, "");
            }
            displayStr = "";
            return true;
        }

        protected override bool IpcEventStartRecv(out string displayStr)
        {
            // Releases the 60-second wait in StartDownToDevice, or counts as one of the three
            // signals in the preconfig loop.
            _nextWaitEvent.Set();

            displayStr = "";
            return true;
        }

        protected override bool IpcEventProgressRecv(uint option, out string displayStr, uint CurrentSize)
        {
            // Progress does not set _nextWaitEvent here, so it never advances the waits in
            // StartDownToDevice.
            displayStr = "";
            return true;
        }

        protected override bool IpcEventEndRecv(out string displayStr)
        {
            if (_isPreConfig)
            {
                // In preconfig mode the end event reports WAIT_END.
                SendReport(DownInfo.WAIT_END, 0, "");
            }
            displayStr = "";
            return true;
        }

        protected override bool IpcEventWaitRecv(uint option, out string displayStr)
        {
            // 1은 preconfig end, 그 외는 wait start
            if (option == 1)
            {
                // Setting the event advances the 60- or 120-second waits. Setting _isWaitStart
                // lets the preconfig loop begin its timed waits.
                _nextWaitEvent.Set();
            }
            else
            {
                _isWaitStart = true;
            }
            displayStr = "";
            return true;
        }
    }
}
