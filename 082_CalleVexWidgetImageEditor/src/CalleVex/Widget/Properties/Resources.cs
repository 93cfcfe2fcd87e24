namespace CalleVex.Widget.Properties
{
    /// <summary>
    /// The editor's own resources: the names of its three section views and its cursors. The
    /// cursor art is missing: each cursor is one blank placeholder (a transparent 1 x 1 cursor).
    /// </summary>
    internal static class Resources
    {
        private const string BlankCursor = "AAACAAEAAQEAAAAAAAAwAAAAFgAAACgAAAABAAAAAgAAAAEAIAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA/wAAAA==";

        internal static string FIRSTSCROLLVIEWER { get { return "firstScrollView"; } }

        internal static string SECONDSCROLLVIEWER { get { return "secondScrollView"; } }

        internal static string THIRDSCROLLVIEWER { get { return "thirdScrollView"; } }

        internal static byte[] hmove { get { return System.Convert.FromBase64String(BlankCursor); } }

        internal static byte[] harrow { get { return System.Convert.FromBase64String(BlankCursor); } }

        internal static byte[] Text { get { return System.Convert.FromBase64String(BlankCursor); } }
    }
}
