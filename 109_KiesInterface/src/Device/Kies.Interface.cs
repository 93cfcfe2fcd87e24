/*
 * Declares the contracts, and the enums and structs they use, between the device-facing UI and the
 * code that talks to devices. IDeviceCenter lists the connected IDeviceInfo objects and returns an
 * IDeviceHelper for a given device. Each IDeviceInfo carries IDeviceConnectionInfo entries in
 * DeviceConnectionList, and each entry points back to its device through Parent. Most helper file
 * and playlist calls take a connection and return void, reporting through an ExecCallback. Profile
 * data is read through IDeviceProfile and walked as IProfileItem trees. Many enum members are
 * second names for earlier members, so one number often carries several names.
 */
namespace Kies.Interface.Device {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Windows.Controls;
	using System.Windows.Input;

	/// <summary>
	/// Callers list IDeviceInfo objects here, pass one to GetDeviceHelper to get the object that
	/// works on it, build WPF menu items that run the ICommand they supply, and subscribe to the
	/// connection events declared below.
	/// </summary>
	public interface IDeviceCenter {

		/// <summary>
		/// The two list methods differ in declared return type. Through IList a caller can index
		/// and count, but cannot use List-only members such as FindAll without a cast.
		/// </summary>
		IList<IDeviceInfo> GetConnectedDeviceListAll();
		// A List, which callers read as IList<IDeviceInfo> or as a plain IList (the diary, 071).
		List<IDeviceInfo> GetConnectedDeviceList();

		/// <summary>
		/// Takes an IDeviceInfo, the element type the list methods return, so a device found there
		/// can be passed straight in.
		/// </summary>
		IDeviceHelper GetDeviceHelper(IDeviceInfo deviceInfo);
		/// <summary>
		/// The menu builders return ObservableCollection, so a WPF ItemsSource bound to the result
		/// is notified of later adds and removes. The second overload takes a DeviceServiceEnum as
		/// well as the command.
		/// </summary>
		ObservableCollection<MenuItem> GetConnectedDeviceMenuItems(ICommand DeviceSelectCommand);
		ObservableCollection<MenuItem> GetConnectedDeviceMenuItems(Framework.DeviceServiceEnum deviceServiceEnum, ICommand deviceSelectCommand);
		ObservableCollection<MenuItem> GetDeviceConnectionMenuItems(IDeviceInfo device, ICommand deviceConnectionSelectCommand);
		/// <summary>
		/// C# picks between these overloads by argument count: no argument, or one bool.
		/// </summary>
		ObservableCollection<IDeviceInfo> GetDeviceListForKTStore();
		ObservableCollection<IDeviceInfo> GetDeviceListForKTStore(bool IsSupportDRM);

		/// <summary>
		/// The same lookup keyed two ways. An int argument binds to this overload, and a string
		/// binds to the strPath overload below.
		/// </summary>
		string GetProfileValueByModelName(string modelName, string category, int ePath);
		string GetProfileValueByModelName(string modelName, string category, string strPath);

		bool WindowsServiceExecute{get;set;}

		void CloseAllDeviceForFUS();
		void FindConnectedDevice();
		void DofUSLocalPopUpCheckEvent();
		void ToolMenuDeviceAdd();
		void RefreshFileFolderXferMenu();
		/// <summary>
		/// LoginProperty is a struct, so LoginInfo hands back a copy. Changing a field of that copy
		/// alters nothing stored, and C# rejects assigning a field directly on the property result.
		/// To change it, build a whole value and pass it to SetLoginProperty.
		/// </summary>
		LoginProperty LoginInfo { get; }
		void SetLoginProperty(LoginProperty loginInfo);
		event DeviceEventHandler OnDeviceConnected;
		event DeviceEventHandler OnDeviceDisconnected;
		event DeviceEventHandler OnDeviceUnLocked;
		event DeviceEventHandler OnDeviceErrorBluetooth;
		event FUSLocalPopUpEventHandler fUSLocalPopUpCheck;
		event DeviceOpenedEventHandler OnDeviceOpened;
		event DeviceEventHandler OnThirdpartyDevicesDataMenu;
		event DirectEventHandler OnDirectCreated;
		event DirectEventHandler OnDirectDeleted;
		event DirectEventHandler OnDirectUpdated;
		event EventHandler<SerialSearchEventArgs> OnSerialSearch;
		event EventHandler OnDeviceFirstConnected;

		/// <summary>
		/// Both methods have the standard event-handler shape. ConnectSerialDevice takes
		/// SerialSearchEventArgs, the same argument type that OnSerialSearch carries, so it can be
		/// attached to that event directly.
		/// </summary>
		void SearchSerialDevice(object sender, EventArgs e);
		void ConnectSerialDevice(object sender, SerialSearchEventArgs args);
		int GetDeviceHelperListCount();
		void ResetConnectionInfo();
		void SetAutoConnect(bool value);
		void ExecuteAddToPCLibrary();
		void StopAddToPCLibThread();
		bool IsStartToPCLibThread { get; }
		void DeviceHostExcetion(object device, Exception e);
		void InitDiscManagement();
	}

	/// <summary>
	/// Parent leads from a connection to its device, and IDeviceInfo.DeviceConnectionList leads
	/// from the device to its connections. Most IDeviceHelper file members take one of these to
	/// choose where they act.
	/// </summary>
	public interface IDeviceConnectionInfo {
		int DeviceConnectionID { get; }
		string HardwareID { get; }
		int HardwareIndex { get; set; }
		bool ClosePhysically { get; set; }
		VolumeInfo VolumeInfo { get; set; }
		string DisplayVolumeName { get; }
		/// <summary>
		/// Read-only here. Its values come from the OpenState enum near the end of this file, whose
		/// zero value is Opening. OpenStateEvent delivers DeviceConnectionEventArgs to subscribers.
		/// </summary>
		OpenState OpenState { get; }
		ConnectionMode ConnectionMode { get; }
		string Drive { get; }
		bool CanBeBrowsed { get; set; }
		IDeviceInfo Parent { get; }
		bool IsDriveReady { get; set; }

