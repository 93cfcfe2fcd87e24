namespace CalleVex.Common.Interfaces.FileService
{
    /// <summary>
    /// Thresholds of a job's error for the backup dialog: an error at or above
    /// FileOverwriteProhibited is a failure (JobError orders None and Success before every failure).
    /// </summary>
    public static class FileSystemErrorCode
    {
        public const JobError FileOverwriteProhibited = JobError.Fail;
    }
}
