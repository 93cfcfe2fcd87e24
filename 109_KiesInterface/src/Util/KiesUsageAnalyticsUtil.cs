/*
 * Declares integer action codes, grouped by feature, for photo, podcast and video actions, restore
 * categories, story album counts, sync operations and file transfers, with no logic of their own.
 * Most sequences start at 1, RestoreAction at 100 and StoryAlbumAction at 0. SyncAction and
 * TransferAction also carry second names that share values with earlier members, and members
 * pinned to explicit values.
 */
namespace Kies.Interface.Util
{
	public enum PCPhotoAction
	{
		/// <summary>
		/// Numbering runs 1 to 14 in declaration order, so inserting a member moves the code of
		/// every later one.
		/// </summary>
		OpenPhoto = 1,
		ListView,
		ThumbnailViewYear,
		ThumbnailViewMonth,
		ThumbnailViewDay,
		ThumbnailViewTag,
		ThumbnailViewFolder,
		NewPlaylist,
		CreateTag,
		CheckStar,
		Rotation,
		Collage,
		PhotoEditorInstalltaion,
		PhotoEditorExecutionInKies
	}

	public enum PCPodcastAction
	{
		NewChannel = 1,
		Download
	}

	public enum PCVideoAction
	{
		/// <summary>
		/// Matches PCPhotoAction through CheckStar at 10, then diverges: VideoEncoding is 11 where
		/// PCPhotoAction has Rotation.
		/// </summary>
		PlayVideo = 1,
		ListView,
		ThumbnailViewYear,
		ThumbnailViewMonth,
		ThumbnailViewDay,
		ThumbnailViewTag,
		ThumbnailViewFolder,
		NewPlaylist,
		CreateTag,
		CheckStar,
		VideoEncoding,
		VideoEditorInstalltaion,
		VideoEditorExecutionInKies
	}

	public enum RestoreAction
	{
		/// <summary>
		/// Codes run 100 to 126; for example Restore_cat_SNote3 is 100 + 26 = 126.
		/// </summary>
		Restore_cat_Phonebook = 100,
		Restore_cat_Calendar,
		Restore_cat_Memo,
		Restore_cat_Task,
		Restore_cat_Message,
		Restore_cat_Email,
		Restore_cat_Configuration,
		Restore_cat_Bookmark,
		Restore_cat_Minidiary,
		Restore_cat_Music,
		Restore_cat_Photo,
		Restore_cat_Video,
		Restore_cat_Others,
		Restore_cat_Account,
		Restore_cat_Network,
		Restore_cat_Call,
		Restore_cat_Application,
		Restore_cat_Navigation,
		Restore_cat_DRM,
		Restore_cat_PenMemo,
		Restore_cat_EBook,
		Restore_cat_SMemo,
		Restore_cat_SNote,
		Restore_cat_SPlanner,
		Restore_cat_SMemo2,
		Restore_cat_TMemo2,
		Restore_cat_SNote3
	}

	public enum StoryAlbumAction
	{
		/// <summary>
		/// Has no initializer, so codes start at 0: DownloadCount is 0 and SaveToPCCount is 4.
		/// </summary>
		DownloadCount,
		AlbumOpenCount,
		AddDevicePluginCount,
		AddPCLibraryCount,
		SaveToPCCount
	}