		event EventHandler<DeviceConnectionEventArgs> OpenStateEvent;

		/// <summary>
		/// A get and set pair, both keyed by a property name string.
		/// </summary>
		string GetDeviceDBProperty(string property);
		void SetDeviceDBProperty(string property, string value);
		string GetPathName();
	}

	/// <summary>
	/// The file, playlist and transfer members return void and take an ExecCallback, so a caller
	/// learns the outcome in that callback rather than from a return value. The bool-returning
	/// members answer directly.
	/// </summary>
	public interface IDeviceHelper {

		IDeviceInfo Device { get; set; }
		bool IsDisConnected { get; set; }
		/// <summary>
		/// Write-only: the interface lets a caller set it but offers no way to read it back.
		/// </summary>
		bool IsTaskCanceled { set; }
		bool IsEnableCheckVideoTranscodeing { get; set; }
		bool IsEnableCheckPhotoTranscodeing { get; set; }
		bool IsPBFullSizeLoading { get; set; }
		string DeviceName { get; }
		string ModelNameWithPN { get; }
		bool IsNeedReloadForSA { get; set; }
		bool IsNeedReloadForSA_Import { get; set; }
		bool IsRebootAfterRestore { get; set; }
		event EventHandler<PlayListEventArgs> CreatePlayListEvent;
		event EventHandler<PlayListItemEventArgs> InsertPlayListItemEvent;
		void FileEventFromOutSide(object sender, FileServiceEventArgs arg);

		event DeviceEventHandler OnDeviceUnlocked;
		bool CheckSupportApp(Framework.DeviceServiceEnum deviceServiceType);
		LockInfoRet ConfirmPassword(string password, bool savePassword);
		bool SetPhoneMode(TargetMode mode);

		event EventHandler<FileServiceEventArgs> FileEvent;
		/// <summary>
		/// Both sizes come back through ref arguments. C# requires the caller to assign them before
		/// the call, and the method may overwrite them.
		/// </summary>
		void GetMemorySize(IDeviceConnectionInfo conInfo, ref long freeSize, ref long totalSize);

		// File Service
		void ListFile(IDeviceConnectionInfo conInfo, Multimedia.EContentsType type, ExecCallback callback);
		/// <summary>
		/// The overloads name the source either by content type or by path string. The ListAllFiles
		/// forms can also take a ListingOption, whose bit values are defined below.
		/// </summary>
		void ListFile(IDeviceConnectionInfo conInfo, string path, ExecCallback callback);
		void ListAllFiles(IDeviceConnectionInfo conInfo, Multimedia.EContentsType type, ExecCallback callback);
		/// <summary>
		/// Pass combined options with |. For example, ListingOption.ForPims is SendCommand |
		/// IgnoreNomedia, which is 2 | 4 = 6.
		/// </summary>
		void ListAllFiles(IDeviceConnectionInfo conInfo, Multimedia.EContentsType type, ListingOption listingOpt, ExecCallback callback);
		void ListAllFiles(IDeviceConnectionInfo conInfo, string path, ExecCallback callback);
		void ListAllFiles(IDeviceConnectionInfo conInfo, string path, ListingOption listingOpt, ExecCallback callback);
		void ListFilesForPims(IDeviceConnectionInfo conInfo, string path, ExecCallback callback);
		void RefreshDeviceCache();
		void Delete(IDeviceConnectionInfo conInfo, string devFilePath, MainUI.ITaskProvider provider, ExecCallback callback);
		/// <summary>
		/// Each transfer direction comes both as a parameter-object form and as positional forms.
		/// The flag type differs between forms (TransferDeviceASyncFlag, TransferDeviceSyncFlag,
		/// TransferPCFlag), so a flag meant for one form does not compile in another.
		/// </summary>
		void TransferToDevice(TransferDeviceASyncParam param, TransferDeviceASyncFlag flag);
		void TransferToDevice(IDeviceConnectionInfo conInfo, string[] sourcePath, string targetFolderPath, string newName, ExecCallback callback, TransferDeviceSyncFlag flag);
		void TransferToPC(IDeviceConnectionInfo conInfo, string[] devicePath, ulong totalFileSize, string localFolderPath, ExecCallback callback, TransferPCFlag flag);
		void TransferToPC(DevFileInfo[] infos, ulong totalFileSize, string localFolderPath, ExecCallback callback, TransferPCFlag flag);
		void TransferToPC(TransferPCParam param, TransferPCFlag flag);
		void UploadFolder(IDeviceConnectionInfo conInfo, string sourcePath, string targetPath, string filterExt, ExecCallback callback, bool useTaskProvider);
		void TransferDeviceToDevice(IDeviceConnectionInfo conSrc, string[] sourcePath, IDeviceConnectionInfo conDst, ExecCallback callback, bool useTaskProvider, bool IsShowFailMsgBox);
		void GetMetaDataForMTP(IDeviceConnectionInfo conInfo, string fullPath, ExecCallback callback);

		bool Encrypt(byte[] tempbyte, string outputfilePath, string EncryptKey);
		bool MakeImportManifestfile(string path, string filename, string folder, string EncryptKey);
		bool MakeImportZIPfile(string path, string filename, string folder, string ZipFilename);

		bool JobEnQueue(IDeviceJob job);
		string GetCurrentTask();
		bool IsBatchCanceledTask();
		void CancelOperations();
		/// <summary>
		/// Three Get and Release pairs, each taking the UserControl passed in. Each returns a bool.
		/// </summary>
		bool GetPhonebookAccess(UserControl control);
		bool ReleasePhonebookAccess(UserControl control);
		bool GetScheduleAccess(UserControl control);
		bool ReleaseScheduleAccess(UserControl control);
		bool GetMemoAccess(UserControl control);
		bool ReleaseMemoAccess(UserControl control);
		/// <summary>
		/// The caller names the wanted service as T, as in GetDataService&lt;SomeType&gt;(), and
		/// receives it already typed, with no cast.
		/// </summary>
		T GetDataService<T>();

