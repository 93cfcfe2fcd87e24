/*
 * Runs the firmware download for one device family on top of DeviceDownloader. The constructor
 * fixes the region flag from the buyer code, the SD-card flag from the model, and the emergency
 * key type. StartDownToDevice picks five firmware file keys, turns them into paths, packs them
 * into one length-prefixed binary message, sends it over _ipc and waits until IpcEventStartRecv
 * signals that the loader has started. The IPC handlers then stop the sync service and run a timer
 * that alternates a guide text with a blank line until progress arrives.
 * ReStartDeviceSpecificService undoes the service and auto-connect changes.
 */
#define APPLY_PHONE
using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Threading;
using System.Collections.Generic;
using System.Windows;
using CalleVex.FirmwareUpdate.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.FirmwareUpdate.Downloader
{
    public class WMDeviceDownloader : DeviceDownloader
    {
        #region Common Functions
        /// <summary>
        /// False for the model that needs the content check until PreFreeSpaceChecker finds an SD
        /// card; while it is false, the fifth firmware item is sent as an empty path.
        /// </summary>
        private bool _isEnoughtSDFreeSize;
        /// <summary>
        /// True only when the buyer code is "KR"; it selects the path key set, the guide texts and
        /// the emergency key type.
        /// </summary>
        private bool _isKoreaModel;
        /// <summary>
        /// Set in StartDownToDevice; while it is true, the sync service is neither stopped nor
        /// started.
        /// </summary>
        bool m_bUseLanguage;
        /// <summary>
        /// One-shot timer shared by StartTimer, its callback and IpcEventProgressRecv, which
        /// disposes it to end the text cycle.
        /// </summary>
        Timer _tm;

        /// <summary>
        /// Text shown on the callback's non-blank turns; IpcEventStartRecv replaces it for
        /// non-binary updates.
        /// </summary>
        string _guide = Res.FWU_ResetDevice3;
        bool _flickerTimer;
        /// <summary>
        /// timer is in units of 100 ms, so 7 fires once after 700 ms and 600 fires after 60 s. Any
        /// earlier timer is disposed first, so only one is pending.
        /// </summary>
        private void StartTimer(int timer)
        {
            if (_tm != null)
            {
                _tm.Dispose();
            }
            _tm = new Timer(new TimerCallback(DisposeResetTimer));
            _tm.Change(100 * timer, Timeout.Infinite);
        }

        /// <summary>
        /// Reports either a blank line or _guide, depending on _flickerTimer. For non-binary
        /// updates it flips the flag and re-arms for 700 ms, so the text blinks until progress
        /// disposes the timer; for binary updates it fires once.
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
                StartTimer(7);
            }
        }

        private bool NeedUpdateContentCheck(string modelName)
        {
            return modelName == "GT-B7300";
        }

        private bool IsB7300(string modelName)
        {
            return (modelName == "GT-B7300" || modelName == "SCH-M720" || modelName == "SPH-M7200");
        }

        private bool UseLanguagePack(string modelName)
        {
            if (modelName == "GT-B7350" || modelName == "SGT-S5650")
                return true;
            else
                return false;
        }

        /// <summary>
        /// CompareTo is case-sensitive here, so "kr" gives false; a null buyer code throws.
        /// </summary>
        private bool SetKoreaModelCheck(string buyerCode)
        {
            return (buyerCode.CompareTo("KR") == 0);
        }
        #endregion

        public WMDeviceDownloader(UpdateDeviceInfo Info, IDeviceManagement deviceManagement) 
            : base(Info, deviceManagement)
        {
            _isKoreaModel = SetKoreaModelCheck(Info.BuyerCode);
            _isEnoughtSDFreeSize = NeedUpdateContentCheck(Info.ModelName) ? false : true;

            // Runs after _isKoreaModel is set, because the key type depends on it.
            SetEmergencyKeyType();
        }

        #region 펌웨어갱신이 진행되는 옵션들을 넘김
        public override bool NeedToBackUp
        {
            get { return true; }
        }

        public override bool KeepBinaryForEmergencyMode
        {
            get { return true; }
        }

        public override CalleVex.Common.Interfaces.DeviceManagement.ConnectedDeviceType GetDeviceType()
        {
            return CalleVex.Common.Interfaces.DeviceManagement.ConnectedDeviceType.LEGACY;
        }

        public override string GetCautionGuide1()
        {
            return "";
        }

        #region EmergencyMode guide string
        public override string GetEmergencyGuide1()
        {
            return Res.FWU_Recovery_Caution_Desc3;
        }

        public override string GetEmergencyGuide2()
        {
            return _isKoreaModel ? Res.FWU_Recovery_Caution_Desc5 : "";
        }
        #endregion

        #region SetEmergencyKeyType & GetEmergenccKeyType
        /// <summary>
        /// WINKR when the region flag is set, WINCE otherwise; stored in the base field that
        /// GetEmergencyKeyType returns.
        /// </summary>
        public override void SetEmergencyKeyType()
        {
            if (_isKoreaModel)
                emergencyKeyType = EmergencyKeyType.WINKR;
            else
                emergencyKeyType = EmergencyKeyType.WINCE;
        }

        public override EmergencyKeyType GetEmergencyKeyType()
        {
            return emergencyKeyType;
        }

        #endregion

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
            return Res.FWU_Service_Desc1;
        }

        public override string GetServiceGuide2()
        {
            return Res.FWU_Service_Desc2;
        }

        public override string GetServiceGuide3()
        {
            return Res.FWU_Service_Desc3;
        }

        public override string GetServiceGuide4()
        {
            return (UpdateInfo.Description != null ? UpdateInfo.Description : "");
        }
        #endregion

        #region 공간확인에 관한 중복 루틴
        /// <summary>
        /// Only the content-check model is examined, and isContinue becomes true in both of its
        /// outcomes. The result is true when Rapi reports an SD card, otherwise false with an
        /// SD-card caution text. Every other model passes with isContinue false.
        /// </summary>
        public override bool PreFreeSpaceChecker(out string errorString, out bool isContinue)
        {
            errorString = "";
            isContinue = false;

            // TroubleShooting : Check for SD Card
            if (NeedUpdateContentCheck(UpdateInfo.ModelName))
            {
                isContinue = true;

                Rapi m_oRapi = new Rapi();
                m_oRapi.Connect();

                if (m_oRapi.HasSDCard(UpdateInfo.DeviceID))
                {
                    _isEnoughtSDFreeSize = true;
                    return true;
                }
                else
                {
                    _isEnoughtSDFreeSize = false;
                    errorString = Res.FWU_Caution_SDCard;
                    return false;
                }
            }
 
            return true;
        }

        public override bool PostFreeSpaceChecker(string downFilePath, out string errorString)
        {
            errorString = "";
            return true;
        }
        #endregion

        #region 해당 단말에서 처리해야 할 루틴
        /// <summary>
        /// Version comparison, port search and both mode changes need no work for this family and
        /// always return true.
        /// </summary>
        public override bool CompareVersion()
        {
            return true;
        }

        public override bool PortSearch()
        {
            return true;
        }

        /// <summary>
        /// Reads the power status over Rapi and saves the percentage as text in the device's
        /// BatteryLv value when the device subkey exists. The check passes only at 50 percent or
        /// more, so 49 fails.
        /// </summary>
        public override bool BatteryLevelCheck()
        {
            string batteryLv = "No Response";
            Rapi m_oRapi = new Rapi();
            m_oRapi.Connect();
            m_oRapi.GetDeviceSystemPowerStatus();

            FirmwareUpdateInfo.WriteTraceNotUseReg(string.Format("WM Battery : {0} [Need more 50%", m_oRapi.status.BatteryLifePercent));
            batteryLv = m_oRapi.status.BatteryLifePercent.ToString();
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies\DeviceDB\" + UpdateInfo.DeviceID);
            if (key != null)
            {
                Registry.SetValue(key.Name, "BatteryLv", batteryLv);
            }
            return (m_oRapi.status.BatteryLifePercent >= 50);    // false : 에러.
        }

        /// <summary>
        /// Disables automatic connection for the ID shown, tagged with this process's ID; failures
        /// are only traced.
        /// </summary>
        protected override void StopDeviceSpecificService()
        {
            StopCommonOtherModuleService();

            try
            {
                if (DeviceManagement != null)
                {
                    DeviceManagement.DisableAutoConnectForFUS("04E8", "", (UInt32)Process.GetCurrentProcess().Id);
                }
            }
            catch (Exception ex)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(ex.ToString());
            }   
        }

        /// <summary>
        /// Reverses StopDeviceSpecificService by re-enabling auto-connect and restarting the sync
        /// service; an exception from EnableAutoConnect skips StartWcescomm.
        /// </summary>
        protected override void ReStartDeviceSpecificService()
        {
            StartCommonOtherModuleService();

            try
            {
                if (DeviceManagement != null)
                {
                    DeviceManagement.EnableAutoConnect("04E8", "", (UInt32)Process.GetCurrentProcess().Id);
                }
				StartWcescomm();
            }
            catch (Exception ex)
            {
				FirmwareUpdateInfo.WriteTraceNotUseReg(ex.ToString());
            }
        }

        /// <summary>
        /// Both regions use the WINCE loader name.
        /// </summary>
        protected override void StartBinaryLoaderMgr()
        {
            StartBinaryLoaderMgr("WINCE");
        }

        public override bool ChangeToModemMode()
        {
            return true;
        }

        public override bool ChangeToDownloadMode()
        {
            return true;
        }

        /// <summary>
        /// Builds and sends the download request, then blocks up to 60 s for IpcEventStartRecv to
        /// set _nextWaitEvent; on timeout it reports NOT_READY and ends the IPC.
        /// </summary>
        protected override void StartDownToDevice()
        {
            StartBinaryLoaderMgr();

            string[] sourceNames = 
            { 
                "WINCE_EBOOT_PATH",
                "WINCE_PDA_PATH",
                "WINCE_CSC_PATH",
                "WINCE_PHONE_PATH", 
                "WINCE_CONTENTS_PATH"
            };

            string[] sourceNames1 = 
            { 
                "WINCE_EBOOT_PATH",
                "WINCE_PDA_PATH",
                "WINCE_CSC_PATH",
                "WINCE_PHONE_PATH", 
                "WINCE_LANGUAGE_PATH"
            };

            string[] sourceNamesKR = 
            { 
                "WINKR_EBOOT_PATH",
                "WINKR_PDA_PATH",
                "WINKR_CSC_PATH",
                "WINKR_PHONE_PATH",
                "WINKR_CONTENTS_PATH"
            };
            // The Korea key set takes priority over the language-pack set; otherwise the default
            // set with the contents key is used.
            m_bUseLanguage = UseLanguagePack(UpdateInfo.ModelName);
            if (_isKoreaModel)
                sourceNames = sourceNamesKR;
            else if (m_bUseLanguage)
                sourceNames = sourceNames1;

            if (localTest)
                MakeXML(sourceNames);

            List<string> pathList = new List<string>();

            // Every key adds exactly one entry, an empty string when the item is missing or has no
            // data, so each file keeps a fixed position in the message.
            foreach (string fileKey in sourceNames)
            {
                Item item = UpdateInfo.FWInfo.GetItemFromRecv(fileKey);
                if (item != null && item.Data != "")
                {
                    // The fifth key's file is sent as empty while _isEnoughtSDFreeSize is false;
                    // the test compares item.Name with that key.
                    if (_isEnoughtSDFreeSize || item.Name != sourceNames[4])
                    {
                        pathList.Add(UpdateInfo.UpgradeFilePath + "\\" + item.Data);
                    }
                    else
                    {
                        pathList.Add("");
                    }
                }
                else
                {
                    pathList.Add("");
                }
            }

            // SS_DL.dll path
            pathList.Add(UpdateInfo.UpgradeFilePath + "\\" + "SS_DL.dll");

            int _flag = 1;

            #region Start Sending Data to SS_DL
            MemoryStream memStream;
            {
                int dataLength = 0;

                // The 16 bytes cover the four leading ints: total length, flag, binary-update flag
                // and model flag.
                dataLength += 16;

                foreach (string str in pathList)
                {
                    // Each string takes a 4-byte character count plus 2 bytes per char; for
                    // example, five empty paths and a 10-char DLL path give 16 + 6*4 + 20 = 60
                    // bytes.
                    dataLength += 4;
                    dataLength += str.Length * sizeof(char);
                }

                memStream = new MemoryStream(dataLength);
                
                // The first int is the size of the whole message, including itself.
                memStream.Write(BitConverter.GetBytes(dataLength), 0, sizeof(int));
                memStream.Write(BitConverter.GetBytes(_flag), 0, sizeof(int));

                {
                    int isBinary = UpdateInfo.IsBinaryUpdate ? 1 : 0;                    
                    memStream.Write(BitConverter.GetBytes(isBinary), 0, sizeof(int));
                }

                {
                    int isB7300 = IsB7300(UpdateInfo.ModelName) ? 1 : 0;                    
                    memStream.Write(BitConverter.GetBytes(isB7300), 0, sizeof(int));
                }

                foreach (string str in pathList)
                {
                    // The prefix is the character count, not the byte count.
                    memStream.Write(BitConverter.GetBytes(str.Length), 0, sizeof(int));
                    for (int i = 0; i < str.Length; i++)
                    {
                        // BitConverter writes each char as two bytes in machine byte order.
                        memStream.Write(BitConverter.GetBytes(str[i]), 0, sizeof(char));
                    }
                }

                byte[] buf = new byte[dataLength];

                buf = memStream.ToArray();

                // ToArray holds exactly dataLength bytes because the sizes counted above match the
                // writes.
                _ipc.Write(buf, dataLength);

                if (!_nextWaitEvent.WaitOne(60000))
                {
                    SendReport(DownInfo.NOT_READY, 0, "");
                    _ipc.EndIPC();
                }
            }
            #endregion
        }

        /// <summary>
        /// The error, end and wait events show no text and report success.
        /// </summary>
        protected override bool IpcEventErrorRecv(uint code, out string displayStr)
        {
            displayStr = "";
            return true;
        }

        /// <summary>
        /// Sets _nextWaitEvent first, which releases the wait in StartDownToDevice. Binary updates
        /// arm a single 60 s guide timer and switch the device's download mode through Rapi. Other
        /// updates show a region-specific reset guide, with "3. " removed from the non-Korea text,
        /// and blink it every 700 ms. The sync service is stopped in both cases.
        /// </summary>
        protected override bool IpcEventStartRecv(out string displayStr)
        {
            _nextWaitEvent.Set();

            if (UpdateInfo.IsBinaryUpdate)
            {
                StartTimer(600);

                // IFX_OS_EBOOT_MSM_WINCE_mode change to modem download mode
                Rapi m_oRapi = new Rapi();

                FirmwareUpdateInfo.WriteTraceNotUseReg("SetDownModeChange Start");
                m_oRapi.SetDownModeChange();
                FirmwareUpdateInfo.WriteTraceNotUseReg("SetDownModeChange End");
                displayStr = "";
            }
            else
            {
                if (_isKoreaModel)
                    displayStr = Res.FWU_ResetDevice2;
                else
                {
                    displayStr = Res.FWU_Recovery_Caution_Desc5;
                    displayStr = displayStr.Replace("3. ", "");
                }

                _guide = displayStr;
                StartTimer(7);
            }


			StopWcescomm();

            return true;
        }

        /// <summary>
        /// The first progress event ends the blinking by disposing the timer; option 0x66 also
        /// stops the sync service.
        /// </summary>
        protected override bool IpcEventProgressRecv(uint option, out string displayStr, uint CurrentSize)
        {
            if (_tm != null)
            {
                _tm.Dispose();
                _tm = null;
            }

            if (option == 0x66)
            {
                StopWcescomm();
            }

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

		/// <summary>
		/// On Vista or later, and not for language-pack models, disables and stops the WcesComm
		/// service. It then asks device management to close the device, passing the device ID
		/// converted to an int.
		/// </summary>
		private void StopWcescomm()
		{
			if (PCInfo.IsMoreVista() && !m_bUseLanguage)
			{
				PCInfo.ExcuteCmd("sc config \"WcesComm\" start= disabled");
				PCInfo.ExcuteCmd("net stop \"WcesComm\"", 4);
				FirmwareUpdateInfo.WriteTrace("WcesComm Stop");
			}
			if (DeviceManagement != null)
			{
				DeviceManagement.TryToCloseReal(Convert.ToInt32(UpdateInfo.DeviceID));
			}
		}

		/// <summary>
		/// Re-enables and starts the service, then launches the program under the WindowsMobile
		/// folder next to the system folder: "C:\Windows\System32" is cut after its last backslash
		/// to "C:\Windows\", and "WindowsMobile\wmdc" is appended.
		/// </summary>
		private void StartWcescomm()
		{
			if (PCInfo.IsMoreVista() && !m_bUseLanguage)
			{
				PCInfo.ExcuteCmd("sc config \"WcesComm\" start= auto");
				PCInfo.ExcuteCmd("net start \"WcesComm\"", 6);
				FirmwareUpdateInfo.WriteTraceNotUseReg("WcesComm Start");

				string t_wmdc = Environment.GetFolderPath(System.Environment.SpecialFolder.System);
				t_wmdc = t_wmdc.Substring(0, t_wmdc.LastIndexOf('\\') + 1);
				t_wmdc += "WindowsMobile\\wmdc";
				PCInfo.ExcuteCmd(t_wmdc, false);

				FirmwareUpdateInfo.WriteTraceNotUseReg("Run WMDC");
			}
		}
        #endregion
    }
}
