namespace Kies.Interface.Framework
{
    public interface IResizableHeightUserControl
    {
        double CurrentHeight { get; }
    }

    /// <summary>
    /// Member order sets the underlying values 0 to 7, so inserting a member shifts every later
    /// value.
    /// </summary>
    public enum PluginCategoryEnum
    {
        DeviceHost,
        Library,
        Service,
        Device,
        DiscHost,
        AllShare,
        Test,
        Etc,
        Media,
        ChildMedia,
        File,
        Application,
        Communication,
        Message,
        Backup,
        SideSyncApplication,
        /// <summary>
        /// A message from one plug-in to another named by its type's full name, whatever its category.
        /// </summary>
        PluginToPlugin,
        /// <summary>
        /// Categories of the main frame's tree and plug-in files: playlists, the PC side (device
        /// hosts), contents sharing, and BAT test plug-ins and commands.
        /// </summary>
        Playlist,
        PC,
        ContentsSharing,
        BATPlugin,
        BATCommand
    }

    /// <summary>
    /// The explicit values let tab indexes be stored and compared as plain integers.
    /// </summary>
    public enum TabType
    {
        General = 0,
        Sync = 1,
        ImportExport = 2,
        BackupRestore = 3,
        Firmware = 4,
    }

    /// <summary>
    /// Values are explicit and may be persisted, so add new ones at the end rather than
    /// renumbering.
    /// </summary>
    public enum MultimediaBackupCheck
    {
        AutoBackup = 0,

        Check_Whole = 1,
        Check_Phonebook = 2,
        Check_Calendar = 3,
        Check_Task = 4,
        Check_Memo = 5,
        Check_Message = 6,
        Check_Music = 7,
        Check_Photo = 8,
        Check_Video = 9,
        BackupCycle = 10,
        Set_DefaultFolder = 11,

        Check_SNote = 12,
        Check_SMemo = 13,
        Check_SMemo2 = 14,
        Check_TMemo2 = 15,
        Check_SNote3 = 16,
    }

    /// <summary>
    /// Bit flags: combine with OR, e.g. Photo|Music = 0x0003. All sets the lower 16 bits, which
    /// covers members added later.
    /// </summary>
    public enum MultimediaBackupCategory
    {
        Empty = 0x0000,
        Photo = 0x0001,
        Music = 0x0002,
        Video = 0x0004,
        All = 0xFFFF,
        // Names that the device host's (071) Wi-Fi auto backup uses; Document is a kind of its own.
        Document = 0x0008,
        None = Empty,
        _None = Empty,
        Image = Photo,
        Images = Photo,
        Audio = Music,
        Musics = Music,
        Videos = Video,
    }

    /// <summary>
    /// None means no support. The other two split on whether a time limit has passed.
    /// </summary>
    public enum WifiAutoBackupSupport
    {
	    None = 0,
		NoTimeOver = 1,
		SupportAndTimeOver = 2,
	}

    public enum PluginTypeEnum
    {
        Embedded,
        Popup
    }

    /// <summary>
    /// Keys into music item data, in implicit order from 0. Reordering changes the values any
    /// stored key refers to.
    /// </summary>
    public enum MUSICPLUGIN
    {
        IsListing,
        LinkError,
        PlayState,
        FileName,
        FileSize,
        Title,
        Artist,
        Album,
        Genre,
        PlayTime,
        Position,
        FilePath,
        OriPlayTime,
        VolumeInfo,
        PUOID,
        MusicThumbnail
    }

    /// <summary>
    /// Keys for video items in the same style, with their own numbering, so they must not be mixed
    /// with MUSICPLUGIN values.
    /// </summary>
    public enum VIDEOPLUGIN
    {
        IsListing,
        LinkError,
        PlayState,
        FileName,
        PlayLength,
        CreateDate,
        ModifyDate,
        FileSize,
        FileWidth,
        Position,
        FilePath,
        OriPlayTime,
        VolumeInfo,
        PUOID,
        VideoThumbnail
    }

    /// <summary>
    /// Keys for photo items in the same style, again numbered independently.
    /// </summary>
    public enum PHOTOPLUGIN
    {
        IsListing,
        LinkError,
        Image,
        FileName,
        Date,
        DateModified,
        FileSize,
        Width,
        Height,
        Resolution,
        Position,
        FilePath,
        VolumeInfo,
        PUOID
    }
}
