/*
 * Holds one file operation on a device: its connections, paths and option flags, plus the events
 * that the pool wrapper raises through the Simulate methods as listing, creation, deletion,
 * renaming, metadata and filter progress arrive. Each event has an explicit backing delegate, and
 * each Simulate method builds the event args and invokes the current subscribers. A conversion can
 * run as a child ConvertJob made by CreateSubJob. SubJobEndEvent is reset when the child starts
 * and set when it ends, when Cancel cancels it, or when End releases it.
 */
using System;
using System.Collections.Generic;

using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.Util;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class FileJob_ : DeviceJob, IFileJob_
    {
        /// <summary>
        /// Backing delegates for the six events. The add and remove accessors combine into and
        /// remove from these fields, and the Simulate methods read them.
        /// </summary>
        private EventHandler<FileEventArgs> _onListed = null;
        private EventHandler<FileEventArgs> _onCreated = null;
        private EventHandler<FileEventArgs> _onDeleted = null;
        private EventHandler<FileNameChangedEventArgs> _onNameChanged = null;
        private EventHandler<MetaDataEventArgs> _onMetaData = null;
        private EventHandler<FilterProgressEventArgs> _onFilterProgress = null;

        // UPNPService에 Dst는 UPNP PC 정보가 들어있다. 네트워크 한번을 더 타는 불상사를 막기 위해 궁여지책으로 마련한다.
        public IDeviceConnection SrcConnection { get; set; }
        /// <summary>
        /// The wrapper matches a pool job's owner device ID against SrcConnection and then
        /// DstConnection to choose the connection attached to listed files.
        /// </summary>
        public IDeviceConnection DstConnection { get; set; }
        public IDeviceInfo OperationTarget { get; set; }

        // Event
        public event EventHandler<FileEventArgs> Listed
        {
            add { _onListed += value; }
            remove { _onListed -= value; }
        }

        public event EventHandler<FileEventArgs> Created
        {
            add { _onCreated += value; }
            remove { _onCreated -= value; }
        }

        public event EventHandler<FileEventArgs> Deleted
        {
            add { _onDeleted += value; }
            remove { _onDeleted -= value; }
        }

        public event EventHandler<FileNameChangedEventArgs> NameChanged
        {
            add { _onNameChanged += value; }
            remove { _onNameChanged -= value; }
        }

        public event EventHandler<MetaDataEventArgs> MetaData
        {
            add { _onMetaData += value; }
            remove { _onMetaData -= value; }
        }

        public event EventHandler<FilterProgressEventArgs> FilterProgress
        {
            add { _onFilterProgress += value; }
            remove { _onFilterProgress -= value; }
        }

        public void SimulateListedEvent(JobInfo job, File_ file)
        {
            FileEventArgs e = new FileEventArgs(job, file);
            // The delegate is copied to a local before the null check. A handler removed on
            // another thread between the check and the call therefore can't turn the call into a
            // null invocation.
            EventHandler<FileEventArgs> handler = this._onListed;

            if (handler != null)
                handler(this, e);
        }

        public void SimulateCreatedEvent(JobInfo job, File_ file)
        {
            FileEventArgs e = new FileEventArgs(job, file);
            EventHandler<FileEventArgs> handler = this._onCreated;

            if (handler != null)
                handler(this, e);
        }

        public void SimulateDeletedEvent(JobInfo job, File_ file)
        {
            FileEventArgs e = new FileEventArgs(job, file);
            EventHandler<FileEventArgs> handler = this._onDeleted;

            if (handler != null)
                handler(this, e);
        }

        public void SimulateNameChangedEvent(JobInfo job, string path, string newName, string newPUOID)
        {
            FileNameChangedEventArgs e = new FileNameChangedEventArgs(job, path, newName, newPUOID);
            EventHandler<FileNameChangedEventArgs> handler = this._onNameChanged;

            if (handler != null)
                handler(this, e);
        }

        public void SimulateMetaDataEvent(JobInfo job, IMetaDataInfo_ info)
        {
            MetaDataEventArgs e = new MetaDataEventArgs(job, info);
            EventHandler<MetaDataEventArgs> handler = this._onMetaData;

            if (handler != null)
                this._onMetaData(this, e);
        }

        /// <summary>
        /// Raises FilterProgress to subscribers, whereas ConvertJob's override of the same hook
        /// only moves its progress provider.
        /// </summary>
        public override void SimulateFilterProgressEvent(JobInfo job, int current)
        {
            FilterProgressEventArgs e = new FilterProgressEventArgs(job, current);
            EventHandler<FilterProgressEventArgs> handler = this._onFilterProgress;

            if (handler != null)
                handler(this, e);
        }

        // 작업 정보를 담기 위한 list,  dll에서 main para외에 필요한 작업 정보를 저장하는 리스트
        private List<Object> _parameterList = null;
        /// <summary>
        /// Created on first read, so callers always get a list and never null.
        /// </summary>
        public List<Object> ParameterList
        {
            get
            {
                if (_parameterList == null)
                    _parameterList = new List<Object>();
                return _parameterList;
            }
        }

        private Dictionary<string, object> _temporaryDic = null;
        /// <summary>
        /// Created on first read like ParameterList, so it is never null once accessed.
        /// </summary>
        public Dictionary<string, object> TemporaryDic
        {
            get
            {
                if (_temporaryDic == null)
                    _temporaryDic = new Dictionary<string, object>();
                return _temporaryDic;
            }
        }

        private DevFileServiceLib.IJob _ijob = null;
        /// <summary>
        /// Write-only. The stored pool job is read only by Cancel, which cancels it when set.
        /// </summary>
        public DevFileServiceLib.IJob CurrentDeviceJob
        {
            set
            {
                _ijob = value;
            }
        }

        public double OldCurrent { get; set; }
        public string SourcePath { get; set; }
        public string TargetPath { get; set; }
        public string ConvertedPath { get; set; }
        public bool IsUploadJob { get; set; }
        public UInt64 TargetFileSize { get; set; }
        public bool EnableAutoTransCoding { get; set; }
        public bool IsIgnoreCount { get; set; }
        public bool IsShowFailMsgBox { get; set; }
        public bool IsShowCodecInstall { get; set; }
        public DeviceJobError JobError { get; set; }
        public bool IsConverted
        {
            get;
            set;
        }
        public bool IsTempAvailVideoConvertOption { get; set; }


        public bool IsBnRCalled { get; set; }
        public bool IsMDGCalled { get; set; }
        // Converted File을 PC Library에 추가 여부
        public bool IsAddToPCLib { get; set; }
        public bool FileVisibility { get; set; }

        public bool DisableCRMLog { get; set; }

        // message box의 계속해서 %~%% 사용 체크 창에서 Do not show this message again을 체크하고 본 작업 이외에
        // 다른 file 하위 작업(하위 directory copy , file create, delete 등)에 무한 재귀에 빠지는 문제를 해결하기 위해
        // 추가된 member.
        public bool IsAdditionalFile { get; set; }

        public FileJob_()
        {
            _parameterList = null;
            _ijob = null;
            IsUploadJob = false;
            IsIgnoreCount = false;
            IsConverted = false;
            IsTempAvailVideoConvertOption = false;
            OperationTarget = null;
            IsBnRCalled = false;
            IsMDGCalled = false;
            IsAddToPCLib = false;
            FileVisibility = true;
            DisableCRMLog = false;
            IsAdditionalFile = false;
            // Starts signalled, so a wait before any sub-job exists returns at once. As an
            // AutoResetEvent, each Set releases a single waiter.
            SubJobEndEvent = new System.Threading.AutoResetEvent(true);
            SubJob = null;
        }

        public System.Threading.AutoResetEvent SubJobEndEvent { get; set; }
        public IConvertJob SubJob { get; set; }

        /// <summary>
        /// Cancels the base job first, then a live sub-job, whose own Cancel also ends it and sets
        /// SubJobEndEvent. Last, it cancels the native pool job stored through CurrentDeviceJob.
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();

            OBRARENLogger.OutputDebugString(String.Format("[trace+] {0} FileJob::Canceled(+)", this.SourcePath));
            if ((SubJob != null) && (!SubJob.IsCanceled))
            {
                SubJob.Cancel();
                this.SubJobEndEvent.Set();
            }

            if (_ijob != null)
            {
                _ijob.Cancel(1000);
            }
            OBRARENLogger.OutputDebugString(String.Format("[trace+] {0} FileJob::Canceled(-)", this.SourcePath));
        }

        /// <summary>
        /// Resetting first makes waiters on SubJobEndEvent block until the new ConvertJob ends or
        /// is canceled. Any previous SubJob reference is simply replaced.
        /// </summary>
        public void CreateSubJob()
        {
            this.SubJobEndEvent.Reset();
            this.SubJob = new ConvertJob(this);
        }

        /// <summary>
        /// If the sub-job hasn't finished, both its JobEndEvent and SubJobEndEvent are set, so
        /// nothing waiting on the child stays blocked after the parent ends.
        /// </summary>
        public override void End()
        {
            base.End();

            if ((this.SubJob != null) && (!this.SubJob.JobEnded))
            {
                this.SubJob.JobEndEvent.Set();
                this.SubJobEndEvent.Set();
            }
        }
    }   // End of class FileJob_
}
