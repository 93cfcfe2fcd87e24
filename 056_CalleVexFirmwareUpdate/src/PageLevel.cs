namespace CalleVex.FirmwareUpdate
{
    /// <summary>
    /// The pages of the backup window (FrameBox): the choice of contents, the backup running,
    /// the result.
    /// </summary>
    public enum PageLevel
    {
        Level1_0,
        Level1_1,
        Level1_2
    }
}
