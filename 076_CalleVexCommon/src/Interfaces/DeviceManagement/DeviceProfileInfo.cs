/*
 * Plain data model for a device profile, with no behaviour of its own. DeviceProfileInfo is the
 * root and holds device info, supported apps, media support, default folders, the phone file
 * system layout and backup/restore target folders. SupportMediaType splits media support into
 * per-kind lists of SupportMediaDetailInfo, and each of those lists its sizes and its video and
 * audio codec entries. Every collection field and the nested objects devInfo, _supportMediaType
 * and _PhoneFileSystem are created along with their owner, so a new profile has empty, non-null
 * lists ready to fill. Strings, numbers, flags, the FileExt array and ldbPlayerInfo start at their
 * type defaults.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalleVex.Common.Interfaces.DeviceManagement
{
    public class SupportAppInfo
    {
        public string AppName;
        public bool IsSupport;
    }

    /// <summary>
    /// A single width/height pair, used as an entry of SupportMediaDetailInfo._SizeTable.
    /// </summary>
    public class SizeTable
    {
        public int width;
        public int height;
    }

    /// <summary>
    /// One supported video codec at one resolution; frame rates and bitrates are kept as raw
    /// strings, so their format is whatever the code filling them writes.
    /// </summary>
    public class SupportVideoCodecs
    {
        public string videoCodec;
        public int width;
        public int height;
        public string framerates;
        public string bitrates;
        public string restrictedAudio;
    }
    public class SupportAudioCodecs
    {
        public string audioCodec;
        public string samplingrates;
        public string bitrates;
        public int channels;
    }
    /// <summary>
    /// Support details for one media format, with its own size and codec lists.
    /// </summary>
    public class SupportMediaDetailInfo
    {
        public string mediaFormat;
        public string supportBitrate;
        public string supportFrame;
        public string codec;
        public string audioCodec;

        /// <summary>
        /// Unsigned 64-bit, so the supported size can never be negative.
        /// </summary>
        public ulong supportSize;
        public int width;
        public int height;
        public int thumbnailWidth;
        public int thunbnailHeight;
        //for auto converter
        //check converter or not.
        public bool isRichInfo;
        //1.true = it use every time. silence converter
        //2.false = it use only convertCmd fails. convertCmd = null default.
        public bool isForceConvert;
        //1.it uses every time. silence converter and silence move
        //2.false = it uses only convertCmd fails.convertCmd = null default.
        public bool isAllIgnore;

        //for disable
        public bool isDisable;
        //for fixed position on the grid
        public bool isFixed;
        //for size ignore
        public bool isSizeIgnore;
        /// <summary>
        /// All three lists start empty, never null, for each new instance.
        /// </summary>
        public ObservableCollection<SizeTable> _SizeTable = new ObservableCollection<SizeTable>();
        public ObservableCollection<SupportVideoCodecs> videoCodecs = new ObservableCollection<SupportVideoCodecs>();
        public ObservableCollection<SupportAudioCodecs> audioCodecs = new ObservableCollection<SupportAudioCodecs>();
    }
    public class SupportMediaType
    {
        public string videoTransferFormat;
        public string imageTransferFormat;
        public int albumArtWidth;
        public int albumArtHeight;

        //for disable
        public bool isDisableMusic;
        public bool isDisablePhoto;
        public bool isDisableVideo;

        //for options
        public string videoOption;
        public string imageOption;

        /// <summary>
        /// Five separate per-kind lists, each created empty with the object.
        /// </summary>
        public ObservableCollection<SupportMediaDetailInfo> _MusicInfo = new ObservableCollection<SupportMediaDetailInfo>();
        public ObservableCollection<SupportMediaDetailInfo> _ImageInfo = new ObservableCollection<SupportMediaDetailInfo>();
        public ObservableCollection<SupportMediaDetailInfo> _VideoInfo = new ObservableCollection<SupportMediaDetailInfo>();
        public ObservableCollection<SupportMediaDetailInfo> _FlashInfo = new ObservableCollection<SupportMediaDetailInfo>();
        public ObservableCollection<SupportMediaDetailInfo> _EtcInfo = new ObservableCollection<SupportMediaDetailInfo>();
    }

    public class DefalutFolders
    {
        public string Contents;
        public string FolderName;
    }

    public class BnRTargetFolders
    {
        public string Contents;
        public string type;
        public string version;
        public string FolderName;
        public string FileName;
        /// <summary>
        /// Unlike the collection fields this is not initialised, so it stays null until a caller
        /// assigns an array.
        /// </summary>
        public string[] FileExt;
    }

    public class Filesystem
    {
        public string Name;
        public string Path;
        public string RWMode;
        public string Sub_RWMode;
        public bool isUseMakeDir;
        public bool isSubMakeDir;
        public bool isSubSubDir;
        public int FileMaxLen;
    }

    public class PhoneFileSystem
    {
        /// <summary>
        /// The file system entry list and the hidden file and folder name lists are all created
        /// empty.
        /// </summary>
        public ObservableCollection<Filesystem> _PhoneFileSystem = new ObservableCollection<Filesystem>();
        public List<string> _HiddenFiles = new List<string>();
        public List<string> _HiddenFolders = new List<string>();
    }

    public class DeviceProfileInfo
    {
        /// <summary>
        /// Created eagerly, so devInfo is never null on a new profile.
        /// </summary>
        public DeviceInfo devInfo = new DeviceInfo();
        public string modelCode;

        public ObservableCollection<SupportAppInfo> _supportApp = new ObservableCollection<SupportAppInfo>();
        public SupportMediaType _supportMediaType = new SupportMediaType();
        public ObservableCollection<DefalutFolders> _DefaultFolder = new ObservableCollection<DefalutFolders>();
        public PhoneFileSystem _PhoneFileSystem = new PhoneFileSystem();

        public string LCDSize { get; set; }

        public bool IsMediaSyncMode { get; set; }

        public ObservableCollection<BnRTargetFolders> _BackupRestoreTargetPath = new ObservableCollection<BnRTargetFolders>();

        /// <summary>
        /// Not initialised here, so it is null until assigned.
        /// </summary>
        public LDBPlayerInfo ldbPlayerInfo;
        public string Operator { get; set; }
        public string PBBackupTargetPath { get; set; }
    }
}
