/*
 * Holds numeric codes for usage actions, grouped by feature area. Most enums start at 1, some take
 * explicit values, and several add alias names that share values with earlier members.
 */
namespace Kies.Interface.Util
{
	#region MainAction

	public enum MainAction
	{
		ErrorLog = 1,
		RunCount,
		LastUsedPlugin,
		AutoRun,
		AutoConvert,
		UpdateDuration,
		SelectedPlugin,
		AllShareInstall,
		TrayAgentRunCount,
		WifiTrayAgentRunCount,
		// Names that the device service (104) uses.
		FILE = 0x7100,
	}

	public enum InstallerAction
	{
		Install = 1,
		HWCPU,
		HWMemory,
		OSVer,
		RegionCode,
		LangCode,
		dotNETVer,
		BrowserVer,
		InstallDuration,
		OutlookVer,
		IsAdmin
	}
	#endregion MainAction

	#region DPlugin Define

	public enum DMainAction
	{
		DeviceName = 1,
		AutoSync,
		FileCopyTarget,
		Backup,
		Restore,
		KiesViaWiFi,
		FirmUpgrade,
		ConnectStatus,
		// Names that the device host (071) uses.
		RESTORE = Restore,
		/// <summary>
		/// ConnectStatus is 8, counting from DeviceName = 1, so PreBackup is 9.
		/// </summary>
		PreBackup = ConnectStatus + 1
	}

	public enum DMusicAction
	{
		Play = 1,
		CreatePlaylist,
		AddPlaylistItem,
        // Name that the device music plug-in (059) uses for a member above.
        PLAY = Play,
	}

	public enum DVideoAction
	{
		Preview = 1
	}

	public enum DPhotoAction
	{
		Preview = 1
	}

	public enum DContactAction
	{
		Import = 1,
		Export,
		Load,
		Save,
		LoadSIM,
		SaveSIM,
		SaveToDevice,
		// Names that the device host (071) uses.
		IMPORT_FROM_PC = Import,
		IMPORT_FROM_SIM = LoadSIM,
		LOCAL_TO_SIM = SaveSIM,
		LOCAL_TO_DEVICE = SaveToDevice,
		/// <summary>
		/// SaveToDevice is 7, counting from Import = 1, so IMPORT_FROM_PHONE, DEVICE_TO_SIM and
		/// DEVICE_TO_PHONE are 8, 9 and 10.
		/// </summary>
		IMPORT_FROM_PHONE = SaveToDevice + 1,
		DEVICE_TO_SIM = SaveToDevice + 2,
		DEVICE_TO_PHONE = SaveToDevice + 3
	}

	public enum DEbookAction
	{
		OpenFile = 1,
		EbookRun,
		TransferEBook,
		ListView,
		ThumbnailView
	}

	#endregion DPlugin Define

	#region PlugIn Action

	public enum PCMusicAction
	{
		PlayMusic = 1,
		ListView,
		ThumbnailView,
		DetailView,
		OpenSideRichInfo,
		SideAreaGetRichInfo,
		OpenMoreRichInfo,
		RichinfoAlbum,
		RichinfoArtist,
		RichInfoMedia,
		SearchMusicToBuy,
		NewPlaylist,
		NewSmartPlaylist,
		SelectAllList,
		SelectPlaylist,
		SelectSmartPlaylist,
		GetLyrics,
		SearchLyrics,
		ViewLyrics,
		DeleteLyrics
	}

	public enum AppStoreAction
	{
		AppsSaveToDeviceSuccess = 1,
		AppsSaveToDeviceFail,
		// Names that the device service (104) uses.
		KIES_INTERNAL_FILE_TRANSFER = AppsSaveToDeviceSuccess,
		KIES_INTERNAL_FILE_TRANSFER_FAIL = AppsSaveToDeviceFail,
	}

	public enum PCEbookAction
	{
		OpenFile = 1,
		EbookRun,
		TransferEBook,
		ListView,
		ThumbnailView,
		DetailView
	}

	public enum AuthoringAction
	{
		/// <summary>
		/// Unlike the other action enums, this one starts at 0, so Save is 1 and MyComputerRunCount
		/// is 3.
		/// </summary>
		CollageRunCount = 0,
		Save,
		ClipRunCount,
		MyComputerRunCount
	}

	#endregion PlugIn Action

	/// <summary>
	/// Implicit members take the previous value plus one, so CannotConnect is 2, DeviceNoResponse
	/// is 16 and NotSupportBluetooth is 17. The hex values 0x12 and 0x14 are 18 and 20.
	/// </summary>
	public enum ConnectionActionParam
	{
		Success = 0,
		CannotStartDeviceService,
		CannotConnect,
		NotSupportedConnection = 4,
		NotSupportedDevice1 = 8,
		DeviceNoSIM = 15,
		DeviceNoResponse,
		NotSupportBluetooth,
		DeviceManagerError = 0x12,
		ITPolicyError = 0x14,
		DeviceNotIdle = 24,

		//WindowMobile Active Sync Status Value 23 ~ 31
		WindowMobileActiveSyncInstallGuide = 31
	}

	public enum MDGAction
	{
		MDG_Phonebook = 1,
		MDG_Calendar,
		MDG_Memo,
		MDG_SMS,
		MDG_MMS,
		MDG_Music,
		MDG_Photo,
		MDG_Video,
		MDG_Podcast,
		MDG_UNKNOWN
	}

	public enum MDGInfoAction
	{
		/// <summary>
		/// Starting at 100 keeps these codes, 100 to 104, apart from MDGAction's 1 to 10.
		/// </summary>
		MDG_Country = 100,
		MDG_Excute,
		MDG_SourceDeviceName,
		MDG_TargetDeviceName,
		MDG_ThirdParty
	}

	#region Backup Restore

	public enum BackUpAction
	{
		/// <summary>
		/// Values are positional, from 1 to 27. Inserting a member mid-list renumbers every member
		/// after it.
		/// </summary>
		Backup_cat_Phonebook = 1,
		Backup_cat_Calendar,
		Backup_cat_Memo,
		Backup_cat_Task,
		Backup_cat_Message,
		Backup_cat_Email,
		Backup_cat_Configuration,
		Backup_cat_Bookmark,
		Backup_cat_Minidiary,
		Backup_cat_Music,
		Backup_cat_Photo,
		Backup_cat_Video,
		Backup_cat_Others,
		Backup_cat_Account,
		Backup_cat_Network,
		Backup_cat_Call,
		Backup_cat_Application,
		Backup_cat_Navigation,
		Backup_cat_DRM,
		Backup_cat_PenMemo,
		Backup_cat_EBook,
		Backup_cat_SMemo,
		Backup_cat_SNote,
		Backup_cat_SPlanner,
		Backup_cat_SMemo2,
		Backup_cat_TMemo2,
		Backup_cat_SNote3
	}
	#endregion Backup Restore
}
