/*
 * Holds the enums, interop structs and delegates that the plugin exchanges with native backup
 * code, all in the nested namespace Kies.Plugin.MDGLib.CommonForMDG. Many names here also exist in
 * Kies.Common.MDG: MEDIATYPE, SBUTYPE, STORAGETYPE, the MESSAGE enums, NPS_RULE, PROGRESS_STATUS,
 * SBUHeader_Import, Organizer_Import, MemoField_Import and PROGRESS_NOTIFY. A file that imports
 * both namespaces must qualify these names, or the compiler reports an ambiguous reference. The
 * enum values are fixed by position or by explicit constants, so reordering members changes what a
 * stored or passed number means.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

using Kies.Common;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.MDG;
using System.Security.AccessControl;

namespace Kies.Plugin.MDGLib
{
	namespace CommonForMDG
	{
		/////////////////////////////////////////////////////////
		// enums
		public enum CALENDARITEM_TYPE
		{
			/// <summary>
			/// Implicit values run from 0 to 5, so CALTYPE_UNDEF is 5, and adding a member before
			/// it moves UNDEF.
			/// </summary>
			CALTYPE_SCHEDULE = 0x0,
			CALTYPE_ANNIVERSARY,
			CALTYPE_TODO,
			CALTYPE_MEMO,
			CALTYPE_EVENT,
			CALTYPE_UNDEF
		}

		public enum CALENDARITEM_CATEGORIES
		{
			/// <summary>
			/// NONE is -1, which keeps "no category" apart from SCHEDULE at 0. No member has the
			/// value 2, so (CALENDARITEM_CATEGORIES)2 has no name and Enum.IsDefined returns false
			/// for it.
			/// </summary>
			CAL_CATEGORIES_NONE = -1,
			CAL_CATEGORIES_SCHEDULE = 0x0,
			CAL_CATEGORIES_ANNIVERSARY = 0x1,
			CAL_CATEGORIES_MISCELLANEOUS = 0x3,
			CAL_CATEGORIES_HOLIDAY = 0x4,
			CAL_CATEGORIES_APPOINTMENT = 0x5,
			/// <summary>
			/// BUSINESS through DRIVE take 6 to 12 by counting on from APPOINTMENT's 5, so MEAL's
			/// explicit 13 follows without a gap; inserting a member in this run would push DRIVE
			/// onto 13 as well.
			/// </summary>
			CAL_CATEGORIES_BUSINESS,
			CAL_CATEGORIES_BUSINESSTRIP,
			CAL_CATEGORIES_BIRTHDAY,
			CAL_CATEGORIES_COLLEGE,
			CAL_CATEGORIES_CIRCLE,
			CAL_CATEGORIES_CLUB,
			CAL_CATEGORIES_DRIVE,
			CAL_CATEGORIES_MEAL = 0x0D, // start 13
			CAL_CATEGORIES_SCHOOL = 0x0E,
			CAL_CATEGORIES_EXAMINATION = 0x0F,
			CAL_CATEGORIES_STAFFOUTING = 0x10,
			CAL_CATEGORIES_BETS = 0x11,
			CAL_CATEGORIES_HOBBY = 0x12,
			CAL_CATEGORIES_HAIRDRESSER = 0x13,
			CAL_CATEGORIES_IMPORTANT = 0x14,
			CAL_CATEGORIES_KARAOKE = 0x15,
			CAL_CATEGORIES_ROUTINES = 0x16,
			CAL_CATEGORIES_MEETING = 0x17,
			CAL_CATEGORIES_PERSONALSCHEDULE = 0x18,
			CAL_CATEGORIES_PRIVATE = 0x19,
			CAL_CATEGORIES_PARTTIMEJOB = 0x1A,
			CAL_CATEGORIES_SPORTS = 0x1B,
			CAL_CATEGORIES_SHOPPING = 0x1C,
			CAL_CATEGORIES_HOSPITAL = 0x1D,
			CAL_CATEGORIES_TRAVEL = 0x1E,
			CAL_CATEGORIES_TRAINING = 0x1F,
			CAL_CATEGORIES_VIEWING = 0x20,
			CAL_CATEGORIES_WEDDING = 0x21,
			CAL_CATEGORIES_EVENT = 0x22,
			CAL_CATEGORIES_SPECIALOCCASION = 0x23,
			CAL_CATEGORIES_TODO = 0x24,
		}

		public enum CALENDARITEM_ALARMTYPE
		{
			ALARMTYPE_NONE = 0x0,
			ALARMTYPE_MINUTE,
			ALARMTYPE_HOUR,
			ALARMTYPE_DAY,
			ALARMTYPE_WEEK,
			ALARMTYPE_TARGET,
			ALARMTYPE_BEFORETARGET
		}

		public enum CALENDARITEM_RECUR_TYPE
		{
			RECUR_NONE = 0x0,
			RECUR_DAILY,
			RECUR_WEEKLY,
			RECUR_MONTHLY_BYDAY,
			RECUR_MONTHLY_BYPOS,
			RECUR_YEARLY_BYDAY,
			RECUR_YEARLY_BYMONTH,
			RECUR_YEARLY_EXT
		}

		public enum CALENDARITEM_RECUR_THEDAYOFWEEK
		{
			/// <summary>
			/// Each day is its own bit, from SUN 0x1 up to SAT 0x40, so days combine with |:
			/// MON|WED|FRI = 0x2|0x8|0x20 = 0x2A. The enum has no [Flags] attribute, so such a
			/// combination prints as the number 42 rather than as names.
			/// </summary>
			NON = 0x0,
			SUN = 0x1,
			MON = 0x2,
			TUE = 0x4,
			WED = 0x8,
			TUR = 0x10,
			FRI = 0x20,
			SAT = 0x40
		}

		public enum CALENDARITEM_RECUR_WEEK
		{
			NONEMPTY = 0x0,
			/// <summary>
			/// Week positions start at 0x80, just above SAT's 0x40, so a week bit and day bits fit
			/// in one int without overlap. For example, SECOND|TUE = 0x100|0x4 = 0x104, and masking
			/// that with 0x7F gives back the day part.
			/// </summary>
			FIRST = 0x0080,
			SECOND = 0x0100,
			THIRD = 0x0200,
			FOURTH = 0x0400,
			LAST = 0x0800
		}

		public enum CALENDARITEM_PRIORITY
		{
			PRIORITY_NONE = 0x0,
			PRIORITY_HIGH,
			PRIORITY_MID,
			PRIORITY_LOW
		}

		public enum CALENDARITEM_STATUS
		{
			/// <summary>
			/// These are whole codes, not bits: BUSY 0x6 contains the bits of FREE 0x2 and
			/// TENTATIVE 0x4, and SENT 0x12 contains ACCEPTED's 0x10. Test a status with == rather
			/// than &amp;.
			/// </summary>
			STATUS_NEEDS_ACTIONS = 0x0,
			STATUS_COMPLETED = 0x1,
			STATUS_FREE = 0x2,
			STATUS_TENTATIVE = 0x4,
			STATUS_BUSY = 0x6,
			STATUS_OUTOFOFFICE = 0x8,
			STATUS_ACCEPTED = 0x10,
			STATUS_SENT = 0x12,
			STATUS_CONFIRMED = 0x14,
			STATUS_DECLINED = 0x16,
			STATUS_DELEGATED = 0x18
		}

		public enum FILETYPE
		{
			/// <summary>
			/// Values count up from 0 in declaration order: FILETYPE_JPG is 1, FILETYPE_JPEG is 44
			/// and FILETYPE_SNOTE is 70. Inserting a member shifts every later number.
			/// </summary>
			FILETYPE_UNK = 0x0,
			FILETYPE_JPG,
			FILETYPE_GIF,
			FILETYPE_BMP,
			FILETYPE_WBMP,
			FILETYPE_PNG,
			FILETYPE_TIF,
			FILETYPE_MP3,
			FILETYPE_AAC,
			FILETYPE_AMR,
			FILETYPE_M4A,
			FILETYPE_WAV,
			FILETYPE_WMA,
			FILETYPE_OGG,
			FILETYPE_MID,
			FILETYPE_QCP,
			FILETYPE_MMF,
			FILETYPE_MA2,
			FILETYPE_MA3,
			FILETYPE_MA4,
			FILETYPE_MA5,
			FILETYPE_MA7,
			FILETYPE_MP4,
			FILETYPE_M4V,
			FILETYPE_AVI,
			FILETYPE_MPG,
			FILETYPE_DIVX,
			FILETYPE_ASF,
			FILETYPE_WMV,
			FILETYPE_3GP,
			FILETYPE_MOV,
			FILETYPE_IMY,
			FILETYPE_3GA,
			FILETYPE_K3G,
			FILETYPE_CUSTOM,
			FILETYPE_BOOKMARK,
			FILETYPE_CONFIGURATION,
			FILETYPE_PHONEBOOK,
			FILETYPE_CALENDAR,
			FILETYPE_APPLICATION,
			FILETYPE_DRM,
			FILETYPE_MUSICPLAYLIST,
			FILETYPE_SWF,
			FILETYPE_PIC,
			FILETYPE_JPEG,
			FILETYPE_FLAC,
			FILETYPE_NAVIGATION,
			FILETYPE_JAVA,
			FILETYPE_MUSICSETTING,
			FILETYPE_PHOTOSETTING,
			FILETYPE_OTHERSETTING,
			FILETYPE_VIDEOSETTING,
			FILETYPE_RM,
			FILETYPE_SVI,
			FILETYPE_RMVB,
			FILETYPE_MKV,
			FILETYPE_FLV,
			FILETYPE_SKM,
			FILETYPE_3GPP,
			FILETYPE_3GPP2,
			FILETYPE_EMAIL,
			FILETYPE_LOG,
			FILETYPE_MESSAGE,
			FILETYPE_NETWORK,
			FILETYPE_WIDGET,
			FILETYPE_MINIDIARY,
			FILETYPE_PENMEMO,
			FILETYPE_EBOOK,
			FILETYPE_EBOOKSETTING,
			FILETYPE_SMEMO,
			FILETYPE_SNOTE
		}

		public enum MEDIATYPE
		{
			/// <summary>
			/// Members 0 to 23 have the same names and values as Kies.Common.MDG.MEDIATYPE, so a
			/// cast between the two keeps its meaning in that range. That enum's SMEMO2 (24),
			/// TMEMO2 (25) and its aliases have no counterpart here.
			/// </summary>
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
			MEDIATYPE_SNOTE
		}

		public enum MESSAGE_TYPE
		{
			/// <summary>
			/// Same members and values as Kies.Common.MDG.MESSAGE_TYPE, but the two are distinct
			/// types, so converting between them needs an explicit cast.
			/// </summary>
			MSGITEM_UNKNOWN = 0x0,
			MSGITEM_SMS,
			MSGITEM_MMS,
			MSGITEM_EMAIL,
			MSGITEM_EMS,
			MSGITEM_SOS,
			MSGITEM_DELIVERYREPORT,
			MSGITEM_INET
		}

		public enum MESSAGE_CLASS
		{
			MESSAGE_PERSONAL = 0x0,
			MESSAGE_ADVERTISEMENT,
			MESSAGE_INFORMATIONAL,
			MESSAGE_AUTO,
			MESSAGE_UNDEFINE
		}

		public enum MESSAGE_FLAGS
		{
			/// <summary>
			/// Single bits that combine into one value, e.g. MESSAGE_READ|MESSAGE_REPLIED = 0x5;
			/// MESSAGE_FLAGS_UNDEFINE is 0, with no bit set.
			/// </summary>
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

		public enum MESSAGE_DRM
		{
			MESSAGE_NODRM = 0x0,
			MESSAGE_FORWARDLOCK,
			MESSAGE_COMBINEDDELIVERY,
			MESSAGE_SEPARATEDELIVERY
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

		public enum DATATYPE
		{
			eTypeNone = 0,
			eTypePath,
			eTypeBuffer
		}

		public enum CONTENTTYPE
		{
			/// <summary>
			/// Values count up from 0 to CONTENTTYPE_PODCAST at 24. ALARM is chained from PODCAST +
			/// 1, so ALARM is 25 and WORLD_CLOCK is 42, and inserting any member above PODCAST
			/// shifts that whole chain too.
			/// </summary>
			CONTENTTYPE_UNDEF = 0,
			CONTENTTYPE_PHONEBOOK,
			CONTENTTYPE_PHONEBOOK_GROUP,
			CONTENTTYPE_PHONEMEMORY,
			CONTENTTYPE_PHONEMEMORY_EX,
			CONTENTTYPE_MEMORYCARD,
			CONTENTTYPE_MEMORYCARD2,
			CONTENTTYPE_CALENDAR,
			CONTENTTYPE_SMS ,
			CONTENTTYPE_MMS ,
			CONTENTTYPE_MEMO ,
			CONTENTTYPE_MUSIC,
			CONTENTTYPE_MOVIE,
			CONTENTTYPE_PHOTO,
			CONTENTTYPE_OTHER,
			CONTENTTYPE_SYSTEM,
			CONTENTTYPE_BOOKMARK,
			CONTENTTYPE_EMAIL,
			CONTENTTYPE_ETC,
			CONTENTTYPE_GROUP,
			CONTENTTYPE_CALLLOG,

			 CONTENTTYPE_ITUNES_MUSIC,
			 CONTENTTYPE_ITUNES_MOVIE,
			 CONTENTTYPE_ITUNES_PHOTO,
			 CONTENTTYPE_PODCAST ,
			 // Names that the device host (071) uses.
			 ALARM = CONTENTTYPE_PODCAST + 1,
			 APP = ALARM + 1,
			 APPLE_PODCAST = APP + 1,
			 BACKUPMESSAGE = APPLE_PODCAST + 1,
			 BROADCASTING = BACKUPMESSAGE + 1,
			 MMS_PHOTO = BROADCASTING + 1,
			 MMS_VIDEO = MMS_PHOTO + 1,
			 MMS_VOICE = MMS_VIDEO + 1,
			 MUSIC_LIBRARY = MMS_VOICE + 1,
			 PHOTO_LIBRARY = MUSIC_LIBRARY + 1,
			 VIDEO_LIBARRY = PHOTO_LIBRARY + 1,
			 PhotoCopy = VIDEO_LIBARRY + 1,
			 PODCAST_AUDIO = PhotoCopy + 1,
			 PODCAST_IMAGE = PODCAST_AUDIO + 1,
			 PODCAST_VIDEO = PODCAST_IMAGE + 1,
			 SOUND = PODCAST_VIDEO + 1,
			 WIDGET = SOUND + 1,
			 WORLD_CLOCK = WIDGET + 1,
			 /// <summary>
			 /// From here the members are aliases: PHOTO, Photo, PICTURE and IMAGE all equal
			 /// CONTENTTYPE_PHOTO (13), and MESSAGE and Message equal CONTENTTYPE_SMS (8). A switch
			 /// can list only one name per value, and ToString on 13 may return any of the names
			 /// that hold it.
			 /// </summary>
			 PHONEBOOK = CONTENTTYPE_PHONEBOOK,
			 PHONE_BOOK = CONTENTTYPE_PHONEBOOK,
			 CONTACTS = CONTENTTYPE_PHONEBOOK,
			 CALENDAR = CONTENTTYPE_CALENDAR,
			 SCHEDULE = CONTENTTYPE_CALENDAR,
			 CALLLOG = CONTENTTYPE_CALLLOG,
			 ETC = CONTENTTYPE_ETC,
			 MEMO = CONTENTTYPE_MEMO,
			 MUSIC = CONTENTTYPE_MUSIC,
			 VIDEO = CONTENTTYPE_MOVIE,
			 Video = CONTENTTYPE_MOVIE,
			 PHOTO = CONTENTTYPE_PHOTO,
			 Photo = CONTENTTYPE_PHOTO,
			 PICTURE = CONTENTTYPE_PHOTO,
			 IMAGE = CONTENTTYPE_PHOTO,
			 MMS = CONTENTTYPE_MMS,
			 MESSAGE = CONTENTTYPE_SMS,
			 Message = CONTENTTYPE_SMS,
			 OTHERS = CONTENTTYPE_OTHER,
			 PODCAST = CONTENTTYPE_PODCAST,
			 ITUNES_MUSIC = CONTENTTYPE_ITUNES_MUSIC,
			 ITUNES_VIDEO = CONTENTTYPE_ITUNES_MOVIE,
			 ITUNES_PICTURE = CONTENTTYPE_ITUNES_PHOTO
		}

		public enum CONTACTITEM_RELATIONTYPE
		{
			/// <summary>
			/// MOTHER to ASSISTANT take 0 to 9, MANAGER jumps to 0x10 and UNDEF is 0xFF, so 10 to
			/// 15 and 17 to 254 have no name.
			/// </summary>
			RELATIONTYPE_MOTHER = 0x0,
			RELATIONTYPE_FATHER,
			RELATIONTYPE_PARENT,
			RELATIONTYPE_BROTHER,
			RELATIONTYPE_SISTER,
			RELATIONTYPE_CHILD,
			RELATIONTYPE_FRIEND,
			RELATIONTYPE_SPOUSE,
			RELATIONTYPE_PARTNER,
			RELATIONTYPE_ASSISTANT,
			RELATIONTYPE_MANAGER = 0x10,
			RELATIONTYPE_UNDEF = 0xff
		}

		public enum CONTACTITEM_TELTYPE
		{
			/// <summary>
			/// The BUSINESS (0x1) and HOME (0x2) bits combine with a base kind: BUSINESSFAX 0x9 =
			/// DEFAULTFAX 0x8 | BUSINESS 0x1, and HOMEMOBILE 0x22 = DEFAULTMOBILE 0x20 | HOME 0x2.
			/// VIDEO 0x800 and INTERNET 0x1000 follow the same pattern.
			/// </summary>
			TELTYPE_UNDEF = 0x0,
			TELTYPE_BUSINESS = 0x1,
			TELTYPE_HOME = 0x2,
			TELTYPE_DEFAULT = 0x4,
			TELTYPE_DEFAULTFAX = 0x8,
			TELTYPE_BUSINESSFAX = 0x9,
			TELTYPE_HOMEFAX = 0xA,
			TELTYPE_DEFAULTMOBILE = 0x20,
			TELTYPE_HOMEMOBILE = 0x22,
			TELTYPE_BUSINESSMOBILE = 0x21,
			TELTYPE_PAGER = 0x40,
			TELTYPE_RADIO = 0x80,
			TELTYPE_CARPHONE = 0x200,
			TELTYPE_ASSISTANT = 0x400,
			TELTYPE_VIDEO = 0x800,
			TELTYPE_BUSINESSVIDEO = 0x801,
			TELTYPE_HOMEVIDEO = 0x802,
			TELTYPE_INTERNET = 0x1000,
			TELTYPE_BUSINESSINTERNET = 0x1001,
			TELTYPE_HOMEINTERNET = 0x1002,
			TELTYPE_PUSHTOTALK = 0x2000,
			TELTYPE_SIP = 0x4000,
			/// <summary>
			/// From COMPANY 0x8000 the values run on as a sequence, 0x8001 to 0x8006. ETC (0x8001)
			/// is therefore not COMPANY combined with BUSINESS, and these members must be compared
			/// with ==.
			/// </summary>
			TELTYPE_COMPANY = 0x8000,
			TELTYPE_ETC = 0x8001,
			TELTYPE_DTMF = 0x8002,
			TELTYPE_BBS = 0x8003,
			TELTYPE_MODEM = 0x8004,
			TELTYPE_VOICEMESSAGE = 0x8005,
			TELTYPE_CUSTOM = 0x8006
		}

		public enum CONTACTITEM_ADDRTYPE
		{
			ADDRTYPE_UNDEF = 0x0,
			ADDRTYPE_DEFAULT,
			ADDRTYPE_HOME,
			ADDRTYPE_BUSINESS,
			ADDRTYPE_CUSTOM
		}

		public enum CONTACTITEM_URLTYPE
		{
			URLTYPE_UNDEF = 0x0,
			URLTYPE_DEFAULT,
			URLTYPE_BUSINESS,
			URLTYPE_HOME
		}

		public enum CONTACTITEM_PHOTOTYPE
		{
			PHOTOTYPE_UNDEF = 0x0,
			PHOTOTYPE_JPEG,
			PHOTOTYPE_GIF,
			PHOTOTYPE_BMP,
			PHOTOTYPE_PNG,
			PHOTOTYPE_TIFF,
			PHOTOTYPE_ETC,
			PHOTOTYPE_ICON
		}

		public enum CONTACTITEM_EMAILTYPE
		{
			EMAILTYPE_UNDEF = 0x0,
			EMAILTYPE_DEFAULT,
			EMAILTYPE_BUSINESSE,
			EMAILTYPE_HOME,
			EMAILTYPE_CUSTOM
		}

		public enum CONTACTITEM_IMTYPE
		{
			/// <summary>
			/// AIM to FACEBOOK take 0 to 9, CUSTOM is 0x10, and DEFAULT, counting on from it, is
			/// 0x11.
			/// </summary>
			IMTYPE_AIM = 0x0,
			IMTYPE_YAHOO,
			IMTYPE_SKYPE,
			IMTYPE_QQ,
			IMTYPE_GTalk,
			IMTYPE_ICQ,
			IMTYPE_JABBER,
			IMTYPE_MSN,
			IMTYPE_GADU,
			IMTYPE_FACEBOOK,
			IMTYPE_CUSTOM = 0x10,
			IMTYPE_DEFAULT
		}

		public enum CONTACTITEM_DATETYPE
		{
			DATETYP_SOLAR = 0x0,
			DATETYP_LUNAR,
			DATETYP_UNDEF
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

		public enum BackupType
		{
			/// <summary>
			/// The later names share values with these kinds: iPhone and AppleBackupOne equal Apple
			/// (1), DsNote and NOKIA_NBU equal Nokia (2), and BlackBerryBackup equals BlackBerry
			/// (4). A switch therefore cannot have separate cases for an alias and its kind.
			/// </summary>
			None = 0x00,
			Apple,
			Nokia,
			LG,
			BlackBerry,
			// The device host's (071) names for the kinds above: an iPhone backup folder, a Nokia
			// DsNote backup, a BlackBerry backup archive.
			iPhone = Apple,
			AppleBackupOne = Apple,
			DsNote = Nokia,
			BlackBerryBackup = BlackBerry,
			// A Nokia backup file (.nbu).
			NOKIA_NBU = Nokia
		};

		public enum FileFlags
		{
			/// <summary>
			/// Each media kind is one bit; ffAllMedia 0x7 = ffImage|ffVideo|ffAudio and leaves out
			/// ffEtc 0x8.
			/// </summary>
			ffImage			= 0x00000001,
			ffVideo			= 0x00000002,
			ffAudio			= 0x00000004,
			ffEtc			= 0x00000008,
			ffAllMedia		= 0x00000007,
			ffApplication	= 0x00000010,
			ffDRM			= 0x00000020,
			ffMusicPlaylist	= 0x00000040,
			ffNavigation	= 0x00000080,
			ffJAVA			= 0x00000100,
			/// <summary>
			/// ffAll sets the low 20 bits, so it contains every flag here, including ffWidget,
			/// ffEbook and ffSnote declared after it. A mask tests one flag with (mask &amp; flag)
			/// != 0.
			/// </summary>
			ffAll			= 0x000fffff,
			ffWidget			= 0x00000200,
			ffEbook			= 0x00000400,
			ffSnote			= 0x00000800,
		}

		// IEXPORT_CONTEXT_TYPE
		public enum IEXPORT_CONTEXT_TYPE
		{
			IEXPORT_CONTEXT_NONE		= 0x00,
			/// <summary>
			/// Apart from NONE, PHONEBOOK through MMS and PHOTO onward are single bits that OR into
			/// one context mask, e.g. PHONEBOOK|SMS = 0x5.
			/// </summary>
			IEXPORT_CONTEXT_PHONEBOOK	= 0x00000001,
			IEXPORT_CONTEXT_CALENDAR	= 0x00000002,
			IEXPORT_CONTEXT_SMS			= 0x00000004,
			IEXPORT_CONTEXT_MEMO		= 0x00000008,
			IEXPORT_CONTEXT_MMS			= 0x00000010,
			IEXPORT_CONTEXT_BOOKMARK	= 0x00000012,
			IEXPORT_CONTEXT_PHOTO		= 0x00000040,
			IEXPORT_CONTEXT_MUSIC		= 0x00000080,
			IEXPORT_CONTEXT_MOVIE		= 0x00000100,
			IEXPORT_CONTEXT_ITUNES_PHOTO	= 0x00000200,
			IEXPORT_CONTEXT_ITUNES_MUSIC	= 0x00000400,
			IEXPORT_CONTEXT_ITUNES_MOVIE	= 0x00000800,
		}

		public enum ADDTYPE
		{
			/// <summary>
			/// Despite the hex form these are sequential codes 0 to 3, not bits: APPICON 0x3 equals
			/// APPNUM|APPLIST, so compare with ==.
			/// </summary>
			NOTHING 	= 0x00,
			APPNUM	 	= 0x01,
			APPLIST	= 0x02,
			APPICON	= 0x03
		};

		public enum PROGRESS_STATUS
		{
			/// <summary>
			/// READY, SUCCESS and FAIL are set explicitly to 5, 6 and 7, right after END's implicit
			/// 4, so each value from 0 to 7 has exactly one name.
			/// </summary>
			UNDEF = 0x0,
			START,
			PROGRESS,
			PROGRESS_ITEM,
			END,
			// Names that the device host (071) uses.
			READY = 5,
			SUCCESS = 6,
			FAIL = 7
		}

		public enum SBUTYPE
		{
			/// <summary>
			/// Same values as Kies.Common.MDG.SBUTYPE (eTypeA 0, eTypeB 1), without its alias
			/// names.
			/// </summary>
			eTypeA = 0x0,
			eTypeB
		}

		public enum STORAGETYPE
		{
			/// <summary>
			/// Values 0 to 3 as in Kies.Common.MDG.STORAGETYPE, which adds UNDEFINED as 4; 4 has no
			/// name here.
			/// </summary>
			STORAGETYPE_PHONE = 0x0,
			STORAGETYPE_PHONE_EX,
			STORAGETYPE_SD,
			STORAGETYPE_SD2
		}
		
		/////////////////////////////////////////////////////////
		// Structures
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct SBUHeader_Import
		{
			/// <summary>
			/// Text arrives as pointers, so CharSet.Unicode changes no field of this struct, and
			/// each string has to be read from its IntPtr.
			/// </summary>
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
			/// This header has 18 counts and lacks the nSMemo2Cnt and nTmemo2Cnt of
			/// Kies.Common.MDG.SBUHeader_Import, so the two layouts differ. In a 64-bit process,
			/// five 8-byte pointers (40) plus 18 Int32 (72) put nFileSize at offset 112 here and at
			/// 120 in the other struct. Each struct has to be used only where its exact layout is
			/// expected.
			/// </summary>
			public UInt64 nFileSize;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct Attendee_Import
		{
			/// <summary>
			/// Six pointer fields take 48 bytes in a 64-bit process and 24 in a 32-bit one;
			/// LayoutKind.Sequential keeps declaration order as memory order.
			/// </summary>
			public IntPtr role;
			public IntPtr status;
			public IntPtr rsvp;
			public IntPtr expect;
			public IntPtr Xcn;
			public IntPtr value;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct Organizer_Import
		{
			/// <summary>
			/// Same field order as Kies.Common.MDG.Organizer_Import, but a distinct type, so one
			/// cannot be assigned to the other.
			/// </summary>
			public IntPtr name;
			public IntPtr unit;
			public IntPtr pos;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct MemoField_Import
		{
			/// <summary>
			/// Same field order as Kies.Common.MDG.MemoField_Import, but a distinct type, so one
			/// cannot be assigned to the other.
			/// </summary>
			public IntPtr content;
			public IntPtr createDT;
			public IntPtr attribute;
		}

		/////////////////////////////////////////////////////////
		// Delegates
		public delegate void OnExportCompleted( uint result );

		/// <summary>
		/// The attribute makes a function pointer made from this delegate use StdCall, and pInfo
		/// passes by reference as a pointer to a ProgressInfo. A delegate handed to native code has
		/// to stay referenced in managed code while native code may call it; otherwise the garbage
		/// collector can free it.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		public delegate int PROGRESS_NOTIFY( ref ProgressInfo pInfo );
	}
}