		void ListPlaylist(Multimedia.EContentsType type, ExecCallback callback);
		void ListPlaylist(IDeviceConnectionInfo conInfo, ExecCallback callback);
		void CreatePlaylist(Multimedia.EContentsType type, string playlistName, ExecCallback callback);
		void CreatePlaylist(IDeviceConnectionInfo conInfo, string playlistName, ExecCallback callback);
		void DeletePlaylist(Multimedia.EContentsType type, string playlistName, ExecCallback callback);
		void DeletePlaylist(IDeviceConnectionInfo conInfo, string playlistName, ExecCallback callback);
		void ListPlaylistItem(Multimedia.EContentsType type, string playlistName, ExecCallback callback);
		void InsertPlaylistItem(Multimedia.EContentsType type, string playlistName, string itemPath, ExecCallback callback);
		void DeletePlaylistItem(Multimedia.EContentsType type, string playlistName, string itemPath, MainUI.ITaskProvider provider, ExecCallback callback);
		bool IsDriveReady(IDeviceConnectionInfo connectionInfo);

		/// <summary>
		/// C# makes the implementation assign response before any normal return, so it holds a
		/// value even when the bool result is false.
		/// </summary>
		bool RunATCommand(string request, out string response);
		void EnableAutoConnect(string VID, string PID, uint processID);
		void DisableAutoConnectForFUS(string VID, string PID, uint processID);
		string GetDrive(IDeviceConnectionInfo con, int index);
		void RenameDeviceFile(IDeviceConnectionInfo conInfo, string sourcePath, string newName, ExecCallback callback);
		/// <summary>
		/// Returns a string rather than a bool. The overloads differ in whether the location is
		/// given as a content type or as a source path.
		/// </summary>
		string IsExistFileInDevice(IDeviceConnectionInfo con, Multimedia.EContentsType type, string fileName, bool isRecursive, bool isUpload);
		string IsExistFileInDevice(IDeviceConnectionInfo con, string sourcePath, string fileName, bool isRecursive, bool isUpload);
		ulong GetFileSizeInDevice(IDeviceConnectionInfo conIn, IDeviceConnectionInfo conOut, Multimedia.EContentsType type, string fileName);
		IMetaDataInfo_ GetMetaDataForMTP2(IDeviceConnectionInfo conInfo, string srcPath);

		string CheckAfterTransferName(IDeviceConnectionInfo conInfo, Multimedia.EMediaType type, string filePath, bool IsMDGCalled, string deviceBasePath, string targetFolderPath, string reName);
		List<string> GetPodcastXmlFileList(IDeviceConnectionInfo con, Dictionary<string, List<Sync.PostItemInfo>> list, bool fromMDG);

		List<Sync.ChannelObject> GetPodcastChannelData();
		string GetDefaultFolderFromMediaType(IDeviceConnectionInfo conInfo, Multimedia.EMediaType mediaType, VolumeInfo volume);

		int GetDriveCount(IDeviceConnectionInfo con);
		string GetHiddenVolumeLetter(IDeviceConnectionInfo conInfo);

		/// <summary>
		/// IMetaFileCreater is declared below. The other two getter types are not defined in this
		/// file.
		/// </summary>
		IDeviceBatteryLevelChecker GetDeviceBatteryLevelChecker();
		IAutoWiFiConnection GetAutoConnectionChecker();
		IMetaFileCreater GetMetaFileCreater();
		void OpenBrowser(string path);
		string GetMakeTrimString(string trimValue, string value);

		event Multimedia.setEBookSourcePathHandler setEBookSourcePathEvent;
		void EventsetEBookSourcePathHandler(string[] sourcePath);

		bool PDF_IsDoNotAskLater { get; set; }

		void ShowTransDelayAlertDialog();
		bool ShowConvertNoticeDialog(string message);
		void DisConnectFileSize(IDeviceConnectionInfo conInfo);
		void UpdateTimeTableForMTPDevice(IDeviceConnectionInfo con);
		bool CertificateDosirak(string phoneNumber);
		bool CheckSupportMusicWithCertDosirak();
		bool IsAddToLibJobExist();
		void AddCacheFile(FileInfo_ fileInfo);
		bool CheckExistCache(FileInfo_ fileInfo);
		void DeleteCacheFile(FileInfo_ fileInfo, Multimedia.EMediaType asfType, CompareDuplicateCache compareCache);

		void CreateFolderInDevice(IDeviceConnectionInfo conInfo, string folderPath, string folderName, ExecCallback callback);

		/// <summary>
		/// The Send members return nothing. The string replies are read through the Get...Response
		/// members.
		/// </summary>
		void InitStartFUSFunc(FUSStartHandler FusStartFunc);
		void SendFUSBatteryLevel(int nMemSizeCheck, int nBinaryType);
		void SendFUSBatteryLevel_WifiObex(int nMemSizeCheck, int nBinaryType);
		void SendFUSSizeCheck();
		void SendFUSSysScope(int nMemSizeCheck, int nBinaryType);
		void EnterFUSMode(FUSCloseConnectAllDeviceHandler FusDisconnectDevice);
		string GetFusBatteryResponse();
		string GetFusMemSizeResponse();
		string GetFusRootingResponse();
		string GetEnterFusModeResponse();
		string GetFusExtSDCardEncryptionCheckResponse();
		void SendFUSBatteryLevel_Menu();
		void SendFUSSizeCheck_Menu();
		void SendFUSSysScope_Menu();
		void EnterFUSMode_Menu();
		void FUSExtSDCardEncryptionCheck_Menu();
		void SendGetBatteryLevel_Obex_System();

		void CancelEjectedMemoryJob(IDeviceConnectionInfo conInfo);

		/// <summary>
		/// Backup and restore progress can be observed through this event and the settable state
		/// properties that follow.
		/// </summary>
		event EventHandler<BackupRestoreEventArgs> BackupRestoreEvent;
		int totalAppCount { get; set; }
		BnRState BnRResultState { get; set; }
		bool bBnRReady { get; set; }
		bool bExceptAppRestore { get; set; }

