namespace CalleVex.Common.Interfaces.FileService
{
    /// <summary>
    /// 응용프로그램 작업상태
    /// .NET BackgroundWorker
    /// .PC Studio 행위
    /// </summary>
    public enum JobState
    {
        /// <summary>
        /// Standby is the zero value, so a new job starts out in Standby.
        /// </summary>
        Standby, Running, Canceled, Interrupted, Done, AbnormalTerminated,
        Completed = Done, Cancelled = Canceled, Failed = AbnormalTerminated,
        // Names that the video player uses: a job that ended done, and one that ended abnormally.
        COMPLETED = Done,
        Success = Done,
        Fail = AbnormalTerminated,
        // Names that the video editor uses: a job running, and one done.
        Process = Running,
        Complete = Done,
        // Name that the music player uses.
        FINISH = Done,
        // Name that the image editor uses.
        Finished = Done
    }
}