	public enum SyncAction
	{
		OutlookContactSync = 1,
		OutlookAppointmentSync,
		OutlookMemoSync,
		GoogleContactSync,
		YahooContactSync,
		WinAddrSync,
		WinContactSync,
		OutlookContactSyncAllFolder,
		OutlookContactSyncWithGroup,
		OutlookAppointmentSyncAllFolder,
		OutlookAppointmentSyncPeriod,
		PhotoSync,
		MusicSync,
		VideoSync,
		PodCastSync,
		EbookSync,
		ImportContact,
		ImportAppointment,
		ImportTimetable,
		ImportMemo,
		ImportMydiary,
		ImportMessage,
		ExportContact,
		ExportAppointment,
		ExportTimetable,
		ExportMemo,
		ExportMydiary,
		ExportMessage,
		Device2DeviceContact,
		Device2DeviceAppointment,
		ImportContactFileType,
		ImportAppointmentType,
		ExportContactFileType,
		ExportAppointmentType,
		ImportMusic,
		ImportVideo,
		ImportPhoto,
		ExportMusic,
		ExportVideo,
		ExportPhoto,
		OutlookTodoSync,
		OutlookTodoSyncAllFolder,
		OutlookTodoSyncPeriod,
		OutlookMemoSyncAllFolder,
		// Names that the device host (071) uses.
		SYNC_CONTACT = OutlookMemoSyncAllFolder + 1,
		SYNC_SCHEDULE = SYNC_CONTACT + 1,
		SYNC_MEMO = SYNC_SCHEDULE + 1,
		SYNC_TASK = SYNC_MEMO + 1,
		SYNC_MESSAGE = SYNC_TASK + 1,
		BNR_CONTACT_DTOP = SYNC_MESSAGE + 1,
		BNR_SCHEDULE_DTOP = BNR_CONTACT_DTOP + 1,
		BNR_MEMO = BNR_SCHEDULE_DTOP + 1,
		BNR_MESSAGE = BNR_MEMO + 1,
		BNR_TASK = BNR_MESSAGE + 1,
		IMPORT = BNR_TASK + 1,
		/// <summary>
		/// These aliases reuse existing values, such as PhotoSync 12 and Device2DeviceContact 29,
		/// so converting such a value back to a name may give either name.
		/// </summary>
		MultimediaMusicSync = MusicSync,
		MultimediaPhotoSync = PhotoSync,
		MultimediaVideoSync = VideoSync,
		PodcastSync = PodCastSync,
		BNR_CONTACT_DTOD = Device2DeviceContact,
		BNR_SCHEDULE_DTOD = Device2DeviceAppointment
	}

	public enum TransferAction
	{
		MusicSaveToPCFail = 1,
		MusicSaveToPCSuccess,
		MusicSaveToDeviceFail,
		MusicSaveToDeviceSuccess,
		PhotoSaveToPCFail,
		PhotoSaveToPCSuccess,
		PhotoSaveToDeviceFail,
		PhotoSaveToDeviceSuccess,
		VideoSaveToPCFail,
		VideoSaveToPCSuccess,
		VideoSaveToDeviceFail,
		VideoSaveToDeviceSuccess,
		VideoEncoding,
		AppsSaveToDeviceSuccess,
		/// <summary>
		/// This is 15, so the following Conv takes 16.
		/// </summary>
		AppsSaveToDeviceFail,
		// The conversion action that the file service part (105) counts.
		Conv,
		// Names that the device service (104) uses.
		Music_Transfer_ToPCFail = MusicSaveToPCFail,
		Music_Transfer_ToPCSuccess = MusicSaveToPCSuccess,
		Music_Transfer_ToDeviceFail = MusicSaveToDeviceFail,
		Music_Transfer_ToDeviceSuccess = MusicSaveToDeviceSuccess,
		Photo_Transfer_ToPCFail = PhotoSaveToPCFail,
		Photo_Transfer_ToPCSuccess = PhotoSaveToPCSuccess,
		Photo_Transfer_ToDeviceFail = PhotoSaveToDeviceFail,
		Photo_Transfer_ToDeviceSuccess = PhotoSaveToDeviceSuccess,
		/// <summary>
		/// Fixed at 0x7100 to 0x7103, far above the sequential codes, so adding members elsewhere
		/// does not shift them.
		/// </summary>
		Etc_Transfer_ToPCFail = 0x7100,
		Etc_Transfer_ToPCSuccess = 0x7101,
		Etc_Transfer_ToDeviceFail = 0x7102,
		Etc_Transfer_ToDeviceSuccess = 0x7103,
	}
}