		bool bIsPimsOverFlow { get; set; }

		/// <summary>
		/// In this backup and restore group, BackupRestoreInit is the only member that returns a
		/// result (a bool). The other steps return void.
		/// </summary>
		void BackupReady(uint uFlag);
		void BackupFinish();
		void BackupCancel();

		void RestoreReady(string sParam);
		void RestoreStart(uint luid);
		void RestoreCancel();
		void RestoreFinish();

		void PhonebookBackupStart(int nVersion, string strDetail);

		void PhonebookRestroeReady(string path);
		void PhonebookRestoreStart();
		void PhonebookRestoreCancel();

		void CalendarBackupStart(uint detail);
		void CalendarRestroeReady(uint luid, string path);
		void CalendarRestoreStart();
		void CalendarRestoreCancel();

		void BackupApplicationList(uint loadType, string appID);

		bool BackupRestoreInit(IDeviceConnectionInfo connectionInfo, BackupRestoreMode mode, uint tagData);
		void BackupRestoreDeInit();
		void BackupApplicationReady(string param);
		void BackupApplicationStart(string param);
		void RestoreApplicationStart(string param);
		string GetSubTitlePath(string moviePath);
		string ChangeVideoExtensionToSMI(string targetPath);
		Multimedia.EMediaType RetrieveFileMediaType(string filePath);
	}

	/// <summary>
	/// Identity strings are read-only, apart from DisplayName, IsDummyDevice and a few others that
	/// are settable. Capability flags, the connection list and profile access through
	/// GetDeviceProfile sit alongside them.
	/// </summary>
	public interface IDeviceInfo {
		event EventHandler DeviceLoadingEvent;
		event EventHandler AddableConnectionEvent;

		SupportMusicInfo MusicInfo { get; }
		SupportPhotoInfo PhotoInfo { get; }
		SupportVideoInfo VideoInfo { get; }

		bool IsDummyDevice { get; set; }
		bool IsLoadComplete { get; set; }
		string DeviceGUID { get; }
		string UID { get; }
		string PID { get; }
		string VID { get; }
		string LicensePath { get; }
		string DisplayName { get; set; }
		string ModelName { get; }
		System.Windows.Media.Imaging.BitmapImage IconImage { get; }
		string IMEI { get; }
		string SerialNumber { get; }
		string RealSerialNumber { get; }
		string FirmwareVersion { get; }
		string USBHWID { get; }
		string MTPNEDLicPath { get; set; }
		int MMDAFreeSize { get; set; }

		DeviceType Type { get; }

		string TargetMarket { get; }
		string Platform { get; }
		string Operator { get; }
		string DCAProgID { get; }
		string PhoneNumber { get; }
		string PhoneNumber2 { get; }
		bool TwoPhoneSupport { get; }
		bool TwoPhoneService { get; }
		bool IsNeedEnableDrive { get; }
		bool IsWorking { get; }
		bool IsForeignClassic { get; }
		bool IsFirmwareOnly { get; }
		bool IsFileManagementOnly { get; }
		bool IsSupportNetsync { get; }
		DeviceConnectMode DeviceConnectionMode { get; set; }
		TwoPhoneMode CurrentTwoPhoneMode { get; set; }
		bool IsAutoConnection { get; set; }
		bool IsCompositeDevice { get; }
		string FirmwareType { get; }
		int LCDWidth { get; }
		int LCDHeight { get; }
		bool IsProfileLoaded { get; set; }

		List<IDeviceConnectionInfo> DeviceConnectionList { get; }

		bool IsSupportPatternLock { get; }

		// DB
		string GetModelDBProperty(string propName);
		/// <summary>
		/// One overload takes a property name alone; this one takes a model name first, then the
		/// property.
		/// </summary>
		string GetModelDBProperty(string modelName, string property);
		IDeviceProfile GetDeviceProfile(string category);
		IDeviceProfile GetDeviceProfileFromFile(string path);
		string GetDeviceProfilePath(string category, bool checkExist);

		bool IsSupportUpgrageModel();
		bool CheckSupportApp(PROFILECATEGORY_DEVICE app);
		IDeviceConnectionInfo GetPCLinkConnection();
		bool CheckRuntimeMode();
		DeviceFileSystemInfo DevFileSystemInfo { get; }
		ConnectionMode PCLinkConnectionMode { get; }
		bool CheckSupportMessageBoxState(int State);
		void Close(DisconnectionOrigin orgin);
		ServiceMode GetServiceMode();
		bool GetSDPState();
		/// <summary>
		/// These use three different enums. ConnectionLock and CheckPrivacyLock return LockInfo,
		/// ConfirmPrivacyLock returns LockResponseInfo, and IDeviceHelper.ConfirmPassword returns
		/// LockInfoRet. Success is 0 in LockResponseInfo but 3 in LockInfoRet, so casting by number
		/// between them changes the meaning.
		/// </summary>
		LockInfo ConnectionLock { get; }
		LockInfo CheckPrivacyLock(PrivacyLockType locktype);
		LockResponseInfo ConfirmPrivacyLock(string password, bool savePassword);
		void WriteUMSLockInfo();

		bool CheckContentsProfileItem(int profilePath);

		/// <summary>
		/// Each member takes a DeviceOperation. GetOperationCount returns a UInt32, which cannot be
		/// negative. CancelOperation also takes an int remainOper, and EndOperation has a form that
		/// adds a DeviceJobState.
		/// </summary>
		void StartOperation(DeviceOperation op);
		void EndOperation(DeviceOperation op);
		void EndOperation(DeviceOperation op, DeviceJobState status);
		void CancelOperation(DeviceOperation op, int remainOper);
		UInt32 GetOperationCount(DeviceOperation op);
		bool CheckWorking(DeviceOperation op);

