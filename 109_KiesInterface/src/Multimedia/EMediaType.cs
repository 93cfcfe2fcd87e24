namespace Kies.Interface.Multimedia
{
    /// <summary>
    /// The top byte holds the category (audio 0x01, video 0x02, photo 0x04, e-book 0x08 and so on)
    /// and the lower 24 bits hold format bits, so category = value &amp; 0x7F000000.
    /// </summary>
    public enum EMediaType
    {
        MT_UNKNOWN = 0, //reserved
        MT_UNKNOWN_PDF = 0x00000001,
        MT_AUDIO = 0x01000000,
        MT_VIDEO = 0x02000000,
        /// <summary>
        /// Masks with this value are not the full lower 24 bits: 0x3B leaves out SVI (0x04) and M4V
        /// (0x40... within the low byte the 0x04 and 0x40 bits).
        /// </summary>
        MT_VIDEO_ALL = 0x02FFFF3B,
        MT_PHOTO = 0x04000000,
        MT_PHOTO_ALL = 0x04FFFFFF,
        MT_EBOOK = 0x08000000,
        MT_EBOOK_ALL = 0x08FFFFFF,
        MT_PHONE = 0x10000000,
        MT_FLASH = 0x20000000,
        MT_OFFICE = 0x40000000,
        /// <summary>
        /// These sit below the category byte, so masking the top byte yields 0 for them.
        /// </summary>
        MT_STORYALBUM = 0x00200000,
        MT_PODCAST = 0x00400000,
        MT_MYIMAGE = 0x00800000,
        MT_MYIMAGE_MGI = 0x00800010,

        MT_AUDIO_MP3 = 0x01000001,
        MT_AUDIO_WMA = 0x01000002,
        MT_AUDIO_OGG = 0x01000004, //WebM and Mkv containers are excluded.
        MT_AUDIO_WAV = 0x01000008,
        MT_AUDIO_ASF = 0x01000010,
        MT_AUDIO_M4A = 0x01000020,
        MT_AUDIO_FLC = 0x01000040,
        MT_AUDIO_PYA = 0x01000080,
        MT_AUDIO_CDA = 0x01000100,
        MT_AUDIO_AMR = 0x01000200,
        MT_AUDIO_QCP = 0x01000400,
        MT_AUDIO_MID = 0x01000800,
        MT_AUDIO_IMY = 0x01001000,
        MT_AUDIO_MMF = 0x01002000,
        MT_AUDIO_MA2 = 0x01004000,
        MT_AUDIO_MA3 = 0x01008000,
        MT_AUDIO_MA5 = 0x01010000,
        /// <summary>
        /// Union of IMY, MMF, MA2, MA3 and MA5 (0x1000|0x2000|0x4000|0x8000|0x10000).
        /// </summary>
        MT_AUDIO_RINGTONE = 0x0101E000,
        MT_AUDIO_SMP = 0x01020000,
        /// <summary>
        /// The smart playlist file formats list YCS between MA5 and SMP.
        /// </summary>
        MT_AUDIO_YCS = 0x01200000,
        MT_AUDIO_DCF = 0x01040000,
        MT_AUDIO_PLAYLIST = 0x01080000,
        MT_AUDIO_VMEMO = 0x01100000,

        MT_VIDEO_MPG = 0x02000001,
        MT_VIDEO_AVI = 0x02000002,
        MT_VIDEO_SVI = 0x02000004,
        MT_VIDEO_WMV = 0x02000008,
        MT_VIDEO_M4V = 0X02000010,
        MT_VIDEO_MOV = 0X02000020,
        MT_VIDEO_SMF = 0x02000040,
        MT_VIDEO_SDC = 0x02000080,
        MT_VIDEO_RM = 0x02000100,
        MT_VIDEO_MKV = 0x02000200, //Excludes Audio only MKV
        MT_VIDEO_SKM = 0x02000400,
        MT_VIDEO_K3G = 0x02000800,
        MT_VIDEO_ASF = 0x02001000,
        MT_VIDEO_FLV = 0x02002000,
        MT_VIDEO_3GP = 0x02004000,
        MT_VIDEO_DIVX = 0x02008000,
        MT_VIDEO_PYV = 0x02010000,

        MT_PHOTO_JPG = 0x04000001,
        MT_PHOTO_BMP = 0x04000002,
        MT_PHOTO_GIF = 0x04000004,
        MT_PHOTO_PNG = 0x04000008,
        MT_PHOTO_TIF = 0x04000010,
        MT_PHOTO_ASL = 0x04000040,
        MT_PHOTO_PSD = 0x04000080,

        MT_EBOOK_EPUB = 0x08000001,
        MT_EBOOK_TEXT = 0x08000002,
        MT_EBOOK_PDF = 0x08000004,

        /// <summary>
        /// Uses the e-book category byte 0x08, so category masking reports it as an e-book.
        /// </summary>
        MT_STORYALBUM_SSF = 0x08000008,
        MT_STORYALBUM_SCC = 0x08000010,

        MT_FLASH_SWF = 0x20000001,

        MT_OFFICE_PPT = 0x40000001,
        MT_OFFICE_PPTX = 0x40000002,
        /// <summary>
        /// The low byte encodes the office family, e.g. 0x1x for spreadsheets, and the last digit
        /// marks the legacy or the XML variant.
        /// </summary>
        MT_OFFICE_XLS = 0x40000011,
        MT_OFFICE_XLSX = 0x40000012,
        MT_OFFICE_DOC = 0x40000021,
        MT_OFFICE_DOCX = 0x40000022,

        MT_PHONE_VCF = 0x10000001,
        MT_PHONE_SPB = 0x10000002,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        PLAYLISTS = MT_AUDIO_PLAYLIST,
        UPDATEPACKAGE = 0x00080000,
        ALL = 0x7FFFFFFF,
        MUSIC = MT_AUDIO,
        VIDEO = MT_VIDEO,
        PHOTO = MT_PHOTO,
        // Names that the file service part (105) uses: its own kinds first, then its names for the members above.
        Video = 0x00040000,
        MovieVideo = MT_VIDEO | Video,
        MusicVideo = MT_VIDEO | 0x00080000,
        MovieClip = MT_VIDEO | 0x00020000,
        MusicPlaylist = MT_AUDIO_PLAYLIST,
        None = MT_UNKNOWN,
        Unknown = MT_UNKNOWN,
        Music = MT_AUDIO,
        Movie = MT_VIDEO,
        Photo = MT_PHOTO,
        Image = MT_PHOTO,
        eBook = MT_EBOOK,
        Contacts = MT_PHONE,
        PlayList = MT_AUDIO_PLAYLIST,
        MP3 = MT_AUDIO_MP3,
        M4A = MT_AUDIO_M4A,
        OGG = MT_AUDIO_OGG,
        Ringtone = MT_AUDIO_RINGTONE,
        // Name that the device e-book plug-in (006) uses for a member above.
        MEDIA_TYPE_EBOOK = MT_EBOOK,
        // Names that the device music plug-in (059) uses: its own kinds first, then its names for members above.
        AUDIO_WAV_UNSUPPORTED = MT_AUDIO_WAV | 0x00100000,
        AUDIO_PCM_UNSUPPORTED = MT_AUDIO | 0x00100003,
        AUDIO_MP3_UNSUPPORTED = MT_AUDIO_MP3 | 0x00100000,
        CONTENTS_BROWSER_MEDIA = MT_AUDIO,
        UNKNOWN = MT_UNKNOWN,
        // Names that the device data service (024/107) uses.
        VideoFile = MT_VIDEO,
        ImageFile = MT_PHOTO,
        AudioFile = MT_AUDIO,
        // Names that the device service (104) uses.
        EContentsNone = MT_UNKNOWN,
        EContentsMusic = MT_AUDIO,
        EContentsVideo = MT_VIDEO,
        EContentsPhoto = MT_PHOTO,
        EContentsEbook = MT_EBOOK,
        MEDIA_TYPE_MUSIC = MT_AUDIO,
        MEDIA_TYPE_PHOTO = MT_PHOTO,
        MEDIA_TYPE_VIDEO = MT_VIDEO,
        MEDIA_TYPE_ETC = MT_OFFICE,
        AUDIO = MT_AUDIO,
        Audio = MT_AUDIO,
        AudioMediaFilterFlag = MT_AUDIO,
        MUSIC_ALL = MT_AUDIO,
        MUSIC_MP3 = MT_AUDIO_MP3,
        IMAGE = MT_PHOTO,
        ImageMediaFilterFlag = MT_PHOTO,
        VideoMediaFilterFlag = MT_VIDEO,
        VIDEO_ALL = MT_VIDEO,
        Ebook = MT_EBOOK,
        EbookMediaFilterFlag = MT_EBOOK,
        ePub = MT_EBOOK_EPUB,
        MyImageFlag = MT_MYIMAGE,
        PODCAST = MT_PODCAST,
        NONE = MT_UNKNOWN,
        _NONE = MT_UNKNOWN,
        APPLICATION = MT_PHONE | 0x00000100,
        MEMO = MT_PHONE | 0x00000200,
        HandwritingMemo = MT_PHONE | 0x00000400,
        THUMBNAIL = MT_PHOTO | 0x00F00000,
        PROFILE_VIOLATION_SAFE = MT_OFFICE | 0x00F00000,
        // Names that the sync providers (116) use.
        Multimedia_Photo = MT_PHOTO,
        Multimedia_Video = MT_VIDEO,
        kEMediaType_Podcast = MT_PODCAST,
        Folder = 0x00008000,
        // Names that the device host (071) uses.
        MEDIA_TYPE_ALL = ALL,
        SONG = MT_AUDIO,
        TYPE_AUDIO = MT_AUDIO,
        _MUSIC = MT_AUDIO,
        TYPE_IMAGE = MT_PHOTO,
        _PICTURE = MT_PHOTO,
        _VIDEO = MT_VIDEO,
        TYPE_NONE = MT_UNKNOWN,
        _None = MT_UNKNOWN,
        TYPE_STORY = MT_STORYALBUM,
        iPodAudio = MT_PODCAST,
        // Names that the main frame (103) uses: its own kinds first (PC and sharing items, which
        // no format bit marks, and the WBMP picture), then its names for members above; the
        // format names are those in the devices' format lists.
        PcType = unchecked((int)0x80000000),
        PcType_CLIP = PcType | 0x00000001,
        SharingType = PcType | 0x00010000,
        MediaType_WBMP = MT_PHOTO | 0x00000200,
        MediaType_Music = MT_AUDIO,
        MediaType_Video = MT_VIDEO,
        MediaType_Photo = MT_PHOTO,
        MediaType_StoryAlbum = MT_STORYALBUM,
        Picture = MT_PHOTO,
        Ogg_Media = MT_AUDIO_OGG,
        WMA_Media = MT_AUDIO_WMA,
        OMA_Media = MT_AUDIO_DCF,
        M4A_Media = MT_AUDIO_M4A,
        MediaType_JPEG = MT_PHOTO_JPG,
        MediaType_TIFF = MT_PHOTO_TIF,
        MediaType_MP4 = MT_VIDEO_M4V,
        MediaType_MPEG = MT_VIDEO_MPG,
        MediaType_RMVB = MT_VIDEO_RM,
        MediaType_FLAC = MT_AUDIO_FLC
    }
}
