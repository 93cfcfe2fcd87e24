/*
 * Keeps firmware recovery state for each device under a device subkey of a fixed current-user
 * registry path, and hands platform-specific work to subclasses. Each static entry point turns a
 * platform string into a concrete subclass through GetDownloaderUtil, then calls one of three
 * abstract hooks: read recovery data, write it, or fill display fields. WriteCommonRecoveryInfo
 * and ReadCommonRecoveryInfo are shared helpers a subclass can call from those hooks. They use the
 * same value names, EmergencyMode, EmergencyFilePath and LastUpdate, as the static helpers. A
 * device counts as needing recovery when its EmergencyMode value reads "true" in any letter case.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.FirmwareUpdate.Common;



namespace CalleVex.FirmwareUpdate.Downloader
{
    /// <summary>
    /// Base for per-platform helpers; it has no instance fields, and GetDownloaderUtil creates a
    /// fresh instance on every lookup.
    /// </summary>
    public abstract class DownloaderUtil
    {
        #region abstract function

        /// <summary>
        /// Hook that builds an UpdateDeviceInfo from the device's subkey under regKey;
        /// GetRecoveryRegList treats a null result as nothing to recover.
        /// </summary>
        protected abstract void ReadRecoveryInfo(RegistryKey regKey, string deviceID, out UpdateDeviceInfo info);
        /// <summary>
        /// Hook that records a download outcome for deviceID; WriteCommonRecoveryInfo shows the
        /// common form.
        /// </summary>
        protected abstract void WriteRecoveryInfo(string deviceID, string downFilePath, bool isFail);
        /// <summary>
        /// Hook that fills the display fields of info in place.
        /// </summary>
        protected abstract void GetDisplayInfo(UpdateDeviceInfo info);

        #endregion

        #region Display Update Info

        /// <summary>
        /// Resolves the subclass from info.DevicePlatform and lets it fill the display fields; a
        /// null info or an unrecognised platform leaves info untouched.
        /// </summary>
        public static void GetDisplayUpdateInfo(UpdateDeviceInfo info)
        {
            DownloaderUtil downloaderUtil = null;

            if (info != null)
                downloaderUtil = GetDownloaderUtil(info.DevicePlatform);

            if (downloaderUtil != null)
                downloaderUtil.GetDisplayInfo(info);
        }

        #endregion

        #region Recovery Registry

        /// <summary>
        /// Relative to HKEY_CURRENT_USER; each device has one subkey below it, named by its device
        /// ID.
        /// </summary>
        private const string RegKeyStr = "Software\\Quavilor\\Kies\\DeviceDB";

        /// <summary>
        /// Clears a device's recovery mark and removes its saved firmware file; if the parent key
        /// is missing, nothing happens.
        /// </summary>
        public static void DeleteRecoveryRegInfo(string deviceID)
        {
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegKeyStr);
            if (regKey == null)
                return;

            // regKey.Name is the full path starting with HKEY_CURRENT_USER, which the static
            // Registry.GetValue and SetValue calls need; SetValue creates the device subkey if it
            // does not exist yet.
            string deviceKeyStr = regKey.Name + "\\" + deviceID;

            try
            {
                Registry.SetValue(deviceKeyStr, "EmergencyMode", "false");

                // The path is read before it is blanked on the next line; a missing value yields
                // the empty default.
                string emerFilePath = Registry.GetValue(deviceKeyStr, "EmergencyFilePath", "") as string;

                Registry.SetValue(deviceKeyStr, "EmergencyFilePath", "");

                try
                {
                    // The read-only flag is cleared first because File.Delete fails on read-only
                    // files. An empty or invalid path makes this inner block throw; the exception
                    // is traced and the registry changes already made stay in place.
                    FileInfo file = new FileInfo(emerFilePath);
                    FileAttributes att = file.Attributes;
                    file.Attributes = att & ~FileAttributes.ReadOnly;

                    File.Delete(emerFilePath);
                }
                catch (Exception x)
                {
                    FirmwareUpdateInfo.WriteTraceNotUseReg(x.StackTrace);
                }
            }
            catch (NullReferenceException ex)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.StackTrace);
            }

            // Reached after success or a caught NullReferenceException; any other exception from
            // the outer block leaves the method before this point.
            regKey.Close();
        }

        /// <summary>
        /// Delegates to the platform's WriteRecoveryInfo hook; unknown platforms write nothing.
        /// </summary>
        public static void WriteRecoveryRegInfo(string devicePlatform, string deviceID, string downFilePath, bool isFail)
        {
            DownloaderUtil downloaderUtil = GetDownloaderUtil(devicePlatform);

            if (downloaderUtil != null)
                downloaderUtil.WriteRecoveryInfo(deviceID, downFilePath, isFail);
        }

        /// <summary>
        /// Builds the list of devices marked for recovery. For each device subkey whose
        /// EmergencyMode is "true" ignoring case, it resolves the platform helper, reads the stored
        /// info and lets FirmwareUpdateInfo.GetUpdateInformation complete it. A missing parent key
        /// yields an empty collection.
        /// </summary>
        public static ObservableCollection<UpdateDeviceInfo> GetRecoveryRegList()
        {
            ObservableCollection<UpdateDeviceInfo> collection = new ObservableCollection<UpdateDeviceInfo>();

            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegKeyStr);
            if (regKey == null)
            {
                return collection;
            }

            string[] deviceKeys = regKey.GetSubKeyNames();

            foreach (string deviceKey in deviceKeys)
            {
                try
                {
                    string deviceKeyStr = regKey.Name + "\\" + deviceKey;

                    // A missing EmergencyMode counts as "false". A non-string value gives null
                    // here, so ToUpper throws NullReferenceException and the catch below skips
                    // just that device.
                    string isEmergency = Registry.GetValue(deviceKeyStr, "EmergencyMode", "false") as string;

                    if (isEmergency.ToUpper() == "TRUE")
                    {
                        UpdateDeviceInfo info = null;

                        string devicePlatform = Registry.GetValue(deviceKeyStr, "DevicePlatform", "") as string;

                        FirmwareUpdateInfo.WriteTrace(deviceKeyStr + " DevicePlatform = " + devicePlatform);

                        // A stored QUALCOMM platform is served by the same helper as BROADCOM3G,
                        // so it is remapped before the lookup.
                        if (devicePlatform.ToUpper() == "QUALCOMM")
                        {
                            devicePlatform = "BROADCOM3G";
                        }

                        DownloaderUtil downloaderUtil = GetDownloaderUtil(devicePlatform);

                        if (downloaderUtil != null)
                            downloaderUtil.ReadRecoveryInfo(regKey, deviceKey, out info);
                        else
                            info = null;

                        if (info != null)
                        {
                            bool ret = false;
                            FirmwareUpdateInfo.FirmwareException error = new FirmwareUpdateInfo.FirmwareException(FirmwareUpdateInfo.FirmwareException.ErrorType.Unknown, "");

                            // ret gates both steps below: display fields are filled first, then
                            // the entry is added, so the collection holds only entries that
                            // GetUpdateInformation accepted.
                            ret = FirmwareUpdateInfo.GetUpdateInformation(ref info, ref error);

							if (ret)
								GetDisplayUpdateInfo(info);

                            if (ret)
                                collection.Add(info);
                        }
                    }
                }
                catch (NullReferenceException)
                {
                    FirmwareUpdateInfo.WriteTrace("Recovery Registery read error\n");
                }
            }

            regKey.Close();

            return collection;
        }

        /// <summary>
        /// Resets only EmergencyMode to "false" and leaves LastUpdate and EmergencyFilePath
        /// unchanged, unlike DeleteRecoveryRegInfo.
        /// </summary>
        public static void WriteNoEmergencyRecoveryInfo(string deviceID)
        {
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegKeyStr);
            if (regKey == null)
                return;

            string deviceKeyStr = regKey.Name + "\\" + deviceID;

            try
            {
                Registry.SetValue(deviceKeyStr, "EmergencyMode", "false");
            }
            catch (NullReferenceException ex)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.StackTrace);
            }

            regKey.Close();
        }

        /// <summary>
        /// Common write for subclasses. isFail true marks the device for recovery, so
        /// GetRecoveryRegList lists it later; false clears the mark. The timestamp and file path
        /// are written in both cases.
        /// </summary>
        protected void WriteCommonRecoveryInfo(string deviceID, string downFilePath, bool isFail)
        {
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegKeyStr);
            if (regKey == null)
                return;

            string deviceKeyStr = regKey.Name + "\\" + deviceID;

            try
            {
                if (isFail)
                    Registry.SetValue(deviceKeyStr, "EmergencyMode", "true");
                else
                    Registry.SetValue(deviceKeyStr, "EmergencyMode", "false");

                // Stored as the local short date plus short time in the current culture, joined by
                // one space.
                Registry.SetValue(deviceKeyStr, "LastUpdate", (DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString()));

                // Written on success too, so DeleteRecoveryRegInfo can find and delete the file.
                Registry.SetValue(deviceKeyStr, "EmergencyFilePath", downFilePath);
            }
            catch (NullReferenceException ex)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.StackTrace);
            }

            regKey.Close();
        }

        /// <summary>
        /// Common read for subclasses. It always returns a new info with DeviceID set, then fills
        /// fields from the device subkey; each field defaults to empty when its value is missing. A
        /// NullReferenceException partway, for example from a non-string value, keeps the fields
        /// read so far and is only traced.
        /// </summary>
        protected void ReadCommonRecoveryInfo(RegistryKey regKey, string deviceID, out UpdateDeviceInfo info)
        {
            info = new UpdateDeviceInfo();
            string deviceKeyStr = regKey.Name + "\\" + deviceID;

            try
            {
                info.DeviceID = deviceID;

                // DisplayModelName starts as the raw model name; a GetDisplayInfo hook may
                // overwrite it.
                info.ModelName = Registry.GetValue(deviceKeyStr, "Model Name", "") as string;
                info.DisplayModelName = info.ModelName;

                // HIDSWVER is preferred; SoftwareRevision is used only when HIDSWVER is missing or
                // empty.
                info.FirmwareVersion = Registry.GetValue(deviceKeyStr, "HIDSWVER", "") as string;

                if (info.FirmwareVersion == "")
                    info.FirmwareVersion = Registry.GetValue(deviceKeyStr, "SoftwareRevision", "") as string;

                info.DevicePlatform = Registry.GetValue(deviceKeyStr, "DevicePlatform", "") as string;

                FirmwareUpdateInfo.WriteTrace(deviceKeyStr + " DevicePlatform = " + info.DevicePlatform);

                if (info.DevicePlatform.ToUpper() == "QUALCOMM")
                {
                    info.DevicePlatform = "BROADCOM3G";
                }

                // For these platforms a lowercase letter just before the first '/' and a trailing
                // lowercase letter are removed, then the rest is upper-cased. Example: "abcX/defy"
                // becomes "ABC/DEF".
                if (info.DevicePlatform.ToUpper() == "BROADCOM3G" || info.DevicePlatform.ToUpper() == "QSCGSM")
                {
                    // For "A1b/C2d" the first '/' is at index 3 and index 2 holds 'b', so 'b' is
                    // removed, giving "A1/C2d"; the final 'd' is then dropped, giving "A1/C2".
                    // Only the first '/' is checked, and a '/' at index 0 is ignored.
                    if (info.FirmwareVersion.IndexOf('/') > 0 && char.IsLower(info.FirmwareVersion[info.FirmwareVersion.IndexOf('/') - 1]))
                        info.FirmwareVersion = info.FirmwareVersion.Remove(info.FirmwareVersion.IndexOf('/') - 1, 1);

                    if (info.FirmwareVersion.Length > 0 && char.IsLower(info.FirmwareVersion[info.FirmwareVersion.Length - 1]))
                        info.FirmwareVersion = info.FirmwareVersion.Remove(info.FirmwareVersion.Length - 1, 1);

                    info.FirmwareVersion = info.FirmwareVersion.ToUpper();
                }

                info.ProductCode = Registry.GetValue(deviceKeyStr, "ProductCode", "") as string;
                if (info.ProductCode != "")
                {
                    // Codes shorter than three characters are kept as they are; longer ones are
                    // trimmed and cut to their last three characters, so "ABC-XYZ " becomes "XYZ".
                    if (info.ProductCode.Length >= 3)
                    {
                        info.ProductCode = info.ProductCode.Trim();
                        info.ProductCode = info.ProductCode.Substring(info.ProductCode.Length - 3, 3);
                    }
                }

                info.BuyerCode = Registry.GetValue(deviceKeyStr, "BuyerCode", "") as string;

                // The IMEI value is stored in ProductNumber.
                info.ProductNumber = Registry.GetValue(deviceKeyStr, "IMEI", "") as string;
                info.PhoneNumber = Registry.GetValue(deviceKeyStr, "PhoneNumber", "") as string;

                info.LastUpdate = Registry.GetValue(deviceKeyStr, "LastUpdate", "") as string;
                info.EmergencyFilePath = Registry.GetValue(deviceKeyStr, "EmergencyFilePath", "") as string;

                int setting = 0;
                // A separate key holds Setting_1. When it equals the constant checked below, the
                // test_version and test_productcode values replace the real version and product
                // code, each only if it is non-empty.
                RegistryKey regKeyFus = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
                if (regKeyFus != null)
                    setting = (int)regKeyFus.GetValue(@"Setting_1", 0);

                if (setting == 91929394)
                {
                    string testVersion = Registry.GetValue(deviceKeyStr, "test_version", "") as string;
                    string testCode = Registry.GetValue(deviceKeyStr, "test_productcode", "") as string;

                    if (testVersion != "")
                        info.FirmwareVersion = testVersion;

                    if (testCode != "")
                        info.ProductCode = testCode;
                }
            }
            catch (NullReferenceException ex)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.StackTrace);
            }
        }
        #endregion

        #region DevicePlatform string convert

        /// <summary>
        /// Maps a platform name to a new helper instance, comparing case-insensitively through
        /// ToUpper. Several names share one helper, and any unlisted name returns null, which every
        /// caller checks. A null name throws NullReferenceException from ToUpper.
        /// </summary>
        private static DownloaderUtil GetDownloaderUtil(string devicePlatform)
        {
            DownloaderUtil downloaderUtil = null;

            if (devicePlatform.ToUpper() == "WINCE" || devicePlatform.ToUpper() == "WINKR")
            {
                downloaderUtil = new WMDownloaderUtil();
            }
            else if (devicePlatform.ToUpper() == "BROADCOM3G" || devicePlatform.ToUpper() == "QSCGSM")
			{
                downloaderUtil = new BroadCom3GDownloaderUtil();
            }
            else if (devicePlatform.ToUpper() == "QUALCOMM_KOREA")
            {
                downloaderUtil = new QualcommKoreaDownloaderUtil();
            }
            else if (devicePlatform.ToUpper() == "MP3")
            {
                downloaderUtil = new MP3DownloaderUtil();
            }
            else if (devicePlatform.ToUpper() == "SYMBIAN")
            {
                downloaderUtil = new SymbianDownloaderUtil();
            }
            else if (devicePlatform.ToUpper() == "ADKR" || devicePlatform.ToUpper() == "ADCDMA" || devicePlatform.ToUpper() == "ADGSM")
            {
                downloaderUtil = new AndroidDownloaderUtil();
            }
            else if (devicePlatform.ToUpper() == "NORMALCDMA")
            {
                downloaderUtil = new NormalCDMADownloaderUtil();
            }
            else if (devicePlatform.ToUpper() == "NXP")
            {
                downloaderUtil = new NXPDownloaderUtil();
            }
            else if (devicePlatform.ToUpper() == "IFN")
            {
                downloaderUtil = new IFNDownloaderUtil();
            }
            return downloaderUtil;
        }
        #endregion
    }
}
