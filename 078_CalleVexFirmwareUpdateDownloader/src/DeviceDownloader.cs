/*
 * Drives a firmware update for one connected phone: it picks a platform-specific downloader,
 * checks which devices can be updated, and then either runs a download reported through IPC
 * messages or copies delta files to the phone and polls it with AT commands until it is ready to
 * start the update. Subclasses supply the platform steps through abstract members, and the base
 * turns IPC messages and file-copy events into DownInfo reports passed to ResultFunc. CheckFotaLoc
 * must run before the delta copy or delete, because GetDeviceConnectionIndex derives the target
 * folder from its stored response. StopOtherModuleService and ReStartOtherModuleService share one
 * flag, so device-specific services are stopped and restarted at most once per pairing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;
using Microsoft.Win32;
using CalleVex.FirmwareUpdate.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.FirmwareUpdate.Downloader
{
    /// <summary>
    /// Base for the per-platform downloaders. Instances are made by GetDeviceDownloader, and a
    /// caller sets ResultFunc before DownloadStart so that reports reach it.
    /// </summary>
    public abstract class DeviceDownloader
    {
        // response by AT+FOTALOC
        private string fotaLoc = "";
        /// <summary>
        /// Location text from AT+FOTALOC? after its leading '/' is removed, for example
        /// "External/fota". GetDeviceConnectionIndex turns it into fotaLoc and uses it to choose
        /// the volume.
        /// </summary>
        private string fotaLocResponse = "";
        /// <summary>
        /// Original DriverSearching registry value, saved on the first read so it can be written
        /// back later. It holds -1 until a read on Windows 7 replaces it.
        /// </summary>
        private object _searchOrderConfig = -1;

        // Kor 전용 Emergency Mode choise
        public EmergencyKeyType emergencyKeyType = EmergencyKeyType.UNKNOWN;

        /// <summary>
        /// Set only by DownloadStart when the LocalTest registry flag is "true", at the same time
        /// as the binary folder is taken from LocalBinary.
        /// </summary>
        public bool localTest = false;

        /// <summary>
        /// Background thread started by FileTransfer_JobEnd to run CheckFotaReadyThread after a
        /// copy job succeeds.
        /// </summary>
        private Thread _FotaReadyThread = null;

        /// <summary>
        /// True while the registry value has been changed to 0 and still has to be restored.
        /// DriverSearchOrderConfigChange toggles it.
        /// </summary>
        private bool _searchOrderConfigChange = false;

        protected AutoResetEvent _nextWaitEvent;
        /// <summary>
        /// IPC channel started in DownloadStart with IpcEventCallback as its handler, and ended in
        /// FinishDownloader.
        /// </summary>
        protected IPCLib _ipc;
        /// <summary>
        /// Pairs StopOtherModuleService with ReStartOtherModuleService, so repeated stop or restart
        /// calls do nothing.
        /// </summary>
        private bool _otherServiceStop;
        /// <summary>
        /// Set by FinishDownloader. Once it is set, IpcEventCallback ignores any message that still
        /// arrives.
        /// </summary>
        private bool _isFinished;


        public DeviceDownloader(UpdateDeviceInfo info, IDeviceManagement deviceManagement)
        {
            // ResultFunc starts as null, so SendReport does nothing until a caller assigns a
            // handler.
            UpdateInfo = info;
            DeviceManagement = deviceManagement;
            _nextWaitEvent = new AutoResetEvent(false);
            _ipc = new IPCLib();
            ResultFunc = null;
            _otherServiceStop = false;
            _isFinished = false;
        }

        /// <summary>
        /// Order matters here: the finished flag is set before the IPC channel ends, so late
        /// callbacks are dropped. The services stopped for the download are restarted only if they
        /// were stopped.
        /// </summary>
        public void FinishDownloader()
        {
            _isFinished = true;
            _ipc.EndIPC();
            ReStartOtherModuleService();
        }

        /// <summary>
        /// The platform match ignores case because it compares ToUpper() text, so "adkr" gives an
        /// AndroidDeviceDownloader. An unknown platform returns null, which callers must check. A
        /// null platform string throws on ToUpper.
        /// </summary>
        public static DeviceDownloader GetDeviceDownloader(string devicePlatform, UpdateDeviceInfo info, IDeviceManagement deviceManagement)
        {
            DeviceDownloader dd = null;
            if (devicePlatform.ToUpper() == "WINCE" || devicePlatform.ToUpper() == "WINKR")
            {
                dd = new WMDeviceDownloader(info, deviceManagement);
            }
            else if (devicePlatform.ToUpper() == "BROADCOM3G" || devicePlatform.ToUpper() == "QSCGSM")
            {
                dd = new BroadCom3GDeviceDownloader(info, deviceManagement);
            }
            else if (devicePlatform.ToUpper() == "QUALCOMM_KOREA")
            {
                dd = new QualcommKoreaDeviceDownloader(info, deviceManagement);
            }
            else if (devicePlatform.ToUpper() == "MP3")
            {
                dd = new MP3DeviceDownloader(info, deviceManagement);
            }
            else if (devicePlatform.ToUpper() == "SYMBIAN")
            {
                dd = new SymbianDeviceDownloader(info, deviceManagement);
            }
            else if (devicePlatform.ToUpper() == "ADKR" || devicePlatform.ToUpper() == "ADCDMA" || devicePlatform.ToUpper() == "ADGSM")
            {
                dd = new AndroidDeviceDownloader(info, deviceManagement);
            }
            else if (devicePlatform.ToUpper() == "NORMALCDMA")
            {
                dd = new NormalCDMADeviceDownloader(info, deviceManagement);
            }
            else if (devicePlatform.ToUpper() == "NXP")
            {
                dd = new NXPDeviceDownloader(info, deviceManagement);
            }
            else if (devicePlatform.ToUpper() == "IFN")
            {
                dd = new IFNDeviceDownloader(info, deviceManagement);
            }

            return dd;
        }

        /// <summary>
        /// Service-center check for a device named only by model and number. The number is used as
        /// both phone and product number, and the firmware version is fixed to "ServiceCenterMode".
        /// </summary>
        public static bool CheckUpdateDevice(string modelName, string phoneNumber, string devicePlatform,
            out UpdateDeviceInfo info, bool isServiceCenterMode)
        {
            info = new UpdateDeviceInfo();
            info.ModelName = modelName;
            info.PhoneNumber = phoneNumber;
            info.ProductNumber = phoneNumber;
            info.DevicePlatform = devicePlatform;
            info.IsServiceCenter = isServiceCenterMode;
            info.FirmwareVersion = "ServiceCenterMode";

            // A fresh NoError exception object is passed in and then thrown away, so this caller
            // only sees the boolean result.
            FirmwareUpdateInfo.FirmwareException firmwareException = new FirmwareUpdateInfo.FirmwareException(FirmwareUpdateInfo.FirmwareException.ErrorType.NoError, "");
            bool b = false;

            b = FirmwareUpdateInfo.GetUpdateInformation(ref info, ref firmwareException);

            if (b)
                DownloaderUtil.GetDisplayUpdateInfo(info);
            return b;
        }

        /// <summary>
        /// Checks one connected device. It fails early with UNKNOW_DEVICE and the FWU_Popup12 text
        /// when the device does not support the update profile. On success it fills in the display
        /// fields through DownloaderUtil.
        /// </summary>
        public static bool CheckUpdateDevice(IDevice device, IDeviceManagement deviceManagement,
            out UpdateDeviceInfo info, ref FirmwareUpdateInfo.FirmwareException firmwareException)
        {
            // info is assigned before any early return, so a caller always gets a non-null object,
            // even on failure.
            info = new UpdateDeviceInfo(device);
            bool checkSupport = device.CheckSupportApp(PROFILECATEGORY_DEVICE.DEVICE_FUS_UPDATE);
            if (!checkSupport)
            {
                firmwareException.SetError(FirmwareUpdateInfo.FirmwareException.ErrorType.UNKNOW_DEVICE);
                firmwareException.SetErrorMessage(Res.FWU_Popup12);
                return checkSupport;
            }

            bool b = false;

            b = FirmwareUpdateInfo.GetUpdateInformation(ref info, ref firmwareException);
            if (b)
                DownloaderUtil.GetDisplayUpdateInfo(info);

            return b;
        }

        /// <summary>
        /// Builds the list shown to the user. Devices with no connection are skipped. A device that
        /// fails the check is still listed with its error text and a disabled upgrade button,
        /// unless the error is UNKNOW_DEVICE or PROTOCOLUNDEFINED.
        /// </summary>
        public static ObservableCollection<UpdateDeviceInfo> GetUpdateDeviceList(IDeviceManagement deviceManagement,
            ref FirmwareUpdateInfo.FirmwareException firmwareException)
        {
            ObservableCollection<UpdateDeviceInfo> deviceList = new ObservableCollection<UpdateDeviceInfo>();

            try
            {
                foreach (IDevice d in deviceManagement.DeviceList)
                {
                    UpdateDeviceInfo ud = null;
                    if (d.DeviceConnectionList.Count > 0)
                    {
                        if (CheckUpdateDevice(d, deviceManagement, out ud, ref firmwareException))
                        {
                            deviceList.Add(ud);
                        }
                        else
                        {
                            // These two errors mean the device cannot be handled at all, so it is
                            // left out of the list and not shown with an error.
                            if (firmwareException.Error == FirmwareUpdateInfo.FirmwareException.ErrorType.UNKNOW_DEVICE || firmwareException.Error == FirmwareUpdateInfo.FirmwareException.ErrorType.PROTOCOLUNDEFINED)
                            {
                            }
                            else
                            {
                                // ud is not null here, because CheckUpdateDevice assigns its out
                                // parameter before it does any check.
                                ud.DisplayNewVersion = firmwareException.ErrorMessage;
                                ud.txtLatestVersioneVisible = "Hidden";
                                ud.btnUpgradeEnable = "False";
                                deviceList.Add(ud);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return deviceList;
        }

        /// <summary>
        /// Calls StopDeviceSpecificService only on the first call after a restart, so nested or
        /// repeated stops reach the subclass once.
        /// </summary>
        public void StopOtherModuleService()
        {
            if (!_otherServiceStop)
            {
                _otherServiceStop = true;
                StopDeviceSpecificService();
            }
        }

        /// <summary>
        /// Restarts the subclass services only when a stop is pending. FinishDownloader also calls
        /// this, so it is safe to call again.
        /// </summary>
        public void ReStartOtherModuleService()
        {
            if (_otherServiceStop)
            {
                _otherServiceStop = false;
                ReStartDeviceSpecificService();
            }
        }

        protected void StopCommonOtherModuleService()
        {
        }

        protected void StartCommonOtherModuleService()
        {
        }

        #region "Driver SearchOrderConfigChange"
        /// <summary>
        /// Opens the DriverSearching key only on Windows 7, and returns null on other systems. The
        /// first read is cached in _searchOrderConfig. While a change is pending the cache is kept,
        /// so the original value survives the temporary 0. If no value is cached, the key is closed
        /// and null is returned.
        /// </summary>
        private PCInfo GetDriverSearchOrderConfig(string KeyValue)
        {
            PCInfo pi = null;
            if (PCInfo.IsWin7())
            {
                pi = new PCInfo(RegistryHive.LocalMachine, "Software\\Microsoft\\Windows\\CurrentVersion\\DriverSearching");
                object readValue = pi.GetRegValueToOpen(KeyValue);
                if (_searchOrderConfigChange == false)
                {
                    _searchOrderConfig = readValue;
                }
                if (_searchOrderConfig == null)
                {
                    pi.RegClose();
                    return null;
                }
            }

            return pi;
        }

        /// <summary>
        /// Works as a toggle and is meant to be called in pairs. The first call changes
        /// SearchOrderConfig from 1 to 0 and marks the change. The next call writes the saved value
        /// back and clears the mark. If the original value is not "1", nothing is written and the
        /// next call again only reads. Exceptions are logged and not rethrown.
        /// </summary>
        public void DriverSearchOrderConfigChange()
        {
            try
            {
                string KeyValue = "SearchOrderConfig";
                PCInfo pi = GetDriverSearchOrderConfig(KeyValue);
                if (pi != null)
                {
                    if (_searchOrderConfigChange == false)
                    {
                        // For example, with an original value of 1, this call writes 0. A later
                        // call finds _searchOrderConfigChange true and writes 1 back.
                        if (_searchOrderConfig.ToString() == "1")
                        {
                            _searchOrderConfigChange = true;
                            pi.SetRegValue(KeyValue, 0);
                            FirmwareUpdateInfo.WriteTrace("DriverSearchOrderConfigChange 0");
                        }
                        pi.RegClose();
                    }
                    else
                    {
                        _searchOrderConfigChange = false;
                        pi.SetRegValue(KeyValue, _searchOrderConfig);
                        pi.RegClose();
                        FirmwareUpdateInfo.WriteTrace("DriverSearchOrderConfigChange " + _searchOrderConfig.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.Message);
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.StackTrace);
            }
        }
        #endregion

        #region Delta File 삭제
        /// <summary>
        /// Deletes delta.bin from the FOTA folder on the volume chosen by GetDeviceConnectionIndex.
        /// That call also sets fotaLoc, so it has to run before the path is built.
        /// </summary>
        public void DeleteDeltaBinary()
        {
            int index = GetDeviceConnectionIndex();
            string driveName = FileService_.GetDriveName(UpdateInfo.Device.DeviceConnectionList[index], 0);
            // Removes trailing backslash, space and colon. For example, "E:\" becomes "E", so the
            // path becomes "E\" + fotaLoc + "\delta.bin".
            driveName = driveName.TrimStart().TrimEnd(new char[] { '\\', ' ', ':' });
            string deltaPath = driveName + "\\" + fotaLoc + "\\delta.bin";
            IFileSystemObject_ deltaFile = FileService_.GetFileSystemObject(UpdateInfo.Device.DeviceConnectionList[index], deltaPath);
            IFileJob_ fileJob = new FileJob_();

            // A missing file gives no error. The delete is only queued into fileJob and runs when
            // Begin is called.
            if (deltaFile != null)
            {
                deltaFile.Delete(ref fileJob);
                fileJob.Begin();
            }
        }
        #endregion

        #region CopyDeltaBinary 실행
        /// <summary>
        /// Test path taken from DownloadStart: it copies every file in the folder named by the
        /// FotaBinary registry value into the phone's FOTA folder. A missing key, an empty value or
        /// any exception is reported as DOWN_ERROR with the FWU_Popup10 text.
        /// </summary>
        private void CopyDeltaBinary()
        {
            try
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");

                if (regKey != null)
                {
                    string srcDir = (string)regKey.GetValue("FotaBinary", "");
                    if (srcDir != "")
                    {
                        // This call also sets fotaLoc, which the code below splits into a parent
                        // path and a folder name.
                        int index = GetDeviceConnectionIndex();

                        DeviceFolder_ dstFolder = new DeviceFolder_(UpdateInfo.Device.DeviceConnectionList[index]);

                        string[] splitStr = fotaLoc.Split(new char[] { '/' });
                        if (splitStr.Length > 1)
                        {
                            // For example, with fotaLoc "a/b/c", splitStr is ["a","b","c"], so
                            // ParentPath becomes "/a/b" and Name becomes "c". A single segment
                            // such as "fota" is used as the name only.
                            dstFolder.ParentPath = "/" + fotaLoc.Replace("/" + splitStr[splitStr.Length - 1], "");
                            dstFolder.Name = splitStr[splitStr.Length - 1];
                        }
                        else
                        {
                            dstFolder.Name = fotaLoc;
                        }

                        string[] files = Directory.GetFiles(srcDir);
                        // Each file gets its own job and handlers, so the progress and end events
                        // fire once per file. Each successful end starts its own ready-check
                        // thread.
                        foreach (string s in files)
                        {
                            LocalFile_ src = (LocalFile_)FileService_.GetFileSystemObject(null, s);
                            IFileJob_ fileJob = new FileJob_();

                            src.CopyTo(dstFolder, ref fileJob);
                            fileJob.ProgressChanged += FileTransfer_Progress;
                            fileJob.JobEnd += FileTransfer_JobEnd;
                            fileJob.Begin();
                        }
                    }
                    else
                    {
                        SendReport(DownInfo.DOWN_ERROR, 4, Res.FWU_Popup10);
                    }
                }
                else
                {
                    SendReport(DownInfo.DOWN_ERROR, 4, Res.FWU_Popup10);
                }
            }
            catch (Exception)
            {
                SendReport(DownInfo.DOWN_ERROR, 4, Res.FWU_Popup10);
            }
        }

        /// <summary>
        /// FILE Transfer Progress 처리 함수
        /// </summary>
        private void FileTransfer_Progress(object sender, CalleVex.Common.Interfaces.FileService.ProgressChangedEventArgs e)
        {
            double percent = (e.JobInfo.Current / e.JobInfo.Max) * 100;
            SendReport(DownInfo.PROGRESS, percent, "");
        }

        /// <summary>
        /// FILE Transfer End 처리 함수
        /// </summary>
        public void FileTransfer_JobEnd(object sender, CalleVex.Common.Interfaces.FileService.JobEndEventArgs e)
        {
            // A failed copy is reported as DOWN_ERROR. A successful one reports WAIT_START, then
            // starts the background thread that polls AT+FOTAREADY?. The thread is a background
            // thread, so it does not keep the process alive.
            if (e.JobInfo.Error != JobError.Success)
            {
                SendReport(DownInfo.DOWN_ERROR, 4, Res.FWU_Popup10);
            }
            else if (e.JobInfo.Error == JobError.Success)
            {
                _FotaReadyThread = new Thread(new ParameterizedThreadStart(CheckFotaReadyThread));
                _FotaReadyThread.IsBackground = true;
                SendReport(DownInfo.WAIT_START, 100.0, "");
                _FotaReadyThread.Start();
            }
        }

        /// <summary>
        /// 해당 Disk의 Index를 찾는 함수
        /// </summary>
        private int GetDeviceConnectionIndex()
        {
            int index = 0;

            for (int i = 0; i < UpdateInfo.Device.DeviceConnectionList.Count; i++)
            {
                if (UpdateInfo.Device.DeviceConnectionList[i].ConnectionMode == ConnectionMode.ODIN_MODE)
                {
                    if (fotaLocResponse.Contains("External"))
                    {
                        if (UpdateInfo.Device.DeviceConnectionList[i].VolumeInfo == VolumeInfo.External)
                        {
                            fotaLoc = fotaLocResponse.Replace("External/", "");
                            index = i;
                            break;
                        }
                    }
                    else
                    {
                        if (UpdateInfo.Device.DeviceConnectionList[i].VolumeInfo == VolumeInfo.Internal)
                        {
                            fotaLoc = fotaLocResponse;
                            index = i;
                            break;
                        }
                    }
                }
            }

            return index;
        }
        /// <summary>
        /// Runs on _FotaReadyThread, and obj is not used. It always reports WAIT_END after the
        /// poll, preceded by FOTA_DELETE when the phone asked for an erase. It then reports FINISH
        /// after sending AT+FOTASTART, FOTA_RESTART for a COPYRETRY answer, or DOWN_ERROR with the
        /// text from CheckFotaReady.
        /// </summary>
        public void CheckFotaReadyThread(object obj)
        {
            string displaystr = "";
            bool bNeedErase = false;
            bool b = CheckFotaReady(out displaystr, ref bNeedErase);

            // bNeedErase is also set by a NOSPACE answer, so FOTA_DELETE can come before a
            // DOWN_ERROR report.
            if (bNeedErase)
            {
                SendReport(DownInfo.FOTA_DELETE, 0, "");
            }

            SendReport(DownInfo.WAIT_END, 100, "");

            if (b)
            {
                // The result of AT+FOTASTART is not checked, so FINISH is reported even if the
                // command fails.
                CheckFotaStart();
                SendReport(DownInfo.FINISH, 0, "");
            }
            else if (displaystr.CompareTo("COPYRETRY") == 0)
            {
                SendReport(DownInfo.FOTA_RESTART, 0, "");
            }
            else
            {
                SendReport(DownInfo.DOWN_ERROR, 4, displaystr);
            }
        }

        /// <summary>
        /// Sends AT+FOTASTART over the first connection after switching it to modem mode, then
        /// closes that connection. The response text is ignored, and the method returns only
        /// whether the command ran. Unlike the other AT helpers, it does not switch the phone back
        /// to normal mode.
        /// </summary>
        public bool CheckFotaStart()
        {
            IDeviceConnection devConnection = UpdateInfo.Device.DeviceConnectionList[0];
            // ack을 받기전에 CDC Port가 사라질 수 있기 때문에
            // command를 보내기전에 Modem Mode로 변경
            devConnection.SetPhoneMode(TargetMode.ModemMode);

            bool b = false;
            int devID = Convert.ToInt32(UpdateInfo.DeviceID);

            if (UpdateInfo.Device.DeviceConnectionList.Count > 0)
            {
                string sRetString;
                b = DeviceManagement.RunATCommand(devID, "AT+FOTASTART\r\n", out sRetString);
                DeviceManagement.TryToCloseReal(devConnection.DeviceConnectionID);
            }

            return b;
        }

        /// <summary>
        /// Polls AT+FOTAREADY? until the phone gives a final answer. It returns true only for
        /// OKERASE or OKNOERASE. displaystr starts as a generic failure text and is replaced for
        /// NOSPACE and COPYRETRY answers. The phone is switched back to normal mode on every exit.
        /// </summary>
        public bool CheckFotaReady(out string displaystr, ref bool bNeedErase)
        {
            IDeviceConnection devConnection = UpdateInfo.Device.DeviceConnectionList[0];
            // ack을 받기전에 CDC Port가 사라질 수 있기 때문에
            // command를 보내기전에 Modem Mode로 변경
            devConnection.SetPhoneMode(TargetMode.ModemMode);

            bool b = true;
            int devID = Convert.ToInt32(UpdateInfo.DeviceID);
            int nCount = 0;
            displaystr = "알 수 없는 오류로 업그레이드를 종료합니다.";
            string sResponse;

            // The loop ends when a send fails, or when an answer sets b to false or breaks out.
            // Only BUSY keeps it going.
            while (b)
            {
                b = DeviceManagement.RunATCommand(devID, "AT+FOTAREADY?\r\n", out sResponse, 30000);
                if (b)
                {
                    string strCompare = "+FOTAREADY:";
                    // Takes the text after "+FOTAREADY:", removes the trailing blank line and OK,
                    // then trims it. For example, "+FOTAREADY: OKERASE\r\n\r\nOK" gives "OKERASE".
                    string strRes = sResponse.Substring(sResponse.IndexOf(strCompare) + strCompare.Length);
                    strRes = strRes.Replace("\r\n\r\nOK", "");
                    strRes = strRes.Trim();
                    if (strRes.CompareTo("OKERASE") == 0)
                    {
                        bNeedErase = true;
                        break;
                    }
                    else if (strRes.CompareTo("OKNOERASE") == 0)
                    {
                        break;
                    }
                    else if (strRes.Contains("NOSPACE"))
                    {
                        //NOSPACETA, NOSPACEMA, NOSPACEMB, NOSPACEMC
                        bNeedErase = true;
                        // Not enough space on the phone. The answer carries the needed byte count
                        // after a tag, and the tag picks which caution text is shown.
                        b = false;

                        int n = 0;
                        if (strRes.Contains("NOSPACETA"))
                        {
                            strCompare = "NOSPACETA:";
                            n = 1;
                        }
                        else if (strRes.Contains("NOSPACEMA"))
                        {
                            strCompare = "NOSPACEMA:";
                            n = 2;
                        }
                        else if (strRes.Contains("NOSPACEMB"))
                        {
                            strCompare = "NOSPACEMB:";
                            n = 3;
                        }
                        else if (strRes.Contains("NOSPACEMC"))
                        {
                            strCompare = "NOSPACEMC:";
                            n = 4;
                        }

                        if (n != 0)
                        {
                            strRes = strRes.Replace(strCompare, "");
                            try
                            {
                                UInt64 needSpace = Convert.ToUInt64(strRes);
                                // Bytes are converted to whole megabytes with a margin of 5. For
                                // example, "NOSPACETA:20971520" gives 20971520 / 1048576 = 20,
                                // plus 5, so 25 is shown. If the count does not parse, the default
                                // error text stays.
                                needSpace = (needSpace / 1048576) + 5;
                                switch (n)
                                {
                                    case 1:
                                        displaystr = string.Format(Res.FWU_Caution_PFS1, needSpace);
                                        break;
                                    case 2:
                                        displaystr = string.Format(Res.FWU_Caution_PFS2, needSpace);
                                        break;
                                    case 3:
                                        displaystr = string.Format(Res.FWU_Caution_PFS3, needSpace);
                                        break;
                                    case 4:
                                        displaystr = string.Format(Res.FWU_Caution_PFS4, needSpace);
                                        break;
                                }
                            }
                            catch (Exception)
                            {
                                FirmwareUpdateInfo.WriteTraceNotUseReg("String Convert failed. " + strRes);
                            }
                        }                        
                    }
                    else if (strRes.CompareTo("BUSY") == 0)
                    {
                        // BUSY is retried with a 5 second sleep between tries. On the 30th BUSY
                        // answer the loop stops with false, after 29 sleeps.
                        if (++nCount < 30)
                        {
                            FirmwareUpdateInfo.WriteTraceNotUseReg("Count : " + nCount + " " + strRes);
                            Thread.Sleep(5000);
                        }
                        else
                        {
                            FirmwareUpdateInfo.WriteTraceNotUseReg("Count Max Break ");
                            b = false;
                        }
                    }
                    else if (strRes.CompareTo("COPYRETRY") == 0)
                    {
                        // COPYRETRY is passed back as the display string itself, and
                        // CheckFotaReadyThread turns it into FOTA_RESTART.
                        b = false;
                        displaystr = "COPYRETRY";
                    }
                    else if (strRes.CompareTo("ERROR") == 0)
                    {
                        b = false;
                    }
                    else
                    {
                        b = false;
                    }
                }
            }

            devConnection.SetPhoneMode(TargetMode.NormalMode);

            return b;
        }

        /// <summary>
        /// Reads the FOTA location from the phone and stores it, without its leading '/', in
        /// fotaLocResponse for GetDeviceConnectionIndex. A successful call appends to the stored
        /// text instead of replacing it. A failed command leaves the text as it was.
        /// </summary>
        public bool CheckFotaLoc()
        {
            IDeviceConnection devConnection = UpdateInfo.Device.DeviceConnectionList[0];
            devConnection.SetPhoneMode(TargetMode.ModemMode);

            bool b = false;

            int devID = Convert.ToInt32(UpdateInfo.DeviceID);
            string sResponse;
            b = DeviceManagement.RunATCommand(devID, "AT+FOTALOC?\r\n", out sResponse);

            if (b)
            {
                string strCompare = "+FOTALOC:";
                string strRes = sResponse.Substring(sResponse.IndexOf(strCompare) + strCompare.Length);
                strRes = strRes.Replace("\r\n\r\nOK", "");
                strRes = strRes.Trim();
                // For example, "/External/fota" is stored as "External/fota", which is the form
                // GetDeviceConnectionIndex expects.
                if (strRes.Length > 0 && strRes[0] == '/')
                    strRes = strRes.Substring(1);
                fotaLocResponse += strRes;
                fotaLocResponse = fotaLocResponse.TrimStart().TrimEnd();
            }

            devConnection.SetPhoneMode(TargetMode.NormalMode);

            return b;
        }
        #endregion

        /// <summary>
        /// Builds a FUS message without a server. Each name is paired by position with a file in
        /// UpgradeFilePath. The document is stored in FWInfo.RecvDocument and then parsed through
        /// SetRecvData. names must not be longer than the file list, and repeated names throw on
        /// Dictionary.Add.
        /// </summary>
        public void MakeXML(string[] names)
        {
            Dictionary<string, Item> itemList = new Dictionary<string, Item>();

            // header
            string header = "<FUSHdr>";
            header += "<ProtoVer>1.0</ProtoVer>";
            header += "<SessionID>0</SessionID>";
            header += "<MsgID>1</MsgID>";
            header += "</FUSHdr>";

            DirectoryInfo d = new DirectoryInfo(UpdateInfo.UpgradeFilePath);
            FileInfo[] infos = d.GetFiles();

            int i;
            for (i = 0; i < names.Length; i++)
            {
                // A file whose name contains "dummy" (in any case) still registers the item, but
                // with an empty file name.
                if (infos[i].Name.ToLower().Contains("dummy"))
                {
                    itemList.Add(names[i], new CalleVex.FirmwareUpdate.Common.Item(names[i], null, null, ""));
                }
                else
                {
                    itemList.Add(names[i], new CalleVex.FirmwareUpdate.Common.Item(names[i], null, null, infos[i].Name));
                }
            }

            // body
            string body = "";
            body = "<FUSBody>";

            // put
            body += "<Put>";
            body += "<CmdID>1</CmdID>";

            ICollection<Item> icol = itemList.Values;
            foreach (Item it in icol)
            {
                // Only items with a non-empty name are written into the Put command.
                if (it.Name != null && it.Name != "")
                    body += it.GetXMLString();
            }

            body += "</Put>";

            // get
            body += "<Get>";
            body += "<CmdID>2</CmdID>";
            body += "<LATEST_FW_VERSION/>";
            body += "</Get>";
            body += "</FUSBody>";

            UpdateInfo.FWInfo.RecvDocument = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            UpdateInfo.FWInfo.RecvDocument += "<FUSMsg>";
            UpdateInfo.FWInfo.RecvDocument += header;
            UpdateInfo.FWInfo.RecvDocument += body;
            UpdateInfo.FWInfo.RecvDocument += "</FUSMsg>";

            UpdateInfo.FWInfo.SetRecvData();
        }

        /// <summary>
        /// Registry flags can change this method. When FotaTest is "true", the delta copy runs and
        /// the rest is skipped. When LocalTest is "true", the binary folder comes from LocalBinary,
        /// falling back to the argument.
        /// </summary>
        public void DownloadStart(string binaryZipFolderPath)
        {
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey("Software\\Quavilor\\FUS");

            if (regKey != null)
            {
                string test = (string)regKey.GetValue("FotaTest", "false");
                if (test.CompareTo("true") == 0)
                {
                    CopyDeltaBinary();
                    return;
                }

                test = (string)regKey.GetValue("LocalTest", "false");
                if (test.CompareTo("true") == 0)
                {
                    localTest = true;
                    binaryZipFolderPath = (string)regKey.GetValue("LocalBinary", binaryZipFolderPath);
                }
            }

            DeviceManagement.IsRunningFirmware = true;
            FirmwareUpdateInfo.WriteTraceNotUseReg("Is RunningFirmware true");
            UpdateInfo.UpgradeFilePath = binaryZipFolderPath;
            
            // The IPC handler is registered before the subclass starts the download, so its first
            // messages can be received.
            _ipc.StartIPC(IpcEventCallback);
            StartDownToDevice();
        }

        /// <summary>
        /// Handles messages from the download process. Data is read into a 4096-byte buffer holding
        /// fields at byte offsets 4, 8, 12, 16 and 20: type, code, current size, max size and
        /// option. Bytes 0 to 3 are not read. Each kind of message is checked by the matching
        /// subclass hook, and a report is sent only if the hook returns true.
        /// </summary>
        private void IpcEventCallback(object sender, IPCLib.MsgType msgType)
        {
            if (_isFinished)
                return;

            if (msgType == IPCLib.MsgType.SENDER)
            {
                IPCLib ipc = sender as IPCLib;
                if (ipc != null)
                {
                    byte[] data = new byte[4096];
                    ipc.Read(ref data);

                    uint type = BitConverter.ToUInt32(data, 4);
                    uint code = BitConverter.ToUInt32(data, 8);
                    uint currentSize = BitConverter.ToUInt32(data, 12);
                    uint maxSize = BitConverter.ToUInt32(data, 16);
                    uint option = BitConverter.ToUInt32(data, 20);

                    // Debug messages only log the current-size field and send no report.
                    if (type == (uint)CallbackType.Debug)
                    {
                        FirmwareUpdateInfo.WriteTraceNotUseReg(string.Format("{0}", currentSize));
                        return;
                    }

                    string displayStr;
                    if (type == (uint)CallbackType.Error)
                    {
                        string log = string.Format("TYPE={0},{1}, option={2}, {3}/{4}\r\n",
                            ((CallbackType)type).ToString(), ((CallbackErrorCode)code).ToString(), option, currentSize, maxSize);
                        FirmwareUpdateInfo.WriteTraceNotUseReg(log);

                        if (IpcEventErrorRecv(code, out displayStr))
                        {
                            // Errors are reported with progress 0, using the text the subclass
                            // chose.
                            SendReport(DownInfo.DOWN_ERROR, 0, displayStr);
                        }
                    }
                    else if (type == (uint)CallbackType.Progress)
                    {
                        string log = string.Format("TYPE={0},{1}, option={2}, {3}/{4}\r\n",
                            ((CallbackType)type).ToString(), ((CallbackProgressCode)code).ToString(), option, currentSize, maxSize);
                        FirmwareUpdateInfo.WriteTraceNotUseReg(log);

                        if (code == (uint)CallbackProgressCode.Start)
                        {
                            if (IpcEventStartRecv(out displayStr))
                                SendReport(DownInfo.DOWN_START, 0, displayStr);
                        }
                        else if (code == (uint)CallbackProgressCode.Progress)
                        {
                            // For example, 512 of 2048 gives 25.0. Because the division is done in
                            // double, a maxSize of 0 gives Infinity or NaN and no exception.
                            double percent = currentSize * 100.0 / maxSize;
                            if (IpcEventProgressRecv(option, out displayStr, currentSize))
                                SendReport(DownInfo.PROGRESS, percent, displayStr);
                        }
                        else if (code == (uint)CallbackProgressCode.End)
                        {
                            if (IpcEventEndRecv(out displayStr))
                                SendReport(DownInfo.FINISH, 0, displayStr);
                        }
                        else if (code == (uint)CallbackProgressCode.Wait && IpcEventWaitRecv(option, out displayStr))
                        {
                            SendReport(DownInfo.WAIT_START, 0, displayStr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends one report to ResultFunc on the calling thread, which may be the IPC or copy
        /// thread. It does nothing while no handler is set.
        /// </summary>
        protected void SendReport(DownInfo ex, double progress, string displayStr)
        {
            if (ResultFunc != null)
                ResultFunc(ex, progress, displayStr);
        }

        /// <summary>
        /// Starts BinaryLoaderMgr.exe from the working folder with no window and does not wait for
        /// it to end. A start failure is reported as DOWN_ERROR with progress 1.
        /// </summary>
        protected void StartBinaryLoaderMgr(string arguments)
        {
            try
            {
                string loaderPath = RegistryManager.WorkingFolder + "\\BinaryLoaderMgr.exe";
                Process loader = new Process();
                loader.StartInfo = new ProcessStartInfo();
                loader.StartInfo.CreateNoWindow = true;
                loader.StartInfo.UseShellExecute = false;
                loader.StartInfo.FileName = loaderPath;
                loader.StartInfo.Arguments = arguments;
                loader.Start();
            }
            catch (Exception)
            {
                SendReport(DownInfo.DOWN_ERROR, 1, "BinaryLoaderMgr error");
            }
        }

        public abstract ConnectedDeviceType GetDeviceType();

        public abstract bool KeepBinaryForEmergencyMode { get; }

        public abstract bool NeedToBackUp { get; }

        public abstract bool PreFreeSpaceChecker(out string errorString, out bool isContinue);

        public abstract bool PostFreeSpaceChecker(string downFilePath, out string errorString);

        public abstract string GetCautionGuide1();

        public abstract string GetEmergencyGuide1();

        public abstract string GetEmergencyGuide2();

        public abstract void SetEmergencyKeyType();

        public abstract EmergencyKeyType GetEmergencyKeyType();

        public abstract string GetCompleteGuide1();

        public abstract string GetCompleteGuide2();


        public abstract string GetServiceGuide1();

        public abstract string GetServiceGuide2();

        public abstract string GetServiceGuide3();

        public abstract string GetServiceGuide4();

        public abstract bool CompareVersion();

        public abstract bool BatteryLevelCheck();

        public abstract bool PortSearch();

        public abstract bool ChangeToModemMode();

        public abstract bool ChangeToDownloadMode();

        /// <summary>
        /// Called only through StopOtherModuleService, and only once per stop and restart pair.
        /// </summary>
        protected abstract void StopDeviceSpecificService();

        protected abstract void ReStartDeviceSpecificService();

        /// <summary>
        /// The IpcEvent hooks return true when the base should send its report, and false to keep
        /// the message silent.
        /// </summary>
        protected abstract bool IpcEventErrorRecv(uint code, out string displayStr);

        protected abstract bool IpcEventStartRecv(out string displayStr);

        protected abstract bool IpcEventProgressRecv(uint option, out string displayStr, uint CurrentSize);

        protected abstract bool IpcEventEndRecv(out string displayStr);

        protected abstract bool IpcEventWaitRecv(uint option, out string displayStr);

        protected abstract void StartBinaryLoaderMgr();

        /// <summary>
        /// Called by DownloadStart after the IPC channel is started and UpgradeFilePath is set.
        /// </summary>
        protected abstract void StartDownToDevice();

        public UpdateDeviceInfo UpdateInfo { set; get; }
        public IDeviceManagement DeviceManagement { set; get; }
        public DownResultFunc ResultFunc { set; get; }



        /// <summary>
        /// Signature of the report handler. progress is a percentage for PROGRESS, and for errors
        /// it is a small code such as 1 or 4.
        /// </summary>
        public delegate void DownResultFunc(DownInfo ex, double progress, string displayStr);

        /// <summary>
        /// Values of the code field in IPC Error messages. They are used only to format the log
        /// line.
        /// </summary>
        protected enum CallbackErrorCode
        {
            Disconnect = 0,
            Exception,
            WriteError,
            Init,
            Downloader,
            Battery,
            Etc
        }

        /// <summary>
        /// Sequential values from 101. For example, PROGRESS_DL_PDA is 105 and PROGRESS_LAUNCH is
        /// 112.
        /// </summary>
        protected enum CallbackOption
        {
            PROGRESS_SETUP_DONE = 101,
            PROGRESS_SETUP_CONNECT,
            PROGRESS_DL_EBOOT,
            PROGRESS_CONNECT_SUCCESS,
            PROGRESS_DL_PDA,
            PROGRESS_DL_CSC,
            PROGRESS_DL_PHONE,
            PROGRESS_DL_EBOOT_DONE,
            PROGRESS_DL_PDA_DONE,
            PROGRESS_DL_CSC_DONE,
            PROGRESS_DL_PHONE_DONE,
            PROGRESS_LAUNCH
        }

        /// <summary>
        /// Values of the code field in IPC Progress messages, compared as uint in IpcEventCallback.
        /// </summary>
        protected enum CallbackProgressCode
        {
            Start = 0,
            Progress,
            End,
            Wait
        }

        /// <summary>
        /// Values of the type field at offset 4 of an IPC message.
        /// </summary>
        protected enum CallbackType
        {
            Debug = 0,
            Error,
            Progress
        }

        /// <summary>
        /// Report kinds passed to ResultFunc. The copy path uses WAIT_START, WAIT_END, FOTA_DELETE,
        /// FOTA_RESTART and FINISH. The IPC path uses DOWN_START, PROGRESS, FINISH, WAIT_START and
        /// DOWN_ERROR.
        /// </summary>
        public enum DownInfo
        {
            NOT_READY = 0,
            BATTERY_ERROR,
            CHECK_BINARY,
            DOWN_START,
            DOWN_ERROR,
            PROGRESS,
            FINISH,
            WAIT_START,
            WAIT_END,
            FOTA_RESTART,
            FOTA_DELETE
        }

        /// <summary>
        /// Key combination shown for emergency mode. The public field starts as UNKNOWN, and the
        /// subclasses set and return it through SetEmergencyKeyType and GetEmergencyKeyType.
        /// </summary>
        public enum EmergencyKeyType
        {
            UNKNOWN = 0,// 미선택시
            NO_TOUCH_KOREA,// 터치 키 없음
            TOUCH_KOREA, // 터치 키 있음 
            WINKR,
            WINCE,
            NORMAL,
            ANDROID_OK,
            ANDROID_HOME,
            ANDROID_TWO_BUTTON,
            ANDROID_TWO_BUTTON_HOME,
            ABROAD_CDMA,
            ANDROID_UPDOWN_PWR_OFF,
            ANDROID_POWER_ONLY,
            ANDROID_UP_HOME_PWR,
            BROADCOM_DOWN_NINE,
            DOWN_HOLD_CABLE,
            ANDROID_NUM_PWR,
            RESERVED
        }

    }
}
