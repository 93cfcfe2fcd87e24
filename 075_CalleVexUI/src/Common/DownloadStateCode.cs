namespace CalleVex.UI.Common
{
    /// <summary>
    /// State of a device download.
    /// </summary>
    public enum DownloadStateCode
    {
        /// <summary>
        /// Reported once a job finishes without a skipped file.
        /// </summary>
        Complete,
        Cancel,
        Failed,
        Transferring,
        NotenoughDisk,
        // Names that the AStore widget (035) uses.
        COMPLETE = Complete,
        CANCEL = Cancel,
        DOWNLOADING = Transferring,
        DEVICE_ERROR = Failed,
        IDLE = NotenoughDisk + 1
    }
}
