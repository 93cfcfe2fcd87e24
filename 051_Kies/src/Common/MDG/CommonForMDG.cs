using System;
using System.Runtime.InteropServices;

namespace Kies.Common.MDG
{
	/////////////////////////////////////////////////////////
	// enums
	public enum MEDIATYPE
	{
		MEDIATYPE_UNK = 0x0,
		MEDIATYPE_IMAGE,
		MEDIATYPE_VIDEO,
		MEDIATYPE_SOUND,
		MEDIATYPE_BOOKMARK,
		MEDIATYPE_CONFIG,
		MEDIATYPE_SYSTEM,
		MEDIATYPE_APPLICATION,
		MEDIATYPE_DRM,
		MEDIATYPE_MUSICPLAYLIST,
		MEDIATYPE_NAVIGATION,
		MEDIATYPE_JAVA,
		MEDIATYPE_MUSICSETTING,
		MEDIATYPE_PHOTOSETTING,
		MEDIATYPE_VIDEOSETTING,
		MEDIATYPE_OTHERSETTING,
		MEDIATYPE_OTHERPHONESETTING,
		MEDIATYPE_WIDGET,
		MEDIATYPE_MINIDIARY,
		MEDIATYPE_PENMEMO,
		MEDIATYPE_EBOOK,
		MEDIATYPE_EBOOKSETTING,
		MEDIATYPE_SMEMO,
		MEDIATYPE_SNOTE,
		MEDIATYPE_SMEMO2,
		MEDIATYPE_TMEMO2,
		// The names that the CalleVex backup dialogs use for the kinds above.
		MEDIA_NONE = MEDIATYPE_UNK,
		MEDIATYPE_UNKNOWN = MEDIATYPE_UNK,
		MEDIA_MUSIC = MEDIATYPE_SOUND,
		MEDIATYPE_AUDIO = MEDIATYPE_SOUND,
		MEDIA_PHOTO = MEDIATYPE_IMAGE,
		MEDIATYPE_PHOTO = MEDIATYPE_IMAGE,
		MEDIA_VIDEO = MEDIATYPE_VIDEO,
		MEDIA_BOOKMARK = MEDIATYPE_BOOKMARK,
		bookmark = MEDIATYPE_BOOKMARK,
		MEDIA_CONFIGURATION = MEDIATYPE_CONFIG,
		CONFIG = MEDIATYPE_CONFIG,
		// The firmware-update backup's names.
		MEDIATYPE_NONE = MEDIATYPE_UNK,
		MEDIATYPE_CONFIGURATION = MEDIATYPE_CONFIG,
		// Names that the device host (071) uses.
		OTHER = MEDIATYPE_TMEMO2 + 1,
		WIDER = OTHER + 1,
		AGENT_APP = WIDER + 1,
		LANGUAGE_PACK = AGENT_APP + 1,
		LAUNCHER_THEME = LANGUAGE_PACK + 1,
		CHARGING_PLATE = LAUNCHER_THEME + 1,
		TTS = CHARGING_PLATE + 1,
		TASK = TTS + 1,
		SKIN = TASK + 1,
		TEMPLATE = SKIN + 1,
		IMAGE = MEDIATYPE_IMAGE,
		PHOTO = MEDIATYPE_IMAGE,
		MUSIC = MEDIATYPE_SOUND,
		MEDIA_TYPE_MUSIC = MEDIATYPE_SOUND,
		VIDEO = MEDIATYPE_VIDEO,
		E_BOOK = MEDIATYPE_EBOOK,
		SNOTE = MEDIATYPE_SNOTE,
		SMEMO = MEDIATYPE_SMEMO,
		TMEMO = MEDIATYPE_TMEMO2,
		MINIDIARY = MEDIATYPE_MINIDIARY,
		MEDIA_TYPE_UNDEFINED = MEDIATYPE_UNK
	}

	public enum MESSAGEBOX_TYPE
	{
		MSGBOX_UNKNOWN = 0x0,
		MSGBOX_INBOX,
		MSGBOX_DRAFT,
		MSGBOX_OUTBOX,
		MSGBOX_SENT,
		MSGBOX_ARCHIVE,
		MSGBOX_TEMPLATES,
		MGSBOX_MYFOLDER
	}

	public enum MESSAGE_CLASS
	{
		MESSAGE_PERSONAL = 0x0,
		MESSAGE_ADVERTISEMENT,
		MESSAGE_INFORMATIONAL,
		MESSAGE_AUTO,
		MESSAGE_UNDEFINE
	}

	public enum MESSAGE_DRM
	{
		MESSAGE_NODRM = 0x0,
		MESSAGE_FORWARDLOCK,
		MESSAGE_COMBINEDDELIVERY,
		MESSAGE_SEPARATEDELIVERY
	}

