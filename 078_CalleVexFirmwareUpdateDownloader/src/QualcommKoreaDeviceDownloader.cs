/*
 * Drives firmware flashing for a family of Korean-market handsets that are reached over AT
 * commands and serial ports, from the pre-download checks through to the final result. The
 * version, battery and port checks all talk to the device through DeviceManagement, using every
 * active connection. StartDownToDevice then collects file names and hex load addresses from the
 * received firmware info, pads each file on disk, and packs them into one binary parameter block
 * for the external binary loader over _ipc. Progress events from that loader come back through the
 * IpcEvent overrides, which use the shared static counters and the FileName, FileSize and timing
 * fields to build the display text. IpcEventEndRecv releases the wait that StartDownToDevice
 * blocks on.
 */
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Text;
using System.Windows.Threading;
using System.Collections.Generic;
using Microsoft.Win32;
using System;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.FirmwareUpdate.Common;
using CalleVex.Common.Resources;

namespace CalleVex.FirmwareUpdate.Downloader
{
    /// <summary>
    /// Many answers here depend on the model name or on the "DeviceType" model-database property.
    /// Name checks are case-insensitive exact matches except where Contains is used.
    /// </summary>
    public class QualcommKoreaDeviceDownloader : DeviceDownloader
    {
        #region DLL Import
        /// <summary>
        /// Returns milliseconds since system start as an unsigned 32-bit count. Elapsed times are
        /// computed by unsigned subtraction, so the difference stays right across one wrap of the
        /// counter.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]    
        private static extern UInt32 GetTickCount();
        #endregion

        #region enum
        /// <summary>
        /// Parsed from the "DeviceType" text by GetModelType. TYPE_HSPPLUS and TYPE_V9500 have no
        /// text mapping there, so such text ends up as TYPE_NONE.
        /// </summary>
        public enum ModelType
        {
            TYPE_NORMAL = 0,
            TYPE_HSPPLUS = 1,
            TYPE_V9500 = 2,
            TYPE_W420 = 3,
            TYPE_W6000 = 4,
            TYPE_NORMAL_DIAG = 5,
            TYPE_W420_DIAG = 6,

            TYPE_NONE = 100,
        }

        /// <summary>
        /// Chosen by GetDllType from the model name. StartDownToDevice sends it to the loader as 0
        /// for NORMAL or UNKNOWN, 1 for DLL7750, 2 for NewDLL and 3 for NewDLL3SUPPORT.
        /// </summary>
        public enum DeviceDLLType
        {
            UNKNOWN = 0,
            NORMAL = 1,
            DLL7750 = 2,
            NewDLL = 3,
            NewDLL3SUPPORT = 4
        }
        #endregion

        /// <summary>
        /// Tick count taken just after the parameter block is sent to the loader. RemainderTimer
        /// measures from this point.
        /// </summary>
        private UInt32 StartTime;
        /// <summary>
        /// Sum of the padded sizes of all firmware files, used as the 100% mark for progress and
        /// time estimates.
        /// </summary>
        private UInt32 TotalFileSize;
        /// <summary>
        /// Picks which serial port names PortSearch counts. It is true for the W6000 and DIAG types
        /// and false otherwise, and it stays at its default false for TYPE_NONE.
        /// </summary>
        private bool _isDaig;
        /// <summary>
        /// Five slots because at most five firmware targets exist. Entries are indexed by the
        /// 1-based static current counter minus one when progress text is built.
        /// </summary>
        private String[] FileName = new String[5];
        private UInt32[] FileSize = new UInt32[5];

