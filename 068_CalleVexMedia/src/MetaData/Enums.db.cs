namespace CalleVex.Media.MetaData
{
    /// <summary>
    /// Specifies the access and sharing mode for a metadata editor.
    /// </summary>
    public enum WM_OPEN_MODE
    {
        WM_READ = 0,
        WM_READ_DRM = 1,
        /// <summary>
        /// This takes the implicit value 2; inserting a member before it changes that.
        /// </summary>
        WM_WRITE

    }
}
