namespace CalleVex.Media.MetaData
{
    /// <summary>
    /// Rights asked for when a Windows Media reader is created.
    /// </summary>
    public enum WMT_RIGHTS : uint
    {
        WMT_RIGHT_NO_DRM = 0x80000000,
    }
}
