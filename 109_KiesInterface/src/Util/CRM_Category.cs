namespace Kies.Interface.Util
{
	/// <summary>
	/// Starts at 1; BackupRestore is set to 21, so 20 is skipped and MDG and later members count on
	/// from 22.
	/// </summary>
	public enum CRM_Category
	{
		MainFrame = 1,
		PC_Music,
		PC_Photo,
		PC_Video,
		PC_EBook,
		PC_Podcast,
		Device_Main,
		Device_Music,
		Device_Photo,
		Device_Video,
		Device_EBook,
		Device_Podcast,
		Device_Contact,
		AppStore,
		MusicStore,
		FUS,
		Install,
		Sync,
		Transfer,
		/// <summary>
		/// Explicit 21 leaves a gap after Transfer = 19.
		/// </summary>
		BackupRestore = 21,
		MDG,
		LiveUpdate,
		Authoring,
		StoryAlbum,
		// Names that the file service part (105) uses for the members above.
		Video = PC_Video,
		// Name that the device music plug-in (059) uses for a member above.
		MEDIA = Device_Music,
		// Names that the device service (104) uses.
		APPSTORE_ACTION = AppStore,
		CRM_188_Transfer = Transfer,
		UX_CLICK_ACTION = 0x7100,
		// Names that the device host (071) uses.
		CRM_SYNC = Sync,
		CRM_DCONTACT = Device_Contact,
		DMain = Device_Main,
		BNR = BackupRestore,
		USAGE = 0x7101,
		MultimediaSync = 0x7102,
		OptimizedBackup = 0x7103
	}
}
