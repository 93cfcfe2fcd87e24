/*
 * Backs up one category of device data, chosen by BatchServiceType, to the PC, restores it, or
 * carries it to a second device. Export asks MtpUtilDataDeviceService to generate the data and
 * polls until it replies. It then copies the file or folder named in the BackupRestore profile
 * over MTP, switching to an OBEX listing when that copy cannot initialize, and saves or
 * re-encrypts the result. Import loads the PC copy, pushes it to the profile's device folder and
 * has AsyncObex create the data there. Two static lists track every instance's stage, and
 * _currentActiontype routes the shared callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.IO;
using System.Windows;

using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.MtpUtilData;
using Kies.Common.DeviceServiceLib.DeviceDataService.AsynObex;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.Threading;
using Kies.Interface.MainUI;
using Kies.Interface.Device;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using System.Windows.Threading;
using Kies.Interface.Framework;

using Kies.Common.Util;
using Kies.Plugin.ContentsManagerLib;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Each instance serves one data category. Its constructor registers that category in both
    /// shared status lists, so instances built together form one batch. That batch finishes export
    /// only when CheckExportFinish sees every registered category compiled.
    /// </summary>
    public class MtpUtilDataBatchService : BatchService
    {
        #region Variables

        /// <summary>
        /// Display name inserted into the progress titles built by InitMtpUtilDataProvider.
        /// </summary>
        private string appName = "";

        /// <summary>
        /// Static, so shared by every instance: one entry per category registered for export. Its
        /// ActionStatus values decide whether Export_Do starts generation or acts on an earlier
        /// result, and its CurrentState values decide whether CheckExportFinish reports the batch
        /// done.
        /// </summary>
        private static List<MtpUtilDataListItem> _exportitemList = new List<MtpUtilDataListItem>();

        /// <summary>
        /// Static import counterpart. CheckImportItem keeps at most one entry per category, and
        /// GetImportMtpUtilDataTypes turns the entries into the groups sent with the AsyncObex
        /// status query.
        /// </summary>
        private static List<MtpUtilDataListItem> _importitemList = new List<MtpUtilDataListItem>();

        /// <summary>
        /// Device-side export service, created lazily by InitMtpUtilObj and released by
        /// DisposeMtpUtilObject, which also unhooks its notification handler.
        /// </summary>
        private MtpUtilDataDeviceService _mtputilObj = null;
        /// <summary>
        /// Starts with one slot. During export index 0 holds the device path read from the profile
        /// and later the local temp copy. During import it holds the local files to push, and for
        /// folder categories it is replaced by a larger array.
        /// </summary>
        private string[] _filePaths = new string[1];
        private MtpUtilDataType _currentDataType;
        /// <summary>
        /// The stage that tells TransferListFileCallback, ListCallBackByObex and the AsyncObex
        /// handler which step a callback belongs to. Each step sets it before starting the
        /// operation whose callback it routes.
        /// </summary>
        private MtpUtilActionType _currentActiontype;

        private string MtpUtilFileName = "";
        private string MtpUtilFilePassword = "";

        /// <summary>
        /// Background thread running SaveMtpUtilFileToPc, kept so Cancel can abort it.
        /// </summary>
        private Thread _exportMtpUtilFileThread = null;

        /// <summary>
        /// Counts failed folder listings against _listtrylimit. ListCallBackByObex sets
        /// bAllowListing to ask the listing timer for one more attempt, and the timer clears the
        /// flag after sending it.
        /// </summary>
        private int _listtrycount = 0;
        private bool bAllowListing;

        private string _mtpkeystring = "YOUR_SESSION_KEY";

        /// <summary>
        /// AsyncObex client for the device being written to. InitMtpUtilAOBEX creates it and
        /// DisposeAOBEX unhooks and disposes it.
        /// </summary>
        private AsyncObex _mtptutilaobex = null;


        /// <summary>
        /// Browsable connection of the attached device, picked by GetDeviceConnection. Several
        /// steps refresh it, and the MtpUtilDataTempFolder getter fills it whenever it is still
        /// null.
        /// </summary>
        private IDeviceConnection _deviceConnectionForAttached = null;
        /// <summary>
        /// Connection returned by GetPCLinkConnection after a copy or listing failed to initialize.
        /// Once set, later listings and PC transfers in ListCallBackByObex and CopyDeviceToPC use
        /// it instead of the attached connection.
        /// </summary>
        private IDeviceConnectionInfo _deviceConnectionByModem = null;


        /// <summary>
        /// Re-sends the generation request every _pollinginterval seconds until a non-busy reply
        /// stops it or the device service object is gone.
        /// </summary>
        private DispatcherTimer _busyTimer = new DispatcherTimer();

        /// <summary>
        /// Polling interval in seconds for _busyTimer. The next two fields are the folder listing
        /// retry limit and the retry timer interval in milliseconds. With 30 retries at 1000 ms, a
        /// folder listing keeps being retried for roughly thirty seconds.
        /// </summary>
        private int _pollinginterval = 5;
        private int _listtrylimit = 30;
        private int _listingInternval = 1000;

        /// <summary>
        /// Ticks every _listingInternval milliseconds but sends a retried folder listing only while
        /// bAllowListing is set.
        /// </summary>
        private DispatcherTimer _tryListingTimer = new DispatcherTimer();
        /// <summary>
        /// Local file service used by the import loader thread; Cancel disposes it.
        /// </summary>
        private MtpUtilDataLocalService _mtplocalservice = null;


        /// <summary>
        /// Background thread running loadMtpUtilFileThread; Cancel aborts it.
        /// </summary>
        private Thread _importMtpUtilFileThread = null;

        /// <summary>
        /// Device folder computed by CopyFileToDevice. OnMTPFileDeleteCallback reuses it to send
        /// the files once an existing copy has been deleted.
        /// </summary>
        private string _importtagerFolder = "";

        //TransferToOtherDevice
        IDeviceConnectionInfo _deviceConnectionForOtherDeviceTransferoinfo = null;
        /// <summary>
        /// Target device state set by ExportToOtherDevice. _isTransgerToOtherDevice switches folder
        /// choice, connection choice and the key source used for re-encryption throughout the
        /// class, and Import and Export reset it to false.
        /// </summary>
        IDeviceConnection _deviceConnectionForOtherDevice = null;
        bool _isTransgerToOtherDevice = false;
        string _targetkeystring = "";
        string _targetkeystringhk = "";
        /// <summary>
        /// Profile path of the target device. CheckEncryptFile reads the file names from it instead
        /// of the source profile during a device-to-device transfer.
        /// </summary>
        string _targetprofilePath = "";
        /// <summary>
        /// Device paths collected by folder listings. After copying, a device-to-device transfer
        /// swaps entries for the paths reported by the copy, and CheckMtpUtilDataRestore turns the
        /// list into the files to push.
        /// </summary>
        List<string> _fileList = new List<string>();
        /// <summary>
        /// Sum of the listed sizes of the wanted files. A finished listing that leaves this at zero
        /// ends the export as no data.
        /// </summary>
        ulong _totalSize = 0;

        #endregion

        #region Progress
        /// <summary>
        /// The single progress task for this service. InitMtpUtilDataProvider creates it only when
        /// null and CompleteMtpUtilDataTaskProvider clears it. Once a completion call has run,
        /// further completion calls do nothing until a new provider is made.
        /// </summary>
        ITaskProvider _MtpTransferToDeviceProvider = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Maps the batch type to its default file or folder name, display name and data category,
        /// then registers the category in both shared lists. A type with no branch here keeps the
        /// field defaults. The two names ending in a backslash belong to the categories
        /// isFolderType can report as folders; FileSaveFolder trims that backslash before using the
        /// name as a directory.
        /// </summary>
        public MtpUtilDataBatchService(BatchServiceType type)
        {
            Type = type;

            if (type == BatchServiceType.Calllog)//Call Log -Calllog(Q3), SCL(polling), CalllogTask, with Type(TapiTypes.MTD_DATATYPE_T.SCL_CALLLOG) and file name Calllog.scl
            {
                FileName = "Calllog.scl";
                appName = Res.MNU_CallLog;
                _currentDataType = MtpUtilDataType.Calllog;                
            }
            else if (type == BatchServiceType.Wallpaper)//Wall paper -Wallpaper(Q4), SWP(polling), WallpaperTask, with Type(TapiTypes.MTD_DATATYPE_T.SWP_WALLPAPER and file name Wallpaper.swp
            {
                FileName = "Wallpaper.swp";
                appName = Res.MNU_HomeScreen;
                _currentDataType = MtpUtilDataType.Wallpaper;
            }
            else if (type == BatchServiceType.Alarm)//Alarm -Alarm(Q5), SAL(polling), AlarmTask, with Type(TapiTypes.MTD_DATATYPE_T.SAL_ALARM and file name Alarm.sal
            {
                FileName = "Alarm.sal";
                appName = Res.MNU_Alarm;
                _currentDataType = MtpUtilDataType.Alarm;
            }
            else if (type == BatchServiceType.NMemo)//NMemo, -NMemo(Q3), NMM(polling), NMemoTask, with Type(TapiTypes.MTD_DATATYPE_T.NMM_NMEMO) and file name NMemo.nmm
            {
                FileName = "NMemo.nmm";
                appName = "NMemo";
                _currentDataType = MtpUtilDataType.NMemo;
            }
            else if (type == BatchServiceType.SHealth)//어디에 저장될 지가 불분명함-S Health Q3, Contacts/S_Health/Qu3.ssn, SSH(polling), S_HealthTask, with Type(TapiTypes.MTD_DATATYPE_T.SSH_SHEALTH) and file name SHealth.ssh
            {
                FileName = "SHealth.ssh";
                appName = "SHealth";
                _currentDataType = MtpUtilDataType.SHealth;
            }
            else if (type == BatchServiceType.StoryAlbum)
            {
                FileName = "Storyalbum\\";
                appName = "StoryAlbum";
                _currentDataType = MtpUtilDataType.StoryAlbum;
            }
            else if (type == BatchServiceType.LocationServiceVzw)
            {
                FileName = "LocationServiceVzw.slv";
                appName = "LocationServiceVzw";
                _currentDataType = MtpUtilDataType.LocationServiceVzw;
            }
            else if (type == BatchServiceType.WIFI)
            {
                FileName = "WIFI.swi";
                appName = "WIFI";
                _currentDataType = MtpUtilDataType.WIFI;
            }
            else if (type == BatchServiceType.LockScreen)
            {
                FileName = "LockScreen.sls";
                appName = "LockScreen";
                _currentDataType = MtpUtilDataType.LockScreen;
            }
            else if (type == BatchServiceType.AsyncRingtone)
            {
                FileName = "AsyncRingtone\\";
                appName = "AsyncRingtone";
                _currentDataType = MtpUtilDataType.AsyncRingotone;
            }
            else if (type == BatchServiceType.Radio)
            {
                FileName = "Radio.sra";
                appName = "Radio";
                _currentDataType = MtpUtilDataType.Radio;
            }
            // Registration happens at construction, so CheckExportFinish knows every instance
            // before any export starts. A category that already has an entry keeps it with its
            // current status.
            CheckExportItem(_currentDataType);
            CheckImportItem(_currentDataType);
        }

        /// <summary>
        /// DeviceHost must be assigned before SetBnRInformation, which reads the device profile
        /// through it.
        /// </summary>
        public MtpUtilDataBatchService(IDeviceHost deviceHost, BatchServiceType type)
            : this(type)
        {
            DeviceHost = deviceHost;

            SetBnRInformation();
        }

        /// <summary>
        /// Reads three profile fields for the current category. The backup type is required, and
        /// when it is missing the method logs and returns. Platform and model version are copied
        /// only when present. The IMEI is taken from the device whenever the type field exists.
        /// </summary>
        private void SetBnRInformation()
        {
            // When the returned profile path does not exist, nothing is set and the BnR properties
            // keep their previous values.
            string xmlFile = DeviceHost.DeviceHelper.Device.GetDeviceProfilePath("BackupRestore", true);
            IDeviceProfile deivceProfile = null;
            if (File.Exists(xmlFile))
            {
                deivceProfile = DeviceHost.DeviceHelper.Device.GetDeviceProfileFromFile(xmlFile);
                if (deivceProfile == null)
                    return;
            }
            else
            {
                Log("[MtpUtil]BackupRestore.xml doesn't exist");
                return;
            }

            DataFieldInfo backupTypeInfo = null;
            DataFieldInfo backupPlatformInfo = null;
            DataFieldInfo backupModelVersionInfo = null;
            if (deivceProfile == null)
            {
                Log("[MtpUtil]BackupRestore Deivceprofile Platform creation error");
                return;
            }

            // Each category reads its own three field IDs from the profile. An unmatched category
            // logs and returns without setting anything.
            if (_currentDataType == MtpUtilDataType.Calllog)
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x14096);
                backupPlatformInfo = deivceProfile.GetFieldInfo(0x14095);
                backupModelVersionInfo = deivceProfile.GetFieldInfo(0x140C3);
            }
            else if (_currentDataType == MtpUtilDataType.Wallpaper)
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x14099);
                backupPlatformInfo = deivceProfile.GetFieldInfo(0x14098);
                backupModelVersionInfo = deivceProfile.GetFieldInfo(0x140C4);
            }
            else if (_currentDataType == MtpUtilDataType.Alarm)
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x1409C);
                backupPlatformInfo = deivceProfile.GetFieldInfo(0x1409B);
                backupModelVersionInfo = deivceProfile.GetFieldInfo(0x140C5);
            }
            else if (_currentDataType == MtpUtilDataType.NMemo)
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x140A3);
                backupPlatformInfo = deivceProfile.GetFieldInfo(0x140A2);
                backupModelVersionInfo = deivceProfile.GetFieldInfo(0x140C7);
            }
            else if (_currentDataType == MtpUtilDataType.SHealth)
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x140A0);
                backupPlatformInfo = deivceProfile.GetFieldInfo(0x1409F);
                backupModelVersionInfo = deivceProfile.GetFieldInfo(0x140C6);
            }
            else if (_currentDataType == MtpUtilDataType.StoryAlbum) // Story Album
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x140A9);
                backupPlatformInfo = deivceProfile.GetFieldInfo(0x140A8);
                backupModelVersionInfo = deivceProfile.GetFieldInfo(0x140C8);
            }
            else if (_currentDataType == MtpUtilDataType.LocationServiceVzw) // LocationServiceVzw
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x140AF);
                backupPlatformInfo = deivceProfile.GetFieldInfo(0x140AE);
                backupModelVersionInfo = deivceProfile.GetFieldInfo(0x140C9);
            }
            else if (_currentDataType == MtpUtilDataType.WIFI) // WIFI
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x140B3);
                backupPlatformInfo = deivceProfile.GetFieldInfo(0x140B2);
                backupModelVersionInfo = deivceProfile.GetFieldInfo(0x140CA);
            }
            else if (_currentDataType == MtpUtilDataType.LockScreen) // LockScreen
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x140B8);
                backupPlatformInfo = deivceProfile.GetFieldInfo(0x140B7);
                backupModelVersionInfo = deivceProfile.GetFieldInfo(0x140CB);
            }
            else if (_currentDataType == MtpUtilDataType.AsyncRingotone) // AsyncRingtone
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x140BC);
                backupPlatformInfo = deivceProfile.GetFieldInfo(0x140BB);
                backupModelVersionInfo = deivceProfile.GetFieldInfo(0x140CC);
            }
            else if (_currentDataType == MtpUtilDataType.Radio) // Radio
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x140C2);
                backupPlatformInfo = deivceProfile.GetFieldInfo(0x140C1);
                backupModelVersionInfo = deivceProfile.GetFieldInfo(0x140CD);
            }
            else
            {
                Log("[MtpUtil]Data type is unknown");
                return;
            }

            // Only the type field is required. The platform and version fields are set below
            // only when present.
            if (backupTypeInfo == null)
            {
                Log("[MtpUtil]Data folde Platform path is not described at BackupRestore.xml");
                return;
            }

            BnRType = backupTypeInfo.value;
            if (backupPlatformInfo != null)
                BnRPlatform = backupPlatformInfo.value;
            BnRIMEI = DeviceHelper.Device.IMEI;
            if (backupModelVersionInfo != null)
                BnRVersion = backupModelVersionInfo.value;
        }

        #endregion

        /// <summary>
        /// Get the folder path for mtputildata that is stored temporarily.
        /// </summary>
        public string MtpUtilDataTempFolder
        {
            // Resolves the attached connection on first use, then builds {default temp}\{device
            // display name}_{connection id}\MtpUtil and creates it if needed. For a device shown
            // as Phone with connection id 7, the path ends in Phone_7\MtpUtil. Reading this
            // property therefore also initializes _deviceConnectionForAttached, which
            // TransferFileToDevice uses when LoadMtpUtilDataFile reaches it.
            get
            {
                if (_deviceConnectionForAttached == null)
                {
                    IDeviceConnection deviceConnection = this.DeviceHost.DeviceHelper.Device.GetPCLinkConnection() as IDeviceConnection;
                    _deviceConnectionForAttached = GetDeviceConnection(deviceConnection, false);
                }

                string tempFolderPath = string.Format("{0}\\{1}_{2}\\MtpUtil", Kies.Common.DeviceServiceLib.DeviceDataService.PimsEnvironment._defaultTempFolderPath,
                    _deviceConnectionForAttached.Parent.DisplayName, _deviceConnectionForAttached.DeviceConnectionID);


                if (!Directory.Exists(tempFolderPath))
                {
                    Directory.CreateDirectory(tempFolderPath);
                }
                return tempFolderPath;
            }
        }

        public string FileSaveFolder
        {
            // Joins a base folder and the category's name into one directory and creates it. In a
            // normal export, FolderPath D:\Backup\ with FileName Storyalbum\ gives
            // D:\Backup\Storyalbum. In a device-to-device transfer the base becomes the temp
            // folder and the name the category's enum text, so the files stay under the temp tree.
            get
            {
                string FolderPath = this.FolderPath;
                string FileName = this.FileName;
                if (_isTransgerToOtherDevice)
                {
                    FolderPath = MtpUtilDataTempFolder;
                    FileName = _currentDataType.ToString();
                }

                string folderPath = FolderPath.TrimEnd('\\');
                string filePath = folderPath + "\\" + FileName.TrimEnd('\\');
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                return filePath;
            }
        }

        /// <summary>
        /// Reports whether the current category moves as a folder. Only StoryAlbum and
        /// AsyncRingotone read a profile field for this, and every other category returns false
        /// without logging. The field must equal "folder" ignoring case. The profile is reloaded on
        /// every call, so the answer follows the file on disk at that moment.
        /// </summary>
        private bool isFolderType()
        {
            if (DeviceHost == null || DeviceHost.DeviceHelper == null || DeviceHost.DeviceHelper.Device == null)
            {
                OBRARENLogger.Log("[MtpUtil]isFolderType something is null");
                return false;
            }
            string xmlFile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfilePath("BackupRestore", true);
            IDeviceProfile deivceProfile = null;
            if (File.Exists(xmlFile))
            {
                deivceProfile = DeviceHost.DeviceHelper.Device.GetDeviceProfileFromFile(xmlFile);
                if (deivceProfile == null)
                    return false;
            }
            else
            {
                OBRARENLogger.Log("[MtpUtil]BackupRestore.xml doesn't exist");
                return false;
            }
            DataFieldInfo backupTypeInfo = null;

            if (deivceProfile == null)
            {
                OBRARENLogger.Log("[MtpUtil]BackupRestore Deivceprofile creation error");
                return false;
            }

            if (_currentDataType == MtpUtilDataType.StoryAlbum)
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x140AB);
            }
            else if (_currentDataType == MtpUtilDataType.AsyncRingotone)
            {
                backupTypeInfo = deivceProfile.GetFieldInfo(0x140BE);
            }
            else
            {
                return false;
            }
            if (backupTypeInfo == null || string.IsNullOrEmpty(backupTypeInfo.value))
            {
                OBRARENLogger.Log("[MtpUtil]Data backtype is not described at BackupRestore.xml");
                return false;
            }
            if (backupTypeInfo.value.ToLower() == "folder")
            {
                return true;
            }
            return false;
        }
        #region BatchService API for Export To other device

        /// <summary>
        /// Export mtputildata Data to other device API
        /// </summary>
        public override void ExportToOtherDevice(IDeviceHelper deviceHelper)
        {
            // A null helper returns without changing any state.
            if (deviceHelper == null)
                return;
            // Captures the target's session key and its hash for re-encryption, along with the
            // target's connection and profile. It then runs the normal export with the transfer
            // flag set. The import on the target starts later from MakeMtpUtilDataFile or from the
            // ConverstaionTransfer notification.
            _targetkeystring = deviceHelper.Device.GetCurrentSessionKeyFunc();
            _targetkeystringhk = deviceHelper.Device.MakeHashedKey(_targetkeystring);
            _deviceConnectionForOtherDevice = deviceHelper.Device.GetPCLinkConnection() as IDeviceConnection;
            _deviceConnectionForOtherDeviceTransferoinfo = GetDeviceConnection(_deviceConnectionForOtherDevice, false);
            _isTransgerToOtherDevice = true;
            _targetprofilePath = deviceHelper.Device.GetDeviceProfilePath("BackupRestore", true);
            Export_Do();
        }

        #endregion

        #region BatchService API for Import
        /// <summary>
        /// Empties the shared export list and starts a PC-to-device restore with the transfer flag
        /// cleared.
        /// </summary>
        public override void Import()
        {
            _exportitemList.Clear();

            _isTransgerToOtherDevice = false;
            Import_DO();
        }

        /// <summary>
        /// Maps Type to the category, defaulting to Calllog for a type with no branch. The progress
        /// task is created here only for a plain import; a device-to-device transfer keeps the task
        /// made by Export_Do.
        /// </summary>
        private void Import_DO()
        {
            MtpUtilDataType datatype = MtpUtilDataType.Calllog;
            if (Type == BatchServiceType.Wallpaper)
            {
                datatype = MtpUtilDataType.Wallpaper;
            }
            else if (Type == BatchServiceType.Alarm)
            {
                datatype = MtpUtilDataType.Alarm;
            }
            else if (Type == BatchServiceType.SHealth)
            {
                datatype = MtpUtilDataType.SHealth;
            }
            else if (Type == BatchServiceType.NMemo)
            {
                datatype = MtpUtilDataType.NMemo;
            }
            else if (Type == BatchServiceType.StoryAlbum)
            {
                datatype = MtpUtilDataType.StoryAlbum;
            }
            else if (Type == BatchServiceType.LocationServiceVzw)
            {
                datatype = MtpUtilDataType.LocationServiceVzw;
            }
            else if (Type == BatchServiceType.WIFI)
            {
                datatype = MtpUtilDataType.WIFI;
            }
            else if (Type == BatchServiceType.LockScreen)
            {
                datatype = MtpUtilDataType.LockScreen;
            }
            else if (Type == BatchServiceType.AsyncRingtone)
            {
                datatype = MtpUtilDataType.AsyncRingotone;
            }
            else if (Type == BatchServiceType.Radio)
            {
                datatype = MtpUtilDataType.Radio;
            }
            if (!_isTransgerToOtherDevice)
            {
                InitMtpUtilDataProvider(true);
            }
            CheckMtpUtilDataRestore(datatype);
        }

        /// <summary>
        /// Collapses the import entries into AsyncObex groups. Call log entries become Calllog, and
        /// every other category shares a single Mtd entry. For example, entries Calllog, Alarm and
        /// WIFI give [Calllog, Mtd], and Alarm alone gives [Mtd].
        /// </summary>
        private List<AsyncObexType> GetImportMtpUtilDataTypes()
        {
            List<AsyncObexType> types = new List<AsyncObexType>();
            foreach (MtpUtilDataListItem item in _importitemList)
            {
                if (item.DataType == MtpUtilDataType.Calllog)
                {
                    types.Add(AsyncObexType.Calllog);
                }
                else if (!types.Contains(AsyncObexType.Mtd))
                {
                    types.Add(AsyncObexType.Mtd);
                }
            }
            return types;
        }

        #region SetImportList

        /// <summary>
        /// Returns the status of the category's existing entry. When none exists, it appends an
        /// Idle entry in the Import_Mkdir and Processing stage and returns Idle. The first match
        /// wins, so each category keeps at most one entry.
        /// </summary>
        private MtpUtilDataStatus CheckImportItem(MtpUtilDataType datatype)
        {
            if (_importitemList.Count != 0)
            {
                foreach (MtpUtilDataListItem item in _importitemList)
                {
                    if (item.DataType == datatype)
                    {
                        return item.ActionStatus;
                    }
                }
            }

            MtpUtilDataListItem listitem = new MtpUtilDataListItem();
            listitem.ActionStatus = MtpUtilDataStatus.Idle;
            listitem.ActionType = MtpUtilActionType.Import_Mkdir;
            listitem.CurrentState = MtpUtilActionState.Processing;
            listitem.DataType = datatype;
            _importitemList.Add(listitem);

            return MtpUtilDataStatus.Idle;
        }
        #endregion

        /// <summary>
        /// Starts a restore for one category. Idle means the device state is unknown, so the
        /// AsyncObex status query is sent and the answer arrives in _mtptutilaobex_NotifyAsyncObex.
        /// Fail ends the task as DeviceError. Success skips the query: it loads the PC file, or for
        /// a device-to-device transfer prepares the temp data already copied from the source.
        /// </summary>
        private void CheckMtpUtilDataRestore(MtpUtilDataType datatype)
        {
            _currentDataType = datatype;
            // Set before the query so the AsyncObex handler treats the reply as a listing result.
            _currentActiontype = MtpUtilActionType.Import_Aobex_Listing;


            MtpUtilDataStatus status = CheckImportItem(datatype);
            if (status == MtpUtilDataStatus.Idle)
            {
                InitMtpUtilAOBEX();
                StartMtpUtilDataFileToDevice();
            }
            else if (status == MtpUtilDataStatus.Fail)
            {
                CompleteMtpUtilDataTaskProvider(true, true, BatchServiceSaveFailReason.DeviceError);
                return;
            }
            else if (status == MtpUtilDataStatus.Success)
            {
                InitMtpUtilAOBEX();
                if (!_isTransgerToOtherDevice)
                {
                    LoadMtpUtilDataFile();
                }
                else
                {
                    // File categories are re-encrypted from the source device's key to the
                    // target's key. Folder categories instead take their paths from the listing
                    // collected during export.
                    if (!isFolderType())
                    {
                        string defaultxmlfilename = "";
                        string bkfilename = "";
                        string encryptfilename = "";
                        // With the transfer flag set, the three names come from the target
                        // device's profile.
                        CheckEncryptFile(ref bkfilename, ref encryptfilename, ref defaultxmlfilename);
                        MtpUtilDataLocalService mtpUtilDataLocalService = new MtpUtilDataLocalService();
                        mtpUtilDataLocalService.SourceDeviceSessionKey = this.DeviceHost.DeviceHelper.Device.GetCurrentSessionKeyFunc();
                        mtpUtilDataLocalService.TargetDeviceSessionKey = _targetkeystring;
                        mtpUtilDataLocalService.TargetSessionKeyHashValue = _targetkeystringhk;
                        if (!mtpUtilDataLocalService.UpdateEncryptedFile(MtpUtilDataTempFolder, _filePaths[0], bkfilename, encryptfilename, defaultxmlfilename))
                        {
                            CompleteMtpUtilDataTaskProvider(true, true, BatchServiceSaveFailReason.DeviceError); // if updated failed the update will be canceled or finish
                            DisposeAOBEX();
                            return;
                        }
                    }
                    else
                    {
                        // Copies the listed device paths into _filePaths so TransferFileToDevice
                        // pushes every file. An empty list leaves _filePaths as it was.
                        if (_fileList != null && _fileList.Count > 0)
                        {
                            _filePaths = new string[_fileList.Count];
                            int index = 0;
                            foreach (string filename in _fileList)
                            {
                                _filePaths[index++] = filename;
                            }
                        }
                    }
                    TransferFileToDevice();
                }
            }
        }

        // 2014.05.29 히스토리 받아오기
        private void InitMtpUtilAOBEX()
        {
            // Creates the AsyncObex client on the attached device, or on the target during a
            // device-to-device transfer, and subscribes the status handler. An existing client is
            // reused whatever connection it was built on.
            if (DeviceHost.DeviceHelper != null)
            {
                IDeviceConnection deviceconnect = DeviceHost.DeviceHelper.Device.GetPCLinkConnection() as IDeviceConnection;
                if (_isTransgerToOtherDevice)
                {
                    deviceconnect = _deviceConnectionForOtherDevice;
                }

                if (_mtptutilaobex == null)
                {
                    _mtptutilaobex = new AsyncObex(deviceconnect);
                    _mtptutilaobex.NotifyAsyncObex += _mtptutilaobex_NotifyAsyncObex;
                }
            }
        }


        /// <summary>
        /// Sends the status query for the grouped types. The result comes back through
        /// NotifyAsyncObex.
        /// </summary>
        void StartMtpUtilDataFileToDevice()
        {
            _mtptutilaobex.CheckAsyncObexStatus(GetImportMtpUtilDataTypes());
        }
        #endregion

        #region BatchService API for Export
        /// <summary>
        /// Empties the shared import list and runs a device-to-PC backup with the transfer flag
        /// cleared.
        /// </summary>
        public override void Export()
        {
            _importitemList.Clear();
            _isTransgerToOtherDevice = false;
            Export_Do();
        }

        /// <summary>
        /// Maps Type to the category and checks its shared export entry. Idle starts generation for
        /// every registered category at once. A status already recorded by an earlier notification
        /// is acted on directly: Fail or NoData ends the task, DeviceMemoryFull shows the warning,
        /// and Success goes straight to the copy without asking the device again.
        /// </summary>
        private void Export_Do()
        {
            MtpUtilDataType datatype = MtpUtilDataType.Calllog;
            if (Type == BatchServiceType.Wallpaper)
            {
                datatype = MtpUtilDataType.Wallpaper;
            }
            else if (Type == BatchServiceType.Alarm)
            {
                datatype = MtpUtilDataType.Alarm;
            }
            else if (Type == BatchServiceType.SHealth)
            {
                datatype = MtpUtilDataType.SHealth;
            }
            else if (Type == BatchServiceType.NMemo)
            {
                datatype = MtpUtilDataType.NMemo;
            }
            else if (Type == BatchServiceType.StoryAlbum)
            {
                datatype = MtpUtilDataType.StoryAlbum;
            }
            else if (Type == BatchServiceType.LocationServiceVzw)
            {
                datatype = MtpUtilDataType.LocationServiceVzw;
            }
            else if (Type == BatchServiceType.WIFI)
            {
                datatype = MtpUtilDataType.WIFI;
            }
            else if (Type == BatchServiceType.LockScreen)
            {
                datatype = MtpUtilDataType.LockScreen;
            }
            else if (Type == BatchServiceType.AsyncRingtone)
            {
                datatype = MtpUtilDataType.AsyncRingotone;
            }
            else if (Type == BatchServiceType.Radio)
            {
                datatype = MtpUtilDataType.Radio;
            }

            // The progress task is created before any branch can complete it, so every outcome
            // below has a provider to end.
            InitMtpUtilDataProvider(false);

            MtpUtilDataStatus status = CheckExportItem(datatype);
            if (status == MtpUtilDataStatus.Idle)
            {
                // GetMtpUtilDataTypes returns all registered categories, so one generation request
                // covers the whole batch.
                MtpUtilDataExport(GetMtpUtilDataTypes());
            }
            else if (status == MtpUtilDataStatus.Fail)
            {
                CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.DeviceError);
                ExportFinishLastTime();
                return;
            }
            else if (status == MtpUtilDataStatus.DeviceMemoryFull)
            {
                ManageMemoryFullSituation();
            }
            else if (status == MtpUtilDataStatus.NoData)
            {
                CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.NoDataToSave);
                ExportFinishLastTime();
            }
            else if (status == MtpUtilDataStatus.Success)
            {
                // Built without a type list because generation has already happened. The object is
                // kept so ExportFinishLastTime can request deletion of the generated data.
                InitMtpUtilObj(null);

                // Set before CopyDeviceToPC so TransferListFileCallback handles the copy callbacks
                // as export traffic and the notification handler ignores late generation replies.
                _currentActiontype = MtpUtilActionType.Export_Obex;
                CopyDeviceToPC();
            }
        }

        /// <summary>
        /// Warns the user and fails the task with DeviceMemoryFull. It then runs the finish step
        /// and empties the shared export list, so a later CheckExportItem registers its category
        /// again as Idle.
        /// </summary>
        private void ManageMemoryFullSituation()
        {
            KiesMessageBox.Show(Res.MSG_NotEnoughPhoneMemory + "\n" + Res.FUS_MSG_SizeCheck_Error3 + "\n" + Res.MSG_MDGFileSizeNoty1, Res.MSG_FWU_BACKUP_EXEC);
            CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.DeviceMemoryFull);
            ExportFinishLastTime();
            _exportitemList.Clear();
        }

        /// <summary>
        /// Cleanup at the end of an export outcome. When every tracked category has reached Compile
        /// and none is still Processing, the device is asked to delete the generated data, creating
        /// the service object first if needed. The object is then disposed, and a backup-restore
        /// session opened by the OBEX fallback (stage ConverstaionTransferInit) is closed.
        /// </summary>
        private void ExportFinishLastTime()
        {
            if (CheckExportFinish())
            {
                if (_mtputilObj == null)
                {
                    InitMtpUtilObj(null);
                }
                _mtputilObj.RequestExportDataDeletion();
            }

            DisposeMtpUtilObject();

            if (_currentActiontype == MtpUtilActionType.ConverstaionTransferInit)
            {
                DeviceHelper.BackupRestoreDeInit();
            }
        }

        /// <summary>
        /// Creates the device service once for the attached PC-link connection and hooks its
        /// notification. An existing object is kept, and datatypes is ignored in that case. Without
        /// a connection the task fails as DeviceError and _mtputilObj stays null.
        /// </summary>
        private void InitMtpUtilObj(List<MtpUtilDataType> datatypes)
        {
            if (_mtputilObj == null)
            {
                IDeviceConnection deviceconnection = DeviceHost.DeviceHelper.Device.GetPCLinkConnection() as IDeviceConnection;

                if (deviceconnection != null)
                {
                    _mtputilObj = new MtpUtilDataDeviceService(datatypes, deviceconnection);
                    _mtputilObj.NotifyMtpUtildata += new MtpUtilDataDeviceService.NotifyMtpUtilDataInfo(_mtputilObj_NotifyMtpUtildata);
                }
                else
                {
                    CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.DeviceError);
                }
            }
        }

        /// <summary>
        /// Requests generation at once and then every _pollinginterval seconds (5 by default).
        /// Polling continues until _mtputilObj_NotifyMtpUtildata stops the timer on a non-busy
        /// reply. The method returns early when the helper or the type list is null.
        /// </summary>
        private void MtpUtilDataExport(List<MtpUtilDataType> datatypes)
        {
            if (DeviceHost.DeviceHelper == null || datatypes == null)
                return;
                       

            InitMtpUtilObj(datatypes);
            // Stage Export, so the later Export_Obex notification is not mistaken for a copy
            // already in progress.
            _currentActiontype = MtpUtilActionType.Export;
            //Start to generating data for transders to pc
            _mtputilObj.RequestExportDataGenerating();
            _busyTimer.Interval = new TimeSpan(0, 0, _pollinginterval);
            _busyTimer.Tick += _busyTimer_Tick;
            _busyTimer.Start();
        }

        /// <summary>
        /// Keeps re-requesting while the service object exists. Once DisposeMtpUtilObject has
        /// cleared it, the next tick stops the timer.
        /// </summary>
        void _busyTimer_Tick(object sender, EventArgs e)
        {
            if (_mtputilObj != null)
            {
                _mtputilObj.RequestExportDataGenerating();
            }
            else
            {
                _busyTimer.Stop();
            }
        }

        /// <summary>
        /// Lists the categories of all export entries in registration order and logs each one.
        /// </summary>
        private List<MtpUtilDataType> GetMtpUtilDataTypes()
        {
            List<MtpUtilDataType> types = new List<MtpUtilDataType>();
            foreach (MtpUtilDataListItem item in _exportitemList)
            {
                types.Add(item.DataType);
                Log("Add Asyncitem : " + item.DataType);
            }
            return types;
        }

        #region Export Status check

        #region check 

        /// <summary>
        /// Returns the recorded status of the category's export entry. A missing entry is appended
        /// in the Export and Processing stage with Idle status.
        /// </summary>
        private MtpUtilDataStatus CheckExportItem(MtpUtilDataType datatype)
        {
            if (_exportitemList.Count != 0)
            {
                foreach (MtpUtilDataListItem item in _exportitemList)
                {
                    if (item.DataType == datatype)
                    {
                        return item.ActionStatus;
                    }
                }
            }

            MtpUtilDataListItem listitem = new MtpUtilDataListItem();
            listitem.ActionStatus = MtpUtilDataStatus.Idle;
            listitem.ActionType = MtpUtilActionType.Export;
            listitem.CurrentState = MtpUtilActionState.Processing;
            listitem.DataType = datatype;
            _exportitemList.Add(listitem);

            return MtpUtilDataStatus.Idle;
        }

        /// <summary>
        /// Does nothing when the list is empty. With items null, every entry gets status. Otherwise
        /// each reported item copies its ActionType and ActionStatus onto the entry of the same
        /// category, and reported categories without an entry are skipped.
        /// </summary>
        private void SetExportItemStatus(List<MtpUtilDataListItem> items, MtpUtilDataStatus status)
        {
            if (_exportitemList.Count == 0)
                return;

            if (items == null)
            {
                foreach (MtpUtilDataListItem item in _exportitemList)
                {
                    item.ActionStatus = status;
                }
                return;
            }

            foreach (MtpUtilDataListItem changeitem in items)
            {
                foreach (MtpUtilDataListItem item in _exportitemList)
                {
                    if (changeitem.DataType == item.DataType)
                    {
                        item.ActionType = changeitem.ActionType;
                        item.ActionStatus = changeitem.ActionStatus;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Status of the category's entry. An empty list or a missing category counts as Fail.
        /// </summary>
        private MtpUtilDataStatus getStatusItem(MtpUtilDataType datatype)
        {
            if (_exportitemList.Count == 0)
            {
                return MtpUtilDataStatus.Fail;
            }
            foreach (MtpUtilDataListItem item in _exportitemList)
            {
                if (datatype == item.DataType)
                {
                    return item.ActionStatus;
                }
            }

            return MtpUtilDataStatus.Fail;
        }

        /// <summary>
        /// Sets the stage of the current category's entry only. A missing category leaves the list
        /// untouched.
        /// </summary>
        private void UpdateCurrentDatType(MtpUtilActionState state)
        {
            if (_exportitemList.Count == 0)
                return;

            foreach (MtpUtilDataListItem item in _exportitemList)
            {
                if (item.DataType == _currentDataType)
                {
                    item.CurrentState = state;
                    break;
                }
            }
        }

        /// <summary>
        /// True when at least one entry is in Compile and none is still in Processing. Entries in
        /// other stages, such as Fail, are not counted. Stages [Compile, Fail] give true, [Compile,
        /// Processing] give false, and an empty list gives false.
        /// </summary>
        private bool CheckExportFinish()
        {
            int compilecount = 0;
            int processcount = 0;
            foreach (MtpUtilDataListItem item in _exportitemList)
            {
                if (item.CurrentState == MtpUtilActionState.Compile)
                    compilecount++;
                else if (item.CurrentState == MtpUtilActionState.Processing)
                    processcount++;
            }

            if (compilecount >= 1 && processcount == 0)
            {
                return true;
            }

            return false;
        }

        #endregion

        #endregion

        #region Export API

        /// <summary>
        /// Runs on a background thread. It sets the attached device's session key and hash on the
        /// local service, fills the file names from CheckEncryptFile and loads the file
        /// synchronously. On ServiceState.Done it copies each item's PC path into _filePaths and
        /// hands the transfer to the dispatcher with Send priority. Any other end state, or an
        /// exception other than a thread abort, fails the import as DeviceError.
        /// </summary>
        private void loadMtpUtilFileThread()
        {
            try
            {
                _mtplocalservice.TargetDeviceSessionKey = this.DeviceHost.DeviceHelper.Device.GetCurrentSessionKeyFunc();
                _mtplocalservice.TargetSessionKeyHashValue = this.DeviceHost.DeviceHelper.Device.MakeHashedKey(this.DeviceHost.DeviceHelper.Device.GetCurrentSessionKeyFunc());
                string bkfilename = "";
                string encryptfilename = "";
                string defaultxmlfilename = "";
                CheckEncryptFile(ref bkfilename, ref encryptfilename, ref defaultxmlfilename);
                _mtplocalservice.BkFileName = bkfilename;
                _mtplocalservice.Encryptfilename = encryptfilename;
                _mtplocalservice.Defaultxmlfilename = defaultxmlfilename;
                _mtplocalservice.LoadFileThread();
                if (_mtplocalservice.State == ServiceState.Done)
                {
                    int count = 0;
                    foreach (Kies.Common.DeviceServiceLib.DeviceDataService.Data.MtpUtilItem item in (_mtplocalservice.GetItems() as Kies.Common.DeviceServiceLib.DeviceDataService.Data.MtpUtilItems).Items)
                    {
                        _filePaths[count++] = item.PcFilePath;
                    }
                    // Marshalled to the application dispatcher so the transfer starts on the UI
                    // thread and not on this worker.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                    {
                        TransferFileToDevice();
                    }));
                }
                else
                {
                    CompleteMtpUtilDataTaskProvider(true, true, BatchServiceSaveFailReason.DeviceError);
                    return;
                }
            }
            catch (Exception ex)
            {
                Log("[loadMtpUtilFileThread]" + ex.ToString());
                // Cancel aborts this thread, which raises ThreadAbortException here. That case is
                // only logged, because Cancel ends the batch itself.
                if (!(ex is ThreadAbortException))
                {
                    CompleteMtpUtilDataTaskProvider(true, true, BatchServiceSaveFailReason.DeviceError);
                }
                return;
            }
        }

        /// <summary>
        /// Picks the attached connection, or the target's browsable connection during a
        /// device-to-device transfer. Bluetooth and modem links list the root first and continue
        /// from the Import_Listing branch of TransferListFileCallback. Other links copy at once.
        /// </summary>
        private void TransferFileToDevice()
        {
            IDeviceConnection deviceConnectionToUse = _deviceConnectionForAttached;
            if (_isTransgerToOtherDevice)
            {
                deviceConnectionToUse = GetDeviceConnection(_deviceConnectionForOtherDevice, false);
            }

            if (deviceConnectionToUse.ConnectionMode == ConnectionMode.BlueTooth || deviceConnectionToUse.ConnectionMode == ConnectionMode.Modem)
            {
                _currentActiontype = MtpUtilActionType.Import_Listing;
                Log("[TransferFileToDevice]MtpUtilActionType.Import_Listing");
                this.DeviceHost.DeviceHelper.ListFilesForPims(deviceConnectionToUse, "\\", TransferListFileCallback);
            }
            else
            {
                CopyFileToDevice();
            }
        }

        /// <summary>
        /// Pushes the prepared local files into the device folder named by the category's path
        /// field. For example, Internal:/a/b/Alarm.sal loses the prefix, becomes \a\b\Alarm.sal,
        /// and its folder \a\b is the target. Profile problems or an unmatched category return
        /// without ending the task.
        /// </summary>
        private void CopyFileToDevice()
        {
            string targetpath = "";
            string xmlFile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfilePath("BackupRestore", true);
            IDeviceProfile deivceProfile = null;
            if (File.Exists(xmlFile))
            {
                deivceProfile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfileFromFile(xmlFile);
                if (deivceProfile == null)
                    return;
            }
            else
            {
                OBRARENLogger.Log("[MtpUtil]BackupRestore.xml doesn't exist");
                return;
            }
            DataFieldInfo dataFieldInfo = null;

            if (deivceProfile == null)
            {
                OBRARENLogger.Log("[MtpUtil]BackupRestore Deivceprofile creation error");
                return;
            }

            if (_currentDataType == MtpUtilDataType.Calllog)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x1408F);
            }
            else if (_currentDataType == MtpUtilDataType.Wallpaper)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14090);
            }
            else if (_currentDataType == MtpUtilDataType.Alarm)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14091);
            }
            else if (_currentDataType == MtpUtilDataType.SHealth)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14092);
            }
            else if (_currentDataType == MtpUtilDataType.NMemo)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14093);
            }
            else if (_currentDataType == MtpUtilDataType.StoryAlbum)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14094);
            }
            else if (_currentDataType == MtpUtilDataType.LocationServiceVzw) // LocationServiceVzw
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140AC);
            }
            else if (_currentDataType == MtpUtilDataType.WIFI) // WIFI
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140B0);
            }
            else if (_currentDataType == MtpUtilDataType.LockScreen) // LockScreen
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140B5);
            }
            else if (_currentDataType == MtpUtilDataType.AsyncRingotone) // AsyncRingotone
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140B9);
            }
            else if (_currentDataType == MtpUtilDataType.Radio) // Radio
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140BF);
            }
            else
            {
                return;
            }

            if (dataFieldInfo == null)
            {
                OBRARENLogger.Log("[MtpUtil]Data folde path is not described at BackupRestore.xml");
                return;
            }

            targetpath = dataFieldInfo.value;
            targetpath = targetpath.Replace("Internal:", "");
            targetpath = targetpath.Replace("/", "\\");
            int index = targetpath.LastIndexOf('\\');
            targetpath = targetpath.Substring(0, index);
            // Kept for OnMTPFileDeleteCallback, which sends the files after a delete completes.
            _importtagerFolder = targetpath;

            // Stage set first so the transfer callbacks go on to the AsyncObex create command.
            _currentActiontype = MtpUtilActionType.Import_Mkdir;
            IDeviceConnection deviceConnection = DeviceHost.DeviceHelper.Device.GetPCLinkConnection() as IDeviceConnection;
            // Re-resolved from the current PC-link connection so the push goes to the device
            // attached now.
            _deviceConnectionForAttached = GetDeviceConnection(deviceConnection, false);
            IDeviceConnection deviceConnectionToUse = _deviceConnectionForAttached;
            if (_isTransgerToOtherDevice)
            {
                deviceConnectionToUse = GetDeviceConnection(_deviceConnectionForOtherDevice, false);
            }

            // File categories are sent one by one with a name check on the device. Folder
            // categories send every path in a single transfer.
            if (!isFolderType())
            {
                // The device expects the file name from its profile. A differently named local
                // file is copied under that name and the original removed. A local file that
                // already has the target name is overwritten.
                if (Path.GetFileName(_filePaths[0]) != Path.GetFileName(dataFieldInfo.value))
                {
                    string filenamewithoutpath = Path.GetFileName(_filePaths[0]);
                    string newfilename = Path.GetFileName(dataFieldInfo.value);
                    string filepath = _filePaths[0].Replace(filenamewithoutpath, newfilename);
                    File.Copy(_filePaths[0], filepath, true);
                    File.Delete(_filePaths[0]);
                    _filePaths[0] = filepath;
                }
                // An empty result from IsExistFileInDevice means the file is absent, and it is
                // sent at once. An existing file is deleted first, and OnMTPFileDeleteCallback
                // does the send. tempfilename keeps its leading backslash, so targetpath plus
                // tempfilename is a full device path.
                foreach (string path in _filePaths)
                {
                    int index2 = path.LastIndexOf("\\");
                    string tempfilename = path.Substring(index2);
                    string tempfilepath = DeviceHost.DeviceHelper.IsExistFileInDevice(deviceConnectionToUse, targetpath, tempfilename, false, false);
                    if (string.IsNullOrEmpty(tempfilepath))
                    {
                        DeviceHost.DeviceHelper.TransferToDevice(deviceConnectionToUse, new string[] { path }, targetpath, "", TransferListFileCallback, TransferDeviceSyncFlag.Pims);
                    }
                    else
                    {
                        Log("[TransferFileToDevice] filename is already existed");
                        DeviceHelper.Delete(deviceConnectionToUse, targetpath + tempfilename, null, OnMTPFileDeleteCallback);
                    }
                }
            }
            else
            {
                // filepaths have origin filenames in case foldertype
                DeviceHost.DeviceHelper.TransferToDevice(deviceConnectionToUse, _filePaths, targetpath, "", TransferListFileCallback, TransferDeviceSyncFlag.Pims);
            }

        }

        /// <summary>
        /// Runs after an old copy on the device is deleted. It sends every entry of _filePaths to
        /// _importtagerFolder, each as its own transfer reporting to TransferListFileCallback. A
        /// failed delete logs and returns false without ending the task. Other statuses return
        /// true.
        /// </summary>
        private bool OnMTPFileDeleteCallback(CallbackInfo info)
        {
            Log("");
            if (info.Status == CallStatus.Failed)
            {
                Log("[MtpUtilDataBatchService Transfer Status] = fail || cancel");
                return false;
            }
            else if (info.Status == CallStatus.Finished)
            {
                if (_filePaths != null && _filePaths.Length > 0)
                {
                    IDeviceConnection deviceConnectionToUse = _deviceConnectionForAttached;
                    if (_isTransgerToOtherDevice)
                    {
                        deviceConnectionToUse = _deviceConnectionForOtherDevice;
                    }

                    foreach (string path in _filePaths)
                    {
                        Log("[MtpUtilDataBatchService][OnMTPFileDeleteCallback] File Transfer" + path);
                        DeviceHost.DeviceHelper.TransferToDevice(deviceConnectionToUse, new string[] { path }, _importtagerFolder, "", TransferListFileCallback, TransferDeviceSyncFlag.Pims);
                    }
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Handles replies from the device export service. A successful Export_Obex reply stops
        /// polling and, unless this instance is already copying, records per-category results and
        /// acts on the current category. A successful ConverstaionTransfer reply completes a plain
        /// export or starts the target import. Fail, DeviceMemoryFull and NoData mark every entry,
        /// end the task and drop the service object.
        /// </summary>
        void _mtputilObj_NotifyMtpUtildata(object sender, MtpUtilDataEvent e)
        {
            if (e.MtdStatus == MtpUtilDataStatus.Success)
            {
                if (e.MtpActionType == MtpUtilActionType.Export_Obex)
                {
                    _busyTimer.Stop();
                    // A second Export_Obex success arriving while the copy runs is ignored, so
                    // CopyDeviceToPC is not started twice.
                    if (_currentActiontype == MtpUtilActionType.Export_Obex)
                    {
                        return;
                    }

                    // When the reply carries per-category items, their own statuses are copied and
                    // the Idle argument is not applied.
                    SetExportItemStatus(e.DataTypInfos, MtpUtilDataStatus.Idle);

                    MtpUtilDataStatus status = getStatusItem(_currentDataType);
                    if (status == MtpUtilDataStatus.Fail)
                    {
                        _isErrorObex = true;
                        CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.DeviceError);
                        ExportFinishLastTime();
                    }
                    else if (status == MtpUtilDataStatus.DeviceMemoryFull)
                    {
                        ManageMemoryFullSituation();
                    }
                    else if (status == MtpUtilDataStatus.NoData)
                    {
                        CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.NoDataToSave);
                        ExportFinishLastTime();
                    }
                    else if (status == MtpUtilDataStatus.Success)
                    {
                        _currentActiontype = MtpUtilActionType.Export_Obex;
                        Log("[MtpUtil][_mtputilObj_NotifyMtpUtildata]Export Start" + _currentDataType);
                        CopyDeviceToPC();
                    }
                }
                else if (e.MtpActionType == MtpUtilActionType.ConverstaionTransfer)
                {
                    // A plain export is complete here. A device-to-device transfer goes on to
                    // import the copied data on the target.
                    if (!_isTransgerToOtherDevice)
                    {
                        CompleteMtpUtilDataTaskProvider(false, false);
                        DisposeMtpUtilObject();
                    }
                    else
                    {
                        Import_DO();
                        DisposeMtpUtilObject();
                    }
                }

            }
            else
            {
                // 2014.07.09
                if (e.MtpActionType == MtpUtilActionType.Export_Obex)
                {
                    // Busy leaves the timer running, so the next tick asks the device again.
                    if (e.MtdStatus == MtpUtilDataStatus.Busy)
                        return;

                    _busyTimer.Stop();
                    if (e.MtdStatus == MtpUtilDataStatus.Fail)
                    {
                        _isErrorObex = true;
                        SetExportItemStatus(null, MtpUtilDataStatus.Fail);
                        CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.DeviceError);
                    }
                    else if (e.MtdStatus == MtpUtilDataStatus.DeviceMemoryFull)
                    {
                        SetExportItemStatus(null, MtpUtilDataStatus.DeviceMemoryFull);
                        ManageMemoryFullSituation();
                    }
                    else if (e.MtdStatus == MtpUtilDataStatus.NoData)
                    {
                        SetExportItemStatus(null, MtpUtilDataStatus.NoData);
                        CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.NoDataToSave);
                    }

                    DisposeMtpUtilObject();
                    return;
                }

            }
        }



        /// <summary>
        /// Starts copying the generated data from device to PC. The category's path field, with
        /// Internal: removed and slashes turned into backslashes, goes into _filePaths[0].
        /// Bluetooth and modem links list the root through ListCallBackByObex. Folder categories
        /// list the folder and start the retry timer. File categories are copied straight into
        /// MtpUtilDataTempFolder.
        /// </summary>
        private void CopyDeviceToPC()
        {
            string targetpath = "";
            string xmlFile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfilePath("BackupRestore", true);
            IDeviceProfile deivceProfile = null;
            if (File.Exists(xmlFile))
            {
                deivceProfile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfileFromFile(xmlFile);
                if (deivceProfile == null)
                    return;
            }
            else
            {
                Log("[MtpUtil]BackupRestore.xml doesn't exist");
                return;
            }

            DataFieldInfo dataFieldInfo = null;

            if (deivceProfile == null)
            {
                Log("[MtpUtil]BackupRestore Deivceprofile creation error");
                return;
            }

            Log(string.Format("[MtpUtilData][CopyDeviceToPC]Start(+)"));

            if (_currentDataType == MtpUtilDataType.Calllog)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x1408F);
            }
            else if (_currentDataType == MtpUtilDataType.Wallpaper)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14090);
            }
            else if (_currentDataType == MtpUtilDataType.Alarm)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14091);
            }
            else if (_currentDataType == MtpUtilDataType.SHealth)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14092);
            }
            else if (_currentDataType == MtpUtilDataType.NMemo)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14093);
            }
            else if (_currentDataType == MtpUtilDataType.StoryAlbum)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14094);
            }
            else if (_currentDataType == MtpUtilDataType.LocationServiceVzw) // LocationServiceVzw
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140AC);
            }
            else if (_currentDataType == MtpUtilDataType.WIFI) // WIFI
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140B0);
            }
            else if (_currentDataType == MtpUtilDataType.LockScreen) // LockScreen
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140B5);
            }
            else if (_currentDataType == MtpUtilDataType.AsyncRingotone) // AsyncRingotone
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140B9);
            }
            else if (_currentDataType == MtpUtilDataType.Radio) // Radio
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140BF);
            }
            else
            {
                Log("[MtpUtil]Data type is unknown");
                return;
            }

            if (dataFieldInfo == null)
            {
                Log("[MtpUtil]Data folde path is not described at BackupRestore.xml");
                return;
            }

            targetpath = dataFieldInfo.value;

            targetpath = targetpath.Replace("Internal:", "");
            targetpath = targetpath.Replace("/", "\\");
            _filePaths[0] = targetpath; // if need targetName has filename else has only folder name
            IDeviceConnection deviceConnection = DeviceHost.DeviceHelper.Device.GetPCLinkConnection() as IDeviceConnection;
            _deviceConnectionForAttached = GetDeviceConnection(deviceConnection, false);

            if (_deviceConnectionForAttached.ConnectionMode == ConnectionMode.BlueTooth || _deviceConnectionForAttached.ConnectionMode == ConnectionMode.Modem)
            {
                Log(string.Format("[MtpUtilData][CopyDeviceToPC] ListFile For Root by BlueTooth || Modem"));
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                {
                    // Queued on the dispatcher with Send priority. ListCallBackByObex adds up the
                    // size of the matching file before it copies.
                    this.DeviceHost.DeviceHelper.ListFilesForPims(_deviceConnectionForAttached, "\\", ListCallBackByObex);
                }));
            }
            else
            {
                if (isFolderType())
                {
                    // Each new folder listing rebuilds the file list, so entries from an earlier
                    // attempt are dropped.
                    _fileList.Clear();
                    Log(string.Format("[MtpUtilData][CopyDeviceToPC]ListFilesForPims try{0}/Max{1} Type : Folder", _listtrycount, _listtrylimit));

                    if (_deviceConnectionByModem != null)
                    {
                        this.DeviceHost.DeviceHelper.ListFilesForPims(_deviceConnectionByModem, _filePaths[0], ListCallBackByObex);
                    }
                    else
                    {
                        this.DeviceHost.DeviceHelper.ListFilesForPims(_deviceConnectionForAttached, _filePaths[0], ListCallBackByObex);
                    }

                    // Started after the first attempt. The timer lists again only after a failed
                    // listing has set bAllowListing, and ListCallBackByObex stops it on any reply
                    // that is not an initialization failure.
                    _tryListingTimer.Interval = new TimeSpan(0, 0, 0, 0, _listingInternval);
                    _tryListingTimer.Tick += _tryListingTimer_Tick;
                    _tryListingTimer.Start();
                }
                else
                {
                    Log(string.Format("[MtpUtilData][CopyDeviceToPC]TransferToPC Type : File"));
                    // Passes a total size of 0, unlike the OBEX path, which passes the listed
                    // size. Completion lands in the Export_Obex branch of
                    // TransferListFileCallback.
                    this.DeviceHost.DeviceHelper.TransferToPC(_deviceConnectionForAttached, _filePaths, 0, MtpUtilDataTempFolder, TransferListFileCallback, TransferPCFlag.Default);
                }
            }
            Log(string.Format("[MtpUtilData][CopyDeviceToPC]Start(-)"));
        }

        /// <summary>
        /// Sends one retried listing per permitted failure, always on the attached connection. It
        /// then clears the flag, so the next tick waits for the next failure.
        /// </summary>
        void _tryListingTimer_Tick(object sender, EventArgs e)
        {
            if (bAllowListing)
            {
                Log(string.Format("[MtpUtilData][CopyDeviceToPC]ListFilesForPims try{0}/Max{1}", _listtrycount, _listtrylimit));
                this.DeviceHost.DeviceHelper.ListFilesForPims(_deviceConnectionForAttached, _filePaths[0], ListCallBackByObex);
                bAllowListing = false;
            }
        }

        /// <summary>
        /// Shared callback for MTP transfers and listings; _currentActiontype picks the branch.
        /// Export_Obex handles the device-to-PC copy, Import_Mkdir the PC-to-device push, and
        /// Import_Listing the root listing done before pushing over Bluetooth or modem. Any other
        /// stage returns true and does nothing.
        /// </summary>
        private bool TransferListFileCallback(CallbackInfo info)
        {
            if (_currentActiontype == MtpUtilActionType.Export_Obex)
            {
                // A copy that fails to initialize switches to the PC-link connection when its mode
                // differs from the attached one. A backup-restore session is opened, the size
                // counter reset and the parent folder listed. With the same mode there is nothing
                // to switch to, so the export ends as no data.
                if (info.Error == CallError.FailInitialize)
                {
                    _deviceConnectionByModem = DeviceHelper.Device.GetPCLinkConnection();
                    if (_deviceConnectionByModem.ConnectionMode != _deviceConnectionForAttached.ConnectionMode)
                    {
                        _currentActiontype = MtpUtilActionType.ConverstaionTransferInit;
                        Log("[bmwe3][MtpUtilData]CurrentConnection is MTP so continue to try transfer obex");


                        Log("[bmwe3][MtpUtilData]OBEX BackupRestoreInit(+)");
                        // Opens an export session on the fallback connection. ExportFinishLastTime
                        // closes it because the stage stays ConverstaionTransferInit.
                        DeviceHelper.BackupRestoreInit(_deviceConnectionByModem, BackupRestoreMode.Export, 5);
                        Log("[bmwe3][MtpUtilData]OBEX BackupRestoreInit(-)");

                        _totalSize = 0;


                        // The OBEX path has no marker directory. Example: "\x\_QuavilorBnR_\f.scl"
                        // becomes "\x\f.scl", and the parent "\x" is then listed.
                        _filePaths[0] = _filePaths[0].Replace("\\_QuavilorBnR_", "");
                        int index = _filePaths[0].LastIndexOf('\\');
                        string path = _filePaths[0].Substring(0, index);
                        Log("[bmwe3][MtpUtilData]OBEX Listing(+)");
                        DeviceHelper.ListFile(_deviceConnectionByModem, path, ListCallBackByObex);
                        Log("[bmwe3][MtpUtilData]OBEX Listing(+)");
                    }
                    else
                    {
                        Log("[bmwe3]CurrentConnection is a modem");
                        CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.NoDataToSave);
                        ExportFinishLastTime();
                    }
                }
                else if (info.Status == CallStatus.Incomplete)
                {

                }
                else if (info.Status == CallStatus.Finished)
                {
                    // The copy is done. MakeMtpUtilDataFile validates the local result and takes
                    // the next step, and its result is returned.
                    return MakeMtpUtilDataFile();
                }
                else if (info.Status == CallStatus.Failed)
                {
                }
                else if (info.Status == CallStatus.Progress)
                {
                    // Progress here only changes the status. The percentage is set by
                    // MakeMtpUtilDataFile and by the OBEX transfer callback.
                    _MtpTransferToDeviceProvider.TaskStatus = TaskStatus.Progress;
                }
                return true;
            }
            #region TransferFile
            else if (_currentActiontype == MtpUtilActionType.Import_Mkdir)
            {
                // A failed mkdir or transfer initialization ends the import as DeviceError and
                // releases the AsyncObex client.
                if (info.Error == CallError.FailInitialize)
                {
                    // mkdir fail or some error
                    CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.DeviceError);
                    DisposeAOBEX();

                }
                else if (info.Status == CallStatus.Incomplete)
                {
                }
                else if (info.Status == CallStatus.Finished)
                {
                    Log("[MtpUtil]Import TransferListFileCallback End");
                    // The create command takes the last path segment: a local file
                    // C:\tmp\Alarm.sal gives Alarm.sal. Folder categories send the category name
                    // instead.
                    int index2 = _filePaths[0].LastIndexOf('\\');
                    string DirName = _filePaths[0].Substring(index2);
                    DirName = DirName.Replace("\\", "");
                    if (isFolderType())
                    {
                        DirName = _currentDataType.ToString();
                    }

                    // The stage changes before the command so the AsyncObex reply reaches the
                    // Import_Asyncreate branch, which completes the task.
                    _currentActiontype = MtpUtilActionType.Import_Asyncreate;
                    _mtptutilaobex.DoAsynCreateCommand(DirName);

                }
                else if (info.Status == CallStatus.Failed)
                {
                }
                else if (info.Status == CallStatus.Progress)
                {
                    _MtpTransferToDeviceProvider.TaskStatus = TaskStatus.Progress;
                }

                return true;
            }

            else if (_currentActiontype == MtpUtilActionType.Import_Listing)
            {
                // After the root listing of a Bluetooth or modem link, an initialization failure
                // ends the import. Completion goes on to CopyFileToDevice.
                if (info.Error == CallError.FailInitialize)
                {
                    CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.DeviceError);
                    DisposeAOBEX();

                }
                else if (info.Status == CallStatus.Finished)
                {
                    // copy file
                    CopyFileToDevice();
                }
            }
            #endregion
            return true;
        }

        // 2014.02.04 calllog
        private bool MakeMtpUtilDataFile()
        {
            //continue to file transfer
            int index2 = _filePaths[0].LastIndexOf('\\');
            // The substring keeps its leading backslash, so appending it to the temp folder gives
            // a full path: device path \a\b\Alarm.sal turns into {temp}\Alarm.sal.
            string filename = _filePaths[0].Substring(index2);

            string filepath = MtpUtilDataTempFolder + filename;

            // Folder categories need at least one listed file and get their list file rewritten.
            // File categories need a non-empty local copy, and _filePaths[0] then points at that
            // copy. An invalid result ends the export as no data and returns false.
            bool isvalidate = true;
            if (isFolderType())
            {
                if (_fileList.Count == 0)
                {
                    isvalidate = false;
                }
                else
                {
                    UpdateFileListInfoFile();
                }
            }
            else
            {
                isvalidate = File.Exists(filepath);
                if (isvalidate == true)
                {
                    // add file size is 0 exclude file exist
                    try
                    {
                        FileInfo file = new FileInfo(filepath);
                        if (file.Length == 0)
                        {
                            isvalidate = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        isvalidate = false;
                        Log("[bmwe3]MtpUtil Export fileinfo err" + ex.ToString());
                    }
                    _filePaths[0] = filepath;
                }
            }

            if (!isvalidate)
            {
                CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.NoDataToSave);
                ExportFinishLastTime();
                return false;
            }

            // Halfway mark: copying is done, and saving or the target import remains.
            this._MtpTransferToDeviceProvider.Current = 50;

            // A plain export of a file category is saved on a background thread. A folder category
            // is already in place, so it only marks its stage on the dispatcher. When the whole
            // batch is then compiled, deletion of the generated device data is requested here
            // instead of completing the task.
            if (!_isTransgerToOtherDevice)
            {
                if (!isFolderType())
                {
                    if (getMtpUtilFileName())
                    {
                        bool bsavefile = SaveMtpUtilDataFile();
                        if (!bsavefile)
                        {
                            _MtpTransferToDeviceProvider.TaskStatus = TaskStatus.Fail;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        UpdateCurrentDatType(MtpUtilActionState.Compile);
                        if (CheckExportFinish())
                        {
                            _mtputilObj.RequestExportDataDeletion();
                        }
                        else
                        {
                            CompleteMtpUtilDataTaskProvider(false, false);
                        }
                    }));
                }
            }
            else // do import
            {
                // Device-to-device transfer: mark this category compiled. When the whole batch is
                // compiled, request deletion of the generated device data; otherwise start the
                // import on the target and drop the export service.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UpdateCurrentDatType(MtpUtilActionState.Compile);
                    if (CheckExportFinish())
                    {
                        _mtputilObj.RequestExportDataDeletion();
                    }
                    else
                    {
                        Import_DO();
                        DisposeMtpUtilObject();
                    }

                }));
            }
            return true;
        }

        /// <summary>
        /// Listing callback for the OBEX fallback and for folder listings. Each Incomplete call
        /// reports one entry, which is added to _totalSize and, for folders, to _fileList. Finished
        /// copies the collected files to the PC, or ends as no data when nothing matched. An
        /// initialization failure is retried for folder categories and otherwise switches to the
        /// PC-link connection.
        /// </summary>
        private bool ListCallBackByObex(CallbackInfo info)
        {
            if (info.Error != CallError.FailInitialize)
            {
                // Any reply other than an initialization failure shows that listing works, so the
                // retry timer is no longer needed.
                _tryListingTimer.Stop();
                if (info.Status == CallStatus.Finished)
                {
                    Log("[bmwe3][MtpUtilData]ListCallBackByObex ");
                    // A size above zero shows at least one wanted file was listed.
                    if (_totalSize > 0)
                    {
                        // 2014.07.08 for reactnote
                        Log("[bmwe3][MtpUtilData]OBEX Listing(+)" + _totalSize.ToString());
                        string[] filepaths = _filePaths;
                        string targetfolder = MtpUtilDataTempFolder;
                        // Folder categories copy every listed file into FileSaveFolder. A file
                        // category copies _filePaths into the temp folder.
                        if (_fileList.Count > 0)
                        {
                            filepaths = new string[_fileList.Count];
                            int indx = 0;
                            foreach (string filename in _fileList)
                            {
                                filepaths[indx++] = filename;
                            }
                            targetfolder = FileSaveFolder;
                        }

                        // The fallback connection is used when one was chosen after a failed copy.
                        if (_deviceConnectionByModem != null)
                        {
                            DeviceHelper.TransferToPC(_deviceConnectionByModem, filepaths, _totalSize, targetfolder, TransferListFileCallbackByObex, TransferPCFlag.Default | TransferPCFlag.Toast_Disable);
                        }
                        else
                        {
                            DeviceHelper.TransferToPC(_deviceConnectionForAttached, filepaths, _totalSize, targetfolder, TransferListFileCallbackByObex, TransferPCFlag.Default | TransferPCFlag.Toast_Disable);
                        }
                        Log("[bmwe3][MtpUtilData]OBEX Listing(+)");
                    }
                    else
                    {
                        Log("[bmwe3][MtpUtilData]ListCallBackByObex _totalSize = 0 ");
                        CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.NoDataToSave);
                        ExportFinishLastTime();
                    }
                }
                else if (info.Status == CallStatus.Incomplete)
                {
                    if (!isFolderType())
                    {
                        // A file category counts only the entry whose path equals the wanted file,
                        // ignoring case.
                        if (info.FileInfo != null && _filePaths[0].ToLower() == info.FileInfo.Path.ToLower())
                        {
                            if (info.Error == CallError.None)
                            {
                                _totalSize += info.FileInfo.Size;
                            }
                            else
                            {
                                Log("[bmwe3][MtpUtilData]ListCallBack Error " + info.Error + "filapath = " + info.FileInfo);
                            }
                        }
                    }
                    else
                    {
                        if (info.Error == CallError.None)
                        {
                            // Folder categories take every non-directory entry whose path contains
                            // the wanted path, skipping names that contain angle brackets.
                            if (info.FileInfo != null && !info.FileInfo.IsDirectory && info.FileInfo.Path.Contains(_filePaths[0]))
                            {
                                if (!info.FileInfo.Path.Contains("<") && !info.FileInfo.Path.Contains(">"))
                                {
                                    _totalSize += info.FileInfo.Size;
                                    _fileList.Add(info.FileInfo.Path);
                                    Log("[bmwe3][MtpUtilData][Storyalbum] ListCallBack Error " + info.Error + "filapath = " + info.FileInfo.Path);
                                }
                                else
                                {
                                    Log("[bmwe3][MtpUtilData][Storyalbum]ListCallBack Error " + info.Error + "filapath = " + info.FileInfo.Path);
                                }
                            }
                            else
                            {
                                Log("[bmwe3][MtpUtilData][Storyalbum]ListCallBack Error " + info.Error + "filapath = " + info.FileInfo.Path);
                            }
                        }
                    }
                }
                else
                {
                    Log("List Else");
                }
                return true;
            }
            else// try listing when status is failed
            {
                // Folder listings are retried up to _listtrylimit times. This only sets the flag;
                // the listing timer sends the next request within _listingInternval milliseconds.
                if (_listtrycount < _listtrylimit)
                {
                    if (isFolderType())
                    {
                        _listtrycount++;
                        bAllowListing = true;
                        return true;
                    }
                }


                _tryListingTimer.Stop();
                // Out of retries, or not a folder: the first failure switches to the PC-link
                // connection when its mode differs, as in TransferListFileCallback. A failure
                // while already in that fallback (ConverstaionTransferInit) ends the export as no
                // data.
                if (_currentActiontype != MtpUtilActionType.ConverstaionTransferInit)
                {
                    _deviceConnectionByModem = DeviceHelper.Device.GetPCLinkConnection();
                    if (_deviceConnectionByModem.ConnectionMode != _deviceConnectionForAttached.ConnectionMode) //if current connection is not modem then init modem
                    {
                        _currentActiontype = MtpUtilActionType.ConverstaionTransferInit;
                        Log("[bmwe3][MtpUtilData]CurrentConnection is MTP so continue to try transfer obex");

                        Log("[bmwe3][MtpUtilData]OBEX BackupRestoreInit(+)");
                        DeviceHelper.BackupRestoreInit(_deviceConnectionByModem, BackupRestoreMode.Export, 5);
                        Log("[bmwe3][MtpUtilData]OBEX BackupRestoreInit(-)");

                        _totalSize = 0;


                        // Same path rewrite as the copy fallback: the marker segment is removed
                        // and the parent folder is listed.
                        _filePaths[0] = _filePaths[0].Replace("\\_QuavilorBnR_", "");
                        int index = _filePaths[0].LastIndexOf('\\');
                        string path = _filePaths[0].Substring(0, index);
                        Log("[bmwe3][MtpUtilData]OBEX Listing(+)");
                        DeviceHelper.ListFile(_deviceConnectionByModem, path, ListCallBackByObex);
                        Log("[bmwe3][MtpUtilData]OBEX Listing(+)");
                    }
                    else
                    {
                        Log("[MtpUtilData]ListCallBackByObex Fail");
                        CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.NoDataToSave);
                        ExportFinishLastTime();
                    }
                }
                else
                {
                    Log("[MtpUtilData]ListCallBackByObex Fail/MtpUtilActionType.Export_Obex");
                    CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.NoDataToSave);
                    ExportFinishLastTime();
                }

                return true;
            } 
        }

        /// <summary>
        /// Rewrites the category's list file in FileSaveFolder so it names only files that are
        /// actually present. Each &lt;name&gt; entry is kept when a file path in the folder
        /// contains it, and the file is recreated with the kept names in their original order. A
        /// missing profile field or list file changes nothing, and a load or write error is only
        /// logged.
        /// </summary>
        private void UpdateFileListInfoFile()
        {
            string xmlFile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfilePath("BackupRestore", true);
            IDeviceProfile deivceProfile = null;
            if (File.Exists(xmlFile))
            {
                deivceProfile = this.DeviceHost.DeviceHelper.Device.GetDeviceProfileFromFile(xmlFile);
                if (deivceProfile == null)
                    return;
            }
            else
            {
                Log("[MtpUtil]BackupRestore.xml doesn't exist");
                return;
            }

            DataFieldInfo dataFieldInfo = null;

            if (deivceProfile == null)
            {
                Log("[MtpUtil]BackupRestore Deivceprofile creation error");
                return;
            }

            if (_currentDataType == MtpUtilDataType.StoryAlbum)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140AA);
            }
            else if (_currentDataType == MtpUtilDataType.AsyncRingotone)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140BD);
            }
            else
            {
                Log("[MtpUtil]Data type is unknown");
                return;
            }            

            if(dataFieldInfo == null)
            {
                Log("[MtpUtil]Data folde path is not described at BackupRestore.xml");
                return;
            }
            // The list file sits inside FileSaveFolder under the name given by the profile field.
            string targetfilename = this.FileSaveFolder + "\\" + dataFieldInfo.value;
            if (!File.Exists(targetfilename))
            {
                Log(string.Format("[MtpUtil][UpdateFileListInfoFile]{0} doesn't exits", targetfilename));
                return;
            }
            try
            {
                List<string> pathlist = new List<string>();
                string[] filenames = Directory.GetFiles(this.FileSaveFolder);
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                // With a null XmlResolver, loading the list file resolves no external resources.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(targetfilename);
                System.Xml.XmlNodeList filenodes = xmlDoc.GetElementsByTagName("name");
                for (int i = 0; i < filenodes.Count; i++)
                {
                    string searchname = filenodes[i].InnerText;
                    foreach (string filename in filenames)
                    {
                        // Matching is a substring test on the full path, and the first match ends
                        // the search for that name.
                        if (filename.Contains(searchname))
                        {
                            pathlist.Add(searchname);
                            break;
                        }
                    }
                }
                // FileMode.Create truncates the old list before the kept names are written back.
                using (StreamWriter sw = new StreamWriter(new FileStream(targetfilename, System.IO.FileMode.Create)))
                {
                    sw.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\" ?>");
                    sw.WriteLine("<filelist>");
                    for (int i = 0; i < pathlist.Count; i++)
                    {
                        sw.WriteLine("<name>{0}</name>", pathlist[i]);
                    }
                    sw.WriteLine("</filelist>");
                    sw.Close();
                }
            }
            catch (System.Exception err)
            {
                Log(string.Format("[MtpUtil][UpdateFileListInfoFile] {0} 's xml format is not right so Kies can't load and update this file", dataFieldInfo.value));
                Log("[MtpUtil][UpdateFileListInfoFile]" + err.ToString());
            }
        }

        /// <summary>
        /// Callback for the copy started by ListCallBackByObex. File categories end as no data when
        /// initialization fails. Folder categories drop each failed file from _fileList and end
        /// only when none is left. Finished goes to MakeMtpUtilDataFile unless a folder list is
        /// empty. Progress copies the transfer percentage to the task, raising negative values to
        /// 0.
        /// </summary>
        private bool TransferListFileCallbackByObex(CallbackInfo info)
        {
            if (info.Error == CallError.FailInitialize)
            {
                if (!isFolderType())
                {
                    Log("[MtpUtilData]TransferListFileCallbackByObex FAil");
                    CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.NoDataToSave);
                    ExportFinishLastTime();
                }
                #region StoryAlbum
                else
                {
                    if (info.FileInfo != null && info.FileInfo.SourcePath != null && _fileList.Count != 0)
                    {
                        _fileList.Remove(info.FileInfo.SourcePath);
                        if (_fileList.Count == 0)
                        {
                            CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.NoDataToSave);
                            ExportFinishLastTime();
                        }
                    }
                }
                #endregion
            }
            else if (info.Status == CallStatus.Canceling)
            {
                // 2014.03.03
                if (_isTransgerToOtherDevice)
                {
                    if (isFolderType())
                    {
                        // During a device-to-device transfer, the listed device path is swapped
                        // for the path the callback reports. CheckMtpUtilDataRestore later turns
                        // _fileList into the files to push.
                        if (_fileList.Count > 0 && _fileList.Contains(info.FileInfo.SourcePath))
                        {
                            _fileList.Remove(info.FileInfo.SourcePath);
                            _fileList.Add(info.FileInfo.Path);
                        }

                    }
                }
            }
            else if (info.Status == CallStatus.Finished)
            {
                // An empty list here means every folder file failed to copy.
                if (_fileList.Count == 0 && isFolderType())
                {
                    CompleteMtpUtilDataTaskProvider(false, true, BatchServiceSaveFailReason.NoDataToSave);
                    ExportFinishLastTime();
                }
                else
                {
                    MakeMtpUtilDataFile();
                }
            }
            else if (info.Status == CallStatus.Progress)
            {
                int per = info.Provider.Current;
                if (info.Provider.Current < 0)
                {
                    per = 0;
                }
                _MtpTransferToDeviceProvider.Current = per;
            }
            return true;
        }

        /// <summary>
        /// Handles AsyncObex replies for import. In Import_Aobex_Listing the group results go into
        /// the shared import list. If no group failed and the current category is Success, the PC
        /// file is loaded, or for a device-to-device transfer re-encrypted or collected and pushed.
        /// In Import_Asyncreate the create result completes the task as success or DeviceError and
        /// disposes the client.
        /// </summary>
        private void _mtptutilaobex_NotifyAsyncObex(object sender, AsyncObexEvent e)
        {
            if (e.InfoList != null && e.InfoList.Count > 0)
            {
                string failtypenames = "";

                if (_currentActiontype == MtpUtilActionType.Import_Aobex_Listing)
                {
                    MtpUtilDataStatus mtp_current_status = MtpUtilDataStatus.Idle; // This is default status

                    foreach (AsyncObexInfo info in e.InfoList)
                    {
                        // save failed counts
                        if (info.Status != AsyncObexStatus.Success)
                        {
                            // Builds a comma-separated list of failed groups for the messages. A
                            // non-empty list sends the reply to the failure branch below.
                            if (failtypenames.Length != 0)
                            {
                                failtypenames += ", ";
                            }

                            if (info.DataType == AsyncObexType.Calllog)
                            {
                                failtypenames += Res.MNU_CallLog;
                            }
                            else if (info.DataType == AsyncObexType.Mtd)
                            {
                                failtypenames += "Etc";
                            }
                        }
                        // Entries are updated even for failed groups. The current category's
                        // status is read after each update, so it reflects the last group that
                        // touched it.
                        SetImportItemStatus(info, ref mtp_current_status);
                    }

                    if (failtypenames.Length == 0)
                    {
                        if (_currentActiontype == MtpUtilActionType.Import_Aobex_Listing)
                        {
                            if (mtp_current_status == MtpUtilDataStatus.Success)
                            {
                                if (!_isTransgerToOtherDevice)
                                {
                                    LoadMtpUtilDataFile();
                                    return;
                                }
                                else
                                {
                                    if (!isFolderType())
                                    {
                                        string defaultxmlfilename = "";
                                        string bkfilename = "";
                                        string encryptfilename = "";
                                        CheckEncryptFile(ref bkfilename, ref encryptfilename, ref defaultxmlfilename);

                                        MtpUtilDataLocalService mtpUtilDataLocalService = new MtpUtilDataLocalService();
                                        mtpUtilDataLocalService.SourceDeviceSessionKey = this.DeviceHost.DeviceHelper.Device.GetCurrentSessionKeyFunc();
                                        mtpUtilDataLocalService.TargetDeviceSessionKey = _targetkeystring;
                                        mtpUtilDataLocalService.TargetSessionKeyHashValue = _targetkeystringhk;

                                        // Re-encrypts from the source device's key to the target's
                                        // key. On failure the user is told and the transfer below
                                        // is skipped.
                                        if (!mtpUtilDataLocalService.UpdateEncryptedFile(MtpUtilDataTempFolder, _filePaths[0], bkfilename, encryptfilename, defaultxmlfilename))
                                        {
                                            KiesMessageBox.Show(string.Format(Res.MSG_DataUpdateInDevice, failtypenames) + "\n" + Res.MSG_TryAgain);
                                            CompleteMtpUtilDataTaskProvider(true, true, BatchServiceSaveFailReason.DeviceError);
                                            DisposeAOBEX();
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        if (_fileList != null && _fileList.Count > 0)
                                        {
                                            _filePaths = new string[_fileList.Count];
                                            int index = 0;
                                            foreach (string filename in _fileList)
                                            {
                                                _filePaths[index++] = filename;
                                            }
                                        }
                                    }
                                    TransferFileToDevice();
                                    return;
                                }
                            }
                            else
                            {
                                // No group reported a failure, but the current category is not
                                // Success, so the user is asked to retry and the client is
                                // released.
                                KiesMessageBox.Show(string.Format(Res.MSG_RestoreDataFromDevice) + "\n" + Res.MSG_TryAgain);
                                DisposeAOBEX();
                                return;
                            }
                        }
                    }
                    else
                    {
                        // At least one group failed, so the import ends as DeviceError and the
                        // client is released.
                        _isErrorObex = true;
                        KiesMessageBox.Show(string.Format(Res.MSG_RestoreDataFromDevice) + "\n" + Res.MSG_TryAgain);
                        CompleteMtpUtilDataTaskProvider(true, true, BatchServiceSaveFailReason.DeviceError);
                        DisposeAOBEX();
                        return;
                    }
                }
                else if (_currentActiontype == MtpUtilActionType.Import_Asyncreate)
                {
                    if (e.ItemStatus == AsyncObexStatus.Success)
                    {
                        Log("[MtpUtil]MtpUtilActionType.Import_Asyncreate");
                        CompleteMtpUtilDataTaskProvider(true, false);
                    }
                    else
                    {
                        _isErrorObex = true;
                        Log("[MtpUtil]MtpUtilActionType.Import_Asyncreate");
                        CompleteMtpUtilDataTaskProvider(true, true, BatchServiceSaveFailReason.DeviceError);
                    }

                    DisposeAOBEX();
                    return;
                }
            }
            else // Listing End
            {
                // A reply without an info list is handled only in the create stage; in other
                // stages it is ignored.
                if (_currentActiontype == MtpUtilActionType.Import_Asyncreate)
                {
                    if (e.ItemStatus == AsyncObexStatus.Success)
                    {
                        Log("[MtpUtil]MtpUtilActionType.Import_Asyncreate");
                        CompleteMtpUtilDataTaskProvider(true, false);
                    }
                    else
                    {
                        _isErrorObex = true;
                        Log("[MtpUtil]MtpUtilActionType.Import_Asyncreate");
                        CompleteMtpUtilDataTaskProvider(true, true, BatchServiceSaveFailReason.DeviceError);
                    }
                    DisposeAOBEX();
                }
            }
        }

        // 2014.04.04 히스토리 백업 데이타 보안 처리
        private bool CheckEncryptFile(ref string bkfilename, ref string encryptfilename, ref string defaultxmlfilename)
        {
            // Fills the names the local service needs: backup file, encrypted entry and default
            // xml. Call log uses fixed names and needs no profile. Other categories read the
            // target profile during a device-to-device transfer and the attached device's profile
            // otherwise. Returns false when a profile or required field is missing; names assigned
            // before that point keep their new values.
            if (_currentDataType == MtpUtilDataType.Calllog) // for blank log bk file
            {
                bkfilename = "Calllog.bk";
                encryptfilename = "call_log.xml";// reservefield
                defaultxmlfilename = "call_log.xml"; // filefield
                return true;
            }

            string xmlFile;
            IDeviceProfile deivceProfile = null;
            // In a device-to-device transfer the names must match the target device, so the
            // target's profile is read.
            if (_isTransgerToOtherDevice)
            {
                
                if (File.Exists(_targetprofilePath))
                {
                    deivceProfile = DeviceHost.DeviceHelper.Device.GetDeviceProfileFromFile(_targetprofilePath);
                    if (deivceProfile == null)
                        return false;
                }
                else
                {
                    Log("[MtpUtil]Target Profile BackupRestore.xml doesn't exist");
                    return false;
                }
            }
            else
            {
                xmlFile = DeviceHost.DeviceHelper.Device.GetDeviceProfilePath("BackupRestore", true);
                if (File.Exists(xmlFile))
                {
                    deivceProfile = DeviceHost.DeviceHelper.Device.GetDeviceProfileFromFile(xmlFile);
                    if (deivceProfile == null)
                        return false;
                }
                else
                {
                    Log("[MtpUtil]BackupRestore.xml doesn't exist");
                    return false;
                }            
            }

            DataFieldInfo dataFieldInfo = null;
            DataFieldInfo encryptdataFieldInfo = null;
            DataFieldInfo etcdataFieldInfo = null;

            if (deivceProfile == null)
            {
                Log("[MtpUtil]BackupRestore Deivceprofile EncryptionFile creation error");
                return false;
            }

            // Alarm is the only category here that also reads a default xml field; the others
            // leave defaultxmlfilename untouched.
            if (_currentDataType == MtpUtilDataType.Wallpaper)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14090);
                encryptdataFieldInfo = deivceProfile.GetFieldInfo(0x14097);
            }
            else if (_currentDataType == MtpUtilDataType.Alarm)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14091);
                encryptdataFieldInfo = deivceProfile.GetFieldInfo(0x1409A);
                etcdataFieldInfo = deivceProfile.GetFieldInfo(0x1409D);
            }
            else if (_currentDataType == MtpUtilDataType.SHealth)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14092);
                encryptdataFieldInfo = deivceProfile.GetFieldInfo(0x1409E);
            }
            else if (_currentDataType == MtpUtilDataType.NMemo)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14093);
                encryptdataFieldInfo = deivceProfile.GetFieldInfo(0x140A1);
            }
            else if (_currentDataType == MtpUtilDataType.StoryAlbum)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x14094);
                encryptdataFieldInfo = deivceProfile.GetFieldInfo(0x140A7);
            }
            else if (_currentDataType == MtpUtilDataType.LocationServiceVzw) // LocationServiceVzw
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140AC);
                encryptdataFieldInfo = deivceProfile.GetFieldInfo(0x140AC);
            }
            else if (_currentDataType == MtpUtilDataType.WIFI) // WIFI
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140B0);
                encryptdataFieldInfo = deivceProfile.GetFieldInfo(0x140B1);
            }
            else if (_currentDataType == MtpUtilDataType.LockScreen) // LockScreen
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140B5);
                encryptdataFieldInfo = deivceProfile.GetFieldInfo(0x140B6);
            }
            else if (_currentDataType == MtpUtilDataType.AsyncRingotone) // AsyncRingotone
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140B9);
                encryptdataFieldInfo = deivceProfile.GetFieldInfo(0x140BA);
            }
            else if (_currentDataType == MtpUtilDataType.Radio)
            {
                dataFieldInfo = deivceProfile.GetFieldInfo(0x140BF);
                encryptdataFieldInfo = deivceProfile.GetFieldInfo(0x140C0);
            }
            else
            {
                Log("[MtpUtil]Data type is unknown");
                return false;
            }

            if (dataFieldInfo == null)
            {
                Log("[MtpUtil]Data folde EncryptionFile path is not described at BackupRestore.xml");
                return false;
            }

            bkfilename = dataFieldInfo.value;
            bkfilename = bkfilename.Replace("Internal:", "");
            bkfilename = bkfilename.Replace("/", "\\");
            int index = bkfilename.LastIndexOf('\\');
            // The substring from the last backslash keeps that backslash: Internal:/a/b/Alarm.sal
            // becomes \Alarm.sal.
            bkfilename = bkfilename.Substring(index);

            if (etcdataFieldInfo != null) // 일단 알람만 설정되는 자료에 대해서 XML 파일명으로 re
            {
                defaultxmlfilename = etcdataFieldInfo.value;
            }

            if (encryptdataFieldInfo == null)
            {
                Log("[MtpUtil]Data folde EncryptionFile path is not described at BackupRestore.xml");
                return false;
            }

            encryptfilename = encryptdataFieldInfo.value;
            return true;
        }

        /// <summary>
        /// Copies one AsyncObex result into the shared import list. A Calllog result updates call
        /// log entries, and an Mtd result updates every other entry. After each entry, current
        /// takes that entry's status when it is the current category, so the caller sees the value
        /// after this reply.
        /// </summary>
        private void SetImportItemStatus(AsyncObexInfo info, ref MtpUtilDataStatus current)
        {
            foreach (MtpUtilDataListItem item in _importitemList)
            {
                if (info.DataType == AsyncObexType.Calllog)
                {
                    if (item.DataType == MtpUtilDataType.Calllog)
                    {
                        item.ActionStatus = getStatusbyAsynObexInfo(info);
                    }
                }
                else if (info.DataType == AsyncObexType.Mtd)
                {
                    if (item.DataType != MtpUtilDataType.Calllog)
                    {
                        item.ActionStatus = getStatusbyAsynObexInfo(info);
                    }
                }
                if (item.DataType == _currentDataType)
                {
                    current = item.ActionStatus;
                }
            }
        }

        /// <summary>
        /// Success and Fail map straight across; any other AsyncObex status counts as Idle.
        /// </summary>
        private MtpUtilDataStatus getStatusbyAsynObexInfo(AsyncObexInfo info)
        {
            if (info.Status == AsyncObexStatus.Success)
                return MtpUtilDataStatus.Success;
            else if (info.Status == AsyncObexStatus.Fail)
                return MtpUtilDataStatus.Fail;
            else
                return MtpUtilDataStatus.Idle;
        }

        /// <summary>
        /// Starts the PC-side part of a plain import. File categories load FilePath with a local
        /// service on a background thread. Folder categories take every file now in FileSaveFolder,
        /// make sure the attached connection is known, and queue TransferFileToDevice on the
        /// dispatcher.
        /// </summary>
        private void LoadMtpUtilDataFile()
        {
            if (!isFolderType())
            {
                _mtplocalservice = new MtpUtilDataLocalService(_currentDataType, FilePath, null, null, MtpUtilDataTempFolder);
                _importMtpUtilFileThread = new Thread(new ThreadStart(loadMtpUtilFileThread));
                _importMtpUtilFileThread.IsBackground = true;
                _importMtpUtilFileThread.Start();
            }
            else
            {
                // folderpath
                string[] imagepaths = Directory.GetFiles(FileSaveFolder);
                _filePaths = new string[imagepaths.Length];
                _filePaths = imagepaths;
                if (_deviceConnectionForAttached == null)
                {
                    IDeviceConnection deviceConnection = DeviceHost.DeviceHelper.Device.GetPCLinkConnection() as IDeviceConnection;
                    _deviceConnectionForAttached = GetDeviceConnection(deviceConnection, false);
                }

                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                {
                    TransferFileToDevice();
                }));   
            }
        }

        /// <summary>
        /// Unhooks and disposes the AsyncObex client. The shared import list is cleared only when
        /// its last entry is the current category, so the instance registered last resets the list
        /// for the whole batch.
        /// </summary>
        void DisposeAOBEX()
        {
            if (_mtptutilaobex != null)
            {
                _mtptutilaobex.NotifyAsyncObex -= _mtptutilaobex_NotifyAsyncObex;
                _mtptutilaobex.Dispose();
                _mtptutilaobex = null;
            }

            if (_importitemList != null && _importitemList.Count > 0 && _importitemList[_importitemList.Count - 1].DataType == _currentDataType)
            {
                _importitemList.Clear();
            }
        }
        #endregion

        /// <summary>
        /// Unhooks and disposes the device export service. The shared export list is cleared only
        /// when its last entry is the current category, matching DisposeAOBEX.
        /// </summary>
        void DisposeMtpUtilObject()
        {
            if (_mtputilObj != null)
            {
                _mtputilObj.NotifyMtpUtildata -= new MtpUtilDataDeviceService.NotifyMtpUtilDataInfo(_mtputilObj_NotifyMtpUtildata);
                _mtputilObj.Dispose();
                _mtputilObj = null;
            }

            if (_exportitemList != null && _exportitemList.Count > 0 && _exportitemList[_exportitemList.Count - 1].DataType == _currentDataType)
            {
                _exportitemList.Clear();
            }
        }

        #endregion

        #region file API

        /// <summary>
        /// Asks the user for one backup file, starting in the PIMS folder and creating it if
        /// needed. Returns null when a dialog piece is missing, the dialog is dismissed or the file
        /// fails ValidateFile. On success the chosen location is saved through SaveLastLocation.
        /// </summary>
        private string ShowOpenFileDialogForMtpUtilData(global::DeviceHost.Pims.PhonebookWorkspaceViewModel pimsVM)
        {
            string filePath = string.Empty;
            if (this.DeviceHost == null || this.DeviceHost.PluginHost == null || this.DeviceHost.PluginHost.CommonDialog == null || this.DeviceHost.PluginHost.CommonDialog.OpenFileDlg == null)
                return null;
            IOpenFileDialog openFileDialog = this.DeviceHost.PluginHost.CommonDialog.OpenFileDlg;
            if (openFileDialog == null)
                return null;

            if (!Directory.Exists(pimsVM.DefaultPIMSFolderPath))
                Directory.CreateDirectory(pimsVM.DefaultPIMSFolderPath);

            openFileDialog.Filter = GetFilterUtilData(true);
            openFileDialog.IsMultiSelect = false;
            openFileDialog.InitialDirectory = pimsVM.DefaultPIMSFolderPath;
            if (!openFileDialog.ShowDialog())
                return null;
            if (!ValidateFile(openFileDialog.FileName))
                return null;

            filePath = openFileDialog.FileName;
            pimsVM.SaveLastLocation(filePath);

            return filePath;
        }


        /// <summary>
        /// A missing file fails without a message. An empty file shows a notice and fails.
        /// </summary>
        private bool ValidateFile(string filePath)
        {
            if (!File.Exists(filePath))
                return false;

            FileInfo fi = new FileInfo(filePath);
            if (fi.Length == 0)
            {
                KiesMessageBox.Show(Application.Current.MainWindow, Res.MSG_NormalTypeFile, Res.MNU_Notice);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Uses the inherited FilePath as the save target and returns true in every case.
        /// </summary>
        private bool getMtpUtilFileName()
        {
            MtpUtilFileName = FilePath;

            return true;
        }

        /// <summary>
        /// Returns the first free numbered name, without extension. With CallLog001.scl present and
        /// CallLog002.scl absent, it returns CallLog002. Categories other than Wallpaper and Alarm
        /// use the call log name and extension.
        /// </summary>
        private string GetDefaultFileNameOfCurrentMtpUtilData(string folderPath)
        {
            string fileName = "";
            string defaultFileName = "CallLog";
            string extensionName = ".scl";

            if (_currentDataType == MtpUtilDataType.Wallpaper)
            {
                defaultFileName = "WallPaper";
                extensionName = ".swp";
            }
            else if (_currentDataType == MtpUtilDataType.Alarm)
            {
                defaultFileName = "Alarm";
                extensionName = ".sal";
            }

            //20130816 Fix for header and CallLog002.scl
            defaultFileName = defaultFileName.Replace("\r\n", "");
            int keyValue = 1;
            // {1:d3} pads the counter to three digits, so 1 becomes 001 and 12 becomes 012.
            fileName = string.Format("{0}{1:d3}", defaultFileName, keyValue);
            while (File.Exists(folderPath + "\\" + fileName + extensionName))
            {
                keyValue++;
                fileName = string.Format("{0}{1:d3}", defaultFileName, keyValue);
            }

            return fileName;
        }

        /// <summary>
        /// Builds an open or save dialog filter. The load filter for wallpaper also accepts .ssn
        /// files. Any category other than Calllog or Wallpaper gets the alarm filter.
        /// </summary>
        private string GetFilterUtilData(bool isLoad)
        {
            string filter = string.Empty;
            if (isLoad)
            {
                if (_currentDataType == MtpUtilDataType.Calllog)
                {
                    filter += "Calllog files (*.scl)|*.scl";
                }
                else if (_currentDataType == MtpUtilDataType.Wallpaper)
                {
                    filter += "Wallpaper files (*.swp)|*.ssn;*.swp";
                }
                else
                {
                    filter += "Alarm files (*.sal)|*.sal";
                }
            }
            else
            {
                if (_currentDataType == MtpUtilDataType.Calllog)
                {
                    filter += "Calllog files (*.scl)|*.scl";
                }
                else if (_currentDataType == MtpUtilDataType.Wallpaper)
                {
                    filter += "Wallpaper files (*.swp)|*.swp";
                }
                else
                {
                    filter += "Alarm files (*.sal)|*.sal";
                }
            }

            return filter;
        }

        /// <summary>
        /// Extension for the three categories handled here; null for any other.
        /// </summary>
        private string GetMtpUtilExtension()
        {
            // Call Log, Wallpaper, Alarm
            if (_currentDataType == MtpUtilDataType.Calllog)
            {
                return ".scl";
            }
            else if (_currentDataType == MtpUtilDataType.Wallpaper)
            {
                return ".swp";
            }
            else if (_currentDataType == MtpUtilDataType.Alarm)
            {
                return ".sal";
            }
            return null;
        }

        /// <summary>
        /// Records the save location and checks free PC space on the drive of MtpUtilFileName
        /// against the temp copy. It then saves on a background thread. Returns false only when
        /// _filePaths is null or the space check fails; the thread's outcome arrives later through
        /// the dispatcher.
        /// </summary>
        private bool SaveMtpUtilDataFile()
        {
            if (_filePaths == null)
            {
                return false;
            }

            // The view model is created only for these helpers and is disposed on both paths.
            global::DeviceHost.Pims.PhonebookWorkspaceViewModel pimsVM = new global::DeviceHost.Pims.PhonebookWorkspaceViewModel();

            //해당 경로 저장 후 셋팅
            try
            {
                pimsVM.SaveLastLocation(_filePaths[0]);
            }
            catch (Exception ex)
            {
                Log("[MtpUtilData][FileOperation][SaveSNoteFileToPc]" + ex.ToString());
            }

            if (!pimsVM.CheckPCMemory(typeof(MtpUtilItems), pimsVM.GetDriveName(MtpUtilFileName), _filePaths[0]))
            {
                pimsVM.Dispose();
                return false;
            }

            pimsVM.Dispose();

            MtpUtilDataLocalService tempService = new MtpUtilDataLocalService(_currentDataType, MtpUtilFileName, null, MtpUtilFilePassword, MtpUtilDataTempFolder);
            _exportMtpUtilFileThread = new Thread(SaveMtpUtilFileToPc);
            _exportMtpUtilFileThread.IsBackground = true;
            _exportMtpUtilFileThread.Start(tempService);

            return true;
        }

        /// <summary>
        /// Worker for SaveMtpUtilDataFile. It points an item at the temp copy of each path and asks
        /// the local service to write the backup file, failing the task if that throws. Afterwards
        /// the dispatcher marks this category compiled and either requests deletion of the
        /// generated device data or completes the task. After a failure that completion finds no
        /// provider and does nothing.
        /// </summary>
        private void SaveMtpUtilFileToPc(object tempservice)
        {
            MtpUtilDataLocalService service = tempservice as MtpUtilDataLocalService;
            MtpUtilItems items = new MtpUtilItems();
            items.SessionKey = _mtpkeystring;
            foreach (string filepath in _filePaths)
            {
                MtpUtilItem item = new MtpUtilItem();
                // Only the file name is kept, so device paths in _filePaths map onto their copies
                // in the temp folder.
                item.PcFilePath = MtpUtilDataTempFolder + "\\" + Path.GetFileName(filepath);
                items.Items.Add(item);
            }

            try
            {
                service.RequestSaveData(items);
            }
            catch (Exception e)
            {
                Log("[MtpUtilData][FileOperation][SaveSNoteFileToPc]" + e.ToString());
                CompleteMtpUtilDataTaskProvider(false, true);
            }
            finally
            {
                // finally runs after either outcome. The follow-up is queued on the dispatcher
                // because this code runs on a worker thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UpdateCurrentDatType(MtpUtilActionState.Compile);
                    if (CheckExportFinish())
                    {
                        _mtputilObj.RequestExportDataDeletion();
                    }
                    else
                    {
                        CompleteMtpUtilDataTaskProvider(false, false);
                    }

                }));
            }
        }
        #endregion

        #region util API
        /// <summary>
        /// Searches the parent device's browsable connections. For internal use it takes the first
        /// that is either the default volume over MTP or an internal volume. For external use a
        /// ready external volume is taken at once; otherwise the last browsable connection seen is
        /// kept. Returns null when nothing qualifies.
        /// </summary>
        private IDeviceConnection GetDeviceConnection(IDeviceConnection tempConnection, bool isExternal)
        {
            IDeviceConnection deviceConnection = null;
            foreach (IDeviceConnection connection in tempConnection.Parent.DeviceConnectionList)
            {
                //4.2. USB(Removable/Fixed or MTP/Modem) 연결이면 연결중인 디바이스를 찾아라.
                //5.0. DCM에서 Drive 이미 Mount가 되어서 넘어온 경우 연결중인 디바이스 찾아라.
                //Kies (DCM + Legacy) Case
                if (connection.CanBeBrowsed)
                {
                    if (!isExternal)
                    {
                        //4.2.1 Default Internal Drive(USB or MTP) 먼저 
                        if (connection.VolumeInfo == VolumeInfo.Default && connection.ConnectionMode == ConnectionMode.MTP)
                        {
                            deviceConnection = connection;
                            break;
                        }

                        //4.2.2. MTP Connection
                        else if (connection.VolumeInfo == VolumeInfo.Internal)
                        {
                            deviceConnection = connection;
                            break;
                        }
                    }

                    //5.1. External Drive(SD Card) 찾아라.
                    if (isExternal)
                    {
                        if (connection.VolumeInfo == VolumeInfo.External && DeviceHost.DeviceHelper.IsDriveReady(connection))
                        {
                            deviceConnection = connection;
                            break;
                        }
                        // Fallback: remembers the latest browsable connection in case no ready
                        // external volume follows.
                        deviceConnection = connection;
                    }
                }
            }

            return deviceConnection;
        }
        #endregion

        /// <summary>
        /// Stops this service's running work. It aborts both worker threads, disposes the local
        /// service, stops both timers, asks the device to cancel generation, releases both device
        /// clients and empties both shared lists. Folder categories also cancel pending helper
        /// operations. The batch ends as Fail when local memory was full and as Cancel otherwise,
        /// and the progress task is deregistered.
        /// </summary>
        public override void Cancel()
        {
            if (_importMtpUtilFileThread != null)
            {
                // Abort raises ThreadAbortException inside loadMtpUtilFileThread, which logs it
                // without reporting a device error.
                _importMtpUtilFileThread.Abort();
            }
            if (_exportMtpUtilFileThread != null)
            {
                _exportMtpUtilFileThread.Abort();
            }
            if (_mtplocalservice != null)
            {
                _mtplocalservice.Dispose();
            }
            _busyTimer.Stop();
            _tryListingTimer.Stop();

            if (_mtputilObj != null)
            {
                _mtputilObj.RequestCancelExport();
            }

            DisposeAOBEX();
            DisposeMtpUtilObject();

            // The lists are static, so one cancel resets the batch state of every instance.
            _exportitemList.Clear();
            _importitemList.Clear();
            // isFolderType reloads the profile. When DeviceHost or its device is null, it logs and
            // returns false, and the helper cancel is skipped.
            if (isFolderType())
            {
                DeviceHost.DeviceHelper.CancelOperations();
            }
            if (_isLocalMemoryFull)
            {
                EndBatchService(BatchServiceResultState.Fail, BatchServiceSaveFailReason.LocalMemoryFull);
                State = BatchServiceState.Fail;
            }
            else
            {
                EndBatchService(BatchServiceResultState.Cancel, BatchServiceSaveFailReason.UserCancel);
                State = BatchServiceState.Cancel;
            }

            // Deregisters whatever provider is current, which is null if a completion call already
            // ran.
            ProgressManager.DeRegisterTask(_MtpTransferToDeviceProvider);
        }
        #region MtpUtilData TaskProvider

        /// <summary>
        /// Init MtpUtilData TaskProvider
        /// </summary>
        private void InitMtpUtilDataProvider(bool isImport)
        {
            // Created only when none exists. The task runs from 0 to 100, and its title names the
            // target device for a device-to-device transfer, or a restore or backup otherwise. A
            // backup's bar is indeterminate.
            if (_MtpTransferToDeviceProvider == null)
            {
                _MtpTransferToDeviceProvider = new TaskProvider();

                if (DeviceHost != null && DeviceHost.DeviceHelper != null)
                {
                    _MtpTransferToDeviceProvider.IMEI = DeviceHost.DeviceHelper.Device.IMEI;
                }

                _MtpTransferToDeviceProvider.ItemType = Type.ToString();

                _MtpTransferToDeviceProvider.Min = 0;
                _MtpTransferToDeviceProvider.Max = 100;
                _MtpTransferToDeviceProvider.Current = 0;
                _MtpTransferToDeviceProvider.TaskStatus = TaskStatus.Ready;
                if (DeviceHost != null && DeviceHost.DeviceHelper != null)
                {
                    if (_isTransgerToOtherDevice)
                    {
                        _MtpTransferToDeviceProvider.Title = string.Format(Res.MSG_ExportToDevice, _deviceConnectionForOtherDevice.Parent.DisplayName, DeviceHost.DeviceHelper.DeviceName, appName);    //exporting to device
                    }
                    else
                    {
                        if (isImport)
                        {
                            _MtpTransferToDeviceProvider.Title = string.Format(Res.MSG_RestoringContent, DeviceHost.DeviceHelper.DeviceName, appName);
                        }
                        else
                        {
                            _MtpTransferToDeviceProvider.Title = string.Format(Res.MSG_BackupProgress, DeviceHost.DeviceHelper.DeviceName, appName);
                            _MtpTransferToDeviceProvider.IsIndeterminate = true;
                        }
                    }
                }
                if (ProgressManager != null)
                {
                    ProgressManager.RegisterTask(_MtpTransferToDeviceProvider);
                }
            }
        }

        /// <summary>
        /// Update MtpUtilData TaskProvider
        /// </summary>
        void CompleteMtpUtilDataTaskProvider(bool isImport, bool isFail)
        {
            // Completion with no specific failure reason.
            CompleteMtpUtilDataTaskProvider(isImport, isFail, BatchServiceSaveFailReason.None);
        }

        /// <summary>
        /// Ends the progress task and the batch. Failure marks the current category's stage Fail,
        /// sets State to Fail, aborts and deregisters the task and reports reason. Success marks
        /// the category Compile, counts one item and reports success. The provider is cleared on
        /// both paths, so the method does nothing if called again before a new provider is made.
        /// </summary>
        void CompleteMtpUtilDataTaskProvider(bool isImport, bool isFail, BatchServiceSaveFailReason reason)
        {
            if (_MtpTransferToDeviceProvider != null)
            {
                if (DeviceHost != null && DeviceHost.DeviceHelper != null)
                {
                    if (!isImport)
                    {
                        if (!isFail)
                        {
                            _MtpTransferToDeviceProvider.Title = Res.MNU_PrepareToSomething;
                        }
                        else
                        {
                            _MtpTransferToDeviceProvider.Title = Res.MNU_PrepareToSomething;
                        }
                    }
                    else
                    {
                        if (!isFail)
                        {
                            _MtpTransferToDeviceProvider.Title = Res.MNU_PrepareToSomething;
                        }
                        else
                        {
                            _MtpTransferToDeviceProvider.Title = Res.MNU_PrepareToSomething;
                        }
                    }
                }

                // Fail entries are not counted as Processing, so after this change
                // CheckExportFinish no longer waits on this category.
                if (isFail)
                {
                    UpdateCurrentDatType(MtpUtilActionState.Fail);
                    State = BatchServiceState.Fail;
                    _MtpTransferToDeviceProvider.TaskStatus = TaskStatus.Fail;
                    _MtpTransferToDeviceProvider.Abort();
                    if (ProgressManager != null)
                    {
                        ProgressManager.DeRegisterTask(_MtpTransferToDeviceProvider);
                    }

                    _MtpTransferToDeviceProvider = null;
                    EndBatchService(BatchServiceResultState.Fail, reason);
                }
                else
                {
                    this.ItemsCount = 1;
                    this.ImportingItemsCount = 1;
                    UpdateCurrentDatType(MtpUtilActionState.Compile);
                    State = BatchServiceState.Successed;

                    _MtpTransferToDeviceProvider.TaskStatus = TaskStatus.Done;
                    _MtpTransferToDeviceProvider.Complete();
                    if (ProgressManager != null)
                    {
                        ProgressManager.DeRegisterTask(_MtpTransferToDeviceProvider);
                    }

                    _MtpTransferToDeviceProvider = null;
                    EndBatchService(BatchServiceResultState.Successed, BatchServiceSaveFailReason.Success);
                }
            }
        }
        #endregion

        /// <summary>
        /// Prefixes each message with the service tag and writes it at level 3.
        /// </summary>
        private void Log(string msg)
        {
            OBRARENLogger.Log(string.Format("[MtpUtilData] {0}", msg), 3);
        }
    }
}
