using System;
using System.Collections.Generic;

namespace Kies.Interface.Device
{
    public enum TargetMode
    {
        AT,
        OBEX,
        HSP,
        MTP,
        UMS,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        PHONE,
        MEMORY,
        // Kinds that the firmware downloaders (007) use.
        FUS,
        OPHONE,
        MODEM = AT,
        MASS_STORAGE = UMS,
    }

    /// <summary>
    /// Bit values must stay distinct powers of two so callers can OR them together; BASE_FLAG is
    /// 0x02 | 0x04 = 0x06.
    /// </summary>
    [Flags]
    public enum TransferDeviceASyncFlag
    {
        NONE = 0x00,
        USE_TASK_PROVIDER = 0x01,
        IS_SHOW_FAIL_MESSAGEBOX = 0x02,
        IS_SHOW_CODEC_INSTALL = 0x04,
        IS_MDG = 0x08,
        IS_MDG_OPTION_CHECK = 0x10,
        USE_JOB_QUEUE = 0x20,
        IS_BnR = 0x40,
        DISABLE_WRITE_CRM_LOG = 0x80,
        BASE_FLAG = (IS_SHOW_FAIL_MESSAGEBOX | IS_SHOW_CODEC_INSTALL),
        // Names that the device service (104) uses.
        UseTaskProvider = USE_TASK_PROVIDER,
        ShowFailMsgBox = IS_SHOW_FAIL_MESSAGEBOX,
        IsShowCodecInstall = IS_SHOW_CODEC_INSTALL,
        IsMDGCalled = IS_MDG,
        UseJobQueue = USE_JOB_QUEUE,
        IsBnRCalled = IS_BnR,
        DisableCRMLog = DISABLE_WRITE_CRM_LOG,
        // Names that the device host (071) uses.
        TransferDeviceASync_FileToPhone = 0x100
    }
    
    /// <summary>
    /// The same names carry different bits than in TransferDeviceASyncFlag, such as IS_BnR being
    /// 0x20 here and 0x40 there, so never cast one flag type to the other.
    /// </summary>
    [Flags]
    public enum TransferDeviceSyncFlag : long
    {
        NONE = 0x00,
        USE_TASK_PROVIDER = 0x01,
        IS_SHOW_FAIL_MESSAGEBOX = 0x02,
        IS_SHOW_CODEC_INSTALL = 0x04,
        CONVERT_VIDEO_FILE = 0x08,
        DUPLICATION_POPUP = 0x10,
        IS_BnR = 0x20,
        INVISIBILITY_PLUGIN = 0x40,
        DISABLE_WRITE_CRM_LOG = 0x80,
        /// <summary>
        /// USE_JOB_QUEUE sits at 0x100 because 0x08 to 0x80 are already taken in this enum.
        /// </summary>
        USE_JOB_QUEUE = 0x100,
        BASE_FLAG = (IS_SHOW_FAIL_MESSAGEBOX | IS_SHOW_CODEC_INSTALL),
        // Flags that the MP3 firmware downloader (007) uses.
        UPDATE = 0x200,
        RUN = 0x400,
        TASKSCHE = 0x800,
        // Names that the device data service (024/107) uses.
        SyncFlag_NO_DEVICE_EVENT_NOTIFICATION = 0x1000,
        TRANSFER_DEVICE_SYNC_INSTALL = 0x2000,
        TRANSFER_DEVICE_SYNC_EVENT = 0x4000,
        SyncMode = 0x8000,
        SilentMode = 0x10000,
        PC_TO_DEVICE_SYNCML = 0x20000,
        DeleteNonAssociatedTarget = 0x40000,
        SkipMediaScan = 0x80000,
        Overwrite = 0x100000,
        CreateFolder = 0x200000,
        // Names that the device service (104) uses.
        UseTaskProvider = USE_TASK_PROVIDER,
        ShowFailMsgBox = IS_SHOW_FAIL_MESSAGEBOX,
        IsShowCodecInstall = IS_SHOW_CODEC_INSTALL,
        IsBnRCalled = IS_BnR,
        UseJobQueue = USE_JOB_QUEUE,
        DisableCRMLog = DISABLE_WRITE_CRM_LOG,
        DisableFileVisibility = INVISIBILITY_PLUGIN,
        IsTempAvailVideoConvertOption = CONVERT_VIDEO_FILE,
        IgnoreDuplication = 0x80000000,
        // Names that the sync providers (116) use.
        RenameIfExist = 0x400000,
        TRANSFER_DEVICE_FLAG_COPY_CHECK = 0x800000,
        TRANSFER_DEVICE_FLAG_GROUP = 0x1000000,
        TRANSFER_DEVICE_FLAG_IGNORE_SLACKSPACE = 0x2000000,
        TRANSFER_DEVICE_FLAG_TO_DEVICE = 0x4000000,
        TransferFileByFile = 0x8000000,
        TransferToSpecificFolder = 0x10000000,
        transferdevice_keepalbum = 0x20000000,
        transferdevice_keepyear = 0x40000000,
        // Names that the device host (071) uses.
        ALLF_OWRT = Overwrite,
        // The device host's own flags, above the 32 bits the others fill: a PIMS data file, and an
        // application that the device keeps under its crypt management.
        Pims = 0x100000000,
        CryptManage = 0x200000000
    }

