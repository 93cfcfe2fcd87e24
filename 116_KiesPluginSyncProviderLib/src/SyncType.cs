namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Which sync a provider runs; DebugPrint writes it into each log line as [SYNC_name].
    /// </summary>
    public enum SYNC_TYPE
    {
        common = 0,
        Outlook_Contact,
        Outlook_Schedule,
        Outlook_Todo,
        Outlook_Memo,
        Google,
        Yahoo,
        Multimedia_Photo,
        Multimedia_Video,
        Multimedia_PodCast,
        Multimedia_PCFile,
        Multimedia_Music,
        // Names that the device host (071) uses.
        EBOOK_SYNC = Multimedia_Music + 1,
        SYNC_TYPE_PIM_ReverseMAPTOWMANDROID = EBOOK_SYNC + 1,
        SYNC_TYPE_PIM_WindowsADDRESS = SYNC_TYPE_PIM_ReverseMAPTOWMANDROID + 1,
        SYNC_TYPE_PIM_WindowsCONTACT = SYNC_TYPE_PIM_WindowsADDRESS + 1,
        SYNC_TYPE_PIM_YANDEX = SYNC_TYPE_PIM_WindowsCONTACT + 1,
        SYNC_TYPE_TMP_ContactYANDEX = SYNC_TYPE_PIM_YANDEX + 1,
        MUSIC = Multimedia_Music,
        MUSIC_SYNC = Multimedia_Music,
        PHOTO_SYNC = Multimedia_Photo,
        VIDEO_SYNC = Multimedia_Video,
        PODCAST_SYNC = Multimedia_PodCast,
        SYNC_SCHEDULE = Outlook_Schedule,
        SYNC_TASK = Outlook_Todo
    }

    /// <summary>
    /// The direction of a one-way sync, as the sync setting's selected index gives it to
    /// GeneralProvider (0 is both ways): 1 keeps the phone's data and applies it to the target
    /// only, 2 keeps the target's and applies it to the device only.
    /// </summary>
    public enum SyncApplyDirection
    {
        APPLY_ONLY_TARGET = 1,
        APPLY_ONLY_DEVICE = 2
    }
}
