using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

// Kies.Plugin.MDGLib (051_Kies.csproj, MDGLIB defined) compiles this file a second time for its
// own copy of the interface (SBUManagerMDG over DCInterfaceMDG.dll), whose enums its CommonForMDG.cs holds.
#if MDGLIB
namespace Kies.Plugin.MDGLib.CommonForMDG
#else
namespace Kies.Common.MDG
#endif
{
	/////////////////////////////////////////////////////////
	// Records of a backup file (SBU) as SBUManager and SBUInterface hand them to the
	// native library (managed strings) and read them back (the *_Import twins, whose
	// strings stay native pointers). A record and its twin have the same fields in the
	// same order.

#if !MDGLIB

	public enum DATATYPE
	{
		eTypeNone = 0,
		eTypePath,
		eTypeBuffer,
		// The CalleVex backup dialogs' name of a block held in memory.
		DATA_MEM = eTypeBuffer,
		// The firmware-update backup's name of a block whose bytes are in a file (strBlockPath).
		DATA_FILE_STORAGE = eTypePath,
		// Names that the device host (071) uses.
		PIM = 3,
		DT_TYPE_ADDITIONALINFO = 4
	}

	public enum FILETYPE
	{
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
		FILETYPE_SNOTE,
		// Kinds that the CalleVex backup dialogs name and the list above lacks.
		FILETYPE_OGA,
		FILETYPE_ACT,
		FILETYPE_RAW,
		FILETYPE_WEBM,
		// The names that the CalleVex backup dialogs use for the kinds above.
		AAC = FILETYPE_AAC,
		AMR = FILETYPE_AMR,
		ASF = FILETYPE_ASF,
		AVI = FILETYPE_AVI,
		BMP = FILETYPE_BMP,
		DIVX = FILETYPE_DIVX,
		FILE_3GA = FILETYPE_3GA,
		FILE_3GP = FILETYPE_3GP,
		FILE_3GPP = FILETYPE_3GPP,
		FILE_AAC = FILETYPE_AAC,
		FILE_AMR = FILETYPE_AMR,
		FILE_ASF = FILETYPE_ASF,
		FILE_AVI = FILETYPE_AVI,
		FILE_BMP = FILETYPE_BMP,
		FILE_BOOKMARK = FILETYPE_BOOKMARK,
		FILE_CONFIGURATION = FILETYPE_CONFIGURATION,
		FILE_DIVX = FILETYPE_DIVX,
		FILE_GIF = FILETYPE_GIF,
		FILE_IMY = FILETYPE_IMY,
		FILE_JPEG = FILETYPE_JPEG,
		FILE_JPG = FILETYPE_JPG,
		FILE_M4A = FILETYPE_M4A,
		FILE_M4V = FILETYPE_M4V,
		FILE_MA2 = FILETYPE_MA2,
		FILE_MA3 = FILETYPE_MA3,
		FILE_MA4 = FILETYPE_MA4,
		FILE_MA5 = FILETYPE_MA5,
		FILE_MA7 = FILETYPE_MA7,
		FILE_MID = FILETYPE_MID,
		FILE_MMF = FILETYPE_MMF,
		FILE_MP3 = FILETYPE_MP3,
		FILE_MP4 = FILETYPE_MP4,
		FILE_MPG = FILETYPE_MPG,
		FILE_NONE = FILETYPE_UNK,
		FILE_OGA = FILETYPE_OGA,
		FILE_PHONEBOOK = FILETYPE_PHONEBOOK,
		FILE_PIC = FILETYPE_PIC,
		FILE_PNG = FILETYPE_PNG,
		FILE_QCP = FILETYPE_QCP,
		FILE_SCHEDULE = FILETYPE_CALENDAR,
		FILE_SWF = FILETYPE_SWF,
		FILE_TIF = FILETYPE_TIF,
		FILE_UNKNOWN = FILETYPE_UNK,
		FILE_WAV = FILETYPE_WAV,
		FILE_WBMP = FILETYPE_WBMP,
		FILE_WMA = FILETYPE_WMA,
		FILE_WMV = FILETYPE_WMV,
		GIF = FILETYPE_GIF,
		IMAGE_BMP = FILETYPE_BMP,
		IMAGE_GIF = FILETYPE_GIF,
		IMAGE_JPG = FILETYPE_JPG,
		IMAGE_PNG = FILETYPE_PNG,
		IMAGE_TIFF = FILETYPE_TIF,
		IMAGE_WBMP = FILETYPE_WBMP,
		IMY = FILETYPE_IMY,
		JPEG = FILETYPE_JPEG,
		JPG = FILETYPE_JPG,
		M4A = FILETYPE_M4A,
		M4V = FILETYPE_M4V,
		MA2 = FILETYPE_MA2,
		MA3 = FILETYPE_MA3,
		MA4 = FILETYPE_MA4,
		MA5 = FILETYPE_MA5,
		MA7 = FILETYPE_MA7,
		MID = FILETYPE_MID,
		MMF = FILETYPE_MMF,
		MP3 = FILETYPE_MP3,
		MP4 = FILETYPE_MP4,
		MPG = FILETYPE_MPG,
		MUSIC_3GA = FILETYPE_3GA,
		MUSIC_AAC = FILETYPE_AAC,
		MUSIC_ACT = FILETYPE_ACT,
		MUSIC_M4A = FILETYPE_M4A,
		MUSIC_MP3 = FILETYPE_MP3,
		MUSIC_OGA = FILETYPE_OGA,
		MUSIC_OGG = FILETYPE_OGG,
		MUSIC_WAV = FILETYPE_WAV,
		MUSIC_WMA = FILETYPE_WMA,
		NONE = FILETYPE_UNK,
		OGG = FILETYPE_OGG,
		PIC = FILETYPE_PIC,
		PNG = FILETYPE_PNG,
		QCP = FILETYPE_QCP,
		RAW = FILETYPE_RAW,
		SWF = FILETYPE_SWF,
		SYSTEM_BOOKMARK = FILETYPE_BOOKMARK,
		SYSTEM_CALENDAR = FILETYPE_CALENDAR,
		SYSTEM_CONF = FILETYPE_CONFIGURATION,
		SYSTEM_PB = FILETYPE_PHONEBOOK,
		TIF = FILETYPE_TIF,
		TIFF = FILETYPE_TIF,
		VIDEO_3G2 = FILETYPE_3GPP2,
		VIDEO_3GP = FILETYPE_3GP,
		VIDEO_ASF = FILETYPE_ASF,
		VIDEO_AVI = FILETYPE_AVI,
		VIDEO_MKV = FILETYPE_MKV,
		VIDEO_MOV = FILETYPE_MOV,
		VIDEO_MP4 = FILETYPE_MP4,
		VIDEO_MPG = FILETYPE_MPG,
		VIDEO_SWF = FILETYPE_SWF,
		VIDEO_WEBM = FILETYPE_WEBM,
		WAV = FILETYPE_WAV,
		WBMP = FILETYPE_WBMP,
		WMA = FILETYPE_WMA,
		WMV = FILETYPE_WMV,
		_3GA = FILETYPE_3GA,
		_3GP = FILETYPE_3GP,
		// The names that the CalleVex firmware-update backup (CalleVex.FirmwareUpdate) uses.
		FILETYPE_NONE = FILETYPE_UNK,
		FILETYPE_ETC = FILETYPE_UNK,
		FILETYPE_MPEG = FILETYPE_MPG,
		FILETYPE_PHONEBOOKBAK = FILETYPE_PHONEBOOK,
		FILETYPE_SCHEDULE = FILETYPE_CALENDAR,
		// Names that the device host (071) uses.
		CALL = FILETYPE_WEBM + 1,
		SMEMO1 = CALL + 1,
		TMEMO = SMEMO1 + 1,
		NO_DRM = TMEMO + 1,
		APPLICATION_WGT = NO_DRM + 1,
		FTYPE_PHONE = APPLICATION_WGT + 1,
		File_APP_DEL = FTYPE_PHONE + 1,
		File_SMEMO_JSON = File_APP_DEL + 1,
		File_IMAGE_ANY = File_SMEMO_JSON + 1,
		File_AUDIO_ANY = File_IMAGE_ANY + 1,
		File_VIDEO_ANY = File_AUDIO_ANY + 1,
		File_IMAGE_SPC = File_VIDEO_ANY + 1,
		File_AUDIO_3GPP = File_IMAGE_SPC + 1,
		File_AUDIO_MP4 = File_AUDIO_3GPP + 1,
		File_AUDIO_WMV = File_AUDIO_MP4 + 1,
		File_AUDIO_AIF = File_AUDIO_WMV + 1,
		File_AUDIO_APE = File_AUDIO_AIF + 1,
		File_AUDIO_AU = File_AUDIO_APE + 1,
		File_AUDIO_RA = File_AUDIO_AU + 1,
		File_AUDIO_RAM = File_AUDIO_RA + 1,
		File_VIDEO_DAT = File_AUDIO_RAM + 1,
		File_VIDEO_DVDISO = File_VIDEO_DAT + 1,
		File_VIDEO_MTV = File_VIDEO_DVDISO + 1,
		File_VIDEO_TS = File_VIDEO_MTV + 1,
		File_VIDEO_VOB = File_VIDEO_TS + 1,
		File_VIDEO_DRM = File_VIDEO_VOB + 1,
		File_VIDEO_WEBM_AUDIO = File_VIDEO_DRM + 1,
		MTP_OBJ_FORMAT_ASSOCIATION = File_VIDEO_WEBM_AUDIO + 1,
		MTP_OBJ_FORMAT_GROUP = MTP_OBJ_FORMAT_ASSOCIATION + 1,
		MTP_OBJ_FORMAT_DNG = MTP_OBJ_FORMAT_GROUP + 1,
		MTP_OBJ_FORMAT_VCALENDAR1 = MTP_OBJ_FORMAT_DNG + 1,
		MTP_OBJ_FORMAT_VCARD2 = MTP_OBJ_FORMAT_VCALENDAR1 + 1,
		MTP_OBJ_FORMAT_VCARD3 = MTP_OBJ_FORMAT_VCARD2 + 1,
		MTP_OBJ_FORMAT_WINDOWSIMAGEFORMAT = MTP_OBJ_FORMAT_VCARD3 + 1,
		MTP_OBJ_FORMAT_WINEXEC = MTP_OBJ_FORMAT_WINDOWSIMAGEFORMAT + 1,
		MTP_OBJ_FORMAT_TEXT = MTP_OBJ_FORMAT_WINEXEC + 1,
		MTP_OBJ_FORMAT_HTML = MTP_OBJ_FORMAT_TEXT + 1,
		MTP_OBJ_FORMAT_XML_DOCUMENT = MTP_OBJ_FORMAT_HTML + 1,
		MTP_OBJ_FORMAT_UNDEFINED_AUDIO = MTP_OBJ_FORMAT_XML_DOCUMENT + 1,
		MTP_OBJ_FORMAT_UNDEFINED_FIRMWARE = MTP_OBJ_FORMAT_UNDEFINED_AUDIO + 1,
		MTP_OBJ_FORMAT_EXECUTABLE = MTP_OBJ_FORMAT_UNDEFINED_FIRMWARE + 1,
		MTP_OBJ_FORMAT_NONE_EXECUTABLE = MTP_OBJ_FORMAT_EXECUTABLE + 1,
		APP = FILETYPE_APPLICATION,
		BOOKMARK = FILETYPE_BOOKMARK,
		CONFIGURATION = FILETYPE_CONFIGURATION,
		DRM = FILETYPE_DRM,
		EMAIL = FILETYPE_EMAIL,
		MESSAGE = FILETYPE_MESSAGE,
		NAVIGATION = FILETYPE_NAVIGATION,
		NETWORK = FILETYPE_NETWORK,
		MINIDIARY = FILETYPE_MINIDIARY,
		PENMEMO = FILETYPE_PENMEMO,
		EBOOK = FILETYPE_EBOOK,
		SNOTE = FILETYPE_SNOTE,
		SMEMO = FILETYPE_SMEMO,
		PLAYLIST = FILETYPE_MUSICPLAYLIST,
		JAVA_ITEM = FILETYPE_JAVA,
		WIDGET_SBU = FILETYPE_WIDGET,
		FTYPE_JAVAAPP = FILETYPE_JAVA,
		FTYPE_WIDGET = FILETYPE_WIDGET,
		File_DRM = FILETYPE_DRM,
		File_APP = FILETYPE_APPLICATION,
		File_JAVA = FILETYPE_JAVA,
		File_WIDGET = FILETYPE_WIDGET,
		File_NAVIGATION = FILETYPE_NAVIGATION,
		File_EBOOK = FILETYPE_EBOOK,
		File_SMEMO = FILETYPE_SMEMO,
		File_TMEMO = TMEMO,
		File_MUSIC_SETTINGS = FILETYPE_MUSICSETTING,
		File_IMAGE_JPG = FILETYPE_JPG,
		File_IMAGE_BMP = FILETYPE_BMP,
		File_IMAGE_GIF = FILETYPE_GIF,
		File_IMAGE_PNG = FILETYPE_PNG,
		File_AUDIO_AAC = FILETYPE_AAC,
		File_AUDIO_AMR = FILETYPE_AMR,
		File_AUDIO_M4A = FILETYPE_M4A,
		File_AUDIO_MP3 = FILETYPE_MP3,
		File_AUDIO_OGG = FILETYPE_OGG,
		File_AUDIO_WAV = FILETYPE_WAV,
		File_AUDIO_WMA = FILETYPE_WMA,
		File_AUDIO_FLAC = FILETYPE_FLAC,
		File_VIDEO_3GPP = FILETYPE_3GPP,
		File_VIDEO_3G2 = FILETYPE_3GPP2,
		File_VIDEO_MP4 = FILETYPE_MP4,
		File_VIDEO_WMV = FILETYPE_WMV,
		File_VIDEO_AVI = FILETYPE_AVI,
		File_VIDEO_FLV = FILETYPE_FLV,
		File_VIDEO_M4V = FILETYPE_M4V,
		File_VIDEO_MKV = FILETYPE_MKV,
		File_VIDEO_MOV = FILETYPE_MOV,
		File_VIDEO_MPG = FILETYPE_MPG,
		File_VIDEO_RM = FILETYPE_RM,
		File_VIDEO_SWF = FILETYPE_SWF,
		File_VIDEO_WEBM_VIDEO = FILETYPE_WEBM,
		MTP_OBJ_FORMAT_UNDEFINED = FILETYPE_UNK,
		MTP_OBJ_FORMAT_3GPP = FILETYPE_3GPP,
		MTP_OBJ_FORMAT_EBOOK = FILETYPE_EBOOK,
		MTP_OBJ_FORMAT_MUSICSETTING = FILETYPE_MUSICSETTING,
		MTP_OBJ_FORMAT_PHOTOSETTING = FILETYPE_PHOTOSETTING,
		MTP_OBJ_FORMAT_OTHERSETTING = FILETYPE_OTHERSETTING,
		MTP_OBJ_FORMAT_VIDEOSETTING = FILETYPE_VIDEOSETTING,
		MTP_OBJ_FORMAT_EBOOKSETTING = FILETYPE_EBOOKSETTING
	}

	public enum CALENDARITEM_TYPE
	{
		CALTYPE_SCHEDULE = 0x0,
		CALTYPE_ANNIVERSARY,
		CALTYPE_TODO,
		CALTYPE_MEMO,
		CALTYPE_EVENT,
		CALTYPE_NONE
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

	public enum CALENDARITEM_PRIORITY
	{
		PRIORITY_NONE = 0x0,
		PRIORITY_HIGH,
		PRIORITY_MID,
		PRIORITY_LOW
	}

	public enum CALENDARITEM_STATUS
	{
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

	public enum CONTACTITEM_RELATIONTYPE
	{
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
		IMTYPE_WINLIVE,
		IMTYPE_CUSTOM = 0x10,
		IMTYPE_DEFAULT
	}

	public enum CONTACTITEM_DATETYPE
	{
		DATETYP_SOLAR = 0x0,
		DATETYP_LUNAR,
		DATETYP_UNDEF
	}

#endif

	[StructLayout(LayoutKind.Sequential)]
	public struct ProgressInfo
	{
		public PROGRESS_STATUS eStatus;
		public int nCurrent;
		public int nTotal;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct SBUHeader
	{
		public string strSerial;
		public string strHWName;
		public string strModelName;
		public string strSWVersion;
		public string strUserdLanguage;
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
		public Int32 nSMemo2Cnt;
		public Int32 nTMemo2Cnt;
		public UInt64 nFileSize;

		/// <summary>
		/// An empty header: no names and every count 0.
		/// </summary>
		public void Init()
		{
			this = new SBUHeader();
			strSerial = "";
			strHWName = "";
			strModelName = "";
			strSWVersion = "";
			strUserdLanguage = "";
		}
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct BackupInfo
	{
		public int BlockCount;
		public string strTargetFilepath;
		public string strModelName;
		public string strCountry;
		public string strLanguage;
		public string strIMEI;
		public string strVersion;
	}

#if !MDGLIB
	/// <summary>
	/// Kinds of the blocks in an additional-info content, with the values of the plug-in's
	/// CommonForMDG.ADDTYPE: the number of packages (APPNUM), a package's ID (APPLIST) and its
	/// icon (APPICON).
	/// </summary>
	public enum ADDTYPE
	{
		AF_PKG_COUNT = 0x01,
		AF_PKG_ID = 0x02,
		AF_PKG_ICON = 0x03
	}
#endif

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct AdditionalInfo
	{
		public string strTitle;
		public string strValue;

		// The blocks set so far, in the order they were set.
		private ADDTYPE[] blockTypes;
		private uint[] blockIndexes;
		private byte[][] blockData;
		private int blockCount;

		/// <summary>
		/// Empties the content and makes room for count blocks (more may still be added).
		/// </summary>
		public void Init(int count)
		{
			blockTypes = new ADDTYPE[count];
			blockIndexes = new uint[count];
			blockData = new byte[count][];
			blockCount = 0;
		}

		/// <summary>
		/// Adds a block of the given kind; index ties together the blocks of one package (0 for
		/// the count block).
		/// </summary>
		public void setAddBlock(ADDTYPE type, uint index, byte[] data)
		{
			if (blockData == null)
			{
				Init(1);
			}
			if (blockCount == blockData.Length)
			{
				Array.Resize(ref blockTypes, blockCount + 1);
				Array.Resize(ref blockIndexes, blockCount + 1);
				Array.Resize(ref blockData, blockCount + 1);
			}
			blockTypes[blockCount] = type;
			blockIndexes[blockCount] = index;
			blockData[blockCount] = data ?? new byte[0];
			blockCount++;
		}

		/// <summary>
		/// The length of toByte's result.
		/// </summary>
		public int size()
		{
			int total = 4;
			for (int i = 0; i < blockCount; i++)
			{
				total += 12 + blockData[i].Length;
			}
			return total;
		}

		/// <summary>
		/// The content as the backup file keeps it: the block count, then for each block its
		/// kind, its index and its length (32-bit little-endian each) followed by its bytes.
		/// </summary>
		public byte[] toByte()
		{
			byte[] result = new byte[size()];
			int offset = 0;
			WriteUInt(result, ref offset, (uint)blockCount);
			for (int i = 0; i < blockCount; i++)
			{
				WriteUInt(result, ref offset, (uint)blockTypes[i]);
				WriteUInt(result, ref offset, blockIndexes[i]);
				WriteUInt(result, ref offset, (uint)blockData[i].Length);
				Buffer.BlockCopy(blockData[i], 0, result, offset, blockData[i].Length);
				offset += blockData[i].Length;
			}
			return result;
		}

		private static void WriteUInt(byte[] buffer, ref int offset, uint value)
		{
			buffer[offset++] = (byte)value;
			buffer[offset++] = (byte)(value >> 8);
			buffer[offset++] = (byte)(value >> 16);
			buffer[offset++] = (byte)(value >> 24);
		}
	}

	/// <summary>
	/// A block carries one kind of content whole: its bytes (eTypeBuffer) or the path of a
	/// file that holds them (eTypePath).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct ContentBlock
	{
		public DATATYPE eDataType;
		public string strTitle;
		public string strVersion;
		public string strBlockPath;
		public UInt64 ulBlockSize;
		[NonSerialized]
		public byte[] byContentBlock;

		public void Init()
		{
			eDataType = DATATYPE.eTypeNone;
			strTitle = "";
			strVersion = "";
			strBlockPath = "";
			ulBlockSize = 0;
			byContentBlock = null;
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct ContentBlock_Import
	{
		public DATATYPE eDataType;
		public IntPtr strTitle;
		public IntPtr strVersion;
		public IntPtr strBlockPath;
		public UInt64 ulBlockSize;
	}

	// Contacts
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct ContactField
	{
		public string prefix;
		public string givenName;
		public string additional;
		public string familyName;
		public string suffix;
		public string fmtName;
		public string nickName;
		public string xReadingFirstName;
		public string xReadingLastName;
		public string title;
		public string assistantName;
		public string assistantTel;
		public string xManager;
		public string xBlood;
		public string xHobby;
		public string note;
		public int xSpeechRecognition;
		public string xMode;
		public int iconIndex;
		public string xGovID;
		public string xCustomerID;
		public string xAccount;
		public string spouse;
		public string children;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct ContactField_Import
	{
		public IntPtr prefix;
		public IntPtr givenName;
		public IntPtr additional;
		public IntPtr familyName;
		public IntPtr suffix;
		public IntPtr fmtName;
		public IntPtr nickName;
		public IntPtr xReadingFirstName;
		public IntPtr xReadingLastName;
		public IntPtr title;
		public IntPtr assistantName;
		public IntPtr assistantTel;
		public IntPtr xManager;
		public IntPtr xBlood;
		public IntPtr xHobby;
		public IntPtr note;
		public int xSpeechRecognition;
		public IntPtr xMode;
		public int iconIndex;
		public IntPtr xGovID;
		public IntPtr xCustomerID;
		public IntPtr xAccount;
		public IntPtr spouse;
		public IntPtr children;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Birthday
	{
		public CONTACTITEM_DATETYPE eDateType;
		public string strDay;

		public void Init() { eDateType = CONTACTITEM_DATETYPE.DATETYP_UNDEF; strDay = ""; }
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Birthday_Import
	{
		public CONTACTITEM_DATETYPE eDateType;
		public IntPtr strDay;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Anniversary
	{
		public CONTACTITEM_DATETYPE eDateType;
		public string strDay;

		public void Init() { eDateType = CONTACTITEM_DATETYPE.DATETYP_UNDEF; strDay = ""; }
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Anniversary_Import
	{
		public CONTACTITEM_DATETYPE eDateType;
		public IntPtr strDay;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Organizer
	{
		public string name;
		public string unit;
		public string pos;
	}

	/// <summary>Photo of a contact or group: an icon number (in the field) or image bytes.</summary>
	public struct Photo
	{
		public CONTACTITEM_PHOTOTYPE eType;
		public byte[] data;
		public uint len;
#if MDGLIB
		// the plug-in keeps the path of a photo that is not carried as bytes
		public string thumbnailPath;
#endif
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Telephone
	{
		public CONTACTITEM_TELTYPE eType;
		public string number;
		// the label of a custom-typed entry
		public string custom;

		public void Init() { eType = CONTACTITEM_TELTYPE.TELTYPE_UNDEF; number = ""; custom = ""; }
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Telephone_Import
	{
		public CONTACTITEM_TELTYPE eType;
		public IntPtr number;
		public IntPtr custom;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Email
	{
		public CONTACTITEM_EMAILTYPE eType;
		public string addr;
#if MDGLIB
		public string custom;
#endif

		public void Init() { eType = CONTACTITEM_EMAILTYPE.EMAILTYPE_UNDEF; addr = ""; }
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Email_Import
	{
		public CONTACTITEM_EMAILTYPE eType;
		public IntPtr addr;
#if MDGLIB
		public IntPtr custom;
#endif
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Url
	{
		public CONTACTITEM_URLTYPE eType;
		public string addr;

		public void Init() { eType = CONTACTITEM_URLTYPE.URLTYPE_UNDEF; addr = ""; }
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Url_Import
	{
		public CONTACTITEM_URLTYPE eType;
		public IntPtr addr;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Im
	{
		public CONTACTITEM_IMTYPE eType;
		public string addr;
#if MDGLIB
		public string custom;
#endif

		public void Init() { eType = CONTACTITEM_IMTYPE.IMTYPE_DEFAULT; addr = ""; }
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Im_Import
	{
		public CONTACTITEM_IMTYPE eType;
		public IntPtr addr;
#if MDGLIB
		public IntPtr custom;
#endif
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Relation
	{
		public CONTACTITEM_RELATIONTYPE eType;
		public string relname;

		public void Init() { eType = CONTACTITEM_RELATIONTYPE.RELATIONTYPE_UNDEF; relname = ""; }
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Relation_Import
	{
		public CONTACTITEM_RELATIONTYPE eType;
		public IntPtr relname;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Address
	{
		public CONTACTITEM_ADDRTYPE eType;
		public string xDomestic;
		public string postOffice;
		public string extended;
		public string street;
		public string locality;
		public string region;
		public string postalCode;
		public string country;
#if MDGLIB
		public string custom;
#endif

		public void Init()
		{
			eType = CONTACTITEM_ADDRTYPE.ADDRTYPE_UNDEF;
			xDomestic = postOffice = extended = street = locality = region = postalCode = country = "";
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Address_Import
	{
		public CONTACTITEM_ADDRTYPE eType;
		public IntPtr xDomestic;
		public IntPtr postOffice;
		public IntPtr extended;
		public IntPtr street;
		public IntPtr locality;
		public IntPtr region;
		public IntPtr postalCode;
		public IntPtr country;
#if MDGLIB
		public IntPtr custom;
#endif
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct ShortCut
	{
		public int shortCut;
		public string strTelNum;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct ShortCut_Import
	{
		public int shortCut;
		public IntPtr strTelNum;
	}

	public class SBUContact
	{
		public int m_index;
		public ContactField m_field;
		public Birthday m_birthday;
		public Photo m_photo;
		public Organizer m_org;
		public List<Anniversary> m_anniversaryList = new List<Anniversary>();
		public List<Telephone> m_telephoneList = new List<Telephone>();
		public List<Email> m_emailList = new List<Email>();
		public List<Url> m_urlList = new List<Url>();
		public List<Im> m_imList = new List<Im>();
		public List<Address> m_addressList = new List<Address>();
		public List<ShortCut> m_shortCutList = new List<ShortCut>();
		public List<Relation> m_RelationList = new List<Relation>();
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct ContGroupField
	{
		public string name;
		public string mode;
		public int iconIndex;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct ContGroupField_Import
	{
		public IntPtr name;
		public IntPtr mode;
		public int iconIndex;
	}

	public class SBUContGroup
	{
		public int m_index;
		public ContGroupField m_field;
		public Photo m_photo;
		public List<int> m_contactIndexesList = new List<int>();
	}

	// Calendar
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct CalendarField
	{
		public CALENDARITEM_TYPE eType;
		public string categories;
		public string summary;
		public string description;
		public string location;
		public string startDT;
		public string endDT;
		public CALENDARITEM_PRIORITY ePriority;
		[MarshalAs(UnmanagedType.Bool)]
		public bool bIsAllDay;
		public string xIsHoliday;
		public string xSensitivity;
		public CALENDARITEM_STATUS eStatus;
		public string xDateType;
		public string xCategory;
		public string xIconType;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CalendarField_Import
	{
		public CALENDARITEM_TYPE eType;
		public IntPtr categories;
		public IntPtr summary;
		public IntPtr description;
		public IntPtr location;
		public IntPtr startDT;
		public IntPtr endDT;
		public CALENDARITEM_PRIORITY ePriority;
		[MarshalAs(UnmanagedType.Bool)]
		public bool bIsAllDay;
		public IntPtr xIsHoliday;
		public IntPtr xSensitivity;
		public CALENDARITEM_STATUS eStatus;
		public IntPtr xDateType;
		public IntPtr xCategory;
		public IntPtr xIconType;
	}

	/// <summary>A rule and an optional second rule (index 1) that refines the first.</summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Recurrence
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public CALENDARITEM_RECUR_TYPE[] eType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public int[] interval;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public int[] duration;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public int[] theDayOfWeeks;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public int[] value;
		public string strfirstUntileDate;
		public string strSecondUntileDate;

		public void Init()
		{
			eType = new CALENDARITEM_RECUR_TYPE[2];
			interval = new int[2];
			duration = new int[2];
			theDayOfWeeks = new int[2];
			value = new int[2];
			strfirstUntileDate = "";
			strSecondUntileDate = "";
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Recurrence_Import
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public CALENDARITEM_RECUR_TYPE[] eType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public int[] interval;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public int[] duration;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public int[] theDayOfWeeks;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public int[] value;
		public IntPtr strfirstUntileDate;
		public IntPtr strSecondUntileDate;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Alarm
	{
		public CALENDARITEM_ALARMTYPE Xtype;
#if MDGLIB
		// the plug-in's calendar items carry up to five alarms of one type
		public int alarmCount;
		public int[] Xvalue;
#else
		public int Xvalue;
#endif
		public string runtime;
		public int Xbeforetargetvalue;
		public string Xbeforetargettime;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Alarm_Import
	{
		public CALENDARITEM_ALARMTYPE Xtype;
#if MDGLIB
		public int alarmCount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public int[] Xvalue;
#else
		public int Xvalue;
#endif
		public IntPtr runtime;
		public int Xbeforetargetvalue;
		public IntPtr Xbeforetargettime;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct Attendee
	{
		public string role;
		public string status;
		public string rsvp;
		public string expect;
		public string Xcn;
		public string value;
	}

#if !MDGLIB
	[StructLayout(LayoutKind.Sequential)]
	public struct Attendee_Import
	{
		public IntPtr role;
		public IntPtr status;
		public IntPtr rsvp;
		public IntPtr expect;
		public IntPtr Xcn;
		public IntPtr value;
	}
#endif

	public class SBUCalendar
	{
		public int m_index;
		public CalendarField m_field;
		public Recurrence m_recurrence;
		public Alarm m_alarm;
		public Attendee m_attendee;
		public List<string> m_rDate = new List<string>();

		public SBUCalendar()
		{
			m_recurrence.Init();
		}
	}

	// Files
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct FileField
	{
		public FILETYPE efileType;
		public MEDIATYPE eType;
		public STORAGETYPE eStorage;
		public string orginalPath;
		public string savePath;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct FileField_Import
	{
		public FILETYPE efileType;
		public MEDIATYPE eType;
		public STORAGETYPE eStorage;
		public IntPtr orginalPath;
		public IntPtr savePath;
	}

	/// <summary>Where the bytes of a file are: a path on this computer, or a part of one.</summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct DataItem
	{
		public string strFilepath;
		public UInt64 ullSize;
		public UInt64 ullPosition;
		[MarshalAs(UnmanagedType.Bool)]
		public bool bUsePartialInfo;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct DataItem_Import
	{
		public IntPtr strFilepath;
		public UInt64 ullSize;
		public UInt64 ullPosition;
		[MarshalAs(UnmanagedType.Bool)]
		public bool bUsePartialInfo;
	}

	public class SBUFile
	{
		public int m_index;
		public FileField m_field;
		public DataItem m_dataItem;
	}

	// Messages
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct PERSON
	{
		public MESSAGE_PERSON ePersonType;
		public string telnumber;

		public void Init() { ePersonType = MESSAGE_PERSON.MESSAGE_NONE; telnumber = ""; }
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct PERSON_Import
	{
		public MESSAGE_PERSON ePersonType;
		public IntPtr telnumber;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct SMSField
	{
		public MESSAGE_TYPE eType;
		public MESSAGEBOX_TYPE eBoxType;
		public string mode;
		public string attribute;
		public string createdDT;
		public string content;
#if MDGLIB
		public MESSAGE_FLAGS eFlags;
#endif
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SMSField_Import
	{
		public MESSAGE_TYPE eType;
		public MESSAGEBOX_TYPE eBoxType;
		public IntPtr mode;
		public IntPtr attribute;
		public IntPtr createdDT;
		public IntPtr content;
#if MDGLIB
		public MESSAGE_FLAGS eFlags;
#endif
	}

	public class SBUSMS
	{
		public int m_index;
		public SMSField m_field;
		public List<PERSON> m_personList = new List<PERSON>();
	}

#if MDGLIB
	// The plug-in's MMS record: the message with its attachments' parts as text lists and the
	// SMIL layout as UTF-8 bytes.
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct MMSField
	{
		public MESSAGEBOX_TYPE eBoxType;
		public int messageType;
		public string createdDT;
		public string subject;
		public int readStatus;
		public int attach_fileCount;
		public string attach_fileType;
		public string attach_fileContentID;
		public string attach_fileContentLocation;
		public string attach_filePath;
		public string attach_oriFileName;
		public string MMSBody;
		[NonSerialized]
		public byte[] attach_fileSMIL;
		public int threadID;
		public MESSAGE_CLASS messageClass;
		public MESSAGE_PRIORITY messagePriority;
		public int messageLocked;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct MMSField_Import
	{
		public MESSAGEBOX_TYPE eBoxType;
		public int messageType;
		public IntPtr createdDT;
		public IntPtr subject;
		public int readStatus;
		public int attach_fileCount;
		public IntPtr attach_fileType;
		public IntPtr attach_fileContentID;
		public IntPtr attach_fileContentLocation;
		public IntPtr attach_filePath;
		public IntPtr attach_oriFileName;
		public IntPtr MMSBody;
		public IntPtr attach_fileSMIL;
		public int threadID;
		public MESSAGE_CLASS messageClass;
		public MESSAGE_PRIORITY messagePriority;
		public int messageLocked;
	}
#else
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct MMSField
	{
		public MESSAGEBOX_TYPE eBoxType;
		public string mode;
		public string attribute;
		public string createdDT;
		public double date;
		public string messageID;
		public string transactionID;
		public string subject;
		public MESSAGE_CLASS eClass;
		public MESSAGE_PRIORITY ePriority;
		public MESSAGE_DRM DRM;
		public int bodySize;
		public int totalSize;
		public int readStatus;
		public int readReport;
		public int deliveryReport;
		public int completed;
		public int visibility;
		public int templateMSGlock;
		public uint ulPDUSize;
		[NonSerialized]
		public byte[] byPDUData;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct MMSField_Import
	{
		public MESSAGEBOX_TYPE eBoxType;
		public IntPtr mode;
		public IntPtr attribute;
		public IntPtr createdDT;
		public double date;
		public IntPtr messageID;
		public IntPtr transactionID;
		public IntPtr subject;
		public MESSAGE_CLASS eClass;
		public MESSAGE_PRIORITY ePriority;
		public MESSAGE_DRM DRM;
		public int bodySize;
		public int totalSize;
		public int readStatus;
		public int readReport;
		public int deliveryReport;
		public int completed;
		public int visibility;
		public int templateMSGlock;
		public uint ulPDUSize;
	}
#endif

	public class SBUMMS
	{
		public int m_index;
		public MMSField m_field;
		public List<PERSON> m_personList = new List<PERSON>();
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct MemoField
	{
		public string content;
		public string createDT;
		public string attribute;
	}

	public class SBUMemo
	{
		public int m_index;
		public MemoField m_field;
	}

	/// <summary>
	/// Copies an imported record into its managed twin: native strings become managed strings
	/// (null pointers become ""), a native byte string for a byte[] field becomes its bytes up to
	/// the terminating zero (none for a null pointer), every other field is taken as it is.
	/// </summary>
	internal static class SBUImport
	{
		public static T Copy<TImport, T>(TImport import) where T : struct
		{
			object target = new T();
			foreach (FieldInfo from in typeof(TImport).GetFields())
			{
				FieldInfo to = typeof(T).GetField(from.Name);
				object value = from.GetValue(import);
				if (from.FieldType == typeof(IntPtr) && to.FieldType == typeof(byte[]))
					value = ReadBytes((IntPtr)value);
				else if (from.FieldType == typeof(IntPtr))
					value = SBUInterface.PtrToStringUni((IntPtr)value);
				to.SetValue(target, value);
			}
			return (T)target;
		}

		private static byte[] ReadBytes(IntPtr ptr)
		{
			List<byte> bytes = new List<byte>();
			for (int i = 0; ptr != IntPtr.Zero && Marshal.ReadByte(ptr, i) != 0; i++)
				bytes.Add(Marshal.ReadByte(ptr, i));
			return bytes.ToArray();
		}
	}

	// The readers below fill the item lists from the archive that the native library parsed last
	// (the plug-in's copy is told the phone the archive was converted from; the items read the same).
	public static class SBUContactList
	{
		public static List<SBUContact> GetContactList(
#if MDGLIB
			BackupType sourceBackupType
#endif
			)
		{
			List<SBUContact> list = new List<SBUContact>();
			int count = SBUInterface.SBU_GetContactCount();
			for (int i = 0; i < count; i++)
			{
				SBUContact contact = new SBUContact();
				IntPtr item = SBUInterface.SBU_GetContact(i, ref contact.m_index);

				ContactField_Import field = new ContactField_Import();
				SBUInterface.SBU_GetContactField(item, ref field);
				contact.m_field = SBUImport.Copy<ContactField_Import, ContactField>(field);

				Birthday_Import birthday = new Birthday_Import();
				SBUInterface.SBU_GetContactBirthday(item, ref birthday);
				contact.m_birthday = SBUImport.Copy<Birthday_Import, Birthday>(birthday);

				Organizer_Import org = new Organizer_Import();
				SBUInterface.SBU_GetContactORG(item, ref org);
				contact.m_org = SBUImport.Copy<Organizer_Import, Organizer>(org);

				SBUInterface.SBU_GetContactPhoto(item, ref contact.m_photo.eType, ref contact.m_photo.len);
				if (contact.m_photo.len > 0)
				{
					contact.m_photo.data = new byte[contact.m_photo.len];
					SBUInterface.SBU_GetContactPhotoData(item, contact.m_photo.data, contact.m_photo.len);
				}

				for (int ii = 0; ii < SBUInterface.SBU_GetContactXAnniversaryCnt(item); ii++)
				{
					Anniversary_Import value = new Anniversary_Import();
					SBUInterface.SBU_GetContactXAnniversary(item, ii, ref value);
					contact.m_anniversaryList.Add(SBUImport.Copy<Anniversary_Import, Anniversary>(value));
				}
				for (int ii = 0; ii < SBUInterface.SBU_GetContactTelephoneCnt(item); ii++)
				{
					Telephone_Import value = new Telephone_Import();
					SBUInterface.SBU_GetContactTelephone(item, ii, ref value);
					contact.m_telephoneList.Add(SBUImport.Copy<Telephone_Import, Telephone>(value));
				}
				for (int ii = 0; ii < SBUInterface.SBU_GetContactEmailCnt(item); ii++)
				{
					Email_Import value = new Email_Import();
					SBUInterface.SBU_GetContactEmail(item, ii, ref value);
					contact.m_emailList.Add(SBUImport.Copy<Email_Import, Email>(value));
				}
				for (int ii = 0; ii < SBUInterface.SBU_GetContactUrlCnt(item); ii++)
				{
					Url_Import value = new Url_Import();
					SBUInterface.SBU_GetContactUrl(item, ii, ref value);
					contact.m_urlList.Add(SBUImport.Copy<Url_Import, Url>(value));
				}
				for (int ii = 0; ii < SBUInterface.SBU_GetContactImCnt(item); ii++)
				{
					Im_Import value = new Im_Import();
					SBUInterface.SBU_GetContactIm(item, ii, ref value);
					contact.m_imList.Add(SBUImport.Copy<Im_Import, Im>(value));
				}
				for (int ii = 0; ii < SBUInterface.SBU_GetContactAddressCnt(item); ii++)
				{
					Address_Import value = new Address_Import();
					SBUInterface.SBU_GetContactAddress(item, ii, ref value);
					contact.m_addressList.Add(SBUImport.Copy<Address_Import, Address>(value));
				}
				for (int ii = 0; ii < SBUInterface.SBU_GetContactShortCutCnt(item); ii++)
				{
					ShortCut_Import value = new ShortCut_Import();
					SBUInterface.SBU_GetContactShortCut(item, ii, ref value);
					contact.m_shortCutList.Add(SBUImport.Copy<ShortCut_Import, ShortCut>(value));
				}
				for (int ii = 0; ii < SBUInterface.SBU_GetContactRelationCnt(item); ii++)
				{
					Relation_Import value = new Relation_Import();
					SBUInterface.SBU_GetContactRelation(item, ii, ref value);
					contact.m_RelationList.Add(SBUImport.Copy<Relation_Import, Relation>(value));
				}
				list.Add(contact);
			}
			return list;
		}
	}

	public static class SBUContGroupList
	{
		public static List<SBUContGroup> GetContGroupList(
#if MDGLIB
			BackupType sourceBackupType
#endif
			)
		{
			List<SBUContGroup> list = new List<SBUContGroup>();
			int count = SBUInterface.SBU_GetContGrpCount();
			for (int i = 0; i < count; i++)
			{
				SBUContGroup group = new SBUContGroup();
				IntPtr item = SBUInterface.SBU_GetContGrp(i, ref group.m_index);

				ContGroupField_Import field = new ContGroupField_Import();
				SBUInterface.SBU_GetContGrpField(item, ref field);
				group.m_field = SBUImport.Copy<ContGroupField_Import, ContGroupField>(field);

				SBUInterface.SBU_GetContGrpPhoto(item, ref group.m_photo.eType, ref group.m_photo.len);
				if (group.m_photo.len > 0)
				{
					group.m_photo.data = new byte[group.m_photo.len];
					SBUInterface.SBU_GetContGrpPhotoData(item, group.m_photo.data, group.m_photo.len);
				}

				for (int ii = 0; ii < SBUInterface.SBU_GetContGrpContIndexesCnt(item); ii++)
				{
					int contIndex = 0;
					SBUInterface.SBU_GetContGrpContIndexes(item, ii, ref contIndex);
					group.m_contactIndexesList.Add(contIndex);
				}
				list.Add(group);
			}
			return list;
		}
	}

	public static class SBUCalendarList
	{
		public static List<SBUCalendar> GetCalendarList(
#if MDGLIB
			BackupType sourceBackupType
#endif
			)
		{
			List<SBUCalendar> list = new List<SBUCalendar>();
			int count = SBUInterface.SBU_GetCalendarCount();
			for (int i = 0; i < count; i++)
			{
				SBUCalendar cal = new SBUCalendar();
				IntPtr item = SBUInterface.SBU_GetCalendar(i, ref cal.m_index);

				CalendarField_Import field = new CalendarField_Import();
				SBUInterface.SBU_GetCalendarField(item, ref field);
				cal.m_field = SBUImport.Copy<CalendarField_Import, CalendarField>(field);

				Recurrence_Import recur = new Recurrence_Import();
				SBUInterface.SBU_GetCalendarRRule(item, ref recur);
				cal.m_recurrence = SBUImport.Copy<Recurrence_Import, Recurrence>(recur);

				Alarm_Import alarm = new Alarm_Import();
				SBUInterface.SBU_GetCalendarAlarm(item, ref alarm);
				cal.m_alarm = SBUImport.Copy<Alarm_Import, Alarm>(alarm);

				Attendee_Import attendee = new Attendee_Import();
				SBUInterface.SBU_GetCalendarAttendee(item, ref attendee);
				cal.m_attendee = SBUImport.Copy<Attendee_Import, Attendee>(attendee);

				for (int ii = 0; ii < SBUInterface.SBU_GetCalendarRDateCnt(item); ii++)
				{
					System.Text.StringBuilder rDate = new System.Text.StringBuilder(64);
					SBUInterface.SBU_GetCalendarRDate(item, ii, rDate);
					cal.m_rDate.Add(rDate.ToString());
				}
				list.Add(cal);
			}
			return list;
		}
	}

	public static class SBUFileList
	{
		public static List<SBUFile> GetFileList(
#if MDGLIB
			BackupType sourceBackupType
#endif
			)
		{
			List<SBUFile> list = new List<SBUFile>();
			int count = SBUInterface.SBU_GetFileCount();
			for (int i = 0; i < count; i++)
			{
				SBUFile file = new SBUFile();
				IntPtr item = SBUInterface.SBU_GetFile(i, ref file.m_index);

				FileField_Import field = new FileField_Import();
				SBUInterface.SBU_GetFileField(item, ref field);
				file.m_field = SBUImport.Copy<FileField_Import, FileField>(field);

				DataItem_Import dataItem = new DataItem_Import();
				SBUInterface.SBU_GetFileDataItem(item, ref dataItem);
				file.m_dataItem = SBUImport.Copy<DataItem_Import, DataItem>(dataItem);
				list.Add(file);
			}
			return list;
		}
	}

	public static class SBUSMSList
	{
		public static List<SBUSMS> GetSMSList(
#if MDGLIB
			BackupType sourceBackupType
#endif
			)
		{
			List<SBUSMS> list = new List<SBUSMS>();
			int count = SBUInterface.SBU_GetSMSCount();
			for (int i = 0; i < count; i++)
			{
				SBUSMS sms = new SBUSMS();
				IntPtr item = SBUInterface.SBU_GetSMS(i, ref sms.m_index);

				SMSField_Import field = new SMSField_Import();
				SBUInterface.SBU_GetSMSField(item, ref field);
				sms.m_field = SBUImport.Copy<SMSField_Import, SMSField>(field);

				for (int ii = 0; ii < SBUInterface.SBU_GetSMSPersonCnt(item); ii++)
				{
					PERSON_Import person = new PERSON_Import();
					SBUInterface.SBU_GetSMSPerson(item, ii, ref person);
					sms.m_personList.Add(SBUImport.Copy<PERSON_Import, PERSON>(person));
				}
				list.Add(sms);
			}
			return list;
		}
	}

	public static class SBUMMSList
	{
		public static List<SBUMMS> GetMMSList(
#if MDGLIB
			BackupType sourceBackupType
#endif
			)
		{
			List<SBUMMS> list = new List<SBUMMS>();
			int count = SBUInterface.SBU_GetMMSCount();
			for (int i = 0; i < count; i++)
			{
				SBUMMS mms = new SBUMMS();
				IntPtr item = SBUInterface.SBU_GetMMS(i, ref mms.m_index);

				MMSField_Import field = new MMSField_Import();
				SBUInterface.SBU_GetMMSField(item, ref field);
				mms.m_field = SBUImport.Copy<MMSField_Import, MMSField>(field);
#if !MDGLIB
				if (mms.m_field.ulPDUSize > 0)
				{
					mms.m_field.byPDUData = new byte[mms.m_field.ulPDUSize];
					SBUInterface.SBU_GetMMSBinaryData(item, mms.m_field.byPDUData, mms.m_field.ulPDUSize);
				}
#endif

				for (int ii = 0; ii < SBUInterface.SBU_GetMMSPersonCnt(item); ii++)
				{
					PERSON_Import person = new PERSON_Import();
					SBUInterface.SBU_GetMMSPerson(item, ii, ref person);
					mms.m_personList.Add(SBUImport.Copy<PERSON_Import, PERSON>(person));
				}
				list.Add(mms);
			}
			return list;
		}
	}

	public static class SBUMemoList
	{
		public static List<SBUMemo> GetMemoList(
#if MDGLIB
			BackupType sourceBackupType
#endif
			)
		{
			List<SBUMemo> list = new List<SBUMemo>();
			int count = SBUInterface.SBU_GetMemoCount();
			for (int i = 0; i < count; i++)
			{
				SBUMemo memo = new SBUMemo();
				IntPtr item = SBUInterface.SBU_GetMemo(i, ref memo.m_index);

				MemoField_Import field = new MemoField_Import();
				SBUInterface.SBU_GetMemoField(item, ref field);
				memo.m_field = SBUImport.Copy<MemoField_Import, MemoField>(field);
				list.Add(memo);
			}
			return list;
		}
	}
}