    /// <summary>
    /// BASE_FLAG here is 0x02 | 0x01 = 0x03, so unlike the device-side enums it turns on the task
    /// provider by default.
    /// </summary>
    [Flags]
    public enum TransferPCFlag
    {
        NONE = 0x00,
        USE_TASK_PROVIDER = 0x01,
        IS_SHOW_FAIL_MESSAGEBOX = 0x02,
        IS_DOWNLOAD_MTP = 0x04,
        USE_JOB_QUEUE = 0x08,
        IS_BnR = 0x10,
        IS_WIFI_AUTO_BACKUP = 0x20,
        DISABLE_ADD_TO_PCLIB = 0x40,
        DISABLE_WRITE_CRM_LOG = 0x80,
        PRE_ADD_TO_PCLIB = 0x100,
        BASE_FLAG = (IS_SHOW_FAIL_MESSAGEBOX | USE_TASK_PROVIDER),        
        Unknown = NONE,
        // The device music plug-in (059): the copy takes a free name when the file exists.
        FLAG_RENAME = 0x200,
        // Names that the device data service (024/107) uses.
        None = NONE,
        // Names that the device service (104) uses.
        EXCLUDE_TASKPROVIDER = 0x400,
        FORCE_SKIP = 0x800,
        TRANSFER_FORCE_2LEVEL = 0x1000,
        TRANSFER_FORCE_ADDTOPCLIB = 0x2000,
        TRANSFER_FORCE_ADDTOPCLIB_ONLY = 0x4000,
        TRANSFER_FORCE_EXECUTE_ADDTOPCLIB = 0x8000,
        TRANSFER_MUSICPLAYER = 0x10000,
        TRANSFER_ONLY = 0x20000,
        TRANSFER_ONLY_DUPLCATE_DECISION = 0x40000,
        // Names that the sync providers (116) use.
        TransferPC_Podcast = 0x80000,
        TRANSFER_PC_FLAG_IGNORE_RENAME_FOR_PHOTOBACKUP = 0x100000,
        // Names that the device host (071) uses.
        Default = BASE_FLAG,
        SkipFileOnOverwrite = FORCE_SKIP,
        Toast_Disable = 0x200000,
        TPF_SYNCHRONOUS = 0x400000,
        OVERWRITE = 0x800000,
        IgnoreToMakeERROREND = 0x1000000,
        Files_sync_Application = 0x2000000
    }

    public enum TransferSender
    {
        None,
        BnRCalled,
        MDGCalled,
        WifiAutoBackupCalled
    }

    public enum TwoPhoneMode
    {
        None = 0,
        Home = 1,
        Business = 2,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        UNDEFINED = None,
        HOME = Home,
        BUSINESS = Business,
        // Names that the device data service (024/107) uses.
        HomeMode = Home,
        BusinessMode = Business,
        NormalMode = None,
        // Names that the sync providers (116) use.
        Basic = NormalMode,
        NORMAL = NormalMode
    }

    public enum UserFileOverwriteDialog
    {
        Use,
        NotUse,
    }

    public struct VideoCodecInfo
    {
        public string videoCodec;
        public int width;
        public int height;
        public int framerates;
        public int bitrates;
        public string restrictedAudio;
    }

    public struct VideoFormatInfo
    {
        public string formatType;
        public ulong maxFileSize;
        public int maxWidth;
        public int maxHeight;
        public int maxFrameRate;
        public int maxVideoBitrate;
        public int maxSamplingRate;
        public int maxChannel;
        public int maxAudioBitrate;

        public List<VideoCodecInfo> videoCodecInfos;
        public List<AudioCodecInfo> audioCodecInfos;
    }
}
