/*
 * Drives a firmware download for a family of serial-connected phones, from checks and mode
 * switching through handing the transfer to an external binary loader and reporting its progress.
 * Version and battery checks, and the switch to download mode, talk to each connection in device
 * mode through AT commands sent by the device helper. StartDownToDevice gathers the firmware file
 * names and flash addresses from the received firmware info, pads the files, packs them into one
 * binary message for the loader, and blocks until the end event arrives or a timeout passes. The
 * loader's IPC callbacks then turn the byte counts it reports into progress strings, using the
 * file names, sizes, total size and start time that StartDownToDevice stored in fields beforehand.
 */
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Interface.Device;
using Kies.Locale.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader
{
    public class QualcommKoreaDeviceDownloader : DeviceDownloader, IFUSDeviceDownloader
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint GetTickCount();
        /// <summary>
        /// Tick count taken just after the loader message is sent; RemainderTimer measures elapsed
        /// time from it.
        /// </summary>
        private uint StartTime;
        /// <summary>
        /// Sum of the padded sizes of all binaries, rebuilt on each StartDownToDevice call and used
        /// as the 100 percent mark for progress.
        /// </summary>
        private uint TotalFileSize = 0;

        public enum ModelType
        {
            TYPE_NORMAL,
            TYPE_HSPPLUS,
            TYPE_V9500,
            TYPE_W420,
            TYPE_W6000,
            TYPE_NORMAL_DIAG,
            TYPE_W420_DIAG,
            TYPE_NONE = 100
        }

        public enum DeviceDLLType
        {
            UNKNOWN,
            NORMAL,
            DLL7750,
            NewDLL,
            NewDLL3SUPPORT
        }

        /// <summary>
        /// Parallel to FileSize below: five slots holding the binary names in send order, filled by
        /// StartDownToDevice and read by IpcEventProgressRecv to label the current file.
        /// </summary>
        private string[] FileName = new string[5];
        /// <summary>
        /// Padded size of each binary in the same order as FileName; progress adds the sizes of the
        /// files already finished to the current count.
        /// </summary>
        private uint[] FileSize = new uint[5];
        /// <summary>
        /// One-based index of the file being transferred; it is static, so all instances share it,
        /// and it is reset to 1 on each download start.
        /// </summary>
        private static int current = 1;
        /// <summary>
        /// Number of binaries in the current download, shown as the denominator of the progress
        /// string and shared statically like current.
        /// </summary>
        private static int total = 0;
        /// <summary>
        /// Last progress string built, repeated when the loader sends one of its special progress
        /// codes.
        /// </summary>
        private string preDisplayStr = "";

        public IFUSUpdateDeviceInfo _itfUpdateDeviceInfo { get; set; }

        public QualcommKoreaDeviceDownloader(IFUSUpdateDeviceInfo itfUpdateDeviceInfo, IDeviceHelper deviceHelper)
            : base(itfUpdateDeviceInfo, deviceHelper)
        {
            this._deviceHelper = deviceHelper;
            this._itfUpdateDeviceInfo = itfUpdateDeviceInfo;
            // The model type is stored before SetEmergencyKeyType runs, because that method maps
            // UpdateInfo.ModelType to choose the key type.
            this._itfUpdateDeviceInfo.ModelType = deviceHelper.Device.GetModelDBProperty("DeviceType");

            SetEmergencyKeyType();
        }

        public QualcommKoreaDeviceDownloader(IFUSUpdateDeviceInfo itfUpdateDeviceInfo)
            : base(itfUpdateDeviceInfo)
        {
            // Same ordering as the other constructor, but the type is looked up by model name
            // instead of through a connected device.
            itfUpdateDeviceInfo.ModelType = GetModelDBProperty(itfUpdateDeviceInfo.ModelName, "DeviceType");

            SetEmergencyKeyType();
        }

        public override bool NeedToBackUp
        {
            get
            {
                return false;
            }
        }

        public override bool KeepBinaryForEmergencyMode
        {
            get { return true; }
        }

        public bool IsCompositeDevice()
        {
            return UpdateInfo._deviceInfo.IsCompositeDevice ? true : false;
        }

        public override DeviceType GetDeviceType()
        {
            return DeviceType.SERIAL_DEVICE;
        }

        public override string GetEmergencyGuide1()
        {
            return Res.MSG_FWU_Recovery_Caution_Desc3;
        }

        public override string GetEmergencyGuide2()
        {
            return Res.MSG_FWU_Recovery_Caution_Desc4;
        }

        /// <summary>
        /// Key type 2 gets a fixed Korean-language instruction string; every other type uses the
        /// localized resource.
        /// </summary>
        public override string GetEmergencyGuide3()
        {
            if (emergencyKeyType == EmergencyKeyType.EMERGENCY_KEY_TYPE_2)
            {
                return "3. 기기를 복구모드로 전환 후 케이블을 재 연결해 주십시오.\r\n- 복구모드 전환하기 위해서는 볼륨키('▲' 와 '▼')모두를 누른 상태에서 '전원/통화종료' 버턴을 누르세요.";
            }
            else
            {
                return Res.MSG_FWU_EmergencyKeyStirngForDU;
            }
        }

        /// <summary>
        /// Two model names always get key type 1 whatever their model type; otherwise W420,
        /// W420_DIAG and W6000 get key type 2 and all remaining types, including TYPE_NONE, get key
        /// type 1.
        /// </summary>
        public override void SetEmergencyKeyType()
        {
            ModelType type = GetModelType(UpdateInfo.ModelType);
            // Upper-casing makes the name checks case-insensitive, so "sch-w820" matches too.
            string modelName = UpdateInfo.ModelName.ToUpperInvariant();
            if (modelName.CompareTo("SCH-W820") == 0 || modelName.CompareTo("SPH-W8200") == 0 )
            {
                emergencyKeyType = EmergencyKeyType.EMERGENCY_KEY_TYPE_1;
            }
            else
            {
                switch (type)
                {
                    case ModelType.TYPE_W420:
                    case ModelType.TYPE_W420_DIAG:
                    case ModelType.TYPE_W6000:
                        emergencyKeyType = EmergencyKeyType.EMERGENCY_KEY_TYPE_2;
                        break;
                    default:
                        emergencyKeyType = EmergencyKeyType.EMERGENCY_KEY_TYPE_1;
                        break;
                }
            }
        }

        public override EmergencyKeyType GetEmergencyKeyType()
        {
            return emergencyKeyType;
        }

        public override string GetCompleteGuide1()
        {
            return "";
        }

        public override string GetCompleteGuide2()
        {
            return "";
        }

        public override string GetServiceGuide1()
        {
            return "";
        }

        public override string GetServiceGuide2()
        {
            // Returns the update description when one is set and an empty string otherwise, so
            // callers never get null here.
            if (UpdateInfo.Description != null)
            {
                return UpdateInfo.Description;
            }
            else
            {
                return "";
            }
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
        /// Reports success without checking any space; isContinue is always false.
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

        /// <summary>
        /// True only for an exact, case-insensitive match against the listed names;
        /// GetDownloadAddress uses it to pick where the address trailer starts, 64 bytes from the
        /// end of the file for these models and 68 for all others.
        /// </summary>
        private bool IsEOF64(string modelName)
        {
            if (modelName.ToUpperInvariant().CompareTo("SPH-W7100") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SPH-W8700") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SPH-W9000") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SPH-W9100") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SPH-W9300") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SPH-W9500") == 0 ||

                modelName.ToUpperInvariant().CompareTo("SCH-W750") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-W760") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-W770") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-W780") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-W830") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-W860") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-W890") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-W900") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-W910") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-W920") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-W930") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-W940") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-W960") == 0 ||


                modelName.ToUpperInvariant().CompareTo("SHW-A160S") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SHW-A180S") == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The checks run in order and the first match wins, so the exact names listed first take
        /// priority over the broader prefix rules. For example "SHW-A160S" returns NORMAL even
        /// though it contains "SHW", while another name containing "SHW" returns NewDLL, or
        /// NewDLL3SUPPORT when its operator is LGT. Names matching nothing fall back to NORMAL.
        /// </summary>
        private DeviceDLLType GetDllType(string modelName)
        {
            if (modelName.ToUpperInvariant().CompareTo("SCH-B890") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SCH-B900") == 0)
            {
                return DeviceDLLType.DLL7750;
            }
            if (modelName.ToUpperInvariant().CompareTo("SHW-A110S") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SHW-A110K") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SHW-A160S") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SHW-A180S") == 0 ||
                modelName.ToUpperInvariant().CompareTo("SHC-Z120L") == 0)
            {
                return DeviceDLLType.NORMAL;
            }

            // Any name containing "SHC" other than SHC-Z120L, which matched above, selects the
            // three-file-support loader type.
            if (modelName.ToUpperInvariant().Contains("SHC"))
            {
                return DeviceDLLType.NewDLL3SUPPORT;
            }

            if (modelName.ToUpperInvariant().Contains("SHW"))
            {
                string operatorName = ModeManager.GetOperatorFromModelName(modelName).ToUpperInvariant();

                if (operatorName.CompareTo("LGT") == 0)
                    return DeviceDLLType.NewDLL3SUPPORT;
                else
                    return DeviceDLLType.NewDLL;
            }

            return DeviceDLLType.NORMAL;
        }

        /// <summary>
        /// Case-insensitive mapping from the model database "DeviceType" text; only five of the
        /// enum values can come back, and any other text, including "TYPE_HSPPLUS" or "TYPE_V9500",
        /// yields TYPE_NONE.
        /// </summary>
        private ModelType GetModelType(string type)
        {
            if (type.ToUpperInvariant().CompareTo("TYPE_NORMAL") == 0)
            {
                return ModelType.TYPE_NORMAL;
            }
            if (type.ToUpperInvariant().CompareTo("TYPE_NORMAL_DIAG") == 0)
            {
                return ModelType.TYPE_NORMAL_DIAG;
            }
            if (type.ToUpperInvariant().CompareTo("TYPE_W420") == 0)
            {
                return ModelType.TYPE_W420;
            }
            if (type.ToUpperInvariant().CompareTo("TYPE_W420_DIAG") == 0)
            {
                return ModelType.TYPE_W420_DIAG;
            }
            if (type.ToUpperInvariant().CompareTo("TYPE_W6000") == 0)
            {
                return ModelType.TYPE_W6000;
            }

            return ModelType.TYPE_NONE;
        }

        /// <summary>
        /// Counts the '/'-separated parts of a version string, e.g. "A/B/C" gives 3; a string
        /// without '/' gives 1.
        /// </summary>
        private int GetFileNumbers(string version)
        {
            string[] filenames = version.Split('/');
            return filenames.Length;
        }

        /// <summary>
        /// Sends the version query and strips the command echo, the reply prefixes, line breaks,
        /// "OK", every ";NONE" and one trailing ';'. The remaining ';'-separated tokens from the
        /// third one on are joined with '/'. For example "#UMVERSION: x;y;P1;P2;P3" becomes
        /// "P1/P2/P3", the same shape as the '/'-separated NewVersion it is compared with.
        /// </summary>
        private bool GetCurretnVersion(int deviceID, out string localFW)
        {
            bool result = false;
            localFW = "";

            string retVal;
            result = _deviceHelper.RunATCommand("AT#UMVERSION?\r\n", out retVal);
            if (result)
            {
                retVal = retVal.Replace("AT#UMVERSION?", "");
                retVal = retVal.Replace("#UMVERSION: ", "");
                retVal = retVal.Replace("#UMVERSION ", "");
                retVal = retVal.Replace("#UMVERSION= ", "");
                retVal = retVal.Replace("\n", "");
                retVal = retVal.Replace("\r", "");
                retVal = retVal.Replace("OK", "");
                retVal = retVal.Replace(";NONE", "");
                if (retVal[retVal.Length - 1] == ';')
                {
                    retVal = retVal.Substring(0, retVal.Length - 1);
                }
                char[] sep = { ';' };
                string[] strTokens = retVal.Split(sep);

                // The first two tokens are skipped and are not part of the version.
                for (int i = 2; i < strTokens.Length; i++)
                {
                    localFW += strTokens[i];
                    if (i != strTokens.Length - 1)
                    {
                        localFW += "/";
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the battery query, strips the reply down to its number and fails when the level is
        /// below 2 or the command itself fails.
        /// </summary>
        private bool KoreaModelBatteryLevelCheck(int deviceID)
        {
            bool result = false;

            string retVal;
            result = _deviceHelper.RunATCommand("AT#UMBATTERY?\r\n", out retVal);
            if (result)
            {
                retVal = retVal.Replace("AT#UMBATTERY?", "");
                retVal = retVal.Replace("#UMBATTERY: ", "");
                retVal = retVal.Replace("#UMBATTERY ", "");
                retVal = retVal.Replace("#UMBATTERY= ", "");
                retVal = retVal.Replace("\n", "");
                retVal = retVal.Replace("\r", "");
                retVal = retVal.Replace("OK", "");

                int level = int.Parse(retVal);
                if (level < 2)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false as soon as a device-mode connection either cannot report its version or
        /// already reports exactly NewVersion. It returns true only when every device-mode
        /// connection reports a different version, or when there is none. The version it reads is
        /// also stored as the current and displayed firmware version.
        /// </summary>
        public override bool CompareVersion()
        {
            string localFW;

            foreach (IDeviceConnectionInfo connInfo in UpdateInfo._deviceInfo.DeviceConnectionList)
            {
                if (connInfo.ConnectionMode == ConnectionMode.DeviceMode)
                {
                    localFW = "";
                    if (GetCurretnVersion(Convert.ToInt32(connInfo.DeviceConnectionID), out localFW))
                    {
                        UpdateInfo.FirmwareVersion = localFW;
                        UpdateInfo.DisplayFirmwareVersion = localFW;
                        if (localFW.CompareTo(UpdateInfo.NewVersion) != 0)
                        {
                            continue;
                        }
                    }
                    return false;
                }
            }

            return true;
        }

        public override bool PortSearch()
        {
            return true;
        }

        /// <summary>
        /// Fails on the first device-mode connection whose battery query fails or reports a level
        /// under 2; true when all pass or none is in device mode.
        /// </summary>
        public override bool BatteryLevelCheck()
        {
            foreach (IDeviceConnectionInfo connInfo in UpdateInfo._deviceInfo.DeviceConnectionList)
            {
                if (connInfo.ConnectionMode == ConnectionMode.DeviceMode)
                {
                    if (!KoreaModelBatteryLevelCheck(Convert.ToInt32(connInfo.DeviceConnectionID)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Stops the shared modules first, then turns off auto-connect for this process; exceptions
        /// from the helper are only traced so the update can go on.
        /// </summary>
        protected override void StopDeviceSpecificService()
        {
            StopCommonOtherModuleService();

            try
            {
                if (_deviceHelper != null)
                {
                    _deviceHelper.DisableAutoConnectForFUS("04E8", "",
                        (uint)Process.GetCurrentProcess().Id);
                }
            }
            catch (Exception e)
            {
                FirmwareUpdateInfo.WriteTrace(e.ToString());
            }
        }

        /// <summary>
        /// Reverses StopDeviceSpecificService in the same order: restarts the shared modules, then
        /// re-enables auto-connect for this process, tracing any exception.
        /// </summary>
        protected override void ReStartDeviceSpecificService()
        {
            StartCommonOtherModuleService();

            try
            {
                if (_deviceHelper != null)
                {
                    _deviceHelper.EnableAutoConnect("04E8", "",
                        (uint)Process.GetCurrentProcess().Id);
                }
            }
            catch (Exception e)
            {
                FirmwareUpdateInfo.WriteTrace(e.ToString());
            }
        }

        public override bool ChangeToModemMode()
        {
            if (UpdateInfo._deviceInfo.DeviceConnectionList.Count > 0)
            {
                IDeviceConnectionInfo connInfo = UpdateInfo._deviceInfo.DeviceConnectionList[0];
                string progID = UpdateInfo._deviceInfo.GetModelDBProperty("DCAProgID");
            }
            return true;
        }

        /// <summary>
        /// Acts only on the first device-mode connection: it sends a reset and then the start
        /// command, ignores both replies, and returns true. It returns false when no connection is
        /// in device mode.
        /// </summary>
        public override bool ChangeToDownloadMode()
        {
            foreach (IDeviceConnectionInfo connInfo in UpdateInfo._deviceInfo.DeviceConnectionList)
            {
                if (connInfo.ConnectionMode == ConnectionMode.DeviceMode)
                {
                    string retVal;

                    _deviceHelper.RunATCommand("ATZ\r\n", out retVal);
                    _deviceHelper.RunATCommand("AT#UMSTART\r\n", out retVal);

                    return true;
                }
            }
            return false;
        }

        protected override void StartBinaryLoaderMgr()
        {
            // Passes the loader mode name used by this downloader to the base overload.
            StartBinaryLoaderMgr("QUALCOMM_KOREA");
        }

        /// <summary>
        /// Reads start addresses stored in the trailer of the CODE_2 binary, or of CODE_1 when
        /// CODE_2 is absent or empty. For listCount 3 it replaces address with three values; for 4
        /// it appends three values to the existing text; for 5 it appends four. Each value is read
        /// as a little-endian 4-byte integer and written in signed decimal, separated by commas. It
        /// returns true when neither item exists and false only when opening or reading the file
        /// throws.
        /// </summary>
        private bool GetDownloadAddress(ref string address, int listCount)
        {
            #region casting
            Item item = UpdateInfo.FWInfo.GetItemFromRecv("NORMALKR_CODE_2_PATH");

            //If there is no OneNand binary ,we should find other binary
            if (item == null || item.Data == null || item.Data == "")
            {
                item = UpdateInfo.FWInfo.GetItemFromRecv("NORMALKR_CODE_1_PATH");
            }

            if (item != null && item.Data != null && item.Data != "")
            {
                FileStream fStream;
                try
                {
                    fStream = File.OpenRead(UpdateInfo.UpgradeFilePath + "\\" + item.Data);
                    byte[] value = new byte[4];

                    if (IsEOF64(UpdateInfo.ModelName))
                    {
                        fStream.Seek(-64, SeekOrigin.End);
                    }
                    else
                    {
                        fStream.Seek(-68, SeekOrigin.End);
                    }
                    int retValue = 0;

                    if (listCount == 3)
                    {
                        address = "";
                    }

                    switch (listCount)
                    {
                        case 3:
                        case 4:
                            fStream.Read(value, 0, 4);
                            // Little-endian assembly, e.g. bytes 00 10 00 00 give 0x1000, appended
                            // as "4096".
                            retValue = value[3] << 24 | value[2] << 16 | value[1] << 8 | value[0];
                            address += retValue;
                            address += ",";

                            fStream.Read(value, 0, 4);
                            retValue = value[3] << 24 | value[2] << 16 | value[1] << 8 | value[0];
                            address += retValue;
                            address += ",";

                            fStream.Read(value, 0, 4);
                            retValue = value[3] << 24 | value[2] << 16 | value[1] << 8 | value[0];
                            address += retValue;
                            break;
                        case 5:
                            fStream.Read(value, 0, 4);
                            retValue = value[3] << 24 | value[2] << 16 | value[1] << 8 | value[0];
                            address += retValue;
                            address += ",";

                            fStream.Read(value, 0, 4);
                            retValue = value[3] << 24 | value[2] << 16 | value[1] << 8 | value[0];
                            address += retValue;
                            address += ",";

                            fStream.Read(value, 0, 4);
                            retValue = value[3] << 24 | value[2] << 16 | value[1] << 8 | value[0];
                            address += retValue;
                            address += ",";

                            fStream.Read(value, 0, 4);
                            retValue = value[3] << 24 | value[2] << 16 | value[1] << 8 | value[0];
                            address += retValue;
                            break;
                    }
                    fStream.Close();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
            #endregion
        }

        /// <summary>
        /// Runs the whole transfer. It picks the file and address tables, collects the binaries
        /// present, checks that there is one address per binary, pads each file and records its
        /// size, maps the model and loader types to option codes, and starts the loader. It then
        /// writes one packed message over IPC and waits for the loader's end event. Errors are
        /// reported through SendReport and end the method early.
        /// </summary>
        protected override void StartDownToDevice()
        {
            string[] regCodeTable1 = new string[] {   //INBODY_PHONE
                                                        "NORMALKR_BOOT_PATH", 
                                                        "NORMALKR_CODE_1_PATH", 
                                                        "NORMALKR_CODE_2_PATH", 
                                                        "NORMALKR_FONT_PATH", 
                                                        "NORMALKR_DATA_PATH",
                                                     };
            // Same as table 1 except that DATA and FONT swap places; used for DLL7750 models.
            string[] regCodeTable3 = new string[] {   //W7100, NEW8100, W8700, W9000, W9100 
                                                        "NORMALKR_BOOT_PATH", 
                                                        "NORMALKR_CODE_1_PATH",                                                 
                                                        "NORMALKR_CODE_2_PATH",
                                                        "NORMALKR_DATA_PATH", //mapping DATA to FONT, DATA is Backup data, FONT is EFS
                                                        "NORMALKR_FONT_PATH", //mapping DATA to FONT, DATA is Backup data, FONT is EFS
                                                     };
            // Four-file layout without the boot binary, used outside the service center when the
            // new version has four or five parts.
            string[] regCodeTableM3Type = new string[] {   //W7100, NEW8100, W8700, W9000, W9100 
                                                        "NORMALKR_CODE_1_PATH",                                                 
                                                        "NORMALKR_CODE_2_PATH",
                                                        "NORMALKR_FONT_PATH",
                                                        "NORMALKR_DATA_PATH",
                                                     };

            List<string> listFile = new List<string>();

            // Address keys, kept in the same order as the matching file table so that the n-th
            // address belongs to the n-th file.
            string[] orderTable1 = new string[] {   "BOOT_ADDRESS",
                                                    "CODE_ADDRESS",     //INBODY_PHONE
                                                    "CODE2_ADDRESS",     
                                                    "FONT_ADDRESS",                                                
                                                    "DATA_ADDRESS"
                                                 };
            string[] orderTable3 = new string[] {   "BOOT_ADDRESS",     //SCH_W7100, NEW8100
                                                    "CODE_ADDRESS",
                                                    "CODE2_ADDRESS",
                                                    "DATA_ADDRESS",     //mapping DATA to FONT, DATA is Backup data, FONT is EFS                                                
                                                    "FONT_ADDRESS"      //mapping DATA to FONT, DATA is Backup data, FONT is EFS
                                                    
                                                 };
            string[] orderTableM3Type = new string[] { "CODE_ADDRESS",     //SCH_W7100, NEW8100
                                                    "CODE2_ADDRESS",
                                                    "FONT_ADDRESS",
                                                    "DATA_ADDRESS",     //mapping DATA to FONT, DATA is Backup data, FONT is EFS                                                
                                                 };


            List<string> listAddress = new List<string>();

            // I930 unionfw has 5 files , but we should not upgrade boot file.
            int mappingTable = 0;
            // The number of '/'-separated parts in the new version decides whether the four-file
            // layout applies.
            int VersionCount = GetFileNumbers(UpdateInfo.NewVersion);

            // casting required - except service center case
            if (!UpdateInfo.IsServiceCenter)
            {
                // Only this branch sets mappingTable to 1, which goes into the message header.
                if (VersionCount == 4 || VersionCount == 5)
                {
                    regCodeTable1 = regCodeTableM3Type;
                    orderTable1 = orderTableM3Type;
                    mappingTable = 1;
                }
            }

            // 7750DLL 8100 DLL 5files
            if (GetDllType(UpdateInfo.ModelName) == DeviceDLLType.DLL7750)
            {
                regCodeTable1 = regCodeTable3;
                orderTable1 = orderTable3;

            }

            // Missing or empty items are skipped, so the file list can be shorter than the table.
            foreach (string table in regCodeTable1)
            {
                Item item = UpdateInfo.FWInfo.GetItemFromRecv(table);
                if (item != null && item.Data != null && item.Data != "")
                {
                    listFile.Add(item.Data);
                }
            }

            // Copies names into the five-slot field used by the progress display.
            for (int i = 0; i < listFile.Count; i++)
            {
                FileName[i] = listFile[i];
            }

            // The loader DLL path goes last, so listFile.Count - 1 is the number of binaries
            // everywhere below; this entry is already a full path while the binary entries are
            // relative to UpgradeFilePath.
            listFile.Add(UpdateInfo.UpgradeFilePath + "\\" + "SS_DL.dll");

            foreach (string table in orderTable1)
            {
                Item item = UpdateInfo.FWInfo.GetItemFromRecv(table);
                if (item != null && item.Data != null && item.Data != "")
                {
                    listAddress.Add(item.Data);
                }
            }
            // Progress counters restart here, and total excludes the loader DLL entry.
            current = 1;
            total = listFile.Count - 1;

            // Addresses are gathered independently of the files, so a missing address or an extra
            // file breaks the one-to-one pairing; the download stops with an error naming the
            // address count.
            if (listAddress.Count != listFile.Count - 1)
            {
                string errorString = string.Format(Res.MSG_FWU_InvalidAddress, listAddress.Count);
                Trace.WriteLine(errorString);
                SendReport(DownloadInfo.ERROR, 2, errorString);
                return;
            }

            string[] address = new string[listAddress.Count];

            for (int i = 0; i < listAddress.Count; i++)
            {
                address[i] = listAddress[i];
                // Address items are hex text. Convert.ToUInt32 with base 16 throws on bad input,
                // and that exception is not caught here.
                UInt32 iAddress = Convert.ToUInt32(address[i], 16);
                address[i] = iAddress.ToString();
            }

            // Local array that shadows the field of the same name; it feeds the IPC message, while
            // this.FileSize feeds the progress display.
            uint[] FileSize = new uint[listFile.Count - 1];

            short count = -1;

            TotalFileSize = 0;

            for(int i = 0; i<listFile.Count-1; i++)
            {
                try
                {
                    FileStream fileStream = File.Open(UpdateInfo.UpgradeFilePath + "\\" + listFile[i], FileMode.Append);
                    // Pads each file by appending 0x21 bytes up to the next 4096-byte boundary,
                    // always adding between 1 and 4096 bytes. For example, a 10000-byte file has
                    // remainder 1808, gets 2288 bytes and grows to 12288. The file on disk is
                    // modified.
                    int remain = 4096 - (int)(fileStream.Length % 4096);
                    for (int t = 0; t < remain; t++)
                    {
                        fileStream.WriteByte(0x21);
                    }
                    fileStream.Close();
                }
                catch (Exception)
                {
                    // send error, file open fail
                    SendReport(DownloadInfo.ERROR, 0, "");
                    return;
                }
                // The size is read after padding, so recorded sizes and TotalFileSize are
                // multiples of 4096.
                FileInfo fileInfo = new FileInfo(UpdateInfo.UpgradeFilePath + "\\" + listFile[i]);
                FileSize[i] = (uint)fileInfo.Length;
                this.FileSize[i] = (uint)fileInfo.Length;
                TotalFileSize += this.FileSize[i];
            }

            #region casting
            // only W21300 compile
            if (GetDllType(UpdateInfo.ModelName) == DeviceDLLType.NewDLL3SUPPORT)
            {
                uint temp = this.FileSize[2];
                this.FileSize[2] = this.FileSize[1];
                this.FileSize[1] = temp;

                string temp1 = FileName[2];
                FileName[2] = FileName[1];
                FileName[1] = temp1;
            }

            ModelType type = GetModelType(UpdateInfo.ModelType);
            #endregion

            int mType = 0;
            // Normal and W420 map to option 0, and W6000 and the two DIAG types map to 1; any
            // other type, including TYPE_NONE, stops the download.
            if (type == ModelType.TYPE_NORMAL || type == ModelType.TYPE_W420)
            {
                mType = 0;
            }
            else if (type == ModelType.TYPE_W6000 || type == ModelType.TYPE_NORMAL_DIAG || type == ModelType.TYPE_W420_DIAG)
            {
                mType = 1;
            }
            else
            {
                SendReport(DownloadInfo.ERROR, 2, Res.MSG_FWU_UnknownDeviceType);
                return;
            }
            #region casting
            // before run bindaryloader device should be in normal mode
            FirmwareUpdateInfo.WriteTrace("sleep start  before StartBinaryLoader");
            // Waits five seconds before the loader starts so the device can settle in normal mode.
            Thread.Sleep(5000);
            FirmwareUpdateInfo.WriteTrace("sleep end before StartbinaryLoader");

            StartBinaryLoaderMgr();

            string[] files = new string[listFile.Count - 1];

            for (int i = 0; i < listFile.Count - 1; i++)
            {
                files[i] = UpdateInfo.UpgradeFilePath + "\\" + listFile[i];
            }

            int option = 0;
            int size = 0;

            // 12 bytes = 4(filename) + 4(address) + 4(filesize)
            // 32 bytes = 4(Total Length) + 4(option) + 4(Dlltype) + 4(Swapboot) + 4(Servicecenteroption) + 4(Number of binary) + 
            //                      2(Spec code Count) +2(Spec code) + 4(Fix Length Part Length)
            {
                // Size arithmetic: the header holds six 4-byte ints and two 2-byte shorts, 28
                // bytes, plus the DLL entry's 4-byte length, giving 32, plus 2 bytes per path
                // character. Each binary adds address, size and length, 12 bytes, plus 2 bytes per
                // character. For example, three 20-character paths and a 30-character DLL path
                // give 32 + 60 + 3 × (12 + 40) = 248.
                size += 32 + (listFile[listFile.Count - 1].Length) * 2;

                for (int i = 0; i < listFile.Count - 1; i++)
                {
                    size += 12 + (files[i].Length) * 2;
                }
            }

            MemoryStream ss = new MemoryStream(size);
            // The header starts with the total message length, so size must match exactly what is
            // written below.
            ss.Write(BitConverter.GetBytes(size), 0, 4);
            ss.Write(BitConverter.GetBytes(option), 0, 4);

            // Loader type code: DLL7750 is 1, NewDLL is 2, NewDLL3SUPPORT is 3, and NORMAL or
            // UNKNOWN stay 0.
            int iDLLType = 0;

            if (GetDllType(UpdateInfo.ModelName) == DeviceDLLType.DLL7750)
            {
                iDLLType = 1;
            }
            else if (GetDllType(UpdateInfo.ModelName) == DeviceDLLType.NewDLL)
            {
                iDLLType = 2;
            }
            else if (GetDllType(UpdateInfo.ModelName) == DeviceDLLType.NewDLL3SUPPORT)
            {
                iDLLType = 3;
            }
            ss.Write(BitConverter.GetBytes(iDLLType), 0, 4);

            // Only W6000 sets the swap-boot flag.
            int isSwapboot = (type == ModelType.TYPE_W6000) ? 1 : 0;
            ss.Write(BitConverter.GetBytes(isSwapboot), 0, 4);
            ss.Write(BitConverter.GetBytes(mType), 0, 4);
            ss.Write(BitConverter.GetBytes(mappingTable), 0, 4);
            ss.Write(BitConverter.GetBytes((short)listFile.Count - 1), 0, 2);
            // The last header field is the constant -1 held in count.
            ss.Write(BitConverter.GetBytes(count), 0, 2);

            for (int i = 0; i < listFile.Count - 1; i++)
            {
                // Converts the decimal text produced by the hex conversion above back to a uint,
                // then writes it in machine byte order, followed by the size and the path length
                // in characters.
                ss.Write(BitConverter.GetBytes(uint.Parse(address[i])), 0, 4);
                ss.Write(BitConverter.GetBytes(FileSize[i]), 0, 4);
                ss.Write(BitConverter.GetBytes(files[i].Length), 0, 4);
                for (int j = 0; j < files[i].Length; j++)
                {
                    // Each character is written as two bytes from its UTF-16 code unit.
                    ss.Write(BitConverter.GetBytes(files[i][j]), 0, 2);
                }
            }


            // The DLL path follows all binary entries, in the same length-then-characters form.
            ss.Write(BitConverter.GetBytes(listFile[listFile.Count - 1].Length), 0, 4);
            for (int i = 0; i < listFile[listFile.Count - 1].Length; i++)
            {
                ss.Write(BitConverter.GetBytes(listFile[listFile.Count - 1][i]), 0, 2);
            }

            byte[] content = new byte[size];
            content = ss.ToArray();
            // After this write, progress arrives through the IpcEvent callbacks, and the start
            // time is taken immediately after it so the elapsed time covers only the transfer.
            _ipc.Write(content, size);
            StartTime = GetTickCount();


            // Blocks for up to 1800000 ms, which is 30 minutes, until IpcEventEndRecv sets the
            // event; a timeout is reported instead of completion.
            if (_nextWaitEvent.WaitOne(1800000) == false)
            {
                // Send Error Report
                SendReport(DownloadInfo.TIMEOUT, 0, "");
                return;
            }
            else
            {
                SendReport(DownloadInfo.PROGRESS, 100, "");

                SendReport(DownloadInfo.END, 0, "");
            }
            #endregion
        }

        /// <summary>
        /// Estimates remaining time from the average rate so far: elapsed ms × bytes left ÷ bytes
        /// done ÷ 1000. For example, 30000 ms elapsed with 61440 of 122880 bytes done gives 30
        /// seconds, shown as "&lt;expected time&gt;: 30 sec". It returns an empty string when
        /// nothing is done yet or the estimate reaches 1000 minutes; over 60 seconds it is shown as
        /// minutes and seconds.
        /// </summary>
        private string RemainderTimer(uint CurrentSize)
        {
            // Unsigned subtraction keeps the elapsed time right even if the tick counter wraps
            // between the two reads.
            uint CurrentTime = GetTickCount() - StartTime;
            string retVal = "";
            if (CurrentSize != 0)
            {
                double remainder = ((double)((double)CurrentTime * (TotalFileSize - CurrentSize) / CurrentSize / (double)1000));
                if (remainder / 60 < 1000)
                {
                    if (remainder > 60)
                    {
                        retVal = string.Format("{0}: {1} min {2} sec", Res.MSG_FWU_ExpectedTime, (int)remainder/60, (int)remainder%60);
                    }
                    else
                    {
                        retVal = string.Format("{0}: {1} sec", Res.MSG_FWU_ExpectedTime, (int)remainder);
                    }
                }
            }
            return retVal;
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
            #region casting
            // Sizes 98 and 99 are treated as control codes rather than byte counts. The last
            // string is repeated; option 1 advances to the next file, and option 2 appends a
            // Korean-language notice. No percentage is computed for them.
            if (CurrentSize == 98 || CurrentSize == 99)
            {
                displayStr = preDisplayStr;
                if (option == 1)
                {
                    current++;
                }
                if (option == 2)
                {
                    displayStr += "/데이타 재전송 요청중...";
                }
                return true;
            }

            // Builds "current/total/name/percent/remaining". The percentage counts the sizes of
            // the files already finished plus the bytes of the current one against TotalFileSize.
            // For example, with current 2, a first file of 40960 bytes, 20480 bytes of the second
            // done and a total of 122880, it gives 50.
            displayStr = string.Format("{0}/{1}/{2}/", current, total, FileName[current-1]);//create message

            if (current != 1)
            {
                uint prevFileSize = 0;
                for (int i = 0; i < current - 1; i++)
                {
                    prevFileSize += FileSize[i];
                }

                double raito = (((double)(CurrentSize + prevFileSize)) / ((double)TotalFileSize)) * 100;
                displayStr += Convert.ToInt32(raito).ToString() + "/";
                displayStr += RemainderTimer(CurrentSize + prevFileSize);
            }
            else
            {
                double raito = (((double)(CurrentSize)) / ((double)TotalFileSize)) * 100;
                displayStr += Convert.ToInt32(raito).ToString() + "/";
                displayStr += RemainderTimer(CurrentSize);
            }

            // Saved so the control codes above can repeat it.
            preDisplayStr = displayStr;
            #endregion

            return true;
        }

        /// <summary>
        /// Releases the wait in StartDownToDevice, which then reports 100 percent and the end of
        /// the download.
        /// </summary>
        protected override bool IpcEventEndRecv(out string displayStr)
        {
            displayStr = "";
            _nextWaitEvent.Set();
            return false;
        }

        protected override bool IpcEventWaitRecv(uint option, out string displayStr)
        {
            displayStr = "";
            return true;
        }
    }
}