		void CheckAccessibility(string dataStore);
		bool IsUsedPhoneinfo();
		// Asked by the file service (105) to pick the folder of a Sprint device.
		bool IsSprint();
		void SetContentItem();
		void SetVideoForceConvertOption(bool value);
		void SetImageForceConvertOption(bool value);
		/// <summary>
		/// An int argument, either a literal or an int variable, binds to this overload rather than
		/// the uint one.
		/// </summary>
		string GetPropertyValueFromProfile(string category, int ePath);
		// The same, for callers that hold the profile key unsigned (the device host, 071).
		string GetPropertyValueFromProfile(string category, uint ePath);

		void AllProfiledownload();
		void UpdateVersion();
		string GetDeviceDBValue(string Field);
		string GetAsyncPimsSupport();

		string GetDisplayName();
		string GetCurrentSessionKeyFunc();

		string MakeHashedKey(string key);
		bool GetDeviceSupportMultimedia(string strInfo);
	}

	/// <summary>
	/// Jobs are handed to IDeviceHelper.JobEnQueue. JobEndEvent is an AutoResetEvent: each Set
	/// releases a single waiting thread and then resets itself, so if two threads wait on the same
	/// job, one Set releases only one of them.
	/// </summary>
	public interface IDeviceJob {
		/// <summary>
		/// Write-only: the delegate is supplied here but cannot be read back through the interface.
		/// </summary>
		BeginFuncDelegate BeginFunc { set; }
		bool IsCanceled { get; }
		System.Threading.AutoResetEvent JobEndEvent { get; }
		string JobTitle { get; set; }
		string DeviceName { get; set; }
		event EventHandler<JobEventArgs> JobStart;
		event EventHandler<JobEventArgs> JobEnd;
		event EventHandler<JobProgressEventArgs> ProgressChanged;
		void Begin();
		void Cancel();
		void End();
	}

	/// <summary>
	/// Every lookup can be keyed by a string path or by a numeric ePath, and ConvProfilePath
	/// returns a string for an int key. Some members also have uint forms. Overload resolution
	/// matches the argument's type, so an int variable reaches the int form and a uint variable the
	/// uint form.
	/// </summary>
	public interface IDeviceProfile {
		string ConvProfilePath(int ePath);
		IProfileItem GetProfileItem(string path);
		string GetPropertyValue(string path);
		string GetPropertyValue(string path, string attrib);
		string GetAttributeValue(string path, string attr);
		DataFieldInfo GetFieldInfo(string path);
		EnumInfo GetEnumInfo(string path);
		bool CheckItem(string path);

		IProfileItem GetProfileItem(int ePath);
		string GetPropertyValue(int ePath);
		/// <summary>
		/// The caller supplies the bool to use as the default.
		/// </summary>
		bool GetPropertyValueBoolean(int ePath, bool defaultvalue);
		string GetAttributeValue(int ePath, string attr);
		DataFieldInfo GetFieldInfo(int ePath);
		DataFieldInfo GetFieldInfo(uint ePath);
		DataFieldInfo GetFieldInfo(int ePath, string param);
		EnumInfo GetEnumInfo(int ePath);
		EnumInfo GetEnumInfo(int ePath, string param);
		bool CheckItem(int ePath);
		bool CheckItem(uint ePath);
		bool SupportUpgradeModel { get; set; }
		string Version { get; }
		string Category { get; set; }
	}

	/// <summary>
	/// The checks return bool. PreFreeSpaceChecker and PostFreeSpaceChecker also return an error
	/// string through out parameters, which C# requires the implementation to assign on every
	/// normal return. ResultFunc is a settable delegate of type DownloadResultFunc.
	/// </summary>
	public interface IFUSDeviceDownloader {
		IFUSUpdateDeviceInfo _itfUpdateDeviceInfo { get; set; }
		bool IsCompositeDevice();
		bool ChangeToModemMode();
		bool CompareVersion();
		bool BatteryLevelCheck();
		bool PreFreeSpaceChecker(out string errorString, out bool isContinue);
		bool PostFreeSpaceChecker(string downFilePath, out string errorString);
		void StopOtherModuleService();
		void DriverSearchOrderConfigChange();
		bool ChangeToDownloadMode();
		DownloadResultFunc ResultFunc { get; set; }
		void DownloadStart(string binaryZipFolderPath);
		void ReStartOtherModuleService();
		void FinishDownloader();
		bool KeepBinaryForEmergencyMode { get; }
		void DeleteDeltaBinary();
	}

	/// <summary>
	/// StartDownload takes a DownResultFunc callback and the IFUSUpdateDeviceInfo to work from.
	/// FinishDownload takes a bool named deleteBinary.
	/// </summary>
	public interface IFUSFileDownloaderFromServer {
		void CancelDownload();
		void FinishDownload(bool deleteBinary);
		string GetBinaryZipFilePath();
		string GetBinaryZipFolderPath();
		string GetBinaryFilePath();
		void StartDownload(DownResultFunc fileDownResult, IFUSUpdateDeviceInfo itfUpdateDeviceInfo);
	}


	/// <summary>
	/// Has no members, so any class satisfies it simply by naming it in its declaration.
	/// </summary>
	public interface IFUSFirmwareUpdateInfo {
	}
	/// <summary>
	/// Error and ErrorMessage can be set either through the properties or through SetError and
	/// SetErrorMessage.
	/// </summary>
	public interface IFUSFirmwareException {
		ErrorType Error { get; set; }
		string ErrorMessage { get; set; }
		void SetError(ErrorType error);
		void SetErrorMessage(string errMsg);
	}
	/// <summary>
	/// Prepare is the only member here that takes arguments: the update info and a bool about
	/// saving the phone number.
	/// </summary>
	public interface IFUSLog {
		void Prepare(IFUSUpdateDeviceInfo _itfUpdateDeviceInfo, bool bSavePhoneNumber);
		void SetWebDownloadingTime();
		void SetStartUpgradeTime();
		void LogStringAppend(string LogString);
		void SendSuccess();
		void SendFail();
	}

