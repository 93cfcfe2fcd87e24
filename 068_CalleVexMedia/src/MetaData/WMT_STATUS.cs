namespace CalleVex.Media.MetaData
{
    /// <summary>
    /// Status that the Windows Media Format SDK passes to OnStatus.
    /// </summary>
    public enum WMT_STATUS
    {
        WMT_ERROR = 0,
        WMT_OPENED = 1,
    }
}
