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
        Completed = Done, Cancelled = Canceled, Failed = AbnormalTerminated
    }
}
