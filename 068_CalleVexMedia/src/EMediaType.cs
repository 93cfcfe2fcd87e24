namespace CalleVex.Media
{
    #region DXT_MEDIA_TYPE
    /// <summary>
    /// DXT Definition Media Type
    /// </summary>
    /// <remarks>MEDIA_TYPE(4)=0x1(high order 1byte) + MEDIA_TYPE(3) + MEDIA_TYPE(2) + MEDIA_TYPE(1)</remarks>
    public enum EMediaType
    {
        /// <summary>
        /// The top byte is the category (audio 0x01, video 0x02, photo 0x04 and so on) and the
        /// lower 24 bits pick the format, so value &amp; 0xFF000000 gives the category member.
        /// MT_UNKNOWN_PDF has no category byte.
        /// </summary>
        MT_UNKNOWN      = 0x00000000,
        MT_UNKNOWN_PDF  = 0x00000001,
        /// <summary>
        /// The category byte: value &amp; MT_MASK gives MT_AUDIO, MT_VIDEO, MT_PHOTO and so on.
        /// </summary>
        MT_MASK         = unchecked((int)0xFF000000),

        // MEDIA_TYPE(3) : AUDIO
        MT_AUDIO                = 0x01000000,    // 16777216 (0x1000000)
        MT_AUDIO_MP3            = 0x01000001,    // 16777217 (0x1000001)
        MT_AUDIO_WMA            = 0x01000002,    // 16777218 (0x1000002)
        MT_AUDIO_OGG            = 0x01000004,    // 16777220 (0x1000004)
        MT_AUDIO_WAV            = 0x01000008,    // 16777224 (0x1000008)
        MT_AUDIO_ASF            = 0x01000010,    // 16777232 (0x1000010)
        MT_AUDIO_M4A            = 0x01000020,    // 16777248 (0x1000020)
        MT_AUDIO_FLC            = 0x01000040,    // 16777280 (0x1000040)
        MT_AUDIO_CDA            = 0x01000100,    // 16777472 (0x1000100)
        MT_AUDIO_AMR            = 0x01000200,    // 16777728 (0x1000200)
        MT_AUDIO_QCP            = 0x01000400,    // 16778240 (0x1000400)
        MT_AUDIO_MID            = 0x01000800,    // 16779264 (0x1000800)
        MT_AUDIO_MMF            = 0x01001000,    // 16781312 (0x1001000)
        MT_AUDIO_IMY            = 0x01002000,    // 16785408 (0x1002000)
        MT_AUDIO_MA2            = 0x01004000,    // 16793600 (0x1004000)
        MT_AUDIO_MA3            = 0x01008000,    // 16809984 (0x1008000)
        MT_AUDIO_MA5            = 0x01010000,    // 16842752 (0x1010000)
        /// <summary>
        /// An ASF audio file that the Windows Media reader found protected.
        /// </summary>
        MT_AUDIO_ASF_PROTECTED  = 0x01040000,    // 16973824 (0x1040000)
        /// <summary>
        /// Device-side audio kinds of the file service; no reader here reports them.
        /// </summary>
        MT_AUDIO_MP3BOOMBOX     = 0x01080000,
        MT_AUDIO_MP3BOOMBOX_STR = 0x01100000,
        MT_AUDIO_MP3BOOMBOX_SINGLE = 0x01200000,
        MT_AUDIO_LG64COLOR      = 0x01400000,
        MT_AUDIO_CUSTOMIZE      = 0x01800000,
        /// <summary>
        /// Not a single bit: combines MMF, MA2, MA3 and MA5 (0x1000 | 0x4000 | 0x8000 | 0x10000),
        /// so a mask test for any of those also matches this value.
        /// </summary>
        MT_AUDIO_RINGTONE       = 0x0101D000,    // 16896000 (0x101D000)
        /// <summary>
        /// Combines IMY, MA3, MA5 and bit 0x20000, which no member names.
        /// </summary>
        MT_AUDIO_SMP            = 0x0103A000,    // 17014784 (0x103A000)

        // MEDIA_TYPE(3) : VIDEO
        MT_VIDEO                = 0x02000000,    // 33554432 (0x2000000)
        MT_VIDEO_MPG            = 0x02000001,    // 33554433 (0x2000001)
        MT_VIDEO_AVI            = 0x02000002,    // 33554434 (0x2000002)
        MT_VIDEO_SVI            = 0x02000004,    // 33554436 (0x2000004)
        MT_VIDEO_WMV            = 0x02000008,    // 33554440 (0x2000008)
        MT_VIDEO_M4V            = 0x02000010,    // 33554448 (0x2000010)
        MT_VIDEO_MOV            = 0x02000020,    // 33554464 (0x2000020)
        MT_VIDEO_SMF            = 0x02000040,    // 33554496 (0x2000040)
        MT_VIDEO_SDC            = 0x02000080,    // 33554560 (0x2000080)
        MT_VIDEO_RM             = 0x02000100,    // 33554688 (0x2000100)
        MT_VIDEO_MKV            = 0x02000200,    // 33554944 (0x2000200)
        MT_VIDEO_SKM            = 0x02000400,    // 33555456 (0x2000400)
        MT_VIDEO_K3G            = 0x02000800,    // 33556480 (0x2000800)
        MT_VIDEO_ASF            = 0x02001000,    // 33558528 (0x2001000)
        MT_VIDEO_FLV            = 0x02002000,    // 33562624 (0x2002000)
        MT_VIDEO_3GP            = 0x02004000,    // 33570816 (0x2004000)
        MT_VIDEO_DIVX           = 0x02008000,    // 33587200 (0x2008000)
        MT_VIDEO_SMI            = 0x02010000,    // 33619968 (0x2010000)
        /// <summary>
        /// Low byte 0x3B leaves out the SVI (0x4), SMF (0x40) and SDC (0x80) bits; every bit from
        /// 0x100 up is set.
        /// </summary>
        MT_VIDEO_ALL            = 0x02FFFF3B,		//  50331451 (0x2FFFF3B)

        // MEDIA_TYPE(3)=PHOTO (0x4)
        MT_PHOTO                = 0x04000000,    // 67108864 (0x4000000)
        MT_PHOTO_JPG            = 0x04000001,    // 67108865 (0x4000001)
        MT_PHOTO_BMP            = 0x04000002,    // 67108866 (0x4000002)
        MT_PHOTO_GIF            = 0x04000004,    // 67108868 (0x4000004)
        MT_PHOTO_PNG            = 0x04000008,    // 67108872 (0x4000008)
        MT_PHOTO_TIF            = 0x04000010,    // 67108880 (0x4000010)
        MT_PHOTO_MGI            = 0x04000020,    // 67108896 (0x4000020)
        MT_PHOTO_ASL            = 0x04000040,    // 67108928 (0x4000040)
        MT_PHOTO_PSD            = 0x04000080,    // 67108992 (0x4000080)
        /// <summary>
        /// Device-side widget picture kind of the file service; no reader here reports it.
        /// </summary>
        MT_PHOTO_WIDGET         = 0x04000100,
        /// <summary>
        /// All 24 format bits are set, so a mask test matches every photo subtype.
        /// </summary>
        MT_PHOTO_ALL            = 0x04FFFFFF,		//  83886079 (0x4FFFFFF)

        MT_TEXT                 = 0x08000000,    // 134217728(0x8000000)
        MT_UCC                  = 0x10000000,    // 268435456(0x10000000)
        MT_UCC_UCI              = 0x10000001,    // 268435457(0x10000001)
	    MT_UCC_DNSE             = 0x10000002, 	

        MT_FLASH                = 0x20000000,    // 536870912(0x20000000)
        MT_FLASH_SWF            = 0x20000001,    // 536870913(0x20000001)
        MT_OFFICE               = 0x40000000,    // 1073741824 (0x40000000)
        /// <summary>
        /// Office subtypes share bits (PPT 0x01 and XLS 0x11 both set 0x01), so compare them by
        /// equality, not by mask.
        /// </summary>
        MT_OFFICE_PPT           = 0x40000001,    // 1073741825 (0x40000001)
        MT_OFFICE_PPTX          = 0x40000002,    // 1073741826 (0x40000002)
        MT_OFFICE_XLS           = 0x40000011,    // 1073741841 (0x40000011)
        MT_OFFICE_XLSX          = 0x40000012,    // 1073741842 (0x40000012)
        MT_OFFICE_DOC           = 0x40000021,    // 1073741857 (0x40000021)
        MT_OFFICE_DOCX          = 0x40000022,    // 1073741858 (0x40000022)

        /// <summary>
        /// Same value as MT_TEXT: the two cannot be told apart, switch cases on both will not
        /// compile, and ToString may return either name.
        /// </summary>
        MT_PHONE                = 0x08000000,   // 134217728 (0x8000000)
        MT_PHONE_VCF            = 0x08000001,   // 134217729 (0x8000001)
        MT_PHONE_SPB            = 0x08000002,   // 134217730 (0x8000002)

        // Names the CalleVex.UI code uses.
        /// <summary>
        /// The category byte as a mask: value &amp; Category gives MT_AUDIO, MT_VIDEO and so on.
        /// </summary>
        Category                = MT_MASK,
        /// <summary>
        /// Every kind: all bits set.
        /// </summary>
        All                     = unchecked((int)0xFFFFFFFF),
        /// <summary>
        /// An exclusion that leaves nothing out (see FileFormat.SetFileDialogDefExt).
        /// </summary>
        MEDIA_TYPE_NORMAL       = MT_UNKNOWN,
        /// <summary>
        /// Flag bits of collections rather than single media: an album and a playlist. No
        /// reader here reports them for a local file (they share bits only with the device-side
        /// kinds above), so a mask test on a file's kind finds them only where a caller set them.
        /// </summary>
        Album                   = 0x00200000,
        Playlist                = 0x00080000,
        /// <summary>
        /// Flag bit of a picture sent as a lock screen; it is combined with a photo kind.
        /// </summary>
        LOCKSCREEN              = 0x00001000,
        /// <summary>
        /// Kinds without a category byte, compared by equality only: a firmware file, a theme,
        /// a backup file, a settings item, an item of a plug-in device's sync, a folder,
        /// forward-locked DRM content and a kind the user defined.
        /// </summary>
        EMEDIATYPE_FIRMWARE     = 0x00000002,
        THEME                   = 0x00000003,
        BACKUP                  = 0x00000004,
        TTINGS                  = 0x00000005,
        PluginSync              = 0x00000006,
        Directory               = 0x00000007,
        DrmForward              = 0x00000008,
        UserDefined             = 0x00000009,
        /// <summary>
        /// The 3D sound formats that Korean phones take (in the audio category, 0x80 band).
        /// </summary>
        AUDIO_3DME              = 0x01000081,
        AUDIO_3DMP              = 0x01000082,
        AUDIO_3DSA              = 0x01000083,
        AUDIO_3DSP              = 0x01000084,
        AUDIO_3DWP              = 0x01000085,
        /// <summary>
        /// Pages that a device shows as pictures: a web link, a web archive and a page of the
        /// device's own format.
        /// </summary>
        IMAGE_URL               = 0x04000200,
        IMAGE_XWEBARCHIVE       = 0x04000400,
        IMAGE_ANDPAGE           = 0x04000800,
        // Names the video converter uses.
        Movie                   = MT_VIDEO,
        SVIMovie                = MT_VIDEO_SVI,
        VR3DMovie               = 0x00400000,
        Artist                  = 0x00100000,
        Document                = MT_OFFICE,
        /// <summary>
        /// Names the widget code uses: no kind (a filter that takes every category) and the
        /// music category.
        /// </summary>
        None                    = MT_UNKNOWN,
        Music                   = MT_AUDIO,
        MUSIC                   = MT_AUDIO,
        // Names that the message viewer uses.
        Sound = MT_AUDIO,
        Audio = MT_AUDIO,
        Video = MT_VIDEO,
        Image = MT_PHOTO,
        // Names that the CD burn widget uses for the formats it sorts into audio, video and
        // picture, on the kinds FileFormat reports.
        Unknown = MT_UNKNOWN,
        UNKNOWN_FILE = MT_UNKNOWN,
        MT_MPEG1 = MT_AUDIO_MP3,
        MT_MPEG1LAYER2 = MT_AUDIO_MP3,
        MT_MPEG1LAYER3 = MT_AUDIO_MP3,
        MT_WMA = MT_AUDIO_WMA,
        MT_AIFF = MT_AUDIO_WAV,
        MT_FLAC = MT_AUDIO_FLC,
        MT_3GPP = MT_AUDIO_AMR,
        MT_AAC = MT_AUDIO_M4A,
        MT_OGG = MT_AUDIO_OGG,
        MT_AVI = MT_VIDEO_AVI,
        MT_MPEG2TS = MT_VIDEO_MPG,
        MT_MPEG2PS = MT_VIDEO_MPG,
        MT_TS = MT_VIDEO_MPG,
        MT_M2TS = MT_VIDEO_MPG,
        MT_ASF = MT_VIDEO_ASF,
        MT_MP4 = MT_VIDEO_M4V,
        MT_QUICKTIME = MT_VIDEO_MOV,
        MT_RM = MT_VIDEO_RM,
        MT_MKV = MT_VIDEO_MKV,
        MT_WMV = MT_VIDEO_WMV,
        MT_DIVX = MT_VIDEO_DIVX,
        MT_XVID = MT_VIDEO_DIVX,
        MT_JPEG = MT_PHOTO_JPG,
        MT_JPEG2 = MT_PHOTO_JPG,
        MT_PNG = MT_PHOTO_PNG,
        MT_TIFF = MT_PHOTO_TIF,
        // Names that the device browser uses.
        MASK_ELEMENTARY_STREAM = MT_MASK,
        ImageBmp = MT_PHOTO_BMP,
        EM_TYPE_AUDIO = MT_AUDIO,
        EM_TYPE_AUDIO_MP3 = MT_AUDIO_MP3,
        EM_TYPE_AUDIO_OGG = MT_AUDIO_OGG,
        EM_TYPE_AUDIO_WAV = MT_AUDIO_WAV,
        EM_TYPE_AUDIO_MIDI = MT_AUDIO_MID,
        EM_TYPE_AUDIO_AAC = MT_AUDIO_M4A,
        // Names that the video player uses: the video category (the kinds it plays) and the
        // SMI caption files that its open dialogs offer beside the videos.
        VIDEO = MT_VIDEO,
        Widget_VideoPlayer = MT_VIDEO,
        ExternalSubtitle = MT_VIDEO_SMI,
        // Names that the video editor uses: the categories of its open dialogs, and the kinds
        // that they leave out (captions, .mov, .psd); the burst-shot kind and the "all" kinds
        // it leaves out name no format that a dialog row holds, so they leave out nothing.
        MEDIA_TYPE_AUDIO = MT_AUDIO,
        MEDIA_TYPE_VIDEO = MT_VIDEO,
        MEDIA_TYPE_ALL_IMAGE = MT_PHOTO,
        Picture = MT_PHOTO,
        VideoSubtitle = MT_VIDEO_SMI,
        Mov = MT_VIDEO_MOV,
        Psd = MT_PHOTO_PSD,
        PictureBurst = MT_UNKNOWN,
        MEDIA_TYPE_ALL_EX = MT_UNKNOWN,
        MEDIA_TYPE_ALL_MOVIE = MT_UNKNOWN,
        // Names that the main stage's settings use.
        IMAGE = MT_PHOTO,
        NONE = MT_UNKNOWN,
        // Names that the image viewer uses: the photo category, and the kinds its open dialogs
        // leave out, which name no format that a dialog row holds, so they leave out nothing.
        Photo = MT_PHOTO,
        PHOTO = MT_PHOTO,
        IMAGE_PHOTO = MT_PHOTO,
        MotionImage = MT_UNKNOWN,
        AllMedia = MT_UNKNOWN,
        // Names that the music player uses: music files for its dialogs (no streamed format is
        // left out), a song handed on by another widget, and the "no codec" results of a read.
        MUSIC_FILE = MT_AUDIO,
        MUSIC_STREAM = MT_UNKNOWN,
        SONG_ETC_MEDIABUILTIN = MT_AUDIO,
        EMEDIA_TYPE_UNKOWN = MT_UNKNOWN,
        MUSIC_FILE_ERROR_NO_CODEC = 0x01FF0001,
        MUSIC_STREAM_ERROR_NO_CODEC = 0x01FF0002,
        VIDEO_FILE_CLIP_ERROR_NO_CODEC = 0x02FF0001,
        // Names the main stage's My Computer (092) uses: the category mask, the categories
        // (office documents; text and contacts as no media) and the kinds it shows icons for.
        MASK_MAIN = MT_MASK,
        EMEDIATYPE_AUDIO = MT_AUDIO,
        EMEDIATYPE_VIDEO = MT_VIDEO,
        EMEDIATYPE_IMAGE = MT_PHOTO,
        EMEDIATYPE_DOC_PPT = MT_OFFICE,
        EMEDIATYPE_NOT_MEDIA = MT_TEXT,
        EMEDIATYPE_BMP = MT_PHOTO_BMP,
        EMEDIATYPE_GIF = MT_PHOTO_GIF,
        EMEDIATYPE_JPG = MT_PHOTO_JPG,
        EMEDIATYPE_PNG = MT_PHOTO_PNG,
        EMEDIATYPE_PSD = MT_PHOTO_PSD,
        EMEDIATYPE_XLS = MT_OFFICE_XLS,
        EMEDIATYPE_XLSX = MT_OFFICE_XLSX,
        EMEDIATYPE_PPT = MT_OFFICE_PPT,
        EMEDIATYPE_PPTX = MT_OFFICE_PPTX,
        EMEDIATYPE_DOC = MT_OFFICE_DOC,
        EMEDIATYPE_DOCX = MT_OFFICE_DOCX,
        EMEDIATYPE_CONTACT_VCF = MT_PHONE_VCF,
        EMEDIATYPE_CONTACT_VCF_OUTLOOK = 0x08000004,
        // Names that the DLNA widget (023) uses: the categories of a shared item, and an item
        // that a renderer plays from a web address.
        AudioItem = MT_AUDIO,
        SOUND = MT_AUDIO,
        MEDIATYPE_AUDIO = MT_AUDIO,
        MEDIATYPE_IMAGE = MT_PHOTO,
        MEDIATYPE_VIDEO = MT_VIDEO,
        eWeb = VIDEO_FILE_CLIP_ERROR_NO_CODEC + 1,
        // Names that the contents manager uses: its media categories, the formats its scans and dialogs tell apart, and the kinds of its open dialogs, play queue and device scan.
        PhotoMajor = MT_PHOTO,
        MTPhoto = MT_PHOTO,
        EM_TYPE_IMG = MT_PHOTO,
        FENLEVEL_MEDIA_CATEGORY_PICTURE = MT_PHOTO,
        MusicMajor = MT_AUDIO,
        MTAudio = MT_AUDIO,
        AUDIO = MT_AUDIO,
        Audios = MT_AUDIO,
        MEDIA_AUDIO = MT_AUDIO,
        MEDIA_MUSIC = MT_AUDIO,
        MusicFile = MT_AUDIO,
        VideoMajor = MT_VIDEO,
        MTVideo = MT_VIDEO,
        EM_TYPE_VIDEO = MT_VIDEO,
        MainMask = MT_MASK,
        RingtoneMajor = MT_AUDIO_RINGTONE,
        Ringtone = MT_AUDIO_RINGTONE,
        AudioCDFile = MT_AUDIO_CDA,
        MP3 = MT_AUDIO_MP3,
        MEDIA_MUSIC_MP3 = MT_AUDIO_MP3,
        AUDIO_MPEG = MT_AUDIO_MP3,
        MUSIC_WMA = MT_AUDIO_WMA,
        MEDIA_MUSIC_WMA = MT_AUDIO_WMA,
        OGG = MT_AUDIO_OGG,
        Ogg = MT_AUDIO_OGG,
        AUDIO_OGG = MT_AUDIO_OGG,
        MEDIA_MUSIC_OGG = MT_AUDIO_OGG,
        WAV = MT_AUDIO_WAV,
        FLAC = MT_AUDIO_FLC,
        AUDIO_AAC = MT_AUDIO_M4A,
        Avi = MT_VIDEO_AVI,
        VIDEO_AVI = MT_VIDEO_AVI,
        Wmv = MT_VIDEO_WMV,
        VIDEO_WMV = MT_VIDEO_WMV,
        Mp4 = MT_VIDEO_M4V,
        VIDEO_MP4 = MT_VIDEO_M4V,
        Mkv = MT_VIDEO_MKV,
        VIDEO_MKV = MT_VIDEO_MKV,
        VIDEO_MOV = MT_VIDEO_MOV,
        VIDEO_3GP = MT_VIDEO_3GP,
        Mpg = MT_VIDEO_MPG,
        M2TS = MT_VIDEO_MPG,
        VIDEO_TS = MT_VIDEO_MPG,
        Flv = MT_VIDEO_FLV,
        Asf = MT_VIDEO_ASF,
        Rmvb = MT_VIDEO_RM,
        Rv = MT_VIDEO_RM,
        PHOTO_JPEG = MT_PHOTO_JPG,
        PHOTO_BMP = MT_PHOTO_BMP,
        PHOTO_GIF = MT_PHOTO_GIF,
        PHOTO_PNG = MT_PHOTO_PNG,
        EM_TYPE_DOC = MT_TEXT,
        EM_TYPE_DOC_M_TEXT = MT_TEXT,
        EM_TYPE_INVALID = MT_UNKNOWN,
        TMEDIA_NONE = MT_UNKNOWN,
        Virtual = UserDefined + 1,
        Url = Virtual + 1,
        VIDEO_ISO = Url + 1,
        EM_TYPE_AV_ALL = VIDEO_ISO + 1,
        EM_TYPE_GENRE = EM_TYPE_AV_ALL + 1,
        FULLNAME = EM_TYPE_GENRE + 1,
        MEDIA_XVLM = FULLNAME + 1,
        MEDIA_XVLS = MEDIA_XVLM + 1,
        TMEDIA_MIDDLEMASK = MEDIA_XVLS + 1,
        TMEDIA_FILE_PGM = TMEDIA_MIDDLEMASK + 1,
        TMEDIA_BACKLIGHTON_PMP = TMEDIA_FILE_PGM + 1,
        TMEDIA_BACKLIGHTON_DATA = TMEDIA_BACKLIGHTON_PMP + 1,
        TMEDIA_MLC_PMP = TMEDIA_BACKLIGHTON_DATA + 1,
        TMEDIA_MLC_DATA = TMEDIA_MLC_PMP + 1,
        TMEDIA_S3_PMP = TMEDIA_MLC_DATA + 1,
        TMEDIA_S3_DATA = TMEDIA_S3_PMP + 1,
        TMEDIA_WORLDDMB_PMP = TMEDIA_S3_DATA + 1,
        TMEDIA_WORLDDMB_DATA = TMEDIA_WORLDDMB_PMP + 1,
        // The whole music library (the contents manager, 091).
        AllMusic = MT_AUDIO,
        // Names that the online shop (094) uses: no type yet, the audio category and its MP3 originals.
        NULLTYPE = MT_UNKNOWN,
    }
    #endregion
}
