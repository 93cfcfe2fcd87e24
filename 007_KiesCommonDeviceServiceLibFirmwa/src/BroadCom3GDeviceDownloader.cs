/*
 * Runs the firmware download for one phone family using AT commands and an IPC channel to a binary
 * loader helper. The constructors set two flags that steer port search, loader choice, image item
 * names and the wait loop after the download starts. `_isQSC` is set for the QSCGSM platform, and
 * `_isPreConfig` for a QSC device whose registry flag allows it and whose received firmware info
 * has a factory filesystem path. The pre-download checks for free space and battery switch the
 * phone to FUS mode, send an AT query, parse the reply and switch back to the normal phone mode.
 * `StartDownToDevice` packs the image paths into a length-prefixed buffer, writes it to IPC, and
 * then blocks on `_nextWaitEvent`. The IPC start and wait callbacks set that event, and the wait
 * callback also sets `_isWaitStart`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;
using System.Diagnostics;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Interface.Device;
using Kies.Locale;
using Kies.Locale.Resources;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader
{
    public class BroadCom3GDeviceDownloader : DeviceDownloader, IFUSDeviceDownloader
    {
        public IFUSUpdateDeviceInfo _itfUpdateDeviceInfo { get; set; }

        /// <summary>
        /// True only when the device platform, upper-cased, equals "QSCGSM". Only the constructors
        /// assign it.
        /// </summary>
        private bool _isQSC;
        /// <summary>
        /// Set only for a QSC device when the PreConfig registry value is "true" or absent and the
        /// QSCGSM_FACTORYFS_PATH item has non-empty data.
        /// </summary>
        private bool _isPreConfig;
        /// <summary>
        /// Volatile because `IpcEventWaitRecv` sets it from the IPC side while the pre-config loop
        /// in `StartDownToDevice` polls it.
        /// </summary>
        private volatile bool _isWaitStart;

        public BroadCom3GDeviceDownloader(IFUSUpdateDeviceInfo itfUpdateDeviceInfo, IDeviceHelper deviceHelper)
            : base(itfUpdateDeviceInfo, deviceHelper)
        {
            // Stores the helper that later AT commands, phone mode switches and auto-connect calls
            // go through.
            this._deviceHelper = deviceHelper;

            this._itfUpdateDeviceInfo = itfUpdateDeviceInfo;

            // Upper-casing first means "qscgsm" or "QscGsm" also selects the QSC path.
            if (_itfUpdateDeviceInfo.DevicePlatform.ToUpperInvariant().CompareTo("QSCGSM") == 0)
            {
                this._isQSC = true;
            }

            if (_isQSC)
            {
                RegistryKey nRegKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
                // A missing FUS key leaves this at "true", so pre-configuration then depends only
                // on the firmware item below.
                string sPreConfig = "true";
                if (nRegKey != null)
                {
                    sPreConfig = (string)nRegKey.GetValue("PreConfig", "true");
                }

                // Any stored value other than "true", for example "false", leaves `_isPreConfig`
                // false.
                if (sPreConfig.CompareTo("true") == 0)
                {
                    Item nItem = UpdateInfo.FWInfo.GetItemFromRecv("QSCGSM_FACTORYFS_PATH");

                    if (nItem != null)
                    {
                        // A missing item, null data or empty data leaves `_isPreConfig` false.
                        if (nItem.Data != null && nItem.Data != "")
                        {
                            this._isPreConfig = true;
                        }
                    }
                }
                if (nRegKey != null)
                {
                    nRegKey.Close();
                }
            }
            // Runs last and reads `UpdateInfo.ModelName`, so `UpdateInfo` must already be set by
            // the base constructor.
            this.SetEmergencyKeyType();
        }

        /// <summary>
        /// Sets the same QSC and pre-config flags as the other constructor, but does not store a
        /// device helper here.
        /// </summary>
        public BroadCom3GDeviceDownloader(IFUSUpdateDeviceInfo itfUpdateDeviceInfo)
            : base(itfUpdateDeviceInfo)
        {
            this._itfUpdateDeviceInfo = itfUpdateDeviceInfo;

            if (_itfUpdateDeviceInfo.DevicePlatform.ToUpperInvariant().CompareTo("QSCGSM") == 0)
            {
                this._isQSC = true;
            }

            if (_isQSC)
            {
                RegistryKey nRegKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
                string sPreConfig = "true";
                if (nRegKey != null)
                {
                    sPreConfig = (string)nRegKey.GetValue("PreConfig", "true");
                    nRegKey.Close();

                }

                if (sPreConfig.CompareTo("true") == 0)
                {
                    Item nItem = UpdateInfo.FWInfo.GetItemFromRecv("QSCGSM_FACTORYFS_PATH");

                    if (nItem != null)
                    {
                        if (nItem.Data != null && nItem.Data != "")
                        {
                            this._isPreConfig = true;
                        }
                    }
                }
            }
            this.SetEmergencyKeyType();
        }

        public override bool NeedToBackUp
        {
            // Returns false whatever Setting_1 holds in the registry.
            get
            {
                int nBackupUserData = 1;
                var nRegKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
                if (nRegKey != null)
                {
                    nBackupUserData = (int)nRegKey.GetValue("Setting_1", 0);
                    nRegKey.Close();
                }

                return false;
            }
        }

        public override bool KeepBinaryForEmergencyMode
        {
            get
            {
                // Always true for this device family.
                return true;
            }
        }

        public bool IsCompositeDevice()
        {
            // Mirrors the composite flag of the device info held in `UpdateInfo`.
            if (this.UpdateInfo._deviceInfo.IsCompositeDevice == false)
            {
                return false;
            }
            return true;
            
        }


        public override DeviceType GetDeviceType()
        {
            return DeviceType.Broadcom;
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
            // The key type was fixed by `SetEmergencyKeyType` in the constructor, so the message
            // follows the model name.
            if (this.emergencyKeyType == EmergencyKeyType.VolumeDown_PowerKey)
            {
                return (Res.MSG_FWU_EmergencyKeyStirngForPowerOnly);
            }
            else
            {
                return (Res.MSG_FWU_EmergencyKeyStirngForBrooklyn);
            }
        }

        public override void SetEmergencyKeyType()
        {
            // SHW-M120S and SHW-M210S must match exactly, while GT-B2710 matches as a substring.
            // For example, "gt-b2710xyz" upper-cases to contain "GT-B2710" and gets
            // `VolumeDown_PowerKey`. Every other model gets `Tx_Rx_GND_PowerOn`.
            if (this.UpdateInfo.ModelName.ToUpperInvariant().CompareTo("SHW-M120S") == 0 ||
                    this.UpdateInfo.ModelName.ToUpperInvariant().Contains("GT-B2710") == true ||
                    this.UpdateInfo.ModelName.ToUpperInvariant().CompareTo("SHW-M210S") == 0)
            {
                this.emergencyKeyType = EmergencyKeyType.VolumeDown_PowerKey;
            }
            else
            {
                this.emergencyKeyType = EmergencyKeyType.Tx_Rx_GND_PowerOn;
            }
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
            // A null description becomes an empty string, so callers never receive null.
            if (this.UpdateInfo.Description != null)
            {
                return (this.UpdateInfo.Description);
            }
            else
            {
                return ("");
            }
        }

        public override string GetServiceGuide3()
        {
            return ("");
        }

        public override string GetServiceGuide4()
        {
            return ("");
        }

        /// <summary>
        /// Fails when any partition size reported by the phone is not larger than the size the
        /// firmware needs. `isContinue` is always false on return.
        /// </summary>
        public override bool PreFreeSpaceChecker(out string errorString, out bool isContinue)
        {
            errorString = "";
            isContinue = false;

            // The value read here does not decide anything below; the early exit depends only on
            // `_isPreConfig` from the constructor.
            RegistryKey nRegKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
            string sPreConfig = "true";
            if (nRegKey != null)
            {
                sPreConfig = (string)nRegKey.GetValue("PreConfig", "true");
                sPreConfig.CompareTo("false");

                nRegKey.Close();
            }

            // In pre-config mode the partition check is skipped and the phone mode is never
            // changed.
            if (this._isPreConfig == true)
            {
                return true;
            }

            Int32 nDeviceContextID = Convert.ToInt32(this.UpdateInfo.DeviceID);

            // Needs at least one device connection; an empty list throws here, outside any catch.
            IDeviceConnectionInfo nDeviceConnectionInfo = this.UpdateInfo._deviceInfo.DeviceConnectionList[0];
            Boolean isATCommandSuccessed = false;

            string sErrorResponse;

            // Check Partition State
            UInt64 nPSFMemory = 0;
            string sStringPSFMemory = "";
            // Converts the first required size from bytes to MiB plus 5, so 52428800 gives 50 + 5
            // = 55. A conversion failure is only traced, and the check continues with 0.
            try
            {
                nPSFMemory = Convert.ToUInt64(this.UpdateInfo.PSFMemory[0]);
                nPSFMemory = (nPSFMemory / 1024 / 1024) + 5;
                sStringPSFMemory = "";
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTrace(ex.StackTrace);
            }

            // From here on, every return first sets the phone back to `OPHONE` mode.
            this._deviceHelper.SetPhoneMode(TargetMode.FUS);

            isATCommandSuccessed = this._deviceHelper.RunATCommand("AT+PFS?\r\n", out sErrorResponse);

            if (isATCommandSuccessed)
            {
                string sCompareString = "";

                // An EPFS reply uses the "+EPFS:" prefix and, in the loop below, shifts the
                // required-size index by one.
                if (sErrorResponse.Contains("EPFS"))
                {
                    sCompareString += "+EPFS:";    
                }
                else
                {
                    sCompareString += "+PFS:";
                }
                
                // Keeps the text after the prefix, such as "100;200\r\n\r\nOK" from
                // "+PFS:100;200\r\n\r\nOK".
                string sParsingString = sErrorResponse.Substring(sErrorResponse.IndexOf(sCompareString) + sCompareString.Length);

                // Removing the trailing OK leaves "100;200", which the split turns into ["100",
                // "200"].
                sParsingString = sParsingString.Replace("\r\n\r\nOK", "");
                sParsingString.Trim();

                string[] oPFSArray = sParsingString.Split(';');
                try
                {
                    // For PFS, entry i is compared with `PSFMemory[i]`. For EPFS, entry i is
                    // compared with `PSFMemory[i+1]` and the last entry is skipped. For example,
                    // "300;400;50" checks 300 against index 1 and 400 against index 2.
                    for (int i = 0; i < oPFSArray.Length; ++i)
                    {
                        int batterySizeCheckIndex = i;
                        if(sCompareString.Contains("EPFS"))
                        {
                            batterySizeCheckIndex = batterySizeCheckIndex + 1;

                            // no need to check backup partition.
                            if(i == oPFSArray.Length - 1)
                            {
                                break;
                            }
                        }

                        // A failure does not end the loop; later entries are still checked, and a
                        // later failure overwrites `errorString`. Once false, the result never
                        // turns true again.
                        if (Convert.ToUInt64(oPFSArray[i]) <= Convert.ToUInt64(this.UpdateInfo.PSFMemory[batterySizeCheckIndex]))
                        {
                            isATCommandSuccessed = false;
                            nPSFMemory = Convert.ToUInt64(this.UpdateInfo.PSFMemory[batterySizeCheckIndex]);
                            nPSFMemory = (nPSFMemory / 1024 / 1024) + 5;

                            // Index 0 sets `errorString` to `sStringPSFMemory`, which is empty
                            // here. Indices 1 to 4 set `SWITCH_BINARY_TYPE`, and higher indices
                            // leave `errorString` unchanged.
                            switch (batterySizeCheckIndex)
                            {
                                case 0:
                                    errorString = sStringPSFMemory;
                                    break;
                                case 1:
                                    errorString = CommonConstants.SWITCH_BINARY_TYPE;
                                    break;
                                case 2:
                                    errorString = CommonConstants.SWITCH_BINARY_TYPE;
                                    break;
                                case 3:
                                    errorString = CommonConstants.SWITCH_BINARY_TYPE;
                                    break;
                                case 4:
                                    errorString = CommonConstants.SWITCH_BINARY_TYPE;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            continue;
                        }

                    }
                }
                catch (Exception)
                {
                    // Reached when an entry is not a number or `PSFMemory` has too few entries for
                    // the index used.
                    errorString = "PFS Exception";
                    this._deviceHelper.SetPhoneMode(TargetMode.OPHONE);
                    FirmwareUpdateInfo.WriteTrace(errorString);
                    return false;
                }
            }

            this._deviceHelper.SetPhoneMode(TargetMode.OPHONE);

            // A failed AT command returns false with an empty `errorString`.
            return isATCommandSuccessed;
        }

        /// <summary>
        /// Returns true only when the AT command succeeds and the number after "+CHKNAVI:" is 1. A
        /// reply that does not parse as a number throws to the caller.
        /// </summary>
        private bool CheckNavigation()
        {
            bool isATCommandSuccessed = false;

            Int32 nDeviceContextID = Convert.ToInt32(this.UpdateInfo.DeviceID);

            string sErrorResponse;

            isATCommandSuccessed = this._deviceHelper.RunATCommand("AT+CHKNAVI?\r\n", out sErrorResponse);

            if (isATCommandSuccessed)
            {
                string sCompareString = "+CHKNAVI:";

                string sParsingString = sErrorResponse.Substring(sErrorResponse.IndexOf(sCompareString) + sCompareString.Length);

                sParsingString = sParsingString.Replace("\r\n\r\nOK", "");
                sParsingString.Trim();

                // `Convert.ToInt32` accepts surrounding whitespace, so a value like " 1 " still
                // parses.
                if (Convert.ToInt32(sParsingString) == 1)
                {
                    isATCommandSuccessed = true;
                }
                else
                {
                    isATCommandSuccessed = false;
                }
            }
            return isATCommandSuccessed;
        }

        /// <summary>
        /// Passes only when the phone reports external memory inserted and, if this device's
        /// connection is found, a sibling connection is an external-memory drive.
        /// </summary>
        private bool CheckMMC()
        {
            bool isATCommandSuccessed = false;

            Int32 nDeviceContextID = Convert.ToInt32(this.UpdateInfo.DeviceID);

            string sErrorResponse;

            isATCommandSuccessed = this._deviceHelper.RunATCommand("AT+DEVEXTMEMINSCHK?\r\n", out sErrorResponse);

            if (isATCommandSuccessed)
            {
                string sCompareString = "+DEVEXTMEMINSCHK:";

                string sParsingString = sErrorResponse.Substring(sErrorResponse.IndexOf(sCompareString) + sCompareString.Length);
                sParsingString = sParsingString.Replace("\r\n\r\nOK", "");
                sParsingString.Trim();

                // A reported 0 fails the check at once, and the connection scan below is skipped.
                if (Convert.ToInt32(sParsingString) == 0)
                {
                    isATCommandSuccessed = false;
                }
                if (isATCommandSuccessed)
                {

                    IDeviceConnectionInfo nOwnConnId = null;

                    // Finds the connection whose ID equals the numeric `DeviceID`. If none
                    // matches, the result stays true without the drive check.
                    foreach (IDeviceConnectionInfo nDevConnId in this._deviceHelper.Device.DeviceConnectionList)
                    {
                        if (nDevConnId.DeviceConnectionID == nDeviceContextID)
                        {
                            nOwnConnId = nDevConnId;
                            break;
                        }
                    }

                    if (nOwnConnId != null)
                    {
                        UInt64 nExtMemSize = 0;
                        foreach (IDeviceConnectionInfo nDevConnId in nOwnConnId.Parent.DeviceConnectionList)
                        {
                            // Any external-memory volume sets a value above the 100 threshold
                            // checked below; with none it stays 0 and the check fails.
                            if (nDevConnId.VolumeInfo == VolumeInfo.DRIVE_EXT_MEMORY)
                            {
                                nExtMemSize = 200;
                            }
                        }
                        if (nExtMemSize < 100)
                        {
                            isATCommandSuccessed = false;
                        }
                    }
                } // isATCommandSuccessed
            }
            return isATCommandSuccessed;
        }

        public override bool PostFreeSpaceChecker(string downFilePath, out string errorString)
        {
            errorString = "";
            // Always passes with an empty error.
            return true;
        }

        public override bool CompareVersion()
        {
            return true;
        }

        public override bool PortSearch()
        {
            // The empty last entry ends the inner pattern loop below.
            string[] VSP = { "sscdserd", "sscd", "ssudserd", "ssudmdm", "ssce", "qcusb", "\\device\\ssbcmdm", "\\device\\ss_bmdm", "" };
            // Opened read-only. A missing SERIALCOMM key fails the search.
            RegistryKey nRegKey = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM\", RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.ExecuteKey);
            if (nRegKey == null)
            {
                return false;
            }
            string[] sSubKeys = nRegKey.GetValueNames();
            uint nVSPValue = 0;
            for (int i = 0; i < nRegKey.ValueCount; i++)
            {
                string sValueData = (string)Registry.GetValue(nRegKey.Name, sSubKeys[i], "");
                sValueData = sValueData.Substring(3);

                // The QSC branch matches "ssceserd" case-sensitively on the value name. The other
                // branch lower-cases the name before matching.
                if (_isQSC)
                {
                    if (sSubKeys[i].Contains("ssceserd"))
                    {
                        nVSPValue++;
                    }
                }
                else
                {
                    // The empty last entry of VSP ends the loop. One name counts only once even
                    // if it contains several patterns.
                    for (int j = 0; VSP[j].Length > 0; j++)
                    {
                        if (sSubKeys[i].ToLowerInvariant().Contains(VSP[j]))
                        {
                            nVSPValue++;
                            break;
                        }
                    }
                }
            }
            nRegKey.Close();
            // Exactly one matching port is required. Zero or two matches, for example two modem
            // entries, both return false.
            if (nVSPValue != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Passes when the reported voltage is at least 3850 mV. It also records the voltage, or
        /// "No Response", under the device's entry in the registry.
        /// </summary>
        public override bool BatteryLevelCheck()
        {
            Int32 nDeviceContextID = Convert.ToInt32(this.UpdateInfo.DeviceID);

            IDeviceConnectionInfo nDeviceConnectionInfo = this.UpdateInfo._deviceInfo.DeviceConnectionList[0];
            Boolean bATResponse = false;
            string sErrorResponse;
            string sBatteryLevel = "No Response";
            this._deviceHelper.SetPhoneMode(TargetMode.FUS);

            bATResponse = this._deviceHelper.RunATCommand("AT+BATGETLEVEL?\r\n", out sErrorResponse);

            if (bATResponse)
            {
                string sCompareString = "BATGETLEVEL=";
                // A reply without " VOLT=" makes IndexOf return -1, and Substring then throws.
                // The catch below treats that as a failed check.
                try
                {
                    string sParsingString = sErrorResponse.Substring(0, sErrorResponse.IndexOf(" VOLT="));

                    sParsingString = sParsingString.Substring(sParsingString.IndexOf(sCompareString) + sCompareString.Length);
                    sParsingString.Trim();

                    string sCompareString2 = "VOLT=";
                    // Takes the text after the first "VOLT=". For example, "...VOLT=3900mV"
                    // becomes "3900mV", and cutting at "mV" leaves "3900".
                    string sParsingString2 = sErrorResponse.Substring(sErrorResponse.IndexOf(sCompareString2) + sCompareString2.Length);
                    sParsingString2.Trim();

                    sParsingString2 = sParsingString2.Substring(0, sParsingString2.IndexOf("mV"));
                    int nVoltValue = int.Parse(sParsingString2);

                    // For example, 3849 fails and 3850 passes. A low value is still recorded
                    // below.
                    if (nVoltValue < 3850)
                    {
                        bATResponse = false;
                    }
                    sBatteryLevel = nVoltValue.ToString();
                }
                catch (Exception ex)
                {
                    bATResponse = false;
                    FirmwareUpdateInfo.WriteTrace(ex.ToString());
                }
            }

            // The key is opened only to check that the device entry exists. `Registry.SetValue`
            // would create a missing key, so this prevents writing to a new one.
            RegistryKey nKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\DeviceDB\" + nDeviceContextID);
            if (nKey != null)
            {
                Registry.SetValue(nKey.Name, "BatteryLv", sBatteryLevel);
                nKey.Close();
            }
            this._deviceHelper.SetPhoneMode(TargetMode.OPHONE);

            return bATResponse;
        }

        protected override void StopDeviceSpecificService()
        {
            // Stops the common modules first, then turns off auto-connect for this process. A
            // helper error is traced and not rethrown.
            this.StopCommonOtherModuleService();

            try
            {
                if (this._deviceHelper != null)
                {
                    this._deviceHelper.DisableAutoConnectForFUS("04E8", "", (uint)Process.GetCurrentProcess().Id);
                }
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTrace(ex.ToString());
            }
        }

        protected override void ReStartDeviceSpecificService()
        {
            // Reverses `StopDeviceSpecificService`: it restarts the common modules, then
            // re-enables auto-connect for this process.
            this.StartCommonOtherModuleService();

            try
            {
                if (this._deviceHelper != null)
                {
                    this._deviceHelper.EnableAutoConnect("04E8", "", (uint)Process.GetCurrentProcess().Id);
                }
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTrace(ex.ToString());
            }
        }

        public override bool ChangeToModemMode()
        {
            return true;
        }

        public override bool ChangeToDownloadMode()
        {
            string sErrorResponse;

            // With no connections, nothing is sent. Replies to the AT commands are ignored, and
            // the method always returns true.
            if (this.UpdateInfo._deviceInfo.DeviceConnectionList.Count > 0)
            {
                IDeviceConnectionInfo nDeviceConnectionInfo = this.UpdateInfo._deviceInfo.DeviceConnectionList[0];

                this._deviceHelper.SetPhoneMode(TargetMode.FUS);

                this._deviceHelper.RunATCommand("ATZ\r\n", out sErrorResponse);

                this._deviceHelper.RunATCommand("AT+FUS?\r\n", out sErrorResponse);

                // Closes the device after asking it to enter download mode.
                this._deviceHelper.Device.Close(DisconnectionOrigin.UserSelect);
            }

            return true;
        }

        protected override void StartBinaryLoaderMgr()
        {
            // QSC devices use the "QSCGSM" loader. Model SCH-F859 uses "BROADCOM3G_CDMA", and
            // every other model uses "BROADCOM3G".
            if (this._isQSC)
            {
                StartBinaryLoaderMgr("QSCGSM");
            }
            else
            {
                if (this.UpdateInfo.ModelName.ToUpperInvariant().CompareTo("SCH-F859") == 0)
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

            this.StartBinaryLoaderMgr();

            // The order of these names fixes the slot order of the paths in the IPC packet.
            string[] sFileType = {
            "NORMALGSM_AMSS_PATH", "NORMALGSM_BOOT_PATH", "NORMALGSM_FACTORYFS_PATH", "NORMALGSM_RSRC1_PATH", 
            "NORMALGSM_RSRC2_PATH", "NORMALGSM_IMEI_PATH", "NORMALGSM_APPS_PATH", "NORMALGSM_SHP_APP_PATH",  
            "NORMALGSM_PFS_PATH", "NORMALGSM_FOTA_PATH"};
	 
            if (this._isQSC)
            {
                for (int i = 0; i < sFileType.Length; i++)
                {
                    // Turns, for example, "NORMALGSM_BOOT_PATH" into "QSCGSM_BOOT_PATH".
                    sFileType[i] = sFileType[i].Replace("NORMAL", "QSC");
                }

            }
            if (localTest == true)
            {
                MakeXML(sFileType);
            }

            // Adds exactly one entry per name, using "" when an item is missing or empty, so all
            // ten slots stay in place.
            List<string> sFilePathList = new List<string>();
            foreach (string sItem in sFileType)
            {
                Item nItem = UpdateInfo.FWInfo.GetItemFromRecv(sItem);

                if (nItem != null)
                {
                    if (nItem.Data != null && nItem.Data != "")
                    {
                        sFilePathList.Add(UpdateInfo.UpgradeFilePath + "\\" + nItem.Data);
                    }
                    else
                    {
                        sFilePathList.Add("");
                    }
                }
                else
                {
                    sFilePathList.Add("");
                }
            }

            byte[] nData;

            string sPreConfig = "";
            if (this._isPreConfig)
            {
                // The product code is sent only in pre-config mode; otherwise its length field is
                // 0.
                sPreConfig = UpdateInfo.ProductCode;
            }

            int nTotalPacketNumber = 4;
            // 12 : packet header size
            int nMaxCapacity = 12;
            // Each character takes two bytes, and each path adds a 4-byte length plus two bytes
            // per character. For example, with no product code, one 11-character path and nine
            // empty ones, the size is 12 + 10*4 + 22 = 74.
            nMaxCapacity += sPreConfig.Length * 2;

            foreach (string sWriteString in sFilePathList)
            {
                nMaxCapacity += 4;
                nMaxCapacity += (sWriteString.Length * 2);
            }

            MemoryStream nMemoryStream = new MemoryStream(nMaxCapacity);
            // The first field is the total byte count, which equals the final stream length
            // because the writes below add up to the same sum. The length fields hold character
            // counts, not byte counts.
            nMemoryStream.Write(BitConverter.GetBytes(nMaxCapacity), 0, 4);
            nMemoryStream.Write(BitConverter.GetBytes(nTotalPacketNumber), 0, 4);
            nMemoryStream.Write(BitConverter.GetBytes(sPreConfig.Length), 0, 4);
            for (int j = 0; j < sPreConfig.Length; j++)
            {
                nMemoryStream.Write(BitConverter.GetBytes(sPreConfig[j]), 0, 2);
            }
            foreach (string sWriteString in sFilePathList)
            {
                nMemoryStream.Write(BitConverter.GetBytes(sWriteString.Length), 0, 4);
                for (int j = 0; j < sWriteString.Length; j++)
                {
                    nMemoryStream.Write(BitConverter.GetBytes(sWriteString[j]), 0, 2);
                }
            }

            nData = new byte[nMaxCapacity];
            nData = nMemoryStream.ToArray();


            // This hands the path list to the loader started by `StartBinaryLoaderMgr` above.
            this._ipc.Write(nData, nMaxCapacity);

            // Waits up to 3 minutes for the helper to report start or wait-option 1. On timeout it
            // reports an error, ends IPC and returns.
            if (!this._nextWaitEvent.WaitOne(180000))
            {
                this.SendReport(DownloadInfo.DownloadInfo_ERR, 0, "");
                this._ipc.EndIPC();
                return;
            }

            int nWaitCount = 0;
            // The loop runs only in pre-config mode. It does nothing until `IpcEventWaitRecv` sets
            // `_isWaitStart`, then waits for up to five more start or option-1 signals.
            while (this._isPreConfig)
            {
                if (this._isWaitStart)
                {
                    if (!this._nextWaitEvent.WaitOne(180000))
                    {
                        // A 3-minute timeout here reports the format end and the download end,
                        // then leaves the loop.
                        this.SendReport(DownloadInfo.DownloadInfo_END_FORMAT, 0, "");
                        this.SendReport(DownloadInfo.DownloadInfo_END, 0, "");
                        break;
                    }
                    else
                    {
                        nWaitCount++;
                        if (nWaitCount == 5)
                        {
                            break;
                        }
                    }
                }
            }
        }

        private bool StartNavigationDownload()
        {
            // Always returns false.
            bool isATCommandSuccessed = false;


            return isATCommandSuccessed;
        }

        protected override bool IpcEventErrorRecv(uint code, out string displayStr)
        {
            // In pre-config mode an IPC error is reported as the format end. It always returns
            // true with an empty display string.
            if (this._isPreConfig)
            {
                this.SendReport(DownloadInfo.DownloadInfo_END_FORMAT, 0, "");
            }

            displayStr = "";
            return true;
        }

        protected override bool IpcEventStartRecv(out string displayStr)
        {
            // Releases the waits in `StartDownToDevice`.
            this._nextWaitEvent.Set();

            displayStr = "";
            return true;
        }

        protected override bool IpcEventProgressRecv(UInt32 option, out string displayStr, uint CurrentSize)
        {
            // Progress is ignored, and no display text is produced.
            displayStr = "";
            return true;
        }

        protected override bool IpcEventEndRecv(out string displayStr)
        {
            // In pre-config mode the loader's end event is also reported as the format end.
            if (this._isPreConfig)
            {
                this.SendReport(DownloadInfo.DownloadInfo_END_FORMAT, 0, "");
            }

            displayStr = "";
            return true;
        }

        protected override bool IpcEventWaitRecv(uint option, out string displayStr)
        {
            // Option 1 releases a wait in `StartDownToDevice`. Any other option sets
            // `_isWaitStart`, which lets the pre-config loop start waiting.
            if (option == 1)
            {
                this._nextWaitEvent.Set();
            }
            else
            {
                this._isWaitStart = true;
            }
            displayStr = "";
            return true;
        }

    }
}
