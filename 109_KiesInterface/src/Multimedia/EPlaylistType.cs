namespace Kies.Interface.Multimedia
{
    public enum EPlaylistType
    {
        User,
        Smart,
        Auto,
        Streaming,
        Podcast,
        // The device plug-ins (045, 059) take drops from server playlists only.
        ServerPlaylist,
        Sample,
        None,
        // The music manager (065) lists a playlist of this kind as thumbnails too.
        A_Sec,
        // The phone book plug-in (041) lists its recently opened contact files as playlists of this kind.
        USER_DUMMY,
        // The main frame (103): the default playlists, which can't be renamed.
        DefaultPlaylist,
    }
}
