using System.Windows;

using CalleVex.Common.Data;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Reserved is pinned at 10, which leaves 5 to 9 free so that new members can be added before
    /// it without moving it.
    /// </summary>
    public enum EContentsType
    {
        [StringValue("Music")]
        Music,
        [StringValue("Video")]
        Video,
        [StringValue("Photo")]
        Photo,
        [StringValue("Streaming")]
        Streaming,
        [StringValue("App")]
        App,
        [StringValue("Reserved")]
        Reserved = 10,
        // Names the CalleVex.UI code uses.
        ALL,
        BROWSE_PHOTO,
        // Names the to-web dialog uses.
        Image = Photo,
        // Name that the video player uses.
        VIDEO = Video,
        // Name the main stage's My Computer (092) uses.
        Movie = Video,
        // Names that the contents manager (091) uses.
        MUSIC = Music,
        eMusic = Music,
        MusicMan = Music,
        PHOTO = Photo,
        ePhoto = Photo,
        eVideo = Video,
        LIST_TYPE_VIDEO = Video,
        Thumbnail = BROWSE_PHOTO + 1
    }
}
