namespace CalleVex.Common.Util
{
    /// <summary>
    /// Fixed places of the program's data.
    /// </summary>
    public static class GlobalDefine
    {
        public static class SystemSetting
        {
            /// <summary>
            /// Folder of the photo album database (PhotoAlbum.db and its backup), relative to the
            /// root of the system drive.
            /// </summary>
            public const string SAVE_ALBUM_PATH = @"ProgramData\Quavilor\Kies";
        }
    }
}