	/// <summary>
	/// Every member except the two bool properties and the two methods is a settable string.
	/// </summary>
	public interface IFUSUpdateDeviceInfo {
		string FirmwareVersion { get; set; }
		string NewVersion { get; set; }
		string ModelName { get; set; }
		string DeviceID { get; set; }
		bool IsServiceCenter { get; set; }
		string DisplayNewVersion { get; set; }
		string DisplayFirmwareVersion { get; set; }
		string Description { get; set; }
		string DevicePlatform { get; set; }
		string GetDownloadFileName();
		bool IsBinaryUpdate { get; set; }
		void WriteTrace(object trace);
		string ModelType { get; set; }
		string Announce { get; set; }
		string AnnounceContents { get; set; }
		string UpdateInfo { get; set; }
		string SettingInfo { get; set; }
		string BuyerCode { get; set; }
		string ProductCode { get; set; }
		string DisplayModelName { get; set; }
		string HiddenFirmwareVersion { get; set; }
		string ProductNumber { get; set; }
		string MNC_Num { get; set; }
		string GALSAREN_Num { get; set; }
	}

	public interface IHasChildContextMenu {
		ContextMenu BaseContextMenu { get; }
		ContextMenu ChildContextMenu { get; }
	}
	public interface ILoadingDeviceContents {
		bool isContentsLoadingCompleted { get; }
	}
	
	/// <summary>
	/// Thumbnail is a byte array and ThumbnailLength a separate UInt64, and nothing in the
	/// interface ties the two values together. ConInfo refers to an IDeviceConnectionInfo.
	/// </summary>
	public interface IMetaDataInfo_ {
		string AlbumArtist { get; set; }
		string Artist { get; set; }
		string AlbumTitle { get; set; }
		string TrackTitle { get; set; }
		string AlbumGenre { get; set; }
		string Composer { get; set; }
		string Description { get; set; }
		string Year { get; set; }
		string AudioCodec { get; set; }
		string VideoCodec { get; set; }
		UInt64 FileSize { get; set; }
		int TrackNumber { get; set; }
		int Duration { get; set; }
		int Bitrate { get; set; }
		int Samplingrate { get; set; }
		string SourcePath { get; set; }
		System.DateTime TimeCreation { get; set; }
		System.DateTime TimeLastAccess { get; set; }
		System.DateTime TimeLastWrite { get; set; }
		byte[] Thumbnail { get; set; }
		UInt64 ThumbnailLength { get; set; }
		int Width { get; set; }
		int Height { get; set; }
		System.DateTime TimeShooting { get; set; }
		IDeviceConnectionInfo ConInfo { get; set; }
	}
	/// <summary>
	/// Subscribers to OnMetafileCreater receive an int action type and a response string.
	/// </summary>
	public delegate void MetafileCreateHandler(int ActionType, string ResponseBody);

	/// <summary>
	/// CreateMetaFile and its Ready, Cancel and Finish forms, and DeleteMetaFile, all share one
	/// parameter list. StatusReadyMetaFile and ImportMetaFile each have a second overload that
	/// takes an IDeviceHelper in place of Framework.IDeviceHost.
	/// </summary>
	public interface IMetaFileCreater {
		event MetafileCreateHandler OnMetafileCreater;
		void CreateMetaFile(Framework.IDeviceHost deviceHost, string category, string filetype, int count, string id);
		void CreateReadyMetaFile(Framework.IDeviceHost deviceHost, string category, string filetype, int count, string id);
		void CreateCancelMetaFile(Framework.IDeviceHost deviceHost, string category, string filetype, int count, string id);
		void CreateFinishMetaFile(Framework.IDeviceHost deviceHost, string category, string filetype, int count, string id);
		void StatusReadyMetaFile(Framework.IDeviceHost deviceHost, string category);
		void StatusReadyMetaFile(IDeviceHelper deviceHost, string category);
		void DeleteMetaFile(Framework.IDeviceHost deviceHost, string category, string filetype, int count, string id);
		void ImportMetaFile(Framework.IDeviceHost deviceHost, string category, string filetype, int count, string filenames);
		void ImportMetaFile(IDeviceHelper deviceHelper, string category, string filetype, int count, string filenames);
		bool GetdataEngineStatus();
		void DeInit();
	}

	/// <summary>
	/// A tree: a caller reaches the children by taking FirstChild and then following NextSibling
	/// from each item, and ChildItemCount gives how many children there are.
	/// </summary>
	public interface IProfileItem {
		int ChildItemCount { get; }
		string name { get; }
		IProfileItem FirstChild { get; }
		IProfileItem NextSibling { get; }
		string GetItemValue();
		string GetText();
		string GetAttribute(string attr);
	}

	/// <summary>
	/// Adds a task provider and an untyped Parameter to the IDeviceJob members, so whoever reads
	/// Parameter must cast it.
	/// </summary>
	public interface ISyncJob : IDeviceJob {
		MainUI.ITaskProvider provider { get; set; }
		object Parameter { get; set; }
	}

	/// <summary>
	/// Bit values: Recursive 1, SendCommand 2, IgnoreNomedia 4, IgnoreSysFolder 8, GetWithMetaInfo
	/// 16, kGetOption_MultimediaPodcastHasPostData 32, FileOnly 4096, LO_NORECURSIVE 8192, KEEP
	/// 16384, EXCLUDE_PIM_DIR 32768. Test a bit with (value &amp; bit) != 0.
	/// </summary>
	public enum ListingOption {
		None = 0,
		Recursive = 1 << 0,
		SendCommand = 1 << 1,
		IgnoreNomedia = 1 << 2,
		IgnoreSysFolder = 1 << 3,
		GetWithMetaInfo = 1 << 4,

		Basic = Recursive,
		ForPims = SendCommand | IgnoreNomedia,
		/// <summary>
		/// Recursive | GetWithMetaInfo = 1 | 16 = 17.
		/// </summary>
		ForDevicePlugin = Recursive | GetWithMetaInfo,

