/*
 * Numeric ids for device profile items in four enums: top-level tags, fields, features, and a flag
 * set of device capabilities. The hex ids of each of the first three enums count up by one from
 * their own base (0x700000, 0x710000, 0x720000), so their ranges never overlap.
 */
using System;

namespace CalleVex.Services.DeviceManagementImpl
{
    /// <summary>
    /// Ids of device profile items, resolved to profile paths by ConvProfilePath through the path
    /// table of ProfileConstant. The file-system ids are the table's keys of those paths; the
    /// other ids have no path in the table, so a lookup by them finds no item.
    /// </summary>
    public enum FirstTagIndex
    {
        Connectivity = 0x700000,
        Portable = 0x700001,
        UMS = 0x700002,
        BluetoothPhoneNormal = 0x700003,
        /// <summary>
        /// These three ids are written in decimal and are smaller than every hex id in this file,
        /// so they cannot collide with a tag, field or feature id.
        /// </summary>
        FILESYSTEM = 1179648,
        HIDDENFILES = 1179649,
        HIDDENFOLDERS = 1179650
    }

    /// <summary>
    /// Field ids run one apart with no gaps from 0x710000 to 0x710053, so a field's offset from the
    /// base is its place in the list; for example, DefaultMode is 0 and Model is 0x0B (11).
    /// </summary>
    public enum FieldIndex
    {
        DefaultMode = 0x710000,
        NMMMode = 0x710001,
        StorageMode = 0x710002,
        ICMode = 0x710003,
        IconType = 0x710004,
        IconImage = 0x710005,
        PasswdEx1 = 0x710006,
        DisplayHorizontalResolution = 0x710007,
        DisplayVerticalResolution = 0x710008,
        USBProductID = 0x710009,
        USBVendorID = 0x71000A,
        Model = 0x71000B,
        Destination = 0x71000C,
        Platform = 0x71000D,
        CarrierSelection = 0x71000E,
        DeviceDataTypeGroup = 0x71000F,
        ProductRevision = 0x710010,
        SupportMemoryCard = 0x710011,
        SupportMultimediaMode = 0x710012,
        TwinPhoneActiveState = 0x710013,
        TwinPhoneServiceAvailability = 0x710014,
        TwinPhoneHardSupport = 0x710015,
        UserBrowsable = 0x710016,
        /// <summary>
        /// Shares its name with FeatureIndex.IPODConvert but not its value (0x710017 here, 0x720009
        /// there), so the two cannot stand in for each other.
        /// </summary>
        IPODConvert = 0x710017,
        TempDownload = 0x710018,
        SupportAppType = 0x710019,
        NoConversion = 0x71001A,
        LDBPlayerName = 0x71001B,
        Contents = 0x71001C,
        DefaultImages = 0x71001D,
        DefaultImagesFilePath = 0x71001E,
        DefaultSounds = 0x71001F,
        DefaultSoundsFilePath = 0x710020,
        Messages = 0x710021,
        MessagesFilePath = 0x710022,
        MessagesFileExt = 0x710023,
        VoiceMemos = 0x710024,
        VoiceMemosFilePath = 0x710025,
        VoiceMemosFileExt = 0x710026,
        Memo = 0x710027,
        MemoFilePath = 0x710028,
        MemoFileExt = 0x710029,
        ImageRichInfo = 0x71002A,
        ImageSelectSize = 0x71002B,
        ImageMaxPixelHeight = 0x71002C,
        ImageMaxPixelWidth = 0x71002D,
        ImageThumbMaxPixelHeight = 0x71002E,
        ImageThumbMaxPixelWidth = 0x71002F,
        ImageSelectSizeTable = 0x710030,
        AudioRichInfo = 0x710031,
        AudioSelectBitrateEx = 0x710032,
        VideoRichInfo = 0x710033,
        VideoMaxPixelWidth = 0x710034,
        VideoMaxPixelHeight = 0x710035,
        VideoSelectCodecs2 = 0x710036,
        VideoSelectBitrate2 = 0x710037,
        VideoSelectFramerate2 = 0x710038,
        VideoSelectSizeTableEx = 0x710039,
        AudioSelectCodecs2 = 0x71003A,
        FlashDefaultFolder = 0x71003B,
        ImageFile = 0x71003C,
        AudioFile = 0x71003D,
        VideoFile = 0x71003E,
        DefaultUCI = 0x71003F,
        DefaultDNSE = 0x710040,
        DefaultText = 0x710041,
        DefaultSMI = 0x710042,
        AudioDefaultFolder = 0x710043,
        AudioDefaultFolderIfEmpty = 0x710044,
        PlaylistDefaultFolder = 0x710045,
        VideoDefaultFolderIfEmpty = 0x710046,
        VideoDefaultFolder = 0x710047,
        VideoDefaultFolder_Empty = 0x710048,
        ImageDefaultFolderIfEmpty = 0x710049,
        ImageDefaultFolder = 0x71004A,
        ImageDefaultFolder_Empty = 0x71004B,
        DefaultDataCast = 0x71004C,
        VideoConvertFormat = 0x71004D,
        ImageConvertFormat = 0x71004E,
        ImageDisplayHorizontalResolution = 0x71004F,
        ImageDisplayVerticalResolution = 0x710050,
        AudioAlbumArtMaxWidth = 0x710051,
        AudioAlbumArtMaxHeight = 0x710052,
        MMDA_AVAILABLE_CAPACITY = 0x710053
    }

    /// <summary>
    /// Feature ids run one apart from 0x720000 to 0x720009.
    /// </summary>
    public enum FeatureIndex
    {
        NETSYNCPATH = 0x720000,
        NETSYNCVER = 0x720001,
        NETSYNCKEY = 0x720002,
        NETSYNCDRM = 0x720003,
        NETSYNCDRMENCSIZE = 0x720004,
        NETSYNCOEMID = 0x720005,
        NETSYNCDEVICETYPE = 0x720006,
        NETSYNCMONTHLY = 0x720007,
        NETSYNCMODELCODE = 0x720008,
        IPODConvert = 0x720009
    }

    /// <summary>
    /// What a device supports, as bits of DeviceInfo.supportDRM.
    /// </summary>
    [Flags]
    public enum DeviceStatusInfo
    {
        /// <summary>
        /// Each member is a single bit, so one value can carry any mix of them and is tested with
        /// &amp;; for example, 0xC means SUPPORT_NETSYNC and SUPPORT_MSDRM without either of the
        /// first two.
        /// </summary>
        SUPPORT_KTFDRM = 0x1,
        SUPPORT_LGTDRM = 0x2,
        SUPPORT_NETSYNC = 0x4,
        SUPPORT_MSDRM = 0x8
    }
}
