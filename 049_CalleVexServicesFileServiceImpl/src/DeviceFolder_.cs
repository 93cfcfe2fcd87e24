/*
 * Represents one folder on a connected device as a tree node. Its name, parent path and times live
 * in a FileInfo_, and its children sit in an observable collection whose default view shows only
 * DeviceFolder_ items. Each file operation runs in two steps: a public method stores arguments in
 * the FileJob_'s ParameterList and sets its BeginFunc, and the job's Begin later runs the matching
 * private thread function. The thread functions reach the device by asking DevFileServiceWrapper's
 * pool for a service, using the connection's IDs and serialized device info, then start a device
 * job and record it in the shared _jobs map under a lock. Errors found before a device job exists
 * are reported through SimulateJobEndEvent, and copies across connections or over MTP pass through
 * a temp folder in two stages tracked in instance fields.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

using DevFileServiceLib;

using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Services.FileServiceImpl.CoreWrapper;
using System.Windows.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Threading;

using JobState = DevFileServiceLib.JobState;
using JobError = DevFileServiceLib.JobError;
using ConnectionMode = CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode;
using ProgressChangedEventArgs = CalleVex.Common.Interfaces.FileService.ProgressChangedEventArgs;

namespace CalleVex.Services.FileServiceImpl
{
	/// <summary>
	/// Most properties forward to _fileInfo; only some setters raise PropertyChanged, using the
	/// property's own name as the event name.
	/// </summary>
	public class DeviceFolder_ : IFolder_, INotifyPropertyChanged
	{
		/// <summary>
		/// Holds name, parent path and times; FullPath, ParentPath and the time properties read and
		/// write it directly.
		/// </summary>
		private FileInfo_ _fileInfo;
		/// <summary>
		/// Empty means no override is set, so DisplayName falls back to Name.
		/// </summary>
		private string _displayName = "";
		private IFileSystemObject_ _parent;
		/// <summary>
		/// Children of this folder; the constructor attaches a filter to the collection's default
		/// view, not to the collection itself.
		/// </summary>
		private ObservableCollection<IFileSystemObject_> _childList;
		private int _fileType;
		private int _fileMediaType;

		/// <summary>
		/// Copied into each job's SrcConnection and used by the thread functions to reach the
		/// device file service.
		/// </summary>
		private IDeviceConnection _connection = null;
		/// <summary>
		/// Set true at the end of ListChildThreadFunc, even when that call caught an exception;
		/// while true, further listing ends at once. RefreshChildList clears it.
		/// </summary>
		private bool _childListed = false;

		/// <summary>
		/// Caller's job for a staged copy; progress and end events from the temp-folder stages are
		/// forwarded to it.
		/// </summary>
		private FileJob_ _tmpFileJob;
		/// <summary>
		/// Temp-folder path of the copied item, used as the source of the second stage.
		/// </summary>
		private string _tmpFilePath;
		/// <summary>
		/// 0 while uploading to the temp folder, 1 once the transfer from the temp folder to the
		/// target has been started.
		/// </summary>
		private int _step;
		/// <summary>
		/// Final destination of a staged copy, handed to MTPCopyThread.
		/// </summary>
		private IFolder_ _tmpTarget;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed after the null check
        /// cannot make the call hit null.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
		/// <summary>
		/// Starts with an empty child list, an empty FileInfo_ and _childListed false; the
		/// connection is stored as given, without checks.
		/// </summary>
		public DeviceFolder_(IDeviceConnection connection)
		{
			_childList = new ObservableCollection<IFileSystemObject_>();
            ICollectionView view = CollectionViewSource.GetDefaultView(_childList);
            // The filter compares exact runtime types, so controls bound to the default view see
            // only DeviceFolder_ children (not subclasses), while ChildList itself still holds
            // every child.
            view.Filter = delegate(object item) { return item.GetType() == typeof(DeviceFolder_); };
			
            _connection = connection;
			_fileInfo = new FileInfo_();
			_childListed = false;
			_fileMediaType = 0;

		}

		public IDeviceConnection Connection
		{
			get
			{
				return _connection;
			}
			set
			{
				_connection = value;
			}
		}

		public bool IsChildListed
		{
			get
			{
				return _childListed;
			}
			set
			{
				_childListed = value;
			}
		}

		#region IFolder_ Members

		public IFileInfo_ FileInfo
		{
			get
			{
				return _fileInfo;
			}
			set
			{
				// Assigning an IFileInfo_ that is not a FileInfo_ throws InvalidCastException.
				_fileInfo = (FileInfo_)value;
			}
		}

		public string ParentPath
		{
			get
			{
				return _fileInfo.ParentPath;
			}
			set
			{
				_fileInfo.ParentPath = value;
			}
		}

		public string Name
		{
			get
			{
				return _fileInfo.Name;
			}
			set
			{
				_fileInfo.Name = value;
                // DisplayName is raised too because, with no override set, it returns Name.
                OnPropertyChanged("Name");
				OnPropertyChanged("DisplayName");
			}
		}

		virtual public string DisplayName
		{
            get
            {
                if (_displayName != "")
                    return _displayName;
                else
                    return Name;
            }
            set
			{
				_displayName = value;
			}
		}

        /// <summary>
        /// Walks up through Parent, so Parent must be set; e.g. a parent TreePath of "Phone" and
        /// Name "DCIM" give "Phone\DCIM".
        /// </summary>
        virtual public string TreePath
        {
            get
            {
                return Parent.TreePath + "\\" + Name;
            }
        }

		public string FullPath
		{
			get
			{
				// With no parent path the folder is a root and its path is its name alone;
				// otherwise ParentPath "Root" and Name "Photos" give "Root\Photos".
				if (_fileInfo.ParentPath == "") return _fileInfo.Name;

				return _fileInfo.ParentPath + "\\" + _fileInfo.Name;
			}
		}


		public int FileType
		{
			get
			{
				return _fileType;
			}
			set
			{
				_fileType = value;
                OnPropertyChanged("FileType");
			}
		}

		public int FileMediaType
		{
			get
			{
				return _fileMediaType;
			}
			set
			{
				_fileMediaType = value;
                OnPropertyChanged("FileMediaType");
			}
		}

		public DateTime TimeCreation
		{
			get
			{
				return _fileInfo.TimeCreation;
			}
			set
			{
				_fileInfo.TimeCreation = value;
                OnPropertyChanged("TimeCreation");
			}
		}

		public DateTime TimeLastAccess
		{
			get
			{
				return _fileInfo.TimeLastAccess;
			}
			set
			{
				_fileInfo.TimeLastAccess = value;
                OnPropertyChanged("TimeLastAccess");
			}
		}

		public DateTime TimeLastWrite
		{
			get
			{
				return _fileInfo.TimeLastWrite;
			}
			set
			{
				_fileInfo.TimeLastWrite = value;
                OnPropertyChanged("TimeLastWrite");
			}
		}

		#endregion

		#region IFileSystemObject_ Members

		public IFileSystemObject_ Parent
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
			}
		}

		public ObservableCollection<IFileSystemObject_> ChildList
		{
			get
			{
				return _childList;
			}
		}

		public override string ToString()
		{
			return DisplayName;
		}

		/// <summary>
		/// Reuses the one job for every child that is a folder: each ListChild call replaces
		/// BeginFunc and Begin runs it right away. SrcConnection is set to this folder's
		/// connection, not the child's.
		/// </summary>
		public void ListChildChild(ref IFileJob_ fileJob)
		{
			((FileJob_)fileJob).SrcConnection = _connection;
			foreach (IFileSystemObject_ childFolder in _childList)
			{
				if (childFolder is IFolder_)
				{
					((IFolder_)childFolder).ListChild(ref fileJob);
					fileJob.Begin();
				}
			}
        }
        /// <summary>
        /// Checks run in order. A name holding any of the nine characters \ / : * ? " &lt; &gt; |
        /// ends the job as Done with an error. An empty name ends it as Done with no error and
        /// nothing renamed. A name starting and ending with a dot, such as "." or ".a.", fails.
        /// Only then is write access checked on this folder's own path.
        /// </summary>
        private void RenameThreadFunc(Object state)
        {
            FileJob_ fileJob = (FileJob_)state;      

            string name = (string)fileJob.ParameterList[0];
            if (name.Contains("\\") || name.Contains("/") || name.Contains(":")
                || name.Contains("*") || name.Contains("?") || name.Contains("\"")
                || name.Contains("<") || name.Contains(">") || name.Contains("|"))
            {
                FileJobInfo_ jobInfoTest = new FileJobInfo_(JobState.Done, 0, 0, null, 
                    JobError.Unexpected,Res.CMN_MSG_RestrictFileName, true);
                fileJob.SimulateJobEndEvent(jobInfoTest);
                
                return;
            }
            if (name == "")
            {
                FileJobInfo_ jobInfoTest = new FileJobInfo_(JobState.Done, 0, 0, null,
                    JobError.None, "", true);
                fileJob.SimulateJobEndEvent(jobInfoTest);

                return;
            }

            if (name.StartsWith(".") && name.EndsWith("."))
            {
                FileJobInfo_ jobInfoTest = new FileJobInfo_(JobState.Done, 0, 0, null,
                    JobError.Unexpected, Res.CMN_Rename_Fail, true);
                fileJob.SimulateJobEndEvent(jobInfoTest);

                return;
            }
            // An exception from here on is only logged; no end event is simulated for it.
            try
            {
                DeviceProfileInfo deviceinfo = this.Connection.GetDeviceProfileInfo() as DeviceProfileInfo;

                if (!FileService_.CanWrite(deviceinfo, this.Connection, this.FullPath))
                {
                    FileJobInfo_ jobInfo_ = new FileJobInfo_(JobState.AbnormalTerminated, 100, 100, null,
                        JobError.Unexpected, Res.CMN_MSG_FileOperationFail, true);
                    fileJob.SimulateJobEndEvent(jobInfo_);
                    return;
                }

                IDevFileService devFileService = null;
                // A null service means no device file service is available for this connection,
                // and the job is ended as abnormally terminated.
                devFileService = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)this.Connection.DeviceConnectionID,
                    (uint)this.Connection.HarewareIndex,  
                    (uint)this.Connection.GetConnectionModeIndex(), this.Connection.StructSerialize(deviceinfo.devInfo));
                if (devFileService == null)
                {
                    FileJobInfo_ jobInfo_ = new FileJobInfo_(JobState.AbnormalTerminated, 100, 100, null,
                        JobError.Unexpected, Res.CMN_MSG_FileOperationFail, true);
                    fileJob.SimulateJobEndEvent(jobInfo_);
                    return;
                }

                IJob job = null;

                // Starting the device job and adding its ID to the shared map happen under one
                // lock, so code taking the same lock never sees the device job without its
                // FileJob_ entry.
                lock (DevFileServiceWrapper._jobs)
                {
                    job = devFileService.Rename(this.FullPath, name);
                    DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
                }
                devFileService = null;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing Rename()", LOG_LEVEL.ERROR);
            }
        }
        /// <summary>
        /// Only prepares the job: ParameterList is cleared so the new name sits at index 0 for
        /// RenameThreadFunc.
        /// </summary>
        public void Rename(ref IFileJob_ fileJob, string name)
        {
            ((FileJob_)fileJob).SrcConnection = _connection;

            ((FileJob_)fileJob).ParameterList.Clear();
            ((FileJob_)fileJob).ParameterList.Add(name);
            ((FileJob_)fileJob).BeginFunc = RenameThreadFunc;
        }

        /// <summary>
        /// Permission is checked on ParentPath, the containing folder, while the delete itself is
        /// issued for FullPath.
        /// </summary>
        private void DeleteThreadFunc(Object state)
        {
            FileJob_ fileJob = (FileJob_)state;

            try
            {
                DeviceProfileInfo deviceinfo = this.Connection.GetDeviceProfileInfo() as DeviceProfileInfo;

                if (!FileService_.CanDelete(deviceinfo, this.Connection, this.ParentPath))
                {
                    FileJobInfo_ jobInfo_ = new FileJobInfo_(JobState.AbnormalTerminated, 100, 100, null,
                        JobError.Unexpected, Res.CMN_MSG_FileOperationFail, true);
                    fileJob.SimulateJobEndEvent(jobInfo_);
                    return;
                }

                IDevFileService devFileService = null;
                devFileService = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)this.Connection.DeviceConnectionID,
                    (uint)this.Connection.HarewareIndex,  
                    (uint)this.Connection.GetConnectionModeIndex(), this.Connection.StructSerialize(deviceinfo.devInfo));
                if (devFileService == null)
                {
                    FileJobInfo_ jobInfo_ = new FileJobInfo_(JobState.AbnormalTerminated, 100, 100, null,
                        JobError.Unexpected, Res.CMN_MSG_FileOperationFail, true);
                    fileJob.SimulateJobEndEvent(jobInfo_);
                    return;
                }

                IJob job = null;

                lock (DevFileServiceWrapper._jobs)
                {
                    job = devFileService.Delete(this.FullPath);
                    DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
                }
                devFileService = null;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.ERROR);
                
            }
        }
        /// <summary>
        /// Leaves ParameterList untouched because DeleteThreadFunc reads no parameters.
        /// </summary>
        public void Delete(ref IFileJob_ fileJob)
        {
            
            ((FileJob_)fileJob).SrcConnection = _connection;
            ((FileJob_)fileJob).BeginFunc = DeleteThreadFunc;
        }

        /// <summary>
        /// Picks one of three paths. A local target (LocalFolder_, LocalDrive_ or Desktop_) and a
        /// device target on another connection both fall through to a copy followed by a delete. A
        /// device target on the very same connection object is moved natively on the device. Any
        /// other target must be a DeviceFolder_, since the cast result is read without a null
        /// check.
        /// </summary>
        private void MoveToThreadFunc(Object state)
        {
            string filePath = this.FullPath;
            FileJob_ fileJob = (FileJob_)state;
            IFolder_ target = (IFolder_)fileJob.ParameterList[0];

            IDevFileService devFileService = null;

            fileJob.SrcConnection = _connection;
            if (target.GetType() == typeof(LocalFolder_) ||
                target.GetType() == typeof(LocalDrive_) ||
                target.GetType() == typeof(Desktop_))
            {
                fileJob.DstConnection = null;
            }
            else
            {
                DeviceFolder_ dstFolder = target as DeviceFolder_;
                fileJob.DstConnection = dstFolder.Connection;

                // Connections are compared as references, so two distinct connection objects to
                // the same device take the copy-and-delete path.
                if (fileJob.SrcConnection == fileJob.DstConnection)
                {
                    DeviceProfileInfo deviceinfo = this.Connection.GetDeviceProfileInfo() as DeviceProfileInfo;

                    if (!FileService_.CanWrite(deviceinfo, this.Connection, target.FullPath))
                    {
                        FileJobInfo_ jobInfo_ = new FileJobInfo_(JobState.AbnormalTerminated, 100, 100, null,
                            JobError.NotSupported, Res.CMN_MSG_FileOperationFail, true);
                        fileJob.SimulateJobEndEvent(jobInfo_);
                        return;
                    }

                    devFileService = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)this.Connection.DeviceConnectionID,
                        (uint)this.Connection.HarewareIndex,  
                        (uint)this.Connection.GetConnectionModeIndex(), this.Connection.StructSerialize(deviceinfo.devInfo));
                    if (devFileService != null)
                    {
                        IJob job = null;

                        lock (DevFileServiceWrapper._jobs)
                        {
                            job = devFileService.MoveTo(this.FullPath, target.FullPath);
                            fileJob.CurrentJob = job;
                            DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
                        }
                    }
                    return;
                }
                
                
            }

            ((FileJob_)state).JobEnd += new EventHandler<JobEndEventArgs>(FileCopyForMove_JobEnd);
            // The handler is attached before the copy starts, so the source is deleted once this
            // job's end is raised. CopyToThreadFunc reads the target from ParameterList index 0,
            // where MoveTo put it.
            CopyToThreadFunc(state);

        }

        /// <summary>
        /// Runs only when the copy made for a cross-connection or local move has ended, and then
        /// deletes the source. The delete is queued on the shared dispatcher rather than run on the
        /// thread that raised the event. The source is deleted only when the copy ended done with
        /// no error.
        /// </summary>
        private void FileCopyForMove_JobEnd(object sender, JobEndEventArgs e)
        {
            if (!FileService_.CopyEndedWell(e))
                return;
            DevFileServiceWrapper.EventDispatcher.BeginInvoke(DispatcherPriority.Normal,
                new DevFileServiceWrapper.ChildListOperation(() =>
                {
                    // A new job is used for the delete because the move's job is the one now
                    // ending; Delete sets its BeginFunc and Begin runs DeleteThreadFunc.
                    IFileJob_ fileJob = new FileJob_();
                    this.Delete(ref fileJob);
                    ((FileJob_)fileJob).SrcConnection = this._connection;
                    fileJob.Begin();
                    return;
                }));
        }

        /// <summary>
        /// A null target throws before the job is touched; otherwise the list is cleared so the
        /// target is at index 0 for both MoveToThreadFunc and CopyToThreadFunc.
        /// </summary>
        public void MoveTo(IFolder_ target, ref IFileJob_ fileJob)
        {
            if (target == null)
                throw new ArgumentNullException();
            ((FileJob_)fileJob).ParameterList.Clear();
            ((FileJob_)fileJob).ParameterList.Add(target);
            ((FileJob_)fileJob).BeginFunc = MoveToThreadFunc;
        }

        /// <summary>
        /// Second stage of a staged copy, run on its own thread by fileJobMTP_JobEnd. ParameterList
        /// must hold the temp file path at index 0 and the target at index 1, and it is cleared
        /// after reading. The work goes through the dispatcher with Invoke, so this thread waits
        /// until the transfer has been started.
        /// </summary>
        public void MTPCopyThread(Object state)
        {
            FileJob_ fileJob = state as FileJob_;
            string filePath = (string)fileJob.ParameterList[0];
            IFolder_ target = (IFolder_)fileJob.ParameterList[1];
            fileJob.ParameterList.Clear();

            DevFileServiceWrapper.EventDispatcher.Invoke(DispatcherPriority.Normal,
            new DevFileServiceWrapper.ChildListOperation(() =>
            {
                try
                {
                    IJob job = null;

                    IDevFileService devFileService = null;

                    // The device service is looked up through the destination connection, since
                    // the temp file is sent to the target's device.
                    DeviceProfileInfo deviceinfo = fileJob.DstConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

                    // The hardware index comes from the destination connection.
                    devFileService = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)fileJob.DstConnection.DeviceConnectionID, 
                        (uint)fileJob.DstConnection.HarewareIndex,
                        (uint)fileJob.DstConnection.GetConnectionModeIndex(), fileJob.DstConnection.StructSerialize(deviceinfo.devInfo));

                    FileJob_ fileJob2 = new FileJob_();

                    fileJob2.SrcConnection = null;
                    fileJob2.DstConnection = fileJob.DstConnection;

                    fileJob2.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(fileJobMTP_ProgressChanged);
                    fileJob2.JobEnd += new EventHandler<JobEndEventArgs>(fileJobMTP_JobEnd);

                    // The transfer's device job is recorded in the map against the caller's job,
                    // not against fileJob2.
                    lock (DevFileServiceWrapper._jobs)
                    {
                        job = devFileService.TransferFile(filePath, target.FullPath, false, null, null, false);
                        fileJob.CurrentJob = job;
                        DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
                    }

                    // Marks the second stage as started, so later end and progress events take the
                    // step-1 branches.
                    _step = 1;
                    devFileService = null;
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log(ex.Message);
                }
               
                return;
            }));
        }
        /// <summary>
        /// At step 0 this is the end of the upload to the temp folder, and a new thread starts
        /// MTPCopyThread with the temp path and target. At step 1 the end is passed on to the
        /// caller's job.
        /// </summary>
        private void fileJobMTP_JobEnd(object sender, JobEndEventArgs e)
        {
            if (_step == 0)
            {
                Thread tmp = new Thread(new ParameterizedThreadStart(MTPCopyThread));
                _tmpFileJob.ParameterList.Clear();
                _tmpFileJob.ParameterList.Add(_tmpFilePath);
                _tmpFileJob.ParameterList.Add(_tmpTarget);
                tmp.Start(_tmpFileJob);
            }
            else if (_step == 1)
            {
                _tmpFileJob.SimulateJobEndEvent((FileJobInfo_)e.JobInfo);
            }
        }

        /// <summary>
        /// Reports both stages as one bar by doubling Max and, in stage two, offsetting by one full
        /// stage: an upload at 30 of 100 becomes 30 of 200, and a transfer at 30 of 100 becomes 130
        /// of 200. Events already in the Done state are dropped, and the event's JobInfo is changed
        /// in place before being forwarded.
        /// </summary>
        private void fileJobMTP_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.JobInfo.State == CalleVex.Common.Interfaces.FileService.JobState.Done)
                return;

            if (_step == 0)
            {
                e.JobInfo.Current = e.JobInfo.Current;
                e.JobInfo.Max = e.JobInfo.Max * 2;
            }
            else
            {
                e.JobInfo.Current = e.JobInfo.Max + e.JobInfo.Current;
                e.JobInfo.Max = e.JobInfo.Max * 2;
            }

            _tmpFileJob.SimulateProgressChangedEvent((FileJobInfo_)e.JobInfo);
        }

        /// <summary>
        /// Write access is checked through this folder's connection on the target path, for every
        /// kind of target. A local target gets a direct upload. A device target is transferred on
        /// the device when both connections are the same object and this one is not MTP; otherwise
        /// the item is first uploaded to the temp folder and finished by MTPCopyThread.
        /// </summary>
        private void CopyToThreadFunc(Object state)
        {
            FileJob_ fileJob = (FileJob_)state;

            IFolder_ target = (IFolder_)fileJob.ParameterList[0];
            try
            {
                IDevFileService devFileService = null;

                DeviceProfileInfo deviceinfo = this.Connection.GetDeviceProfileInfo() as DeviceProfileInfo;

                if (!FileService_.CanWrite(deviceinfo, this.Connection, target.FullPath))
                {
                    FileJobInfo_ jobInfo_ = new FileJobInfo_(JobState.AbnormalTerminated, 100, 100, null,
                        JobError.NotSupported, Res.CMN_MSG_FileOperationFail, true);
                    fileJob.SimulateJobEndEvent(jobInfo_);
                    return;
                }

                devFileService = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)this.Connection.DeviceConnectionID,
                    (uint)this.Connection.HarewareIndex,  
                    (uint)this.Connection.GetConnectionModeIndex(), this.Connection.StructSerialize(deviceinfo.devInfo));
                if (devFileService == null)
                    return;

                IJob job = null;
                fileJob.SrcConnection = _connection;

                if (target.GetType() == typeof(LocalFolder_) ||
                    target.GetType() == typeof(LocalDrive_) ||
                    target.GetType() == typeof(Desktop_))
                {
                    fileJob.DstConnection = null;

                    lock (DevFileServiceWrapper._jobs)
                    {
                        job = devFileService.UploadFile(this.FullPath, target.FullPath, false);
                        fileJob.CurrentJob = job;

                        DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
                    }
                    
                }
                else
                {
                    DeviceFolder_ dstFolder = target as DeviceFolder_;
                    fileJob.DstConnection = dstFolder.Connection;

                    if (this.Connection.ConnectionMode == ConnectionMode.MTP || (fileJob.SrcConnection != fileJob.DstConnection))
                    {
                        FileJob_ fileJob2 = new FileJob_();
                        IJob job2 = null;
                        string tmpPath = Path.GetTempPath();

                        // GetTempPath ends with a backslash, which is trimmed so the join below
                        // adds exactly one: "X:\Temp\" becomes "X:\Temp" and, for Name "Photos",
                        // the temp file path is "X:\Temp\Photos".
                        tmpPath = tmpPath.TrimEnd('\\');

                        // These fields hold the state of one staged copy for the two event
                        // handlers, which run later on other threads.
                        _tmpFileJob = fileJob;
                        _step = 0;
                        _tmpTarget = target;
                        _tmpFilePath = tmpPath + "\\" + this.Name;

                        fileJob2.SrcConnection = _connection;
                        fileJob2.DstConnection = null;

                        // fileJob2 exists only for the staging; the caller sees its progress and
                        // end only through these two handlers forwarding to _tmpFileJob.
                        fileJob2.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(fileJobMTP_ProgressChanged);
                        fileJob2.JobEnd += new EventHandler<JobEndEventArgs>(fileJobMTP_JobEnd);

                        lock (DevFileServiceWrapper._jobs)
                        {
                            // The upload is given the temp folder itself, while stage two reads
                            // from that folder joined with this.Name.
                            job2 = devFileService.UploadFile(this.FullPath, tmpPath, false);
                            fileJob2.CurrentJob = job2;
                            DevFileServiceWrapper._jobs.Add(job2.ID, fileJob2);
                        }
                    }
                    else
                    {
                        lock (DevFileServiceWrapper._jobs)
                        {
                            job = devFileService.TransferFile(this.FullPath, target.FullPath, false, null, null, false);
                            fileJob.CurrentJob = job;
                            DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
                        }
                    }

                }
                
                devFileService = null;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.ERROR);

            }
            
        }

        /// <summary>
        /// The list is not cleared here, so the caller's job must have an empty ParameterList for
        /// the target to land at index 0, where CopyToThreadFunc reads it.
        /// </summary>
        public void CopyTo(IFolder_ target, ref IFileJob_ fileJob)
        {
            if (target == null)
                throw new ArgumentNullException();

            ((FileJob_)fileJob).ParameterList.Add(target);
            ((FileJob_)fileJob).BeginFunc = CopyToThreadFunc;

        }

        public void MoveFrom(IFileSystemObject_ source, ref IFileJob_ fileJob)
        {
            ((FileJob_)fileJob).SrcConnection = _connection;
            // Always throws NotSupportedException, after setting the job's SrcConnection.
            throw new NotSupportedException();
        }

        public void CopyFrom(IFileSystemObject_ source, ref IFileJob_ fileJob)
        {
            ((FileJob_)fileJob).SrcConnection = _connection;

            // Always throws NotSupportedException, after setting the job's SrcConnection.
            throw new NotSupportedException();
        }

        public void ChangeParentPath(string path)
        {
            // Only ParentPath changes, so FullPath follows; no PropertyChanged is raised.
            this.ParentPath = path;
        }

        public void CreateChildFolder(ref IFileJob_ fileJob, String name)
        {
            ((FileJob_)fileJob).SrcConnection = _connection;

            ((FileJob_)fileJob).ParameterList.Clear();
            ((FileJob_)fileJob).ParameterList.Add(name);
            ((FileJob_)fileJob).BeginFunc = CreateChildFolderThreadFunc;
        }

        /// <summary>
        /// Permission denial ends the job as abnormally terminated with a final flag of true. A
        /// missing service or an exception ends it as StandBy with the flag false. All three report
        /// that the folder could not be created.
        /// </summary>
        public void CreateChildFolderThreadFunc(Object state)
        {
            FileJob_ fileJob = (FileJob_)state;

            String name = (String)fileJob.ParameterList[0];

            try
            {
                DeviceProfileInfo deviceinfo = this.Connection.GetDeviceProfileInfo() as DeviceProfileInfo;

                // If creation is not allowed, the job ends with a failure.
                if (!FileService_.CanCreateSubFolder(deviceinfo, this.Connection, this.FullPath))
                {
                    FileJobInfo_ jobInfo_ = new FileJobInfo_(JobState.AbnormalTerminated, 100, 100, null,
                        JobError.NotSupported, Res.SYN_CannotCreateFolder, true);
                    fileJob.SimulateJobEndEvent(jobInfo_);
                    return;
                }

                IDevFileService devFileService = null;
                devFileService = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)this.Connection.DeviceConnectionID,
                    (uint)this.Connection.HarewareIndex,  
                    (uint)this.Connection.GetConnectionModeIndex(), this.Connection.StructSerialize(deviceinfo.devInfo));
                if (devFileService == null)
                {
                    fileJob.SimulateJobEndEvent(new FileJobInfo_(JobState.StandBy, 0, 0, null, JobError.Unexpected, Res.SYN_CannotCreateFolder, false));
                    return;
                }

                IJob job = null;

                lock (DevFileServiceWrapper._jobs)
                {
                    job = devFileService.CreateChildFolder(this.FullPath, name);
                    DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
                }
                devFileService = null;
            }
            catch (Exception ex)
            {
                fileJob.SimulateJobEndEvent(new FileJobInfo_(JobState.StandBy, 0, 0, null, JobError.Unexpected, Res.SYN_CannotCreateFolder, false));
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing Rename()", LOG_LEVEL.ERROR);
            }
        }
		/// <summary>
		/// Once a listing has been issued, further calls end at once as Done with JobError.Fail
		/// until the flag is cleared. A null service returns before the flag is set, so listing can
		/// be tried again. An exception is logged and the flag is still set.
		/// </summary>
		private void ListChildThreadFunc(Object state)
		{
			FileJob_ fileJob = (FileJob_)state;

            fileJob.SrcConnection = this._connection;

            if (_childListed == true)
            {
                fileJob.SimulateJobEndEvent(new FileJobInfo_(JobState.Done, 0, 0, null, JobError.Fail, null, false));
                return;
            }

			try
			{
			   
                DeviceProfileInfo deviceinfo = this._connection.GetDeviceProfileInfo() as DeviceProfileInfo;

                IDevFileService devFileService = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)_connection.DeviceConnectionID, 
                    (uint)this.Connection.HarewareIndex, 
                    (uint)this.Connection.GetConnectionModeIndex(), _connection.StructSerialize(deviceinfo.devInfo));
                  
				if (devFileService == null)
					return;
				// Trace output marks the calls around the device listing and the managed ID of the
				// thread running it.
				Trace.WriteLine("-----> Before devFileService.ListChild Call");
				Trace.Write(Thread.CurrentThread.ManagedThreadId);
				IJob job = null;

				lock (DevFileServiceWrapper._jobs)
				{
					job = devFileService.ListChild(this.FullPath);
					DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
				}
				devFileService = null;
				Trace.WriteLine("-----> After devFileService.ListChild Call");
			}
			catch (Exception ex)
			{
				OBRARENLogger.Log(ex.Message + " : Exception Occured duing ListChild()", LOG_LEVEL.ERROR);
			}
			_childListed = true;
		}
		/// <summary>
		/// Only sets BeginFunc; the connection is assigned when the thread function runs.
		/// </summary>
		public void ListChild(ref IFileJob_ fileJob)
		{
			((FileJob_)fileJob).BeginFunc = ListChildThreadFunc;
		}

		/// <summary>
		/// Clears the children and the flag, then runs the listing directly on the calling thread
		/// instead of through the job's Begin.
		/// </summary>
		public void RefreshChildList(ref IFileJob_ fileJob)
		{
			this.ChildList.Clear();
			_childListed = false;
			ListChildThreadFunc(fileJob);
		}

		#endregion
	}
}
