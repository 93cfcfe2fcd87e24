/*
 * Holds the state of one file-service job and raises the job's events on behalf of whatever code
 * runs it. The state includes the job description, the source and destination connections, names
 * and paths, and status flags. Begin runs the job through one of two mechanisms: it calls the
 * delegate given to BeginFunc, or, if none was given, it starts the thread given to Thread. In
 * both cases it passes this FileJob_ as the state. The Simulate methods let callers raise each
 * event with freshly built arguments. CancelTransfer and SourceChange record a request in flags,
 * and CancelTransfer also cancels CurrentJob while that job is standing by or running.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using static CalleVex.Common.Data.PhotoInfo;

namespace CalleVex.Services.FileServiceImpl
{
    public class FileJob_ : IFileJob_
    {

        #region Members
        /// <summary>
        /// Backing field for Job; nothing in this class reads it apart from that property.
        /// </summary>
        private FileJobInfo_ _job;
        /// <summary>
        /// Stays null until ParameterList is first read, which then creates an empty list.
        /// Assigning null through the setter makes the next read create a new empty list.
        /// </summary>
        private List<object> _parameterList;
        private IDeviceConnection _srcConnection;
        private IDeviceConnection _dstConnection;

        /// <summary>
        /// The DevFileServiceLib job that CancelTransfer inspects and cancels. When it is null,
        /// cancelling only sets IsCancel.
        /// </summary>
        public DevFileServiceLib.IJob CurrentJob
        {
            get;
            set;
        }
        /// <summary>
        /// Occurs when one or related directory is completely listed
        /// </summary>
        public event EventHandler<ListedEventArgs> Listed;
        /// <summary>
        /// Occurs when one or more files or directories are created
        /// </summary>
        public event EventHandler<CreatedEventArgs> Created;
        /// <summary>
        /// Occurs when one or more files or directories are deleted
        /// </summary>
        public event EventHandler<DeletedEventArgs> Deleted;
        /// <summary>
        /// Occurs when one or more files or directories are renamed
        /// </summary>
        public event EventHandler<NameChangedEventArgs> NameChanged;
        /// <summary>
        /// Occurs when one or more files or directories are attribute changed
        /// </summary>
        public event EventHandler<AttributeChangedEventArgs> AttributeChanged;
        /// <summary>
        /// Occurs when one or more files or directories are progress changed
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public event EventHandler<JobStartEventArgs> JobStart;
        public event EventHandler<JobEndEventArgs> JobEnd;
        public event EventHandler<JobReadyEventArgs> JobReady;
        public event EventHandler<JobIdleEventArgs> JobIdle;
        public event EventHandler<SyncListedEventArgs> SyncListed;
        public event EventHandler<SyncAcquiredEventArgs> SyncAcquired;
        public FileJobInfo_ Job
        {
            get { return _job; }
            set { _job = value; }
        }

        BeginFuncDelegate _beginFunc;
        /// <summary>
        /// Begin passes this FileJob_ as the state argument.
        /// </summary>
        public delegate void BeginFuncDelegate(object state);

        /// <summary>
        /// Write-only. If it is set, Begin calls it and ignores any thread given to Thread.
        /// </summary>
        public BeginFuncDelegate BeginFunc
        {
            set { _beginFunc = value; }
        }

        Thread _thread;
        /// <summary>
        /// Write-only. Begin calls Start(this) on it, so the thread must take a parameterized start
        /// routine and must not have been started yet; starting a Thread a second time throws
        /// ThreadStateException.
        /// </summary>
        public Thread Thread
        {
            set { _thread = value; }
        }
        public IDeviceConnection SrcConnection
        {
            get { return _srcConnection; }
            set { _srcConnection = value; }
        }
        public IDeviceConnection DstConnection
        {
            get { return _dstConnection; }
            set { _dstConnection = value; }
        }
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string _newname = "";
        public string NewName
        {
            get { return _newname; }
            set { _newname = value; }
        }
        public string Name
        {
            get;
            set;
        }
        public string SourceFullPath
        {
            get;
            set;
        }
        public string TargetPath
        {
            get;
            set;
        }
        bool _bnrMode;
        public bool IsBnRMode
        {
            get { return _bnrMode; }
            set { _bnrMode = value; }
        }
        public bool IsChanged
        {
            get;
            set;
        }
        public bool IsCancel
        {
            get;
            set;
        }        
        public bool IsJobDone
        {
            get;
            set;
        }
        public int DeviceID
        {
            get;
            set;
        }
        public MyImage MyImageSetType
        {
            get;
            set;
        }
        public string ChangePath
        {
            get;
            set;
        }
        public List<object> ParameterList
        {
            get
            {
                if (_parameterList == null)
                {
                    _parameterList = new List<object>();
                }
                return _parameterList;
            }
            set
            {
                _parameterList = value;
            }
        }
        #endregion Members

        /// <summary>
        /// Sets the defaults: DeviceID -1, no image type, and no cancel or change requested. Name,
        /// SourceFullPath, TargetPath and ChangePath stay null, and IsJobDone and IsBnRMode stay
        /// false.
        /// </summary>
        public FileJob_()
        {
            _parameterList = null;
            _beginFunc = null;
            _thread = null;
            IsCancel = false;
            DeviceID = -1;
            IsChanged = false;
            MyImageSetType = MyImage.NoImage;
        }


        /// <summary>
        /// Start a job
        /// </summary>
        public void Begin()
        {
            // The delegate wins over the thread. If neither was set, Begin returns without doing
            // anything and no event is raised.
            if (_beginFunc != null)
            {
                _beginFunc(this);
            }
            else if (_thread != null)
            {
                _thread.Start(this);
            }
        }

        #region EventHandler

        /// <summary>
        /// Every Simulate method follows one pattern. It copies the event delegate into a local
        /// before the null check, so a handler removed on another thread between the check and the
        /// call cannot cause a NullReferenceException. Handlers run synchronously on the calling
        /// thread.
        /// </summary>
        public void SimulateListedEvent(FileJobInfo_ job, FileInfo_ fileInfo)
        {
            ListedEventArgs args = new ListedEventArgs(job, fileInfo);
            EventHandler<ListedEventArgs> handler = Listed;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        public void SimulateCreatedEvent(FileJobInfo_ job, FileInfo_ fileInfo)
        {
            CreatedEventArgs args = new CreatedEventArgs(job, fileInfo);
            EventHandler<CreatedEventArgs> handler = Created;
            if (handler != null)
            {
                handler(this, args);
            }
        }
        public void SimulateDeletedEvent(FileJobInfo_ job, string path)
        {
            DeletedEventArgs args = new DeletedEventArgs(job, path);
            EventHandler<DeletedEventArgs> handler = Deleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }
        public void SimulateNameChangedEvent(FileJobInfo_ job, string path, string newName)
        {
            NameChangedEventArgs args = new NameChangedEventArgs(job, path, newName);
            EventHandler<NameChangedEventArgs> handler = NameChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }
        public void SimulateAttributeChangedEvent(FileJobInfo_ job, FileInfo_ fileInfo)
        {
            AttributeChangedEventArgs args = new AttributeChangedEventArgs(job, fileInfo);
            EventHandler<AttributeChangedEventArgs> handler = AttributeChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        public void SimulateProgressChangedEvent(FileJobInfo_ job)
        {
            ProgressChangedEventArgs args = new ProgressChangedEventArgs(job);
            EventHandler<ProgressChangedEventArgs> handler = ProgressChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        public void SimulateJobStartEvent(FileJobInfo_ job)
        {
            JobStartEventArgs args = new JobStartEventArgs(job);
            EventHandler<JobStartEventArgs> handler = JobStart;
            if (handler != null)
            {
                handler(this, args);
            }
        }
        public void SimulateJobEndEvent(FileJobInfo_ job)
        {
            JobEndEventArgs args = new JobEndEventArgs(job);
            EventHandler<JobEndEventArgs> handler = JobEnd;
            if (handler != null)
            {
                handler(this, args);
            }
        }
        /// <summary>
        /// Takes an untyped object. Anything that is not a FileJobInfo_, including null, returns
        /// before JobEnd is raised.
        /// </summary>
        public void SimulateJobEndEventEx(object job)
        {
            FileJobInfo_ jb = job as FileJobInfo_;
            if (jb == null)
                return;
            JobEndEventArgs args = new JobEndEventArgs(jb);
            EventHandler<JobEndEventArgs> handler = JobEnd;

            if (handler != null)
            {
                handler(this, args);
            }
        }

        public void SimulateJobReadyEvent(FileJobInfo_ job)
        {
            JobReadyEventArgs args = new JobReadyEventArgs(job);
            EventHandler<JobReadyEventArgs> handler = JobReady;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// The device id here is a uint, whereas the DeviceID property is an int that starts at -1.
        /// </summary>
        public void SimulateJobIdleEvent(uint deviceID, FileJobInfo_ lastJob)
        {
            JobIdleEventArgs args = new JobIdleEventArgs(deviceID, lastJob);
            EventHandler<JobIdleEventArgs> handler = JobIdle;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Carries a DevFileServiceLib file info rather than a FileInfo_, unlike the Listed and
        /// Created events.
        /// </summary>
        public void SimulateSyncListedEvent(FileJobInfo_ job, DevFileServiceLib.IFileInfo fileInfo)
        {
            SyncListedEventArgs args = new SyncListedEventArgs(job, fileInfo);
            EventHandler<SyncListedEventArgs> handler = SyncListed;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        public void SimulateSyncAcquiredEvent(FileJobInfo_ job, DevFileServiceLib.IFileInfo fileInfo)
        {
            SyncAcquiredEventArgs args = new SyncAcquiredEventArgs(job, fileInfo);
            EventHandler<SyncAcquiredEventArgs> handler = SyncAcquired;
            // Same pattern as the other Simulate methods, written without braces.
            if (handler != null)
                handler(this, args);
        }

        #endregion EventHandler

        #region Member Methods
        /// <summary>
        /// Cancel specified jobs in pending or current queue.
        /// </summary>
        public void CancelTransfer()
        {
            // The flag is set first, so the request is recorded even when there is no CurrentJob
            // or the job is in another state.
            IsCancel = true;

            if(CurrentJob != null)
            {
                // Only a job in StandBy or Running is told to cancel. For any other state, the
                // IsCancel flag is the only effect.
                if (CurrentJob.State == DevFileServiceLib.JobState.StandBy ||
                    CurrentJob.State == DevFileServiceLib.JobState.Running)
                {
                    CurrentJob.Cancel(1000);
                }
            }
        }
        /// <summary>
        /// Only records the new path and raises IsChanged. It neither touches CurrentJob nor starts
        /// or stops anything.
        /// </summary>
        public void SourceChange(string sourcePath)
        {
            IsChanged = true;
            ChangePath = sourcePath;
        }

        #endregion Member Methods

    }
}
