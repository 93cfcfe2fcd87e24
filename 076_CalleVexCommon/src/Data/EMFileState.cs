namespace CalleVex.Common.Data
{
    /// <summary>
    /// Where a library file is, as the FileStateValue column of the media tables stores it: on
    /// this PC, or only elsewhere (a device or a server).
    /// </summary>
    public enum EMFileState
    {
        Local = 0,
        Remote = 1
    }
}
