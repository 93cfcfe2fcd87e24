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
        NotenoughDisk
    }
}
