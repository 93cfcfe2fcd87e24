namespace Kies.Interface.Framework
{
    /// <summary>
    /// The implicit ordinals follow declaration order, so add new members only at the end.
    /// </summary>
    public enum DeviceServiceEnum
    {
        None,
        Music,
        Photo,
        Playlist,
        Video,
        AStore,
        Podcast,
        Phonebook,
        Calendar,
        Task,
        Message,
        Memo,
        Timetable,
        Mydiary,
        Ebook,
        BackupRestore,
        ContentsStore,
        Ringtone,
        KTStoreDRM,
        FirmwareUpdate2,
        MusicSquare,
        SMemo,
        SMemo2,
        TMemo2,
        NMemo,
        LifeTimes,
        Bookmark,
        SPlanner,
        Calllog,
        Wallpaper,
        Alarm,
        SHealth,
        StoryAlbum,
        LocationServiceGartatra,
        WIFI,
        LockScreen,
        AsyncRingtone,
        Radio,
        AsyncBookmark,
        // Name that the device e-book plug-in (006) uses for a member above.
        MSG_APP_GET_EBOOK_METADATA = Ebook,
        // Name that the device music plug-in (059) uses for a member above.
        MUSIC_PLAY = Music,
    }
}
