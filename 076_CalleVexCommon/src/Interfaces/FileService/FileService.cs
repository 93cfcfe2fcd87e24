/*
 * Event argument classes for file-service notifications; each one stores its constructor arguments
 * in properties that only the class itself can set. Most pair an IFileJobInfo_ with an IFileInfo_.
 * The deletion and rename args carry path strings instead, and the idle args carry a device ID
 * with the last job. The two sync args carry the DevFileServiceLib.IFileInfo type directly.
 */
using System;
using DevFileServiceLib;
using IFileInfo_ = CalleVex.Common.Interfaces.FileService.IFileInfo_;
using IFileJobInfo_ = CalleVex.Common.Interfaces.FileService.IFileJobInfo_;

namespace CalleVex.Common.Interfaces.FileService
{
    public class ListedEventArgs : EventArgs
    {
        public ListedEventArgs(IFileJobInfo_ jobInfo, IFileInfo_ fileInfo)
        {
            this.JobInfo = jobInfo;
            this.FileInfo = fileInfo;
        }
        /// <summary>
        /// The setters are private, so handlers cannot replace the values fixed at construction;
        /// every args class in this file follows the same pattern.
        /// </summary>
        public IFileJobInfo_ JobInfo { get; private set; }
        public IFileInfo_ FileInfo { get; private set; }
    }

    public class CreatedEventArgs : EventArgs
    {
        public CreatedEventArgs(IFileJobInfo_ jobInfo, IFileInfo_ fileInfo)
        {
            this.JobInfo = jobInfo;
            this.FileInfo = fileInfo;
        }
        public IFileJobInfo_ JobInfo { get; private set; }
        public IFileInfo_ FileInfo { get; private set; }
    }

    public class DeletedEventArgs : EventArgs
    {
        /// <summary>
        /// Unlike the listed and created args, this carries the item as a path string rather than a
        /// file-info object.
        /// </summary>
        public DeletedEventArgs(IFileJobInfo_ jobInfo, string path)
        {
            this.JobInfo = jobInfo;
            this.Path = path;
        }
        public IFileJobInfo_ JobInfo { get; private set; }
        public string Path { get; private set; }
    }

    public class NameChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both strings are stored as passed, with no validation or null check.
        /// </summary>
        public NameChangedEventArgs(IFileJobInfo_ jobInfo, string path, string newName)
        {
            this.JobInfo = jobInfo;
            this.Path = path;
            this.NewName = newName;
        }
        public IFileJobInfo_ JobInfo { get; private set; }
        public string Path { get; private set; }
        public string NewName { get; private set; }
    }

    public class AttributeChangedEventArgs : EventArgs
    {
        public AttributeChangedEventArgs(IFileJobInfo_ jobInfo, IFileInfo_ fileInfo)
        {
            this.JobInfo = jobInfo;
            this.FileInfo = fileInfo;
        }
        public IFileJobInfo_ JobInfo { get; private set; }
        public IFileInfo_ FileInfo { get; private set; }
    }

    // Every Job
    public class ProgressChangedEventArgs : EventArgs
    {
        public ProgressChangedEventArgs(IFileJobInfo_ jobInfo)
        {
            this.JobInfo = jobInfo;
        }
        public IFileJobInfo_ JobInfo { get; private set; }
    }
    public class JobStartEventArgs : EventArgs
    {
        public JobStartEventArgs(IFileJobInfo_ jobInfo)
        {
            this.JobInfo = jobInfo;
        }
        public IFileJobInfo_ JobInfo { get; private set; }
    }
    public class JobEndEventArgs : EventArgs
    {
        public JobEndEventArgs(IFileJobInfo_ jobInfo)
        {
            this.JobInfo = jobInfo;
        }
        public IFileJobInfo_ JobInfo { get; private set; }
    }

    public class JobReadyEventArgs : EventArgs
    {
        public JobReadyEventArgs(IFileJobInfo_ jobInfo)
        {
            this.JobInfo = jobInfo;
        }
        public IFileJobInfo_ JobInfo { get; private set; }
    }
    public class JobIdleEventArgs : EventArgs
    {
        /// <summary>
        /// The device ID is kept apart from the job, and lastJobInfo is accepted as given without a
        /// null check.
        /// </summary>
        public JobIdleEventArgs(uint deviceID, IFileJobInfo_ lastJobInfo)
        {
            this.DeviceID = deviceID;
            this.LastJobInfo = lastJobInfo;
        }
        public uint DeviceID { get; private set; }
        public IFileJobInfo_ LastJobInfo { get; private set; }
    }

    // Every Job
    public class SyncListedEventArgs : EventArgs
    {
        /// <summary>
        /// Uses the DevFileServiceLib.IFileInfo type rather than the IFileInfo_ alias used by the
        /// other args, so handlers receive the library's object as passed.
        /// </summary>
        public SyncListedEventArgs(IFileJobInfo_ jobInfo, DevFileServiceLib.IFileInfo fileInfo)
        {
            this.JobInfo = jobInfo;
            this.FileInfo = fileInfo;
        }
        public IFileJobInfo_ JobInfo { get; private set; }
        public DevFileServiceLib.IFileInfo FileInfo { get; private set; }
    }
    public class SyncAcquiredEventArgs : EventArgs
    {
        public SyncAcquiredEventArgs(IFileJobInfo_ jobInfo, DevFileServiceLib.IFileInfo fileInfo)
        {
            this.JobInfo = jobInfo;
            this.FileInfo = fileInfo;
        }
        public IFileJobInfo_ JobInfo { get; private set; }
        public DevFileServiceLib.IFileInfo FileInfo { get; private set; }
    }

}