        /// <summary>
        /// The model type string is fetched before anything reads it. GetModelType and the
        /// emergency key choice both depend on it.
        /// </summary>
        public QualcommKoreaDeviceDownloader(UpdateDeviceInfo Info, IDeviceManagement deviceManagement)
            : base(Info, deviceManagement)
        {
            Info.ModelType = deviceManagement.GetModelDBProperty(Info.ModelName, "DeviceType");
            ModelType nType = this.GetModelType(Info.ModelType);
            if (nType == ModelType.TYPE_NORMAL || nType == ModelType.TYPE_W420)
            {
                _isDaig = false;
            }
            else if (nType == ModelType.TYPE_W6000 || nType == ModelType.TYPE_NORMAL_DIAG || nType == ModelType.TYPE_W420_DIAG)
            {
                _isDaig = true;
            }
            // Runs last, so that the model type lookup above has already been done.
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

        
        public override ConnectedDeviceType GetDeviceType()
        {
            return ConnectedDeviceType.SEC_QUAVILOR; 
        }

        public override string GetCautionGuide1()
        {
            return "";
        }

        public override string GetEmergencyGuide1()
        {
            return Res.FWU_Recovery_Caution_Desc3;
        }

        /// <summary>
        /// The touch variant returns fixed Korean text. Every other key type uses the shared
        /// resource string.
        /// </summary>
        public override string GetEmergencyGuide2()
        {
            if (emergencyKeyType == EmergencyKeyType.TOUCH_KOREA)
            {
                return "3. 기기를 복구모드로 전환 후 케이블을 재 연결해 주십시오.\r\n" +
                        "- 복구모드 전환하기 위해서는 볼륨키('▲' 와 '▼')모두를 누른 상태에서 '전원/통화종료' 버턴을 누르세요.";
            }
            return Res.FWU_EmergencyKeyStirngForDU;
        }

        //EmergencyMove 로 들어 갔을때 어떤 버튼으로 들어 갈것이냐에 따라 넘버링 다름 
        public override void SetEmergencyKeyType()
        {
            // The two named models are checked first and get NO_TOUCH_KOREA whatever their model
            // type is. After that, only W420, W420_DIAG and W6000 types get TOUCH_KOREA.
            ModelType nType = this.GetModelType(UpdateInfo.ModelType);

            if (UpdateInfo.ModelName.ToUpper().CompareTo("SCH-W820") == 0 || UpdateInfo.ModelName.ToUpper().CompareTo("SPH-W8200") == 0)
            {
                emergencyKeyType = EmergencyKeyType.NO_TOUCH_KOREA;
            }
            else if (nType == ModelType.TYPE_W420 || nType == ModelType.TYPE_W420_DIAG ||
                     nType == ModelType.TYPE_W6000)
            {
                emergencyKeyType = EmergencyKeyType.TOUCH_KOREA;
            }
            else
            {
                emergencyKeyType = EmergencyKeyType.NO_TOUCH_KOREA;
            }
        }

        public override DeviceDownloader.EmergencyKeyType GetEmergencyKeyType()
        {
            return emergencyKeyType;
        }
        
        public override string GetCompleteGuide1()
        {
            return Res.FWU_Complete_Desc2;
        }

        public override string GetCompleteGuide2()
        {
            return Res.FWU_Complete_Desc3; 
        }

        public override string GetServiceGuide1()
        {
            // The resource text is returned only when there is a non-empty description, which
            // GetServiceGuide2 then returns verbatim.
            if (UpdateInfo.Description != null && UpdateInfo.Description != "" && UpdateInfo.Description.Length > 0)
            {
                return Res.FWU_Service_Desc1;
            }
            else
            {
                return "";
            }
        }

        public override string GetServiceGuide2()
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

        public override string GetServiceGuide3()
        {
            return "";
        }

        public override string GetServiceGuide4()
        {
            return "";
        }

        /// <summary>
        /// No space check is done here. The method reports success with an empty error and
        /// isContinue set to false.
        /// </summary>
        public override Boolean PreFreeSpaceChecker(out String errorString, out bool isContinue)
        {
            errorString = "";
            isContinue = false;
            return true;
        }

        public override Boolean PostFreeSpaceChecker(String downFilePath, out String errorString)
        {
            errorString = "";
            return true;
        }
      
        /// <summary>
        /// Lists the models whose firmware file has its address trailer 64 bytes before the end of
        /// the file. For all other models, GetDownloadAddress seeks back 68 bytes.
        /// </summary>
        private Boolean IsEOF64(string modelName)
        {
            if (modelName.ToUpper().CompareTo("SPH-W7100") == 0 ||
                 modelName.ToUpper().CompareTo("SPH-W8700") == 0 ||
                 modelName.ToUpper().CompareTo("SPH-W9000") == 0 ||
                 modelName.ToUpper().CompareTo("SPH-W9100") == 0 ||
                 modelName.ToUpper().CompareTo("SPH-W9300") == 0 ||
                 modelName.ToUpper().CompareTo("SPH-W9500") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W750") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W760") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W770") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W780") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W830") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W860") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W890") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W900") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W910") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W920") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W930") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W940") == 0 ||
                 modelName.ToUpper().CompareTo("SCH-W960") == 0 ||
                 modelName.ToUpper().CompareTo("SHW-A160S") == 0 ||
                 modelName.ToUpper().CompareTo("SHW-A180S") == 0) return true;
            return false;
        }

        /// <summary>
        /// The order of the checks matters. Exact names such as SHW-A160S and SHC-Z120L return
        /// NORMAL before the broader Contains checks could match them. Any other name containing
        /// "SHC" gets NewDLL3SUPPORT.
        /// </summary>
        private DeviceDLLType GetDllType(string modelName)
        {
            if (modelName.ToUpper().CompareTo("SCH-B890") == 0 || modelName.ToUpper().CompareTo("SCH-B900") == 0)
            {
                return DeviceDLLType.DLL7750;
            }
            else if (modelName.ToUpper().CompareTo("SHW-A110S") == 0 ||
                    modelName.ToUpper().CompareTo("SHW-A110K") == 0 ||
                    modelName.ToUpper().CompareTo("SHW-A160S") == 0 ||
                    modelName.ToUpper().CompareTo("SHW-A180S") == 0 ||
                    modelName.ToUpper().CompareTo("SHC-Z120L") == 0)
            {
                return DeviceDLLType.NORMAL;
            }
            else if (modelName.ToUpper().Contains("SHC"))
            {
                return DeviceDLLType.NewDLL3SUPPORT;
            }
            else if (modelName.ToUpper().Contains("SHW"))
            {
                // For names containing "SHW", an operator of "LGT" selects NewDLL3SUPPORT and any
                // other operator selects NewDLL.
                string strOperator = ModeManager.GetOperatorFromModelName(modelName).ToUpper();
                if (strOperator.CompareTo("LGT") == 0)
                {
                    return DeviceDLLType.NewDLL3SUPPORT;
                }
                else
                {
                    return DeviceDLLType.NewDLL;
                }
            }
            else
            {
                return DeviceDLLType.NORMAL;
            }
        }

        /// <summary>
        /// Matching ignores case, so "type_w420" maps to TYPE_W420. Any text not listed here maps
        /// to TYPE_NONE, which StartDownToDevice rejects.
        /// </summary>
        private ModelType GetModelType(String type)
        {
            if (type.ToUpper().CompareTo("TYPE_NORMAL") == 0)
            {
                return ModelType.TYPE_NORMAL;
            }
            else if (type.ToUpper().CompareTo("TYPE_NORMAL_DIAG") == 0)
            {
                return ModelType.TYPE_NORMAL_DIAG;
            }
            else if (type.ToUpper().CompareTo("TYPE_W420") == 0)
            {
                return ModelType.TYPE_W420;
            }
            else if (type.ToUpper().CompareTo("TYPE_W420_DIAG") == 0)
            {
                return ModelType.TYPE_W420_DIAG;
            }
            else if (type.ToUpper().CompareTo("TYPE_W6000") == 0)
            {
                return ModelType.TYPE_W6000;
            }
            return ModelType.TYPE_NONE;
        }

        /// <summary>
        /// Counts the '/'-separated parts of a version string, for example "A/B/C/D" gives 4. An
        /// empty string still gives 1.
        /// </summary>
        private int GetFileNumbers(String version)
        {
            String[] files = version.Split('/');
            return files.Length;
        }

        /// <summary>
        /// Returns false only when the AT command fails. On success, localFW holds the version
        /// parts joined with '/', in the same form as UpdateInfo.NewVersion.
        /// </summary>
        private Boolean GetCurretnVersion(int deviceID, out String localFW)
        {
            bool ret = false;
            String result;
            localFW = "";

            ret = DeviceManagement.RunATCommand(deviceID, "AT#UMVERSION?\r\n", out result);
            if (ret == true)
            {
                // Strips the command echo, the response prefixes, line breaks, "OK" and ";NONE"
                // entries, so that only the ';'-separated fields remain.
                result = result.Replace("AT#UMVERSION?", "");
                result = result.Replace("#UMVERSION: ", "");
                result = result.Replace("#UMVERSION ", "");
                result = result.Replace("#UMVERSION= ", "");
                result = result.Replace("\n", "");
                result = result.Replace("\r", "");
                result = result.Replace("OK", "");
                result = result.Replace(";NONE", "");
                // Dropping one trailing ';' keeps Split from producing an empty last field, which
                // would add a stray trailing '/'.
                if (result[result.Length - 1] == ';')
                    result = result.Substring(0, result.Length - 1);

                char[] splitChar = { ';' };
                string[] split = result.Split(splitChar);
                // The first two fields are skipped and the rest are joined. For example
                // "a;b;C1;C2" becomes "C1/C2".
                for (int i = 2; i < split.Length; i++)
                {
                    localFW += split[i];
                    if (i != split.Length - 1)
                        localFW += "/";
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false when the command fails or the reported level is below 2. In every case it
        /// then stores the level, or "No Response", as BatteryLv under this device's registry key
        /// when that key exists.
        /// </summary>
        private Boolean KoreaModelBatteryLevelCheck(int deviceID)
        {
            bool ret = false;
            String result;
            String strLevel = "No Response";

            ret = DeviceManagement.RunATCommand(deviceID, "AT#UMBATTERY?\r\n", out result);
            if (ret == true)
            {
                result = result.Replace("AT#UMBATTERY?", "");
                result = result.Replace("#UMBATTERY: ", "");
                result = result.Replace("#UMBATTERY ", "");
                result = result.Replace("#UMBATTERY= ", "");
                result = result.Replace("\n", "");
                result = result.Replace("\r", "");
                result = result.Replace("OK", "");

                // After the strip only a number should remain, for example "3". A non-numeric
                // reply makes Int32.Parse throw FormatException, which leaves the method before
                // the registry write.
                int nVolt = Int32.Parse(result);
                FirmwareUpdateInfo.WriteTraceNotUseReg(string.Format("Response : {0}, Volt : {1} [Need more 2 Level]",
                         result, nVolt));
                if (nVolt < 2)
                {
                    ret = false;
                }

                strLevel = nVolt.ToString();
            }

            RegistryKey regkey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\Kies\\DeviceDB\\" + deviceID.ToString());

            if (regkey != null)
            {
                Registry.SetValue(regkey.Name, "BatteryLv", strLevel);
            }

            return ret;
        }

        /// <summary>
        /// Each active connection is queried. A matching version or a failed read returns false at
        /// once. The method returns true only when no active connection exists or every one reports
        /// a different version. Each successful read overwrites both version fields.
        /// </summary>
        public override bool CompareVersion()
        {
            foreach (IDeviceConnection conn in UpdateInfo.Device.DeviceConnectionList)
            {
                if (conn.ConnectionMode == ConnectionMode.ACTIVE)
                {
                    String modemFW = "";
                    if (GetCurretnVersion(Convert.ToInt32(conn.DeviceConnectionID), out modemFW) == true)
                    {
                        UpdateInfo.FirmwareVersion = modemFW;
                        UpdateInfo.DisplayFirmwareVersion = modemFW;

                        // This is an ordinal string comparison, so the parts must match in order
                        // and in case, with the same '/' separators.
                        if (modemFW.CompareTo(UpdateInfo.NewVersion) == 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Scans the serial port map in the registry. It succeeds only when exactly one port name
        /// matches the pattern for the current mode, so both zero and two or more matches fail.
        /// </summary>
        public override Boolean PortSearch()
        {
            RegistryKey modemKey = Registry.LocalMachine.OpenSubKey("HARDWARE\\DEVICEMAP\\SERIALCOMM\\", RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.ExecuteKey);
            if (modemKey == null)
            {
                return false;
            }
            String[] entryNames = modemKey.GetValueNames();
            UInt32 portCount = 0;

            // Index i walks entryNames, which GetValueNames filled from the same key.
            for (int i = 0; i < modemKey.ValueCount; ++i)
            {
                String value = (string)Registry.GetValue(modemKey.Name, entryNames[i], "");
                value = value.Substring(3);
                
                if (_isDaig == true)
                {
                    if (entryNames[i].Contains("ssceserd") == true)
                    {
                        portCount++;
                    }
                }
                else
                {
                    if (entryNames[i].Contains("sscemdm") == true || entryNames[i].Contains("sacumdm") == true)
                    {
                        portCount++;
                    }
                }
            }

            if (portCount != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every active connection must pass the battery check. A device with no active connection
        /// passes.
        /// </summary>
        public override Boolean BatteryLevelCheck()
        {
            foreach (IDeviceConnection conn in UpdateInfo.Device.DeviceConnectionList)
            {
                if (conn.ConnectionMode == ConnectionMode.ACTIVE)
                {
                    if (KoreaModelBatteryLevelCheck(Convert.ToInt32(conn.DeviceConnectionID)) == false)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shared module services are stopped first. Then auto-connect is disabled for the "04E8"
        /// identifier, tied to this process id. Failures are only traced, so the update goes on.
        /// </summary>
        protected override void StopDeviceSpecificService()
        {
            StopCommonOtherModuleService();

            try
            {
                if (this.DeviceManagement != null)
                {
                    this.DeviceManagement.DisableAutoConnectForFUS("04E8", "", (uint)Process.GetCurrentProcess().Id);
                }
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.ToString());
            }
        }

        /// <summary>
        /// Mirrors StopDeviceSpecificService: it restarts the shared services and re-enables
        /// auto-connect with the same identifier and process id, tracing any exception.
        /// </summary>
        protected override void ReStartDeviceSpecificService()
        {
            StartCommonOtherModuleService();

            try
            {
                if (this.DeviceManagement != null)
                {
                    this.DeviceManagement.EnableAutoConnect("04E8", "", (uint)Process.GetCurrentProcess().Id);
                }
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.ToString());
            }
        }
		
		
        /// <summary>
        /// Looks only at the first connection in the list. It always reports success, whether or
        /// not the close call was made.
        /// </summary>
        public override bool ChangeToModemMode()
        {
            if (UpdateInfo.Device.DeviceConnectionList.Count > 0)
            {
                IDeviceConnection conn = UpdateInfo.Device.DeviceConnectionList[0];
                string progID = conn.GetModelDBProperty("DCAProgID");
                // The close call is made only when the connection's DCAProgID property equals this
                // exact prog ID.
                if (progID == "Quavilor.DeviceService.DCA.DeviceDataDU")
                {
                    DeviceManagement.FUSKookpanClose(conn.DeviceConnectionID);
                }
            }
            return true;    
        }

        /// <summary>
        /// Uses only the first active connection and returns true right after sending the two
        /// commands. It returns false only when no connection is active.
        /// </summary>
        public override Boolean ChangeToDownloadMode()
        {
            String result;
            foreach (IDeviceConnection conn in UpdateInfo.Device.DeviceConnectionList)
            {
                if (conn.ConnectionMode == ConnectionMode.ACTIVE)
                {
                    // ATZ is sent before AT#UMSTART. Neither reply is checked.
                    conn.Parent.Parent.RunATCommand(conn.DeviceConnectionID, "ATZ\r\n", out result);
                    conn.Parent.Parent.RunATCommand(conn.DeviceConnectionID, "AT#UMSTART\r\n", out result);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Passes the fixed loader key for this device family to the base loader start.
        /// </summary>
        protected override void StartBinaryLoaderMgr()
        {
            base.StartBinaryLoaderMgr("QUALCOMM_KOREA");
        }

        /// <summary>
        /// Reads little-endian 32-bit values from the trailer of the CODE_2 image, or of the CODE_1
        /// image when CODE_2 has no entry. It appends them to address as comma-separated decimal
        /// text. listCount 3 or 4 reads three values and 5 reads four. It returns false only on a
        /// file error and true when no image entry exists.
        /// </summary>
        private Boolean GetDownloadAddress(ref String address, int listCount)
        {
            Item item = UpdateInfo.FWInfo.GetItemFromRecv("NORMALKR_CODE_2_PATH");
            if (item == null || item.Data == null || item.Data == "")
            {
                item = UpdateInfo.FWInfo.GetItemFromRecv("NORMALKR_CODE_1_PATH");
            }

            if (item != null && item.Data != null && item.Data != "")
            {
                try
                {
                    FileStream fileStream = File.OpenRead(UpdateInfo.UpgradeFilePath + "\\" + item.Data);
                    byte[] temp = new byte[4];
                    // Sets the start of the trailer, counted back from the end of the file.
                    if (IsEOF64(UpdateInfo.ModelName))
                        fileStream.Seek(-64, SeekOrigin.End);
                    else
                        fileStream.Seek(-68, SeekOrigin.End);

                    int value = 0;
                    // listCount 3 starts a fresh string, while 4 and 5 append to whatever address
                    // already holds.
                    if (listCount == 3) address = "";
                    switch (listCount)
                    {
                        case 3:
                        case 4:
                            fileStream.Read(temp, 0, 4);
                            // Assembles bytes with the low byte first. For example bytes 00 10 00
                            // 00 give 0x1000, which is written as "4096".
                            value = temp[3] << 24 | temp[2] << 16 | temp[1] << 8 | temp[0];
                            address = address + value.ToString(); ;
                            address = address + ",";
                            fileStream.Read(temp, 0, 4);
                            value = temp[3] << 24 | temp[2] << 16 | temp[1] << 8 | temp[0];
                            address = address + value.ToString(); ;
                            address = address + ",";
                            fileStream.Read(temp, 0, 4);
                            value = temp[3] << 24 | temp[2] << 16 | temp[1] << 8 | temp[0];
                            address = address + value.ToString(); ;
                            break;
                        case 5:
                            fileStream.Read(temp, 0, 4);
                            value = temp[3] << 24 | temp[2] << 16 | temp[1] << 8 | temp[0];
                            address = address + value.ToString(); ;
                            address = address + ",";
                            fileStream.Read(temp, 0, 4);
                            value = temp[3] << 24 | temp[2] << 16 | temp[1] << 8 | temp[0];
                            address = address + value.ToString(); ;
                            address = address + ",";
                            fileStream.Read(temp, 0, 4);
                            value = temp[3] << 24 | temp[2] << 16 | temp[1] << 8 | temp[0];
                            address = address + value.ToString(); ;
                            address = address + ",";
                            fileStream.Read(temp, 0, 4);
                            value = temp[3] << 24 | temp[2] << 16 | temp[1] << 8 | temp[0];
                            address = address + value.ToString(); ;
                            break;
                    }
                    fileStream.Close();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// These counters are static, so they are shared by all instances. They are reset at the
        /// start of each StartDownToDevice. current is the 1-based index of the file being sent and
        /// total is the number of firmware files.
        /// </summary>
        static int current = 1;
        static int total = 0;

        /// <summary>
        /// Builds the list of files and load addresses, checks that the two counts match, pads each
        /// file, sends the parameter block to the loader and waits for the end event. Each failure
        /// is reported through SendReport and ends the method.
        /// </summary>
        protected override void StartDownToDevice()
        {
            #region Set Data

            string[] _downloadTarget = new String[5] { "NORMALKR_BOOT_PATH", "NORMALKR_CODE_1_PATH", "NORMALKR_CODE_2_PATH", "NORMALKR_FONT_PATH", "NORMALKR_DATA_PATH" };
            string[] _downloadTarget_old = new String[5] { "NORMALKR_BOOT_PATH", "NORMALKR_CODE_1_PATH", "NORMALKR_CODE_2_PATH", "NORMALKR_DATA_PATH", "NORMALKR_FONT_PATH" };
            string[] _downloadTarget_noboot = new String[4] {  "NORMALKR_CODE_1_PATH", "NORMALKR_CODE_2_PATH",  "NORMALKR_FONT_PATH" , "NORMALKR_DATA_PATH" };

            List<String> fileNames = new List<String>();

            string[] _downloadAddress = new String[5] { "BOOT_ADDRESS", "CODE_ADDRESS", "CODE2_ADDRESS", "FONT_ADDRESS", "DATA_ADDRESS" };
            string[] _downloadAddress_old = new String[5] { "BOOT_ADDRESS", "CODE_ADDRESS", "CODE2_ADDRESS", "DATA_ADDRESS", "FONT_ADDRESS" };
            string[] _downloadAddress_noboot = new String[4] {  "CODE_ADDRESS", "CODE2_ADDRESS",  "FONT_ADDRESS", "DATA_ADDRESS"};
            List<String> address = new List<String>();

            int listCount = 0;
            // Outside service-center mode, a new version with 4 or 5 '/'-parts selects the list
            // without a boot image and sets listCount to 1. Otherwise listCount stays 0.
            int versionCount = GetFileNumbers(UpdateInfo.NewVersion);
            if (UpdateInfo.IsServiceCenter == false)
            {
                if (versionCount == 4 || versionCount == 5)
                {
                    _downloadTarget = _downloadTarget_noboot;
                    _downloadAddress = _downloadAddress_noboot;
                    listCount = 1;
                }
            }

            // DLL7750 models always use the old order, with DATA before FONT, even when the
            // no-boot list was chosen above.
            if (GetDllType(UpdateInfo.ModelName) == DeviceDLLType.DLL7750)
            {
                _downloadTarget = _downloadTarget_old;
                _downloadAddress = _downloadAddress_old;
            }

            // Targets without data are skipped, so file order follows the target list with any
            // gaps closed.
            foreach (String str in _downloadTarget)
            {
                Item item = UpdateInfo.FWInfo.GetItemFromRecv(str);
                if (item != null && item.Data != null && item.Data != "")
                {
                    fileNames.Add(item.Data);
                }
            }

            // Copies the firmware names for the progress text. SS_DL.dll is appended only after
            // this copy, so it never enters FileName.
            for (int i = 0; i < fileNames.Count; i++)
            {
                FileName[i] = fileNames[i];
            }

            //비트 승인후 해당 파트값으로 DLL 쓸수 있는 파트들에 대해 SS_DL.dll에 바로 전송
            fileNames.Add(UpdateInfo.UpgradeFilePath + "\\" + "SS_DL.dll");

            // Addresses are gathered from the matching address list in the same order, and empty
            // items are skipped in the same way.
            foreach (String str in _downloadAddress)
            {
                Item item = UpdateInfo.FWInfo.GetItemFromRecv(str);
                if (item != null && item.Data != null && item.Data != "")
                {
                    address.Add(item.Data);
                }
            }
            #endregion

            current = 1;
            // The appended SS_DL.dll path is not counted, so total is the number of firmware
            // images.
            total = fileNames.Count - 1;

            // For example, 4 firmware files plus SS_DL.dll give a Count of 5, so exactly 4
            // addresses are needed.
            if (address.Count != fileNames.Count - 1)  // -1 :  SS_DL.dll
            {
                String text = String.Format("Address 정보가 정확하지 않습니다. 가져온 Address 개수 {0}", address.Count);
                FirmwareUpdateInfo.WriteTraceNotUseReg(text);
                SendReport(DownInfo.DOWN_ERROR, 2, text);
                return;
            }

            String[] hexAddress = new String[address.Count];
            for (int i = 0; i < address.Count; i++)
            {
                hexAddress[i] = address[i];
                // Item addresses are hex text and become decimal text here, e.g. "1000" becomes
                // "4096". Text that is not hex, or values above UInt32.MaxValue, throw and end the
                // download.
                uint t = Convert.ToUInt32(hexAddress[i], 16);
                hexAddress[i] = t.ToString();
            }

            // PartialFlashFlag is sent as -1, the value the packet comment marks as a full flash.
            UInt32[] fileSize = new UInt32[fileNames.Count - 1];
            Int16 PartialFlashFlag = -1;

            TotalFileSize = 0;
            for (int i = 0; i < fileNames.Count - 1; i++)
            {
                try
                {
                    FileStream stream = File.Open(UpdateInfo.UpgradeFilePath + "\\" + fileNames[i], FileMode.Append);

                    // The file is padded with '!' up to the next 4096-byte boundary. It is opened
                    // in Append mode, so the file on disk is changed. A length of 10000 gets 2288
                    // bytes, giving 12288. A length that is already aligned, such as 8192, still
                    // gets a full 4096 bytes.
                    Int32 paddingSize = 4096 - (Int32)(stream.Length % 4096);
                    for (int j = 0; j < paddingSize; j++)
                    {
                        stream.WriteByte((byte)'!');
                    }
                    stream.Close();
                 
                }
                catch (Exception)
                {
                    SendReport(DownInfo.DOWN_ERROR, 0, "");
                    return;
                }

                // Sizes are read back after padding, so both FileSize and TotalFileSize include
                // the padding.
                FileInfo fi = new FileInfo(UpdateInfo.UpgradeFilePath + "\\" + fileNames[i]);
                fileSize[i] = (UInt32)fi.Length;
                FileSize[i] = (UInt32)fi.Length;
                TotalFileSize += FileSize[i];
            }

            // Swaps entries 1 and 2 only in the FileName and FileSize arrays used for progress
            // display. The local fileSize array sent to the loader keeps the original order.
            if (GetDllType(UpdateInfo.ModelName) == DeviceDLLType.NewDLL3SUPPORT)
            {
                uint FileSizeTmp = FileSize[2];
                FileSize[2] = FileSize[1];
                FileSize[1] = FileSizeTmp;
                string fileNameTmp = FileName[2];
                FileName[2] = FileName[1];
                FileName[1] = fileNameTmp;
            }

            // The diagnostic flag follows the same grouping as the constructor uses. TYPE_NONE or
            // any other type ends the download here with an error report.
            ModelType nType = this.GetModelType(UpdateInfo.ModelType); 
            int nSEC_DIAG = 0;
            if (nType == ModelType.TYPE_NORMAL || nType == ModelType.TYPE_W420)
            {
                nSEC_DIAG = 0;
            }
            else if (nType == ModelType.TYPE_W6000 || nType == ModelType.TYPE_NORMAL_DIAG || nType == ModelType.TYPE_W420_DIAG)
            {
                nSEC_DIAG = 1;
            }
            else
            {
                SendReport(DownInfo.DOWN_ERROR, 2, "알수 없는 단말 타입입니다.");
                return;
            }

            FirmwareUpdateInfo.WriteTrace("sleep start  before StartBinaryLoader");
            // Waits five seconds before the loader is started.
            System.Threading.Thread.Sleep(5000);
            FirmwareUpdateInfo.WriteTrace("sleep end before StartbinaryLoader");

            StartBinaryLoaderMgr();

            #region Making Param
            string[] files = new String[fileNames.Count - 1];

            for (int i = 0; i < fileNames.Count - 1; i++)
            {
                files[i] = UpdateInfo.UpgradeFilePath + "\\" + fileNames[i];
            }

            int PacketTotal = 0;
            int PacketCode = 0; // ipc code

            int sizeForsize = 0;

            // 32 bytes cover six int header fields, two short fields and the SS_DL name length.
            // Each file adds address, size and name length (12 bytes) plus 2 bytes per character.
            // For example, two paths of 20 characters and an SS_DL path of 30 give
            // 32+60+2*(12+40)=196.
            sizeForsize = 8 * 4 + fileNames[fileNames.Count - 1].Length * 2;
            for (int k = 0; k < fileNames.Count - 1; k++)
                sizeForsize += 4 * 3 + files[k].Length * 2;

            // The block begins with its own total size, followed by the IPC code 0.
            MemoryStream ms = new MemoryStream(sizeForsize);
            ms.Write(BitConverter.GetBytes(sizeForsize), 0, 4);
            ms.Write(BitConverter.GetBytes(PacketCode), 0, 4);
            int t1 = 0;
            // Writes the DLL type code in the numbering described on DeviceDLLType.
            if (GetDllType(UpdateInfo.ModelName) == DeviceDLLType.DLL7750) t1 = 1;
            else if (GetDllType(UpdateInfo.ModelName) == DeviceDLLType.NewDLL) t1 = 2;
            else if (GetDllType(UpdateInfo.ModelName) == DeviceDLLType.NewDLL3SUPPORT) t1 = 3;
            ms.Write(BitConverter.GetBytes(t1), 0, 4);

            int W6000 = nType == ModelType.TYPE_W6000 ? 1 : 0;
            ms.Write(BitConverter.GetBytes(W6000), 0, 4);
            ms.Write(BitConverter.GetBytes(nSEC_DIAG), 0, 4);   // nSEC_DIAG
            ms.Write(BitConverter.GetBytes(listCount), 0, 4);    // UpdateInfo.NeedBootLoaderUpdate 
            // These are the file count and the flash flag, written as 2 bytes each.
            ms.Write(BitConverter.GetBytes((short)fileNames.Count - 1), 0, 2);    //NUMBER OF DOWNLOAD FILE(WITHOUT SS_DL SO -1)
            ms.Write(BitConverter.GetBytes(PartialFlashFlag), 0, 2);    //Full flash Flag
            // For each file this writes its address, its padded size, its path length in
            // characters, and then each character as two bytes, since BitConverter.GetBytes(char)
            // returns two bytes.
            for (int i = 0; i < fileNames.Count - 1; i++)
            {
                ms.Write(BitConverter.GetBytes(UInt32.Parse(hexAddress[i])), 0, 4);
                ms.Write(BitConverter.GetBytes(fileSize[i]), 0, 4);

                ms.Write(BitConverter.GetBytes(files[i].Length), 0, 4);
                for (int j = 0; j < files[i].Length; j++)
                    ms.Write(BitConverter.GetBytes(files[i][j]), 0, 2);
            }

            // 새로운 binary loader에선 SS_DL.dll 주소값에 파일이름 넘겨줌 
            // 따라서 기존 주소값 자리에 파일이름을 넘겨주어야 함. 자리수 바꾸지 않고
            // 먼저 주소값 자리에 파일이름 워드수를 넘겨주어야함.
            ms.Write(BitConverter.GetBytes(fileNames[fileNames.Count - 1].Length), 0, 4);
            for (int j = 0; j < fileNames[fileNames.Count - 1].Length; j++)
                ms.Write(BitConverter.GetBytes(fileNames[fileNames.Count - 1][j]), 0, 2);

            byte[] param = new byte[sizeForsize];
            param = ms.ToArray();
            #endregion

            // StartTime is taken right after the block is sent, so estimates measure loader time
            // only.
            _ipc.Write(param, sizeForsize);
            StartTime = GetTickCount();

            // Blocks for up to 1800000 ms, which is 30 minutes, until IpcEventEndRecv sets the
            // event. On timeout it reports NOT_READY and closes the IPC without sending a finish
            // report.
            if (!_nextWaitEvent.WaitOne(1800000))
            {
                SendReport(DownInfo.NOT_READY, 0, "");
                _ipc.EndIPC();
                return;
            }

            SendReport(DownInfo.PROGRESS, 100, "");
            SendReport(DownInfo.FINISH, 0, "");
        }

        /// <summary>
        /// Estimates the remaining time from the bytes done so far and the elapsed time. It returns
        /// empty text for zero bytes or for estimates of 1000 minutes or more. The label text is
        /// fixed Korean.
        /// </summary>
        private String RemainderTimer(UInt32 CurrentSize)
        {
            UInt32 ElpaseTime = GetTickCount() - StartTime;
            String returnStr = "";

            if (CurrentSize != 0)
            {
                // remaining seconds = elapsed ms × bytes left / bytes done / 1000. For example,
                // 30000 ms with 12288 of 20480 bytes done gives 30000×8192/12288/1000 = 20
                // seconds.
                double remainderTime = ((double)ElpaseTime * (double)(TotalFileSize - CurrentSize) / CurrentSize) / 1000;

                // Above 60 seconds the time is shown as minutes and seconds. For example, 125
                // seconds shows as 2 min 5 sec.
                if (remainderTime / 60 < 1000.0)
                {
                    if (remainderTime > 60)
                        returnStr = String.Format("{0}: {1} min {2} sec", "남은 시간", (int)remainderTime / 60, (int)remainderTime % 60);
                    else
                        returnStr = String.Format("{0}: {1} sec", "남은 시간", (int)remainderTime);
                }
            }
            return returnStr;
        }

        /// <summary>
        /// Holds the last normal progress text, which is shown again when a 98 or 99 signal
        /// arrives.
        /// </summary>
        private string preDisplayStr = "";

        /// <summary>
        /// Error, start and wait events produce no display text and return true.
        /// </summary>
        protected override bool IpcEventErrorRecv(uint code, out String displayStr)
        {
            displayStr = "";
            return true;
        }

        protected override bool IpcEventStartRecv(out String displayStr)
        {
            displayStr = "";
            return true;
        }

        /// <summary>
        /// CurrentSize is the byte count within the current file. It is turned into
        /// "current/total/name/percent/time" with the percent taken over all files.
        /// </summary>
        protected override bool IpcEventProgressRecv(uint option, out String displayStr, uint CurrentSize)
        {
            // The values 98 and 99 are handled as signals rather than sizes. Option 1 moves on to
            // the next file and option 2 appends a fixed Korean notice to the previous text. Any
            // other option simply repeats the previous text.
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

            // The file name comes from FileName[current - 1], so current must stay between 1 and
            // the number of stored names.
            displayStr = String.Format("{0}/{1}/{2}/", current, total, FileName[current - 1]);

            // For later files, the sizes of all files already finished are added. For example,
            // with current 2, FileSize[0]=8192, CurrentSize 4096 and a total of 20480,
            // (4096+8192)/20480 gives 60%.
            if (current != 1)
            {
                uint TotalCurrent = 0;
                for (int i = 0; i < current - 1; i++)
                {
                    TotalCurrent += FileSize[i];
                }

                double percent = (((double)(CurrentSize + TotalCurrent) / (double)TotalFileSize) * 100);

                displayStr += Convert.ToInt32(percent).ToString() + "/";
                displayStr += RemainderTimer(CurrentSize + TotalCurrent);
            }
            else
            {
                double percent = (((double)CurrentSize / (double)TotalFileSize) * 100);
                displayStr += Convert.ToInt32(percent).ToString() + "/";
                displayStr += RemainderTimer(CurrentSize);
            }

            preDisplayStr = displayStr;
            return true;
        }

        /// <summary>
        /// Wakes StartDownToDevice, which then reports 100% progress and FINISH. It returns false,
        /// unlike the other event handlers here.
        /// </summary>
        protected override bool IpcEventEndRecv(out String displayStr)
        {
            displayStr = "";

            _nextWaitEvent.Set();
            return false;
        }

        protected override bool IpcEventWaitRecv(uint option, out String displayStr)
        {
            displayStr = "";
            return true;
        }
    }
}
