namespace Kies.Interface.Multimedia
{
    /// <summary>
    /// File Type of Contents
    /// </summary>
    public enum EContentsType
    {
        /// <summary>
        /// No type yet: a new smart playlist before it is given one.
        /// </summary>
        None = -1,
        Music = 0x00,
        Video = 0x01,
        Photo = 0x02,
        Streaming = 0x03,
        App = 0x04,
        Podcast = 0x05,
        Ebook = 0x06,
        Ringtone = 0x07,
        Playlist = 0x08,
        /// <summary>
        /// 0x09 is skipped, so these codes cannot be used as dense array indexes.
        /// </summary>
        Reserved = 0x0a, //0x09 not defined
        Others = 0x0b,
        DRM = 0x0c,
        VMemo = 0x0d,
        StoryAlbum = 0x0e,
        // Kinds that the file service part (105) asks default folders for.
        Movie = 0x0f,
        MovieVideo = 0x10,
        // Name that the device e-book plug-in (006) uses for a member above.
        CONTENTS_TYPE_EBOOK = Ebook,
        // Names that the device music plug-in (059) uses: its own kinds first, then its name for a member above.
        AV_OPEN = 0x11,
        AV_RED = 0x12,
        // Names that the device data service (024/107) uses.
        VIDEO = Video,
        PHOTO = Photo,
        MUSIC = Music,
        // Names that the sync providers (116) use.
        Picture = Photo,
        kEContentsType_PodCast = Podcast,
        kEContentsType_MyDocument = Others,
        // The phone book plug-in's (041) contact files.
        Phone = 0x13,
        // Names that the device service (104) uses.
        APPLICATION = App,
        All = 0x7100,
        _NONE = None,
        // Names that the device host (071) uses.
        External = All + 1,
        _Multimedia = External + 1,
        EBOOK_CONTENTS = Ebook,
        MUSIC_CONTENTS = Music,
        PHOTO_CONTENTS = Photo,
        PODCAST_CONTENTS = Podcast,
        VIDEO_CONTENTS = Video
    }

}
