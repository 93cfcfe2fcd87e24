/*
 * Holds a snapshot of a file job's state, progress (Current out of Max), description, error
 * details, cancel flag, transfer rate and file name. One constructor takes these values directly.
 * The other copies them from a DevFileServiceLib job. Both cast the library's state and error
 * enums to the interface's enums.
 */
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl.CoreWrapper;

namespace CalleVex.Services.FileServiceImpl
{
    public class FileJobInfo_ : IFileJobInfo_
    {
        #region =====  IFileJobInfo_ 인터페이스 구현 =====


        public JobState State { get; set; }

        public double Max { get; set; }

        public double Current { get; set; }

        public string Description { get; set; }

        public JobError Error { get; set; }

        public string ErrorMessage { get; set; }

        public bool CancelFlag { get; set; }

        public double TransferRate { get; set; }
        
        public string FileName { get; set; }

        #endregion

        /// <summary>
        /// Takes values passed in directly, so the transfer rate always starts at zero and FileName
        /// stays null.
        /// </summary>
        public FileJobInfo_(DevFileServiceLib.JobState state, double max, double current, string description, DevFileServiceLib.JobError error, string errorMessage = null, bool cancelFlag = false)
        {
            // An enum cast maps by underlying numeric value, so matching library and interface
            // members must share the same numbers.
            State = (JobState)state;
            Max = max;
            Current = current;
            Description = description;
            Error = (JobError)error;
            ErrorMessage = errorMessage;
            CancelFlag = cancelFlag;
            TransferRate = 0;

			/*	Get/SetFileInfo() 에서 사용되지 않는 코드이니 filename은 추가하지 않는다.	*/
			FileName = null;
        }

        /// <summary>
        /// Copies the job's values once at construction, so later progress on the job does not show
        /// up in this object.
        /// </summary>
        public FileJobInfo_(DevFileServiceLib.IJob job)
        {
            State = (JobState)job.State;
            Max = job.ProgressMax;
            Current = job.ProgressCurrent;
            Description = job.Description;
            Error = (JobError)job.Error;
            ErrorMessage = job.ErrorMessage;
            CancelFlag = job.CancelFlag;                                          
            TransferRate = job.TransferRate;
            /*	FileService에서 반복하여 호출하는 Status Log를 줄이기 위해 File Name을 추가한다.	*/
            FileName = job.filename;
        }
}
}
