namespace CalleVex.Common.Data
{
    /// <summary>
    /// The playlists that DBManager keeps for the widgets by fixed NID (NIDs up to 10 are kept
    /// for them, see MakeDefaultPlaylist).
    /// </summary>
    public static class PlayListInfo
    {
        public static class DefaultPlaylist
        {
            /// <summary>
            /// The image viewer's list of pictures (its "PhotoTempList").
            /// </summary>
            public const long Photo = 2;
        }
    }
}