		/// <summary>
		/// 0xFF is 255, which sets only bits 0 to 7. It therefore includes the bit-5 member (32)
		/// but none of FileOnly, LO_NORECURSIVE, KEEP or EXCLUDE_PIM_DIR.
		/// </summary>
		All = 0xFF,
		// Names that the file service part (105) uses for the members above.
		RECURSIVE = Recursive,
		// Names that the device service (104) uses.
		Null = None,
		/// <summary>
		/// 1 &lt;&lt; 12 = 4096. LO_FILE below is the same bit under another name.
		/// </summary>
		FileOnly = 1 << 12,
		// Names that the sync providers (116) use.
		kGetOption_MultimediaPodcastHasPostData = 1 << 5,
		// Names that the device host (071) uses.
		NONE = None,
		LO_FILE = FileOnly,
		LO_NORECURSIVE = 1 << 13,
		KEEP = 1 << 14,
		EXCLUDE_PIM_DIR = 1 << 15
	}

	/// <summary>
	/// Implicit numbering runs from Opened = 0 through FunctionLock = 3, then MDM_LOCKED = 4,
	/// REQUEST_LOCK_BACKUP = 5 and REQUEST_LOCK_INSTALLATION = 6. A member left at zero or default
	/// reads as Opened.
	/// </summary>
	public enum LockInfo {
		Opened = 0,
		Locked,
		DeviceLock,
		FunctionLock,
		// Names that the device management part (033) uses: its own kinds first, then its names for the members above.
		MDM_LOCKED,
		REQUEST_LOCK_BACKUP,
		REQUEST_LOCK_INSTALLATION,
		/// <summary>
		/// Each alias takes its target's number. A switch therefore cannot list both Opened and
		/// UNLOCKED as case labels, because C# rejects duplicate case values. For a shared value,
		/// Enum.ToString may return any one of the names.
		/// </summary>
		UNLOCKED = Opened,
		NOT_LOCKED = Opened,
		UNLOCK = Opened,
		NOT_LOCK = Opened,
		STATUS_UNLOCK = Opened,
		LOCK = Locked,
		LOCKED = Locked,
		DM_LOCK_MODE_DEVICE = DeviceLock,
		DEVICE_LEVEL_LOCK = DeviceLock,
		DM_LOCK_MODE_FUNCTION = FunctionLock,
		FUNCTION_LEVEL_LOCK = FunctionLock,
		// Names that the device data service (024/107) uses.
		LOCK_INFO_ENABLED = Locked,
		// Names that the device service (104) uses.
		Normal = NOT_LOCKED,
		/// <summary>
		/// On equals LOCKED, which is 1. UseLimit is REQUEST_LOCK_INSTALLATION + 1 = 7, so
		/// inserting a member before REQUEST_LOCK_INSTALLATION would shift both.
		/// </summary>
		On = LOCKED,
		// Names that the device host (071) uses.
		UseLimit = REQUEST_LOCK_INSTALLATION + 1
	}

	/// <summary>
	/// A value left at zero or default reads as Fail.
	/// </summary>
	public enum LockInfoRet {
		Fail = 0,	//common error
		Expired = 1,	//expired
		None = 2,   // None event
		Success = 3,	//success
		PasswordNoty = 4,	// wrong password
		CountOver = 5,	// too many wrong tries,
		// Names that the device service (104) uses.
		OK = Success,
		/// <summary>
		/// ERROR is Fail, which is 0. INVALID_PASSWORD and MismatchPassword are both 4. CANCELED is
		/// 0x7100, which is 28928.
		/// </summary>
		ERROR = Fail,
		INVALID_PASSWORD = PasswordNoty,
		CANCELED = 0x7100,
		// Names that the device host (071) uses.
		MismatchPassword = PasswordNoty,
		/// <summary>
		/// 0x7101 is 28929. LockResponseInfo uses the same number for FAIL_4, so the meaning
		/// depends on which enum the number is read as.
		/// </summary>
		DeviceNotConnected = 0x7101
	}

	/// <summary>
	/// Success is 0 here, so a value left at zero or default reads as Success.
	/// </summary>
	public enum LockResponseInfo {
		Success = 0,
		Failed = 1, //common error
		Expired = 2,	//expired
		None = 3,   // None event
		// Names that the device management part (033) uses: its own kinds first, then its names for the members above.
		RESPONSE_CONNECTED,
		/// <summary>
		/// These implicit members continue after None = 3: RESPONSE_CONNECTED is 4,
		/// RESPONSE_PROCESSING 5, RESPONSE_WRONG_PASSWORD 6, and Lock 7.
		/// </summary>
		RESPONSE_PROCESSING,
		RESPONSE_WRONG_PASSWORD,
		Lock,
		SUCCESS = Success,
		OK = Success,
		CHECK_OK = Success,
		LOCK_RESPONSE_SUCCESS = Success,
		Error = Failed,
		CHECK_FAIL = Failed,
		LOCK_RESPONSE_FAIL = Failed,
		LOCK_RESPONSE_TIMEOUT = Expired,
		RESPONSE_DEFAULT = None,
		UNDEFINED = None,
		// Names that the device data service (024/107) uses.
		LOCK_INFO_NONE = None,
		// Names that the device service (104) uses.
		ERROR = Error,
		/// <summary>
		/// The explicit codes run from 0x7100 to 0x7107 (28928 to 28935). NotMatch repeats NO_MATCH
		/// = 0x7103.
		/// </summary>
		CANCELED = 0x7100,
		FAIL_4 = 0x7101,
		INVALID_PASSWORD = RESPONSE_WRONG_PASSWORD,
		Locked = Lock,
		NEW = 0x7102,
		NO_MATCH = 0x7103,
		// Names that the device host (071) uses.
		NotMatch = NO_MATCH,
		/// <summary>
		/// Another name for None, which is 3.
		/// </summary>
		LOCK_RESPONSE_INFO_DISABLED_NONE = None,
		RESET = 0x7104,
		ReEnter = 0x7105,
		InputUnlocked = 0x7106,
		Unlock = 0x7107
	}

	/// <summary>
	/// As a struct, assignment and argument passing copy every field. A default value holds null
	/// strings and a false isSubscriptionUser.
	/// </summary>
	public struct LoginProperty {
		public string userID;
		public bool isSubscriptionUser;
		public string beginTime;
		public string expireTime;
		public string deviceSerial_1;
		public string deviceSerial_2;
	}

