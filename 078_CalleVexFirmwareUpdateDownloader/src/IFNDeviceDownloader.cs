/*
 * Drives the firmware download for a device reported as AppPhone. PortSearch requires exactly one
 * matching USB flash port in the registry, and BatteryLevelCheck reads the voltage with an AT
 * command. ChangeToDownloadMode sends reset and download commands to the first connection.
 * StartDownToDevice then packs the image paths and an INI-derived memory type into one binary
 * message for the "IFN" loader, and waits for the loader's start event over IPC. Most guide and
 * checker overrides return fixed resource strings or pass unconditionally. A self-rearming
 * one-shot timer can alternate the reset guide with a blank to make it flash.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.IO;
using System.Diagnostics;
using System.Threading;

using CalleVex.FirmwareUpdate.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using Microsoft.Win32;
using CalleVex.Common.Util;

namespace CalleVex.FirmwareUpdate.Downloader
{
    /// <summary>
    /// 이 클래스는 다운로드 제품 별로 각자 구현 되어야 합니다.
    /// </summary>
    public class IFNDeviceDownloader : DeviceDownloader
    {
        //flicker value control amount 
        System.Threading.Timer _tm = null;

        //flicker value control
        bool _flickerTimer = false;
        /// <summary>
        /// Arms the one-shot flicker timer, due after timer × 100 ms with no repeat period (-1), so
        /// StartTimer(20) fires once after 2000 ms. Any earlier timer is disposed first, so only
        /// one callback is pending at a time.
        /// </summary>
        private void StartTimer(int timer)
        {
            if (_tm != null)
            {
                _tm.Dispose();
            }

            _tm = new System.Threading.Timer(DisposeResetTimer);
            _tm.Change(100 * timer, -1);
        }

        /// <summary>
        /// Timer callback, run on a thread-pool thread. It reports DOWN_START with either a blank
        /// or the reset guide, depending on _flickerTimer, then drops the spent timer. Unless the
        /// update is a binary update, it flips the flag and re-arms for another 2000 ms, so the
        /// guide appears and vanishes every two seconds.
        /// </summary>
        private void DisposeResetTimer(object obj)
        {
            if (_flickerTimer)
            {
                SendReport(DownInfo.DOWN_START, 0, " ");
            }
            else
            {
                SendReport(DownInfo.DOWN_START, 0, _guide);
            }

            if (_tm != null)
            {
                _tm.Dispose();
            }
            _tm = null;

            if (!UpdateInfo.IsBinaryUpdate)
            {
                _flickerTimer = !_flickerTimer;
                StartTimer(20);
            }
        }
 
        /// <summary>
        /// Text sent on the visible half of the flicker cycle.
        /// </summary>
        string _guide = Res.FWU_ResetDevice3;

        /// <summary>
        /// Fixing the key type here means GetEmergencyGuide2 and GetEmergencyKeyType see
        /// ANDROID_POWER_ONLY from construction on.
        /// </summary>
        public IFNDeviceDownloader( UpdateDeviceInfo Info, IDeviceManagement deviceManagement) : base(Info, deviceManagement)
        {
            SetEmergencyKeyType();
        }

        #region abstract method overrides
        /// <summary>
        /// No backup is taken before download, while the binary is kept for emergency mode.
        /// </summary>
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
            return ConnectedDeviceType.AppPhone;
        }
        
        public override String GetCautionGuide1()
        {
            return Res.FWU_Caution_DataBackup;
        }
        
        public override String GetEmergencyGuide1()
        {
            return Res.FWU_Recovery_Caution_Desc3;
        }

        public override String GetEmergencyGuide2()
        {
            if (emergencyKeyType == EmergencyKeyType.ANDROID_POWER_ONLY)
            {
                return Res.FWU_EmergencyKeyStirngForPowerOnly;
            }
            return Res.FWU_EmergencyKeyStirngForPowerOnly;
        }
        
        public override String GetCompleteGuide1()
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

        public override String GetCompleteGuide2()
        {
            return "";
        }
        public override string GetServiceGuide1()
        {
            // The service header is returned only when there is a non-empty description for
            // GetServiceGuide2 to show under it; a null or empty description leaves the header
            // empty.
            if(UpdateInfo.Description != null && UpdateInfo.Description !="" && UpdateInfo.Description.Length > 0)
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

        /// <summary>
        /// Free-space checks always pass here, with no error text and no continue prompt.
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

        /// <summary>
        /// Linear search over the key's value names using culture-aware, case-sensitive CompareTo.
        /// It returns the value for an exact match, or null when the name is absent, so callers
        /// must null-check before ToString.
        /// </summary>
        public Object GetSubKeyValue(RegistryKey RegKey, string KeyName)
        {
            string[] allKeyName = RegKey.GetValueNames();

            Object keyValue = null;

            for (int i = 0; i < allKeyName.Length; i++)
            {
                if (allKeyName[i].CompareTo(KeyName) == 0)
                {
                    keyValue = RegKey.GetValue(allKeyName[i]);
                    break;
                }
            }

            return keyValue;
        }

        /// <summary>
        /// Succeeds only when exactly one registered FlashUSB instance is a matching USB flash
        /// port. Each value under the driver's Enum key whose text contains the hardware ID string
        /// is treated as a device-instance path, and its Device Parameters CreateFileName is
        /// checked for "USB". Zero or several matches return false, as does a missing key at any
        /// step.
        /// </summary>
        public override bool PortSearch()
        {
            RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\services\FlashUSB\Enum", RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.ExecuteKey);
            if (regKey == null)
            {
                return false;
            }

            uint searchNum = 0;
            string[] allKeyName = regKey.GetValueNames();

            Object keyValue = null;

            for (int i = 0; i < allKeyName.Length; i++)
            {
                // ToUpper makes the hardware ID comparison case-insensitive against the upper-case
                // pattern.
                if (regKey.GetValue(allKeyName[i]).ToString().ToUpper().Contains("VID_058B&PID_0015"))
                {
                    keyValue = regKey.GetValue(allKeyName[i]);
                    if (keyValue == null)
                    {
                        return false;
                    }

                    // For example, an instance path USB\VID_058B&PID_0015\abc resolves to
                    // SYSTEM\CurrentControlSet\Enum\USB\VID_058B&PID_0015\abc\Device Parameters.
                    string temp = @"SYSTEM\CurrentControlSet\Enum\" + keyValue.ToString() + @"\Device Parameters";

                    RegistryKey tempKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(temp,RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.ExecuteKey);
                    if (tempKey == null)
                    {
                        return false;
                    }

                    keyValue = GetSubKeyValue(tempKey, "CreateFileName");

                    if (keyValue != null && keyValue.ToString().Contains("USB"))
                    {
                        searchNum++;
                    }
                }
            }

            if (searchNum != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Passes only at 3850 mV or more, using the port number parsed from DeviceID. The voltage
        /// is stored as BatteryLv in the per-port device key under the current user, if that key
        /// exists. "No Response" is stored instead when the command fails or the reply cannot be
        /// parsed.
        /// </summary>
        public override bool BatteryLevelCheck()
        {
            bool isOK = false;
            string Response;
            string Battery = "No Response";
            int nPort = Convert.ToInt32(UpdateInfo.DeviceID);

            IDeviceConnection cont = UpdateInfo.Device.DeviceConnectionList[0];

            // The response is expected to look like "...BATGETLEVEL=<n> VOLT=<v>mV". A response
            // without " VOLT=" or "mV" fails the check.
            isOK = DeviceManagement.RunATCommand(nPort, "AT+BATGETLEVEL?" + "\r\n", out Response);

            if (isOK == true)
            {
                String String_Index = "BATGETLEVEL=";
                try
                {
                    // Worked example: for "BATGETLEVEL=80 VOLT=3900mV", the volt text after
                    // "VOLT=" is "3900mV", which is cut at "mV" and parsed to 3900 and passes. A
                    // value of 3849 sets isOK false, but the number is still recorded.
                    String Battery_Level_String = Response.Substring(0, Response.IndexOf(" VOLT="));
                    Battery_Level_String = Battery_Level_String.Substring(Battery_Level_String.IndexOf(String_Index) + String_Index.Length);
                    Battery_Level_String.Trim();

                    String Volt_Index = "VOLT=";
                    String Volt_Level_String = Response.Substring(Response.IndexOf(Volt_Index) + Volt_Index.Length);
                    Volt_Level_String.Trim();
                    Volt_Level_String = Volt_Level_String.Substring(0, Volt_Level_String.IndexOf("mV"));
                    int value = Int32.Parse(Volt_Level_String);

                    FirmwareUpdateInfo.WriteTraceNotUseReg(string.Format("Response : {0}, Volt : {1} [Need more 3850mV]", Response, value));
                    if (value < 3850)
                    {
                        isOK = false;
                    }
                    Battery = value.ToString();
                }
                catch (Exception ex)
                {
                    // Parse failures are traced and fail the check, with Battery left as "No
                    // Response".
                    isOK = false;
                    FirmwareUpdateInfo.WriteTraceNotUseReg(ex.ToString());
                }
            }

            // Written whether or not the check passed, so the stored value is the last reading
            // attempt.
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\DeviceDB\" + nPort);
            if (regKey != null)
            {
                Registry.SetValue(regKey.Name, "BatteryLv", Battery);
            }

            return isOK;
        }

        /// <summary>
        /// Stops the shared services, then asks device management to disable auto-connect for
        /// vendor code "04E8" under this process ID. Exceptions from that call are only traced.
        /// </summary>
        protected override void StopDeviceSpecificService()
        {
            StopCommonOtherModuleService();
            try
            {
                if (DeviceManagement != null)
                {

                    DeviceManagement.DisableAutoConnectForFUS("04E8", "",Convert.ToUInt32(Process.GetCurrentProcess().Id) );

                }
            }
            catch (Exception e)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.ToString());
            }
        }

        /// <summary>
        /// Mirror of StopDeviceSpecificService: restarts the shared services and re-enables
        /// auto-connect with the same vendor code and process ID.
        /// </summary>
        protected override void ReStartDeviceSpecificService()
        {
            StartCommonOtherModuleService();
            try
            {
                if (DeviceManagement != null )
                {

                    DeviceManagement.EnableAutoConnect("04E8", "", Convert.ToUInt32(Process.GetCurrentProcess().Id));
                }
            }
            catch (Exception e)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.ToString());
            }
        }

        public override bool ChangeToModemMode()
        {
            return true;
        }

        /// <summary>
        /// Sends ATZ, then AT+FUS?, to the first connection, ignoring both responses, and closes
        /// that connection. It returns true whether or not a connection existed or the commands
        /// succeeded.
        /// </summary>
        public override bool ChangeToDownloadMode()
        {
            if (UpdateInfo.Device.DeviceConnectionList.Count > 0)
            {
                IDeviceConnection Device = UpdateInfo.Device.DeviceConnectionList[0];
                string response;
                DeviceManagement.RunATCommand(Device.DeviceConnectionID, "ATZ" + "\r\n", out response);
                DeviceManagement.RunATCommand(Device.DeviceConnectionID, "AT+FUS?" + "\r\n", out response);
                DeviceManagement.TryToCloseReal(Device.DeviceConnectionID);

            }
            return true;
        }

        protected override void StartBinaryLoaderMgr()
        {
            StartBinaryLoaderMgr("IFN");
        }

        /// <summary>
        /// Starts the "IFN" loader, sends it one packed message listing the image paths, and blocks
        /// up to 60 s for its start event.
        /// </summary>
        protected override void StartDownToDevice()
        {
            StartBinaryLoaderMgr();

            // Every key except an existing INI file contributes one slot, in this order, with ""
            // for a missing or empty item, so the slot positions stay fixed.
            string[] fileIndex = { "IFN_BSY_PATH", "IFN_CDS_PATH", "IFN_UI_IMAGE_PATH", "IFN_DFFS_PATH", "IFN_PSIFLASH_PATH", "IFN_INI_PATH" };
            
            if(localTest)
            {
                MakeXML(fileIndex);
            }

            // Stays 0 when there is no INI item or its file does not exist.
            int memoryType = 0;
            List<string> fileList = new List<string>();
            
            foreach (string file in fileIndex)
            {
                Item item = UpdateInfo.FWInfo.GetItemFromRecv(file);
                if ((item != null) && (item.Data != ""))
                {
                    // An existing INI file is not sent as a path; it only supplies memoryType. A
                    // result of -1 aborts with DOWN_ERROR before the message is sent. An INI item
                    // whose file does not exist is added as a path like the other images.
                    if (file == "IFN_INI_PATH" && File.Exists(UpdateInfo.UpgradeFilePath + @"\" + item.Data))
                    {
                        memoryType = GetMemoryType(UpdateInfo.UpgradeFilePath + @"\" + item.Data);
                        if (memoryType == -1)
                        {
                            SendReport(DownInfo.DOWN_ERROR, 5, "Ini File Open Fail");
                            return;
                        }
                        continue;
                    }
                    string localFilePath = item.Data;
                    fileList.Add(UpdateInfo.UpgradeFilePath + @"\" + localFilePath);
                }
                else
                {
                    fileList.Add("");
                }
            }

            // Message layout, with each integer as 4 bytes from BitConverter: total size, binary
            // type 8, memory type, then for each path its character count followed by each char as
            // 2 bytes. Example: five slots holding one 10-character path and four empty strings
            // give 12 + 5×4 + 10×2 = 52 bytes.
            int binaryType = 8;
            {
                int totalBufferSize = 0;
                totalBufferSize += 12;
                foreach (string name in fileList)
                {
                    totalBufferSize += 4;
                    totalBufferSize += name.Length * 2;
                }

                MemoryStream stream = new MemoryStream(totalBufferSize);
                stream.Write(BitConverter.GetBytes(totalBufferSize), 0, 4);
                stream.Write(BitConverter.GetBytes(binaryType), 0, 4);
                stream.Write(BitConverter.GetBytes(memoryType), 0, 4);

                foreach (string name in fileList)
                {
                    stream.Write(BitConverter.GetBytes(name.Length), 0, 4);
                    for (int i = 0; i < name.Length; i++)
                    {
                        stream.Write(BitConverter.GetBytes(name[i]), 0, 2);
                    }
                }

                //SEND BINARY INFORMATION
                {
                    byte[] b = new byte[totalBufferSize];
                    // ToArray returns exactly the bytes written, which equals totalBufferSize
                    // because the size was counted with the same rules as the writes.
                    b = stream.ToArray();

                    _ipc.Write(b, totalBufferSize);
                    // IpcEventStartRecv sets _nextWaitEvent when the loader signals start. If it
                    // is not set within 60000 ms, the device is reported NOT_READY and IPC is
                    // ended.
                    if (!_nextWaitEvent.WaitOne(60000))
                    {
                        SendReport(DownInfo.NOT_READY, 0.0, "");
                        _ipc.EndIPC();
                    }

                }


            }

        }

        protected override bool IpcEventErrorRecv( uint code, out string displayStr)
        {
            displayStr = "";
            return true;
        }

        /// <summary>
        /// Releases the wait in StartDownToDevice. Like the other IPC handlers here, it adds no
        /// display text and reports success.
        /// </summary>
        protected override bool IpcEventStartRecv(out string displayStr)
        {
            _nextWaitEvent.Set();
            displayStr = "";
            return true;
        }

        protected override bool IpcEventProgressRecv( uint option,out string displayStr, uint CurrentSize)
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

        #region Implementation methods

        /// <summary>
        /// Returns the memory type for UpdateInfo.ModelName from the INI file, or -1 when it is not
        /// found. Lines are split on CR and LF, with empty lines dropped. The [model] header's next
        /// line supplies a name after '=', and a later [MEMORY_TYPE] header is searched for the
        /// first following line containing that name, whose value after '=' is parsed. The model
        /// section must come before [MEMORY_TYPE].
        /// </summary>
        private int GetMemoryType(String FilePath)
        {
            int memory_type = -1;
            String iniString;
            using (FileStream iniFileReader = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
            using (StreamReader iniFileStringReader = new StreamReader(iniFileReader))
            {
                iniString = iniFileStringReader.ReadToEnd();
            }

            int cntLine = 0;//한줄씩읽어들여서 저장할String 배열을 초기화하기 위한 변수
            int indexLine = 0;

            String[] BufferLine = iniString.Split('\r', '\n');

            for (int i = 0; i < BufferLine.Length; i++)
                if (BufferLine[i] != "")
                    cntLine++;

            String[] iniLine = new String[cntLine];

            for (int i = 0; i < BufferLine.Length; i++)
            {
                if (BufferLine[i] != "")
                    iniLine[indexLine++] = BufferLine[i];
            }

            String str = "";

            for (int i = 0; i < iniLine.Length; i++)
            {
                // Example: lines "[ModelA]", "PDL_FILE = X1", …, "[MEMORY_TYPE]", "X1 = 2" give
                // str "X1" and a result of 2.
                if (iniLine[i].CompareTo("[" + UpdateInfo.ModelName + "]") == 0)
                {
                    str = iniLine[i + 1];
                    i += 2;     //PDL_FILE를 넘기기 위해서

                    str = str.Substring(str.IndexOf('=') + 1);
                    str = str.TrimStart().TrimEnd();
                }

                if (str != "" && iniLine[i].CompareTo("[MEMORY_TYPE]") == 0)
                {
                    for (int j = i + 1; j < iniLine.Length; j++)
                    {
                        // Contains matches substrings, so the first later line that includes the
                        // name wins, even one whose key is longer than the name.
                        if (iniLine[j].Contains(str))
                        {
                            str = iniLine[j];
                            str = str.Substring(str.IndexOf('=') + 1);
                            str = str.TrimStart().TrimEnd();

                            memory_type = Convert.ToInt32(str);
                            break;
                        }

                    }

                    
                }

                // The outer scan ends at the first memory type found.
                if (memory_type != -1)
                    break;
            }
            
            return memory_type;
        }
        

        #endregion
    }
}
