/*
 * Defines a file job that a caller starts with Begin and follows through events: listing,
 * creation, deletion, renames and attribute changes, progress, the start, end, ready and idle
 * points of the job, and sync listing and acquiring. CancelTransfer and SourceChange act on a job
 * already made. The static using brings PhotoInfo's nested members, such as MyImage, into scope.
 */
using static CalleVex.Common.Data.PhotoInfo;
namespace CalleVex.Common.Interfaces.FileService
{
    using System;

    /// <summary>
    /// .NET BackgroundWorker
    /// .NET EventArgs
    /// .PCSTudio 기능
    /// JobMode : Sync , Async 
    /// unsigned m_jobCount
    /// list&lt;IJob *&gt; m_jobs
    /// HANDLE m_hMutex        
    /// </summary>
    public interface IFileJob_
    {
        event EventHandler<ListedEventArgs> Listed;
        event EventHandler<CreatedEventArgs> Created;
        event EventHandler<DeletedEventArgs> Deleted;
        event EventHandler<NameChangedEventArgs> NameChanged;
        event EventHandler<AttributeChangedEventArgs> AttributeChanged;
        event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        event EventHandler<JobStartEventArgs> JobStart;
        event EventHandler<JobEndEventArgs> JobEnd;
        event EventHandler<JobReadyEventArgs> JobReady;
        event EventHandler<JobIdleEventArgs> JobIdle;
        event EventHandler<SyncListedEventArgs> SyncListed;
        event EventHandler<SyncAcquiredEventArgs> SyncAcquired;

        void Begin();
        void CancelTransfer();
        void SourceChange(string sourcePath);
        /// <summary>
        /// SimulateJobEndEventEx takes the job as an untyped object.
        /// </summary>
        void SimulateJobEndEventEx(object job);

        /// <summary>
        /// DeviceID is an int, the same type as IDeviceManagement's deviceID parameters.
        /// </summary>
        int DeviceID { get; set; }
        MyImage MyImageSetType { get; set; }
        bool IsBnRMode { get; set; }
    }
}
