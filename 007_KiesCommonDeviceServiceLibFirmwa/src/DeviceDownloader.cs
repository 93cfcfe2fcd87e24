/*
 * Defines the abstract base for firmware downloaders: it picks a platform-specific subclass,
 * checks whether a device has an update, and runs the download by starting an IPC channel and
 * turning the binary messages that arrive on it into progress and error reports. A caller gets an
 * instance from GetDeviceDownloader, sets ResultFunc, and calls DownloadStart. DownloadStart
 * registers IpcEventCallback and then hands control to the subclass's StartDownToDevice. Each
 * received IPC message is decoded into type, option and size fields and passed to an abstract
 * handler, whose display text is forwarded through SendReport. FinishDownloader ends the session,
 * and two flags make stopping and restarting other services, and changing and restoring one
 * driver-search registry value, run as matched pairs.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using Microsoft.Win32;

using System.Diagnostics;

using System.Security.AccessControl;
using System.Security.Principal;

using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using System.Threading;
using System.IO;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader
{
    public abstract class DeviceDownloader
    {

        /// <summary>
        /// Starts as NORMAL; no method in this class assigns it.
        /// </summary>
        public EmergencyKeyType emergencyKeyType = EmergencyKeyType.NORMAL;

        /// <summary>
        /// Set to true by DownloadStart when the LocalTest registry flag is "true"; nothing in this
        /// class resets it to false.
        /// </summary>
        public Boolean localTest = false;
        /// <summary>
        /// Holds the SearchOrderConfig registry value read before any change (boxed -1 until first
        /// read), so DriverSearchOrderConfigChange can write the original back on its second call.
        /// </summary>
        private Object _searchOrderConfig = -1;
        /// <summary>
        /// True between the call that writes 0 and the call that restores the saved value; while
        /// true, later reads do not overwrite _searchOrderConfig.
        /// </summary>
        private bool _searchOrderConfigChange = false;
        /// <summary>
        /// Both constructors create it unsignaled; an AutoResetEvent releases one waiter per Set
        /// and then resets itself.
        /// </summary>
        protected AutoResetEvent _nextWaitEvent;

        protected IPCLib _ipc;
        /// <summary>
        /// Guards StopOtherModuleService and ReStartOtherModuleService so each subclass hook runs
        /// once per stop/restart pair.
        /// </summary>
        private bool _otherServiceStop;
        /// <summary>
        /// Once set by FinishDownloader, IpcEventCallback returns at once, so messages that arrive
        /// while the IPC is shutting down are dropped.
        /// </summary>
        private bool _isFinished;

        public Kies.Interface.Device.IDeviceHelper _deviceHelper { get; set; }
        public Kies.Interface.Device.IDeviceInfo _deviceInfo { get; set; }

        public UpdateDeviceInfo UpdateInfo { get; set; }

        public DownloadResultFunc ResultFunc { get; set; }

        protected enum CallbackErrorCode
        {
            Disconnect,
            Exception,
            WriteError,
            Init,
            Downloader,
            Battery,
            Etc,
        }

        protected enum CallbackType
        {
            Debug,
            Error,
            Progress,
        }

        protected enum CallbackProgressCode
        {
            Start,
            Progress,
            End,
            Wait
        };

        protected enum CallbackOption
        {
            // brcm
            PROGRESS_SETUP_DONE = 0x65,
            PROGRESS_SETUP_CONNECT = 0x66,
            PROGRESS_DL_EBOOT = 0x67,
            PROGRESS_CONNECT_SUCCESS = 0x68,
            PROGRESS_DL_PDA = 0x69,
            PROGRESS_DL_CSC = 0x6A,
            PROGRESS_DL_PHONE = 0x6B,
            PROGRESS_DL_EBOOT_DONE = 0x6C,
            PROGRESS_DL_PDA_DONE = 0x6D,
            PROGRESS_DL_CSC_DONE = 0x6E,
            PROGRESS_DL_PHONE_DONE = 0x6F,
            PROGRESS_LAUNCH = 0x70,
        }

        /// <summary>
        /// Static cache shared by all instances, keyed "ModelDB:&lt;model&gt;:&lt;property&gt;";
        /// every access goes through a lock on this object in GetModelDBProperty.
        /// </summary>
        private static Dictionary<string, string> propertyStore = new Dictionary<string, string>();

        private string _workingPath = string.Empty;

        /// <summary>
        /// Reads the registry on every get: if WorkingFolder is missing or empty, a default path is
        /// first written, then the value is read again with the same default as fallback, so
        /// callers never receive an empty string from the second read's fallback.
        /// </summary>
        public string WorkingPath
        {
            get
            {
                string requestedPath = RegistryManager.GetValue<string>(string.Empty, "WorkingFolder", string.Empty);
                if (string.IsNullOrEmpty(requestedPath))
                {
                    RegistryManager.SetValue<string>(string.Empty, "WorkingFolder", @"C:\Program Files\Quavilor\Kies", Microsoft.Win32.RegistryValueKind.String);
                }

                _workingPath = RegistryManager.GetValue<string>(string.Empty, "WorkingFolder", @"C:\Program Files\Quavilor\Kies");
                return _workingPath;
            }
        }

        /// <summary>
        /// The 'as' cast yields null when the argument is not an UpdateDeviceInfo, and later
        /// members that read UpdateInfo would then throw. ResultFunc starts null, so reports are
        /// dropped until a caller sets it.
        /// </summary>
        public DeviceDownloader(IFUSUpdateDeviceInfo itfUpdateDeviceInfo, IDeviceHelper deviceHelper)
        {
            this.UpdateInfo = itfUpdateDeviceInfo as UpdateDeviceInfo;
            this._deviceHelper = deviceHelper;
            this._nextWaitEvent = new AutoResetEvent(false);
            this._ipc = new IPCLib();
            this.ResultFunc = null;
            this._otherServiceStop = false;
            this._isFinished = false;
        }

        /// <summary>
        /// Same as the other constructor but leaves _deviceHelper unassigned (null).
        /// </summary>
        public DeviceDownloader(IFUSUpdateDeviceInfo itfUpdateDeviceInfo)
        {
            this.UpdateInfo = itfUpdateDeviceInfo as UpdateDeviceInfo;

            this._nextWaitEvent = new AutoResetEvent(false);
            this._ipc = new IPCLib();
            this.ResultFunc = null;
            this._otherServiceStop = false;
            this._isFinished = false;
        }

        /// <summary>
        /// Sets _isFinished before EndIPC so any callback fired during shutdown is ignored, then
        /// restarts services only if StopOtherModuleService had stopped them.
        /// </summary>
        public void FinishDownloader()
        {
            _isFinished = true;
            _ipc.EndIPC();
            ReStartOtherModuleService();
        }

        /// <summary>
        /// Repeated calls are harmless: only the first call after a restart invokes
        /// StopDeviceSpecificService.
        /// </summary>
        public void StopOtherModuleService()
        {
            Trace.WriteLine("[FUS] ToDeviceDownloader.cs, StopOtherModuleService() 호출됨, _otherServiceStop : " + _otherServiceStop);
            if (!_otherServiceStop)
            {
                _otherServiceStop = true;
                StopDeviceSpecificService();
            }
        }

        public void ReStartOtherModuleService()
        {
            if (_otherServiceStop)
            {
                _otherServiceStop = false;
                ReStartDeviceSpecificService();
            }
        }

        /// <summary>
        /// Opens the DriverSearching key only when PCInfo.IsWin7() is true; on any other system it
        /// returns null and the caller does nothing. The value read is stored only before a change
        /// is in effect, so the saved original is kept while the change is active. A null saved
        /// value closes the key and returns null.
        /// </summary>
        private PCInfo GetDriverSearchOrderConfig(string KeyValue)
        {
            PCInfo gpcinfo = null;
            if (PCInfo.IsWin7())
            {
                gpcinfo = new PCInfo(RegistryHive.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\DriverSearching");
                Object readValue = gpcinfo.GetRegValueToOpen(KeyValue);
                if (!_searchOrderConfigChange) _searchOrderConfig = readValue;
                if (_searchOrderConfig == null)
                {
                    gpcinfo.RegClose();
                    return null;
                }
            }
            return gpcinfo;
        }

        /// <summary>
        /// Toggles the value: the first call, if the saved value is "1", writes 0 and sets
        /// _searchOrderConfigChange; the next call writes the saved value back and clears the flag.
        /// Example: registry holds 1 → first call writes 0; second call reads 0 but keeps the saved
        /// 1 and writes 1. If the original is not "1", nothing is written and the flag stays false,
        /// so every call repeats the check.
        /// </summary>
        public void DriverSearchOrderConfigChange()
        {
            try
            {
                string keyName = "SearchOrderConfig";
                PCInfo pcinfo = GetDriverSearchOrderConfig(keyName);

                if (pcinfo != null)
                {
                    if(!_searchOrderConfigChange)
                    {
                        // ToString on the boxed registry value lets both an integer 1 and a string
                        // "1" match.
                        if (_searchOrderConfig.ToString() == "1")
                        {
                            _searchOrderConfigChange = true;
                            pcinfo.SetRegValue(keyName, 0);
                            FirmwareUpdateInfo.WriteTrace(("DriverSearchOrderConfigChange 0"));
                        }
                        pcinfo.RegClose();
                    }
                    else
                    {
                        _searchOrderConfigChange= false;
                        pcinfo.SetRegValue(keyName, _searchOrderConfig);
                        pcinfo.RegClose();
                        FirmwareUpdateInfo.WriteTrace(("DriverSearchOrderConfigChange " + _searchOrderConfig.ToString()));
                    }
                }
            }
            catch (Exception e)
            {
                FirmwareUpdateInfo.WriteTrace(e.Message);
                FirmwareUpdateInfo.WriteTrace(e.StackTrace);
            }
        }

        /// <summary>
        /// Each platform subclass supplies its own checks, guide texts and mode switches through
        /// these members.
        /// </summary>
        public abstract DeviceType GetDeviceType();
        public abstract bool KeepBinaryForEmergencyMode { get; }
        public abstract bool NeedToBackUp { get; }
        public abstract bool PreFreeSpaceChecker(out string errorString, out bool isContinue);
        public abstract bool PostFreeSpaceChecker(string downFilePath, out string errorString);
        public abstract string GetEmergencyGuide1();
        public abstract string GetEmergencyGuide2();
        public abstract string GetEmergencyGuide3();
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
        /// Invoked only through the _otherServiceStop guards above, never directly by this class.
        /// </summary>
        protected abstract void StopDeviceSpecificService();
        protected abstract void ReStartDeviceSpecificService();

        /// <summary>
        /// Each handler returns true when IpcEventCallback should forward the displayStr it
        /// produced through SendReport; returning false suppresses the report.
        /// </summary>
        protected abstract bool IpcEventErrorRecv(uint code, out string displayStr);
        protected abstract bool IpcEventStartRecv(out string displayStr);
        protected abstract bool IpcEventProgressRecv(uint option, out string displayStr, uint CurrentSize);
        protected abstract bool IpcEventEndRecv(out string displayStr);
        protected abstract bool IpcEventWaitRecv(uint option, out string displayStr);
        protected abstract void StartBinaryLoaderMgr();
        /// <summary>
        /// Called by DownloadStart after the IPC channel has been started.
        /// </summary>
        protected abstract void StartDownToDevice();

        public void DeleteDeltaBinary()
        {
            int DevConnSlot = GetDeviceConnectionIndex();
        }

        private void CopyDeltaBinary()
        {
        }

        private int GetDeviceConnectionIndex()
        {
            int result = 0;
            return result;
        }

        /// <summary>
        /// Takes an object parameter, the signature a thread-pool or thread start delegate expects.
        /// Reports EraseFlashMemory only when CheckFotaReady asks for it, then WaitDeviceReady at
        /// 100 before the outcome. With the CheckFotaReady shown here, result is true and
        /// bNeedErase stays false, so the sequence is WaitDeviceReady then DownloadingBinary.
        /// </summary>
        public void CheckFotaReadyThread(Object obj)
        {
            string DisplayString = "";
            bool bNeedErase = false;
            bool result = CheckFotaReady(out DisplayString, ref bNeedErase);
            if (bNeedErase) SendReport(DownloadInfo.EraseFlashMemory, 0, "");
            SendReport(DownloadInfo.WaitDeviceReady, 100, "");
            if (result)
            {
                CheckFotaStart();
                SendReport(DownloadInfo.DownloadingBinary, 0, "");
            }
            else
            {
                // The display string "COPYRETRY" is treated as a retry signal rather than an error
                // message.
                if (DisplayString.CompareTo("COPYRETRY") == 0)
                {
                    SendReport(DownloadInfo.CopyRetryBinary, 0, "");
                }
                else
                {
                    SendReport(DownloadInfo.Error4, 4, DisplayString);
                }
            }
        }

        public bool CheckFotaStart()
        {
            bool result = false;

            return result;
        }

        public bool CheckFotaReady(out string displaystr, ref bool bNeedErase)
        {
            bool result = true;
            displaystr = "Test";
            return result;
        }

        public bool CheckFotaLoc()
        {
            bool result = false;

            return result;
        }

        /// <summary>
        /// Casts each element in order; an empty list gives an empty array, and any element that is
        /// not a FileInfo throws InvalidCastException.
        /// </summary>
        private FileInfo[] GetFileInfoFromArrayList(System.Collections.ArrayList fileArray)
        {
            FileInfo[] resultInfoArray = new FileInfo[fileArray.Count];

            for (int index = 0; index < fileArray.Count; index++)
            {
                resultInfoArray[index] = (FileInfo)fileArray[index];
            }

            return resultInfoArray;
        }

        /// <summary>
        /// Builds a request message with a fixed header, a Put of the named items and a Get of
        /// LATEST_FW_VERSION, stores it as FWInfo.RecvDocument, and then calls SetRecvData. An
        /// empty names array throws at names[0], and a duplicate name throws from Dictionary.Add.
        /// </summary>
        public void MakeXML(string[] names)
        {
            Dictionary<string, Item> Items = new Dictionary<string, Item>();

            string strFusHdr = "<FUSHdr>";
            strFusHdr += "<ProtoVer>1.0</ProtoVer>";
            strFusHdr += "<SessionID>0</SessionID>";
            strFusHdr += "<MsgID>1</MsgID>";
            strFusHdr += "</FUSHdr>";

            // Items are added only when the first name contains this token (case-insensitive);
            // otherwise the Put section holds just its CmdID.
            if (names[0].ToUpperInvariant().Contains("DEVICE_ANDROID_PDA_PATH"))
            {
                for (int index = 0; index < names.Length; index++)
                {
                    // Only the first item carries UpdateInfo.UpgradeFilePath as its value; the
                    // rest get an empty string.
                    if (index == 0) Items.Add(names[index], new Item(names[index], null, null, UpdateInfo.UpgradeFilePath));
                    else Items.Add(names[index], new Item(names[index], null, null, ""));
                }
            }

            string strFusBody = "";
            strFusBody = "<FUSBody>";

            strFusBody += "<Put>";
            strFusBody += "<CmdID>1</CmdID>";

            Dictionary<string, Item>.ValueCollection itr = Items.Values;
            foreach (Item item in itr)
            {
                // Items with a null or empty Name are left out of the Put section.
                if (item.Name != null && item.Name != "")
                {
                    strFusBody += item.GetXMLString();
                }
            }

            strFusBody += "</Put>";

            strFusBody += "<Get>";
            strFusBody += "<CmdID>2</CmdID>";
            strFusBody += "<LATEST_FW_VERSION/>";
            strFusBody += "</Get>";

            strFusBody += "</FUSBody>";

            UpdateInfo.FWInfo.RecvDocument = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            UpdateInfo.FWInfo.RecvDocument += "<FUSMsg>";
            UpdateInfo.FWInfo.RecvDocument += strFusHdr;
            UpdateInfo.FWInfo.RecvDocument += strFusBody;
            UpdateInfo.FWInfo.RecvDocument += "</FUSMsg>";
            // RecvDocument is replaced, not appended to, on each call, since the first assignment
            // overwrites it.
            UpdateInfo.FWInfo.SetRecvData();
        }

        /// <summary>
        /// Two per-user registry flags change the flow: FotaTest "true" returns early after
        /// CopyDeltaBinary without starting IPC; LocalTest "true" marks the instance as a local
        /// test and replaces the path with LocalBinary, keeping the argument if that value is
        /// absent.
        /// </summary>
        public void DownloadStart(string binaryZipFolderPath)
        {
            // FOTA Local Test
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
            if (key != null)
            {
                string fotaTest = (string)key.GetValue("FotaTest", "false");
                if (fotaTest.CompareTo("true") == 0)
                {
                    CopyDeltaBinary();
                    return;
                }
                string localTest = (string)key.GetValue("LocalTest", "false");
                if (localTest.CompareTo("true") == 0)
                {
                    this.localTest = true;
                    binaryZipFolderPath = (string)key.GetValue("LocalBinary", binaryZipFolderPath);
                }
            }

            FirmwareUpdateInfo.WriteTrace(("Is RunningFirmware true"));
            // The path has to be on UpdateInfo before the subclass starts, because MakeXML and
            // subclasses read UpgradeFilePath from there.
            UpdateInfo.UpgradeFilePath = binaryZipFolderPath;
            // The callback is registered before StartDownToDevice so messages sent as soon as the
            // download starts have a handler.
            _ipc.StartIPC(new IPCLib.EventCallback(IpcEventCallback));
            StartDownToDevice();
        }

        /// <summary>
        /// Decodes a fixed little-endian layout of uint fields: result at 0, type at 4, option at
        /// 8, a count at 12, total at 16 and a size at 20. Only the type values 0, 1 and 2 (Debug,
        /// Error, Progress) are handled; anything else is ignored. Only the first 24 bytes of the
        /// 4096-byte buffer are read.
        /// </summary>
        private void IpcEventCallback(object sender, IPCLib.MsgType msgType)
        {
            if (this._isFinished) return;

            if (msgType == IPCLib.MsgType.receive)
            {
                IPCLib ipc = sender as IPCLib;
                if (ipc != null)
                {
                    string displayStr = "";
                    byte[] data = new byte[4096];
                    ipc.Read(ref data);

                    uint result = BitConverter.ToUInt32(data, 0);
                    UInt32 type = BitConverter.ToUInt32(data, 4);
                    UInt32 option = BitConverter.ToUInt32(data, 8);
                    UInt32 errorCode  = BitConverter.ToUInt32(data, 12);
                    UInt32 currentsize = BitConverter.ToUInt32(data, 20);
                    UInt32 totalsize = BitConverter.ToUInt32(data, 16);

                    // Debug messages only trace the value at offset 12; no report is sent.
                    if (type == (UInt32)CallbackType.Debug)
                    {
                        FirmwareUpdateInfo.WriteTrace(string.Format("{0}", errorCode));
                    }
                    else if (type == (UInt32)CallbackType.Error) // error string
                    {
                        // Casting an option outside CallbackErrorCode makes ToString print the
                        // number instead of a name.
                        string message = string.Format("TYPE={0},{1}, option={2}, {3}/{4}\r\n",
                            ((CallbackType)type).ToString(),
                            ((CallbackErrorCode)option).ToString(),
                            currentsize,
                            errorCode,
                            totalsize);

                        FirmwareUpdateInfo.WriteTrace((message));

                        // Error reports always go out as Error4 with progress 0, and only when the
                        // subclass handler returns true.
                        if (IpcEventErrorRecv(option, out displayStr))
                        {
                            SendReport(DownloadInfo.Error4, 0, displayStr);
                        }
                    }
                    else if (type == (UInt32)CallbackType.Progress)
                    {
                        string message = string.Format("TYPE={0},{1}, option={2}, {3}/{4}\r\n",
                            ((CallbackType)type).ToString(),
                            ((CallbackProgressCode)option).ToString(),
                            currentsize,
                            errorCode,
                            totalsize);

                        FirmwareUpdateInfo.WriteTrace(message);

                        // The option field selects the stage: 0 Start, 1 Progress, 2 End, 3 Wait,
                        // matching CallbackProgressCode.
                        if (option == (int)CallbackProgressCode.Start)
                        {
                            if (IpcEventStartRecv(out displayStr))
                            {
                                SendReport(DownloadInfo.DownFileListSetting, 0, displayStr);
                            }
                        }
                        else if (option == (int)CallbackProgressCode.Progress)
                        {
                            // The offset-12 field is the amount done and offset 16 the total.
                            // Example: 512 of 2048 gives 512*100.0/2048 = 25.0. Because the
                            // arithmetic is in double, a total of 0 gives Infinity (or NaN when
                            // both are 0) rather than an exception.
                            double progress = (errorCode * 100.0) / totalsize;
                            // The offset-20 value is passed as the handler's option argument and
                            // the offset-12 amount as its CurrentSize argument.
                            if (IpcEventProgressRecv(currentsize, out displayStr, errorCode))
                            {
                                SendReport(DownloadInfo.DownBinary, progress, displayStr);
                            }
                        }
                        else if (option == (int)CallbackProgressCode.End)
                        {
                            if (IpcEventEndRecv(out displayStr))
                            {
                                SendReport(DownloadInfo.DownloadFFU, 0, displayStr);
                            }
                        }
                        else if (option == (int)CallbackProgressCode.Wait)
                        {
                            // A zero option value at offset 20 reports SendingSWCversion with
                            // empty text and skips the subclass handler; any other value goes
                            // through IpcEventWaitRecv first.
                            if (currentsize == 0)
                            {
                                SendReport(DownloadInfo.SendingSWCversion, 0, "");
                            }
                            else
                            {
                                if (IpcEventWaitRecv(currentsize, out displayStr))
                                {
                                    SendReport(DownloadInfo.SendingSWCversion, 0, displayStr);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports are dropped silently when no ResultFunc has been set.
        /// </summary>
        protected void SendReport(DownloadInfo ex, double progress, string displayStr)
        {
            if (ResultFunc != null)
            {
                ResultFunc(ex, progress, displayStr);
            }
        }

        protected void StopCommonOtherModuleService()
        {
        }

        protected void StartCommonOtherModuleService()
        {
        }

        /// <summary>
        /// Starts the loader from WorkingPath\External\FirmwareUpdate with no window and no shell,
        /// and returns without waiting for it to exit. A start failure reports Error4 with progress
        /// 1 by calling ResultFunc directly rather than through SendReport.
        /// </summary>
        protected void StartBinaryLoaderMgr(string arguments)
        {
            try
            {
                string workingPath = WorkingPath;
                string fileName = workingPath + @"\External\FirmwareUpdate\BinaryLoaderMgr.exe";
                Trace.WriteLine("[FUS] : BinaryLoaderMgr 실행 전, filename : " + fileName);

                Process process = new Process();
                process.StartInfo = new ProcessStartInfo();
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.FileName = fileName;
                process.StartInfo.Arguments = arguments;
                process.Start();
                Trace.WriteLine("[FUS] : BinaryLoaderMgr 실행 완료");
            }
            catch (Exception)
            {
                Trace.WriteLine("[FUS] DOWN_ERROR : BinaryLoaderMgr 실행 에러");
                ResultFunc(DownloadInfo.Error4, 1, "BinaryLoaderMgr error");
            }
        }

        /// <summary>
        /// Platform names are matched case-insensitively; an unrecognised name returns null, and a
        /// null name throws on ToUpperInvariant.
        /// </summary>
        public static DeviceDownloader GetDeviceDownloader(string devicePlatform, IFUSUpdateDeviceInfo itfUpdateDeviceInfo, IDeviceHelper deviceHelper)
        {
            DeviceDownloader result = null;

            switch (devicePlatform.ToUpperInvariant())
            {
                case "BROADCOM3G":
                case "QSCGSM":
                    result = new BroadCom3GDeviceDownloader(itfUpdateDeviceInfo, deviceHelper);
                    break;
                case "ADKR":
                case "ADCDMA":
                case "ADGSM":
                    result = new AndroidDeviceDownloader(itfUpdateDeviceInfo, deviceHelper);
                    break;
                case "MP3":
                    result = new MP3DeviceDownloader(itfUpdateDeviceInfo, deviceHelper);
                    break;

                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Same mapping as the overload above, but the Broadcom/QSC downloader gets only the update
        /// info while the Android and MP3 downloaders get the device-management object.
        /// </summary>
        public static DeviceDownloader GetDeviceDownloader(string devicePlatform, IFUSUpdateDeviceInfo itfUpdateDeviceInfo,
            Interface.DeviceManagement.IDeviceManagement deviceManagement)
        {
            DeviceDownloader result = null;

            switch (devicePlatform.ToUpperInvariant())
            {
                case "BROADCOM3G":
                case "QSCGSM":
                    result = new BroadCom3GDeviceDownloader(itfUpdateDeviceInfo);
                    break;
                case "ADKR":
                case "ADCDMA":
                case "ADGSM":
                    result = new AndroidDeviceDownloader(itfUpdateDeviceInfo, deviceManagement);
                    break;
                case "MP3":
                    result = new MP3DeviceDownloader(itfUpdateDeviceInfo, deviceManagement);
                    break;

                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Results are cached per model and property for the life of the process, so the model
        /// database is queried once per pair. Both COM objects are released right after the lookup.
        /// Any exception is traced and returns "" without caching, so a later call tries the
        /// database again.
        /// </summary>
        public static string GetModelDBProperty(string strModel, string property)
        {
            try
            {
                lock (propertyStore)
                {
                    string keyName = "ModelDB:" + strModel + ":" + property;
                    string strResult;

                    if (propertyStore.ContainsKey(keyName))
                    {
                        strResult = propertyStore[keyName];
                    }
                    else
                    {
                        DeviceServiceModelDBLib.ModelDB modelDB = new DeviceServiceModelDBLib.ModelDBClass();
                        DeviceServiceModelDBLib.model model = modelDB.getModel(strModel);
                        strResult = model.getProperty(property);
                        Marshal.ReleaseComObject(model);
                        Marshal.ReleaseComObject(modelDB);
                        modelDB = null;

                        propertyStore.Add(keyName, strResult);
                    }
                    return strResult;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);
            }
            return "";
        }

        /// <summary>
        /// Builds the info from the given values, using the phone number as the product number as
        /// well and a fixed placeholder firmware version. The exception object is local, so error
        /// details from GetUpdateInformation do not reach the caller; only the bool does.
        /// </summary>
        public static bool CheckUpdateDevice(string modelName, string phoneNumber, string devicePlatform, out UpdateDeviceInfo info,
            bool isServiceCenterMode)
        {
            info = new UpdateDeviceInfo();

            info.ModelName = modelName;
            info.PhoneNumber = phoneNumber;
            info.ProductNumber = phoneNumber;
            info.DevicePlatform = devicePlatform;
            info.IsServiceCenter = isServiceCenterMode;
            info.FirmwareVersion = "ServiceCenterMode";

            FirmwareUpdateInfo.FirmwareException exception = new FirmwareUpdateInfo.FirmwareException(ErrorType.None);

            bool isUpdate = false;
            isUpdate = FirmwareUpdateInfo.GetUpdateInformation(ref info, ref exception);

            if (isUpdate)
            {
                DownloaderUtil.GetDisplayUpdateInfo(info);
            }

            return isUpdate;
        }

        /// <summary>
        /// The checks run in order: local-test shortcut, app support, presence of any version
        /// value, excluded platform, then the server query. Only the app-support failure sets an
        /// error on firmwareException; the version and platform exits return false and leave it
        /// unchanged.
        /// </summary>
        public static bool CheckUpdateDevice(Kies.Interface.Device.IDeviceInfo deviceInfo, out UpdateDeviceInfo info, ref FirmwareUpdateInfo.FirmwareException firmwareException)
        {
            bool isEmergency = false;

            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\FUS");
            if (key != null)
            {
                string localTest = (string)key.GetValue("LocalTest", "false");
                if (localTest.CompareTo("true") == 0)
                {
                    isEmergency = true;
                }
            }

            // Reports an update without querying only when the LocalTest flag is "true" and the
            // model is exactly GT-I9200, ignoring case.
            if (isEmergency && deviceInfo.ModelName.ToUpperInvariant().CompareTo("GT-I9200") == 0)
            {
                info = new UpdateDeviceInfo(deviceInfo);
                info.DisplayNewVersion = "Local Test Version";
                info.FWInfo = new FWInformation(info);
                firmwareException.SetError(ErrorType.None);

                return true;
            }

            info = new UpdateDeviceInfo(deviceInfo);
            bool bSupportApp = deviceInfo.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_SPEC_CHANGE);
            if (!bSupportApp)
            {
                firmwareException.SetError(ErrorType.NOT_SUPPORT_APP);
                return bSupportApp;
            }
            // Fails only when all three version fields are empty; any one present is enough to
            // continue.
            if(string.IsNullOrEmpty(info.FirmwareVersion) && string.IsNullOrEmpty(info.DisplayFirmwareVersion) && string.IsNullOrEmpty(info.ProductCode))
            {
                Trace.WriteLine("[FUS2.0] CheckUpdateDevice : Get Device Version FAIL !!!!!!!");
                return false;
            }

            if (info.DevicePlatform.ToUpperInvariant().CompareTo("QUALCOMM_KOREA") == 0)
            {
                return false;
            }
            bool isUpdate = false;
            isUpdate = FirmwareUpdateInfo.GetUpdateInformation(ref info, ref firmwareException);

            if (isUpdate)
            {
                DownloaderUtil.GetDisplayUpdateInfo(info);
            }

            return isUpdate;
        }

        /// <summary>
        /// Builds an UpdateDeviceInfo from the device and center and returns only its
        /// FirmwareVersion.
        /// </summary>
        public static string GetMP3Version(Kies.Interface.Device.IDeviceInfo deviceInfo, Kies.Interface.Device.IDeviceCenter deviceCenter)
        {
            UpdateDeviceInfo info = new UpdateDeviceInfo(deviceInfo, deviceCenter);

            return info.FirmwareVersion;
        }

        /// <summary>
        /// Stores QueryDelegator in a static field of FirmwareUpdateInfo before
        /// GetUpdateInformation runs, so the delegator must be set first. Because the field is
        /// static, it is shared by all callers until the next assignment.
        /// </summary>
        public static bool CheckUpdateDevice_MP3(Kies.Interface.Device.IDeviceInfo deviceInfo, Kies.Interface.Device.IDeviceCenter deviceCenter,
            out UpdateDeviceInfo info, ref FirmwareUpdateInfo.FirmwareException firmwareException, Kies.Interface.Device.QueryMP3PVersionFromServer_Delegator_ForNative QueryDelegator)
        {
            info = new UpdateDeviceInfo(deviceInfo, deviceCenter);
            bool bSupportApp = deviceInfo.CheckSupportApp(PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_SPEC_CHANGE);
            if (!bSupportApp)
            {
                firmwareException.SetError(ErrorType.NOT_SUPPORT_APP);
                return bSupportApp;
            }
            bool isUpdate = false;

            FirmwareUpdateInfo.G_QueryMP3PVersionFromServerDelegator = QueryDelegator;
            isUpdate = FirmwareUpdateInfo.GetUpdateInformation(ref info, ref firmwareException);

            if (isUpdate)
            {
                DownloaderUtil.GetDisplayUpdateInfo(info);
            }

            return isUpdate;
        }
    }
}