	/// <summary>
	/// ActionState values run None 0, Ready 1, Success 2 and Fail 3.
	/// </summary>
	public enum MtpUtilActionState {
		None = 0,
		Ready = 1,
		Success = 2,
		Fail = 3,
		// Names that the device host (071) uses.
		Processing = Fail + 1,
		/// <summary>
		/// Counted from Fail: Processing is 4 and Compile is 5.
		/// </summary>
		Compile = Processing + 1
	}

	/// <summary>
	/// Explicit values 0 to 9.
	/// </summary>
	public enum MtpUtilActionType {
		None = 0,
		Export_Ready = 1,
		Export = 2,
		Export_Obex = 3,
		Export_Finish = 4,
		Import_GetObexStatus = 5,
		Import_Ready = 6,
		Import_Asyncreate = 7,
		Import_Listing = 8,
		// Names that the device data service (024/107) uses.
		Import = 9,
		// Names that the device host (071) uses.
		ConverstaionTransferInit = Import + 1,
		/// <summary>
		/// Counted on from Import = 9: ConverstaionTransferInit is 10, ConverstaionTransfer 11,
		/// Import_Aobex_Listing 12 and Import_Mkdir 13.
		/// </summary>
		ConverstaionTransfer = ConverstaionTransferInit + 1,
		Import_Aobex_Listing = ConverstaionTransfer + 1,
		Import_Mkdir = Import_Aobex_Listing + 1
	}

	/// <summary>
	/// A value left at zero or default reads as Ok.
	/// </summary>
	public enum MtpUtilDataStatus {
		Ok = 0,
		Busy = 1,
		Fail = 2,
		Mem = 3,
		NotFound = 4,
		None = 5,
		// Names that the device data service (024/107) uses.
		Idle = 6,
		/// <summary>
		/// NoData below is Cancel + 1, which is 11.
		/// </summary>
		Complete = 7,
		Preparing = 8,
		InProgress = 9,
		Cancel = 10,
		// Names that the device host (071) uses.
		NoData = Cancel + 1,
		/// <summary>
		/// DeviceMemoryFull shares 3 with Mem, and Success shares 0 with Ok.
		/// </summary>
		DeviceMemoryFull = Mem,
		Success = Ok
	}

	/// <summary>
	/// Explicit values 0 through 32. The four aliases at the end reuse Ringtone 11, CallLog 1,
	/// Storyalbum 7 and BgImage 2.
	/// </summary>
	public enum MtpUtilDataType {
		None = 0,
		CallLog = 1,
		BgImage = 2,
		Alarm = 3,
		SHealth = 4,
		NMemo = 5,
		LifeTimes = 6,
		Storyalbum = 7,
		LocationServiceVzw = 8,
		WIFI = 9,
		LockScreen = 10,
		Ringtone = 11,
		Radio = 12,
		// Names that the device data service (024/107) uses.
		Photos = 13,
		Videos = 14,
		SWP = 15,
		SWI = 16,
		SSH = 17,
		SSA = 18,
		SRA = 19,
		SNS = 20,
		SLV = 21,
		SLS = 22,
		SCL = 23,
		SAL = 24,
		Others = 25,
		NMM = 26,
		Music = 27,
		Memo = 28,
		GPS = 29,
		Ebook = 30,
		Downloaded_application = 31,
		Document = 32,
		// Names that the device host (071) uses.
		AsyncRingotone = Ringtone,
		Calllog = CallLog,
		StoryAlbum = Storyalbum,
		Wallpaper = BgImage
	}

	/// <summary>
	/// Copied whole on assignment. The maximum fields default to zero and formatType to null.
	/// </summary>
	public struct MusicFormatInfo {
		public string formatType;
		public int maxBitrate;
		public int maxSamplingRate;
		public UInt64 maxFileSize;
	}

	/// <summary>
	/// Opening is 0, so a default value reads as Opening. The implicit values are Opened 1, Closing
	/// 2 and Closed 3, and ONLY_MEID below is Closed + 1 = 4.
	/// </summary>
	public enum OpenState {
		Opening = 0,
		Opened,
		Closing,
		Closed,
		// Names that the device management part (033) uses: its own kinds first, then its names for the members above.
		OPENED = Opened,
		/// <summary>
		/// CLOSING and CloseStarted are both 2, and CLOSED and CloseCompleted are both 3.
		/// </summary>
		CLOSING = Closing,
		CLOSED = Closed,
		// Names that the device service (104) uses.
		CloseStarted = Closing,
		CloseCompleted = Closed,
		// Names that the device host (071) uses.
		Open = Opened,
		ONLY_MEID = Closed + 1
	}

	/// <summary>
	/// NotEqual 0, Equal_Name 1, Equal_All 2.
	/// </summary>
	public enum OverrapEnum {
		NotEqual,
		Equal_Name,//filename
		Equal_All,//filepath,filename,
		// Names that the device service (104) uses.
		New = NotEqual,
		/// <summary>
		/// Same shares 2 with Equal_All, Overwrite shares 1 with Equal_Name, and New shares 0 with
		/// NotEqual.
		/// </summary>
		Same = Equal_All,
		Overwrite = Equal_Name,
	}

	/// <summary>
	/// The value is explicit, and an enum needs a cast to int wherever an int is asked for.
	/// </summary>
	public enum PROFILECATEGORY_ALLFILES {
		DisableOption = 1507328,
	}

	/// <summary>
	/// The values run consecutively from DefaultInternalFolder, one step each, up to
	/// DefaultOspFolder.
	/// </summary>
	public enum PROFILECATEGORY_ASTORE {
		DefaultInternalFolder = 86016,
		DefaultExternalFolder = 86017,
		NativeAppMaxCount = 86018,
		NativeWidgetMaxCount = 86019,
		JavaAppMaxCount = 86020,
		DefaultOspFolder = 86021,
	}
}