	public enum MESSAGE_FLAGS
	{
		MESSAGE_FLAGS_UNDEFINE = 0x0,
		MESSAGE_READ = 0x1,
		MESSAGE_FORWARDED = 0x2,
		MESSAGE_REPLIED = 0x4,
		MESSAGE_DELETED = 0x8,
		MESSAGE_FLAGGED = 0x10
	}

	public enum MESSAGE_PERSON
	{
		MESSAGE_NONE = 0x0,
		MESSAGE_SENDER,
		MESSAGE_RECEIVERS,
		MESSAGE_CC,
		MESSAGE_BCC
	}

	public enum MESSAGE_PRIORITY
	{
		MESSAGE_NOTSET = 0x0,
		MESSAGE_LOW,
		MESSAGE_MEDIUM,
		MESSAGE_HIGH
	}

	public enum MESSAGE_TYPE
	{
		MSGITEM_UNKNOWN = 0x0,
		MSGITEM_SMS,
		MSGITEM_MMS,
		MSGITEM_EMAIL,
		MSGITEM_EMS,
		MSGITEM_SOS,
		MSGITEM_DELIVERYREPORT,
		MSGITEM_INET
	}

	public enum NPS_RULE
	{
		None = 0x00,
		Daily,
		Weekly,
		Monthly,
		MonthlyNth,
		Yearly,
		YearlyNth
	}

	public enum PROGRESS_STATUS
	{
		UNDEF = 0x0,
		START,
		PROGRESS,
		PROGRESS_ITEM,
		END
	}

	/// <summary>
	/// The file flag (SBUManager.FileFlag) of what an opened backup file hands out: ALL is the
	/// flag SBUManager.Clear sets, every kind of content.
	/// </summary>
	public enum SBU_MODE : uint
	{
		ALL = 7
	}

	public enum SBUTYPE
	{
		eTypeA = 0x0,
		eTypeB,
		// The CalleVex backup dialogs' name of a content kept whole as one block.
		BLOCK = eTypeB,
		// The firmware-update backup's name of a content kept as one block whose file it copied
		// into its backup folder.
		SBU_FOLDER = eTypeB,
		// The device host's (071) names of a content kept as one block, and of its additional-info
		// block (SBUManager writes and loads either only as eTypeB).
		SBUCONTACT = eTypeB,
		SBU_ADDINFO = eTypeB
	}

	public enum STORAGETYPE
	{
		STORAGETYPE_PHONE = 0x0,
		STORAGETYPE_PHONE_EX,
		STORAGETYPE_SD,
		STORAGETYPE_SD2,
		// The CalleVex backup dialogs' name of the phone's own memory.
		STORAGE_INTERNAL = STORAGETYPE_PHONE,
		// The firmware-update backup's name of it.
		STORAGE_PHONE = STORAGETYPE_PHONE,
		// Names that the device host (071) uses.
		INTERNAL = STORAGETYPE_PHONE,
		UNDEFINED = 4
	}

	/////////////////////////////////////////////////////////
	// Structures
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct MemoField_Import
	{
		public IntPtr content;
		public IntPtr createDT;
		public IntPtr attribute;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Organizer_Import
	{
		public IntPtr name;
		public IntPtr unit;
		public IntPtr pos;
	}

	/// <summary>
	/// Field order and types must match the native header exactly, since marshalling reads it by
	/// position.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct SBUHeader_Import
	{
		public IntPtr strSerial;
		public IntPtr strHWName;
		public IntPtr strModelName;
		public IntPtr strSWVersion;
		public IntPtr strUserdLanguage;
		public Int32 nPhonebookCnt;
		public Int32 nPhonebookGroupCnt;
		public Int32 nCalendarCnt;
		public Int32 nSMSCnt;
		public Int32 nMMSCnt;
		public Int32 nMemoCnt;
		public Int32 nImageCnt;
		public Int32 nVideoCnt;
		public Int32 nAudioCnt;
		public Int32 nOtherCnt;
		public Int32 nApplicationCnt;
		public Int32 nDRMCnt;
		public Int32 nMusicPlaylistCnt;
		public Int32 nNavigationCnt;
		public Int32 nJAVACnt;
		public Int32 nWidgetCnt;
		public Int32 nEbookCnt;
		public Int32 nSnoteCnt;
		/// <summary>
		/// The two memo counts before nFileSize are absent from the plugin-side copy of this
		/// struct, so the two layouts are not interchangeable.
		/// </summary>
		public Int32 nSMemo2Cnt;
		public Int32 nTmemo2Cnt;
		/// <summary>
		/// 64-bit so archive sizes above 4 GB fit.
		/// </summary>
		public UInt64 nFileSize;
	}

	/////////////////////////////////////////////////////////
	// Delegates
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate int PROGRESS_NOTIFY( ref ProgressInfo pInfo );
}
