namespace CalleVex.Common.Interfaces.FileService
{
    /// <summary>
    /// 파일 JOB 정보
    /// 초기화 
    /// STANDBY/RUNNING/CANCELED/DONE
    /// </summary>
    public interface IFileJobInfo_
    {
        /// <summary>
        /// JobCommon
        /// </summary>
        JobState State { get; set; }

        /// <summary>
        /// UIBackgroundWorker
        /// Max Value
        /// </summary>
        double Max { get; set; }

        /// <summary>
        /// UIBackgroundWorker
        /// Max Progress
        /// </summary>
        double Current { get; set; }

        /// <summary>
        /// UIBackgroundWorker
        /// Operation Name
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// JobCommon
        /// Error 번호
        /// </summary>
        JobError Error { get; set; }
        string ErrorMessage { get; set; }

        /// <summary>
        /// UIBackgroundWorker
        /// 작업 취소 여부
        /// </summary>
        bool CancelFlag { get; set; }

        double TransferRate { get; set; }

        string FileName { get; set; }
    }
}
