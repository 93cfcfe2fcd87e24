/*
 * Represents one file on a connected device and turns file operations on it into asynchronous
 * jobs. Rename, Delete, MoveTo and CopyTo only fill the FileJob_'s parameter list and set its
 * BeginFunc to a private thread function, which the job later calls with itself as state. Each
 * thread function checks device permissions through FileService_, gets a device file service from
 * the shared pool, and registers the returned device job ID in DevFileServiceWrapper._jobs under a
 * lock, so device events can be matched back to the FileJob_. Failures found before a device job
 * exists are reported by simulating a job end event. Device-to-device copies on some connection
 * modes go through the PC temp folder in two legs, tracked by _step and the _tmp fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;
using DevFileServiceLib;
using CalleVex.Services.FileServiceImpl.CoreWrapper;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using JobError = DevFileServiceLib.JobError;
using JobState = DevFileServiceLib.JobState;
using ConnectionMode = CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode;
using ProgressChangedEventArgs = CalleVex.Common.Interfaces.FileService.ProgressChangedEventArgs;

namespace CalleVex.Services.FileServiceImpl
{
    /// <summary>
    /// Name and path properties read and write through the FileInfo_ record, and every operation
    /// targets the device behind the connection given at construction.
    /// </summary>
    public class DeviceFile_ : IFile_
    {
        /********************************************************************************************************************/
        /* 속성, 메서드(함수), 이벤트 정의                                                                                  */
        /********************************************************************************************************************/
        #region [속성, 메서드, 이벤트 정의]

        #region [멤버 변수]
        FileInfo_ _fileInfo;
        /// <summary>
        /// Parent folder of this file; TreePath reads through it, so it must be set before TreePath
        /// is used.
        /// </summary>
        IFileSystemObject_ _parent;
        /// <summary>
        /// An empty string means no override is set, and DisplayName then falls back to Name.
        /// </summary>
        private string _displayName = "";

        #endregion
        #region [INotifyPropertyChanged 인터페이스]
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local first means a handler removed by another thread
            // between the null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #endregion

        /********************************************************************************************************************/
        /* IFile_ 인터페이스 구현부                                                                                         */
        /********************************************************************************************************************/
        #region [IFile_ 인터페이스 구현부]

        public DeviceFile_(IDeviceConnection connection)
        {
            _connection = connection;
            // A fresh record lets the property accessors work before FileInfo is ever assigned.
            _fileInfo = new FileInfo_();
        }

        IDeviceConnection _connection;

        public IDeviceConnection Connection
        {
            get { return _connection; }
        }

        public IFileInfo_ FileInfo
        {
            get { return _fileInfo; }
            // The setter casts, so assigning any IFileInfo_ that is not a FileInfo_ throws
            // InvalidCastException.
            set { _fileInfo = (FileInfo_)value; }
        }
        public string ParentPath
        {
            get { return _fileInfo.ParentPath; }
            set { _fileInfo.ParentPath = value; }
        }

        /// <summary>
        /// 파일 이름
        /// </summary>
        public string Name
        {
            get { return _fileInfo.Name; }
            set
            {
                _fileInfo.Name = value;
                OnPropertyChanged("Name");
                // DisplayName is derived from Name while no override is set, so binders are told
                // about both.
                OnPropertyChanged("DisplayName");
            }
        }

        public string DisplayName
        {
            get
            {
                if (_displayName == "")
                    return Name;
                else
                    return _displayName;
            }
            set { _displayName = value; }
        }

        /// <summary>
        /// tree panel 또는 player panel 에 표시될 경로
        /// </summary>
        public string TreePath
        {
            // Joins the parent's tree path and the name with a backslash, e.g. parent
            // "Phone\Music" and name "a.mp3" give "Phone\Music\a.mp3".
            get { return Parent.TreePath + @"\" + Name; }
        }

        int _fileType;
        public int FileType
        {
            get { return _fileType; }
            set
            {
                _fileType = value;
                OnPropertyChanged("FileType");
            }
        }
        int _fileMediaType;
        public int FileMediaType
        {
            get { return _fileMediaType; }
            set
            {
                _fileMediaType = value;
                OnPropertyChanged("FileMediaType");
            }
        }
        public DateTime TimeCreation
        {
            get { return _fileInfo.TimeCreation; }
            set
            {
                _fileInfo.TimeCreation = value;
                OnPropertyChanged("TimeCreation");
            }
        }
        public DateTime TimeLastAccess
        {
            get { return _fileInfo.TimeLastAccess; }
            set
            {
                _fileInfo.TimeLastAccess = value;
                OnPropertyChanged("TimeLastAccess");
            }
        }
        public DateTime TimeLastWrite
        {
            get { return _fileInfo.TimeLastWrite; }
            set
            {
                _fileInfo.TimeLastWrite = value;
                OnPropertyChanged("TimeLastWrite");
            }
        }

        /// <summary>
        /// Links a object to his Parent
        /// </summary>
        public IFileSystemObject_ Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public string FullPath
        {
            get
            {
                // A file at the root has an empty ParentPath, so its full path is the bare name
                // with no leading backslash.
                if (_fileInfo.ParentPath == "")
                    return _fileInfo.Name;
                return _fileInfo.ParentPath + @"\" + _fileInfo.Name;
            }
            set
            {
                string tmpStr = value;
                // Splits on the last backslash: "A\B\c.txt" gives name "c.txt" and parent "A\B";
                // with no backslash LastIndexOf is -1, the whole string becomes the name and
                // ParentPath is left unchanged.
                string fileName = tmpStr.Substring(tmpStr.LastIndexOf('\\') + 1);
                if (tmpStr.LastIndexOf('\\') >= 0)
                {
                    tmpStr = tmpStr.Substring(0, tmpStr.LastIndexOf('\\'));
                    ParentPath = tmpStr;
                }
                // Only Name raises change notifications here; ParentPath is set silently.
                Name = fileName;
            }
        }
        /// <summary>
        /// 파일 크기
        /// </summary>
        public ulong FileSize
        {
            set { _fileInfo.Size = value; }
            get { return _fileInfo.Size; }            
        }

        /// <summary>
        /// toString 함수
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return DisplayName;
        }
        /// <summary>
        /// Runs as the job's BeginFunc; the new name is ParameterList[0], placed there by Rename.
        /// </summary>
        private void RenameThreadFunc(object state)
        {
            FileJob_ fJob = (FileJob_)state;
            string newName = (string)fJob.ParameterList[0];
            fJob.SrcConnection = _connection;

            // A name with any character Windows reserves for paths ends the job abnormally with
            // the restricted-name message before the device is contacted.
            if (newName.Contains(@"\") || newName.Contains(@"/") || newName.Contains(@":") || newName.Contains(@"*") || newName.Contains(@"?") || newName.Contains(@"""") || newName.Contains(@"<") || newName.Contains(@">") || newName.Contains(@"|"))
            {
                var jobInfo = new FileJobInfo_(JobState.AbnormalTerminated, 0, 0, null, JobError.Unexpected, Res.CMN_MSG_RestrictFileName, true);
                fJob.SimulateJobEndEvent(jobInfo);
                return;
            }
            if (newName == "")
            {
                // An empty name also ends the job abnormally, but with JobError.None and no
                // message.
                var jobInfo = new FileJobInfo_(JobState.AbnormalTerminated, 0, 0, null, JobError.None, "", true);
                fJob.SimulateJobEndEvent(jobInfo);
                return;
            }
            try
            {
                DeviceProfileInfo devProfile = (Connection.GetDeviceProfileInfo() as DeviceProfileInfo);
                string strFileName = System.IO.Path.GetFileNameWithoutExtension(newName);
                // The limit is counted in bytes of the name without its extension in the system
                // default encoding, so "song.mp3" counts "song" as 4 bytes under an
                // ASCII-compatible code page, while multibyte characters count more than once.
                int nByteCount = System.Text.Encoding.Default.GetByteCount(strFileName);

                // Rename permission is checked against the folder that holds the file.
                if (!FileService_.CanWrite(devProfile, Connection, ParentPath))
                {
                    var jobInfo = new FileJobInfo_(JobState.AbnormalTerminated, 0, 0, null, JobError.NotSupported, Res.CMN_MSG_FileOperationFail, true);
                    fJob.SimulateJobEndEvent(jobInfo);
                    return;
                }
                if (nByteCount > FileService_.GetMaxNameLen(devProfile, Connection, newName))
                {
                    var jobInfo = new FileJobInfo_(JobState.AbnormalTerminated, 0, 0, null, JobError.Fail, Res.CMN_ExceedFileLen, true);
                    fJob.SimulateJobEndEvent(jobInfo);
                    return;
                }
                // The pooled service is looked up by connection ID, hardware index, connection
                // mode index and the serialized device info.
                IDevFileService sh = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)Connection.DeviceConnectionID, (uint)Connection.HarewareIndex, (uint)Connection.GetConnectionModeIndex(),
                                                                                                    Connection.StructSerialize(devProfile.devInfo));
                if (sh == null)
                    return;

                /* 아이템 이름 변경 요청 */
                IJob jb;

                // Creating the device job and adding its ID to the table under one lock means
                // other code that locks _jobs sees the request and its table entry together.
                lock (DevFileServiceWrapper._jobs)
                {
                    jb = sh.Rename(FullPath, newName);
                    DevFileServiceWrapper._jobs.Add(jb.ID, fJob);
                }
                sh = null;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing Rename()", LOG_LEVEL.ERROR);
                return;
            }
        }
        /// <summary>
        /// Only prepares the job; nothing reaches the device until the job begins and calls
        /// RenameThreadFunc, and clearing the list keeps the name at index 0.
        /// </summary>
        public void Rename(ref IFileJob_ fileJob, string name)
        {
            ((FileJob_)fileJob).ParameterList.Clear();
            ((FileJob_)fileJob).ParameterList.Add(name);
            ((FileJob_)fileJob).BeginFunc = RenameThreadFunc;
        }

        private void DeleteThreadFunc(object state)
        {
            FileJob_ fJob = (FileJob_)state;

            fJob.SrcConnection = _connection;

            try
            {
                DeviceProfileInfo devProfile = (Connection.GetDeviceProfileInfo() as DeviceProfileInfo);

                if (!FileService_.CanDelete(devProfile, Connection, ParentPath))
                {
                    // A refused delete is reported as Done at 100 of 100 with JobError.Fail, so
                    // listeners see a finished job carrying an error rather than an abnormal
                    // termination.
                    var jobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.Fail, Res.CMN_MSG_FileOperationFail, true);
                    fJob.SimulateJobEndEvent(jobInfo); // Device 의 Delete Event를 강제로 발생 시키도록 한다.
                    return;
                }
                IDevFileService sh = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)Connection.DeviceConnectionID, (uint)Connection.HarewareIndex, (uint)Connection.GetConnectionModeIndex(),
                                                                                                Connection.StructSerialize(devProfile.devInfo));
                if (sh == null)
                {
                    var jobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.Fail, Res.CMN_MSG_FileOperationFail, true);
                    fJob.SimulateJobEndEvent(jobInfo); // Device 의 Delete Event를 강제로 발생 시키도록 한다.
                    return;
                }
                    
                /* Delete Job Create */
                IJob jb;

                lock (DevFileServiceWrapper._jobs)
                {
                    jb = null;
                    // When the file has a PUOID, the request path is the "[PUOID]" marker, then
                    // the PUOID, then FullPath; otherwise FullPath alone is sent.
                    if (FileInfo.PUOID != "")
                        jb = sh.Delete("[PUOID]" + FileInfo.PUOID + FullPath);  // PUOID 형태로 요청
                    else
                        jb = sh.Delete(FullPath);                               // 기존 Filepath 로 요청
                    
                    DevFileServiceWrapper._jobs.Add(jb.ID, fJob);
                }
                sh = null;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing Delete()", LOG_LEVEL.ERROR);                           
            }
        }
        
        /// <summary>
        /// Delete needs no parameters, because the thread function receives the job itself as
        /// state.
        /// </summary>
        public void Delete(ref IFileJob_ fileJob)
        {
            ((FileJob_)fileJob).BeginFunc = DeleteThreadFunc;
        }

        /// <summary>
        /// Only a move within one connection in MassStorage or OSD mode is handed to the device's
        /// own MoveTo; every other case falls through to copy-then-delete.
        /// </summary>
        private void MoveToThreadFunc(object state)
        {
            FileJob_ fJob = (FileJob_)state;
            IFolder_ folder_target = (IFolder_)fJob.ParameterList[0];

            IDevFileService sh = null;
            fJob.SrcConnection = _connection;
            // Src Device and Dst Device
            if (folder_target.GetType() == typeof(LocalFolder_) || folder_target.GetType() == typeof(LocalDrive_) || folder_target.GetType() == typeof(Desktop_)) //Src Device, Dst Local
            {
                fJob.DstConnection = null;
            }
            else
            {
                var _deviceFolder = folder_target as DeviceFolder_;
                fJob.DstConnection = _deviceFolder.Connection;

                // Connections are compared by reference, so the direct move applies only when both
                // sides use the same connection object.
                if (fJob.SrcConnection == fJob.DstConnection)
                {
                    if ((Connection.ConnectionMode == ConnectionMode.MassStorage) || (Connection.ConnectionMode == ConnectionMode.OSD))     //For Normal(UMS) Device or PD FW2.0				
                    {
                        DeviceProfileInfo devProfile = (Connection).GetDeviceProfileInfo() as DeviceProfileInfo;

                        if (!FileService_.CanWrite(devProfile, Connection, ((DeviceFolder_)folder_target).FullPath))
                        {
                            // A refused write in the target folder ends the job as Done with
                            // NotSupported, so no copy fallback runs.
                            var jobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.NotSupported, Res.CMN_MSG_FileOperationFail, true);
                            fJob.SimulateJobEndEvent(jobInfo);
                            return;
                        }

                        sh = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)Connection.DeviceConnectionID, (uint)Connection.HarewareIndex, (uint)Connection.GetConnectionModeIndex(), Connection.StructSerialize(devProfile.devInfo));
                        if (sh == null)
                            return;
                        IJob jb = null;
                        lock (DevFileServiceWrapper._jobs)
                        {
                            jb = sh.MoveTo(FullPath, ((DeviceFolder_)folder_target).FullPath);
                            // CurrentJob lets the FileJob_ refer to the device job that is now
                            // running for it.
                            fJob.CurrentJob = jb;
                            DevFileServiceWrapper._jobs.Add(jb.ID, fJob);
                        }
                        return;
                    }
                }            
            }

            // Only reached when no direct device move was queued, so a move becomes a copy whose
            // end handler deletes the source once the copy has ended done with no error.
            fJob.JobEnd += FileCopyForMove_JobEnd;
            CopyToThreadFunc(state);
        }

        /// <summary>
        /// Ignores copy endings that FileService_.CopyEndedWell rejects; otherwise it queues a
        /// delete of this source file on the dispatcher thread.
        /// </summary>
        private void FileCopyForMove_JobEnd(object sender, JobEndEventArgs e)
        {
            if (!FileService_.CopyEndedWell(e))
                return;
            // Move 완료 이벤트 핸들러
            // Copy(Move) Job의 완료 이벤트 핸들러에서 소스를 지우는 Job을 실행
            DevFileServiceWrapper.EventDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new DevFileServiceWrapper.ChildListOperation(() =>
            {
                // A separate job is used for the delete, so the move job's own end event is not
                // raised again by the removal.
                IFileJob_ fj = new FileJob_();
                this.Delete(ref fj);
                ((FileJob_)fj).SrcConnection = _connection;
                // 소스 삭제
                fj.Begin();
            }));
        }

        public void MoveTo(IFolder_ target, ref IFileJob_ fileJob)
        {
            FileJob_ fj = (FileJob_)fileJob;
            // A null target is logged as fatal and throws before anything is stored on the job.
            if (target == null)
            {
                OBRARENLogger.Log("MoveTo 함수의 Target이 Null일 수는 없습니다.", LOG_LEVEL.FATAL);
                throw new ArgumentNullException();
            }
            fj.ParameterList.Clear();
            fj.ParameterList.Add(target);

            fj.BeginFunc = MoveToThreadFunc;
        }

        /// <summary>
        /// device에서 MoveTo()를 처리할 때 Folder Copy()의 비동기 방식으로 처리
        /// </summary>
        /// <param name="state"></param>
        public void MTPCopyThread(object state)
        {            
            // Second leg of a two-leg device-to-device copy, run on a new thread by
            // fileJobMTP_JobEnd; it takes the temp file path and target folder from the list, then
            // clears it.
            FileJob_ fileJob = state as FileJob_;
            
            string filePath = (string)fileJob.ParameterList[0];
            IFolder_ target = (IFolder_)fileJob.ParameterList[1];
            fileJob.ParameterList.Clear();

            // Invoke blocks this thread until the dispatcher has run the lambda, so the second
            // device request is created on the dispatcher thread.
            DevFileServiceWrapper.EventDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new DevFileServiceWrapper.ChildListOperation(() =>
            {
                try
                {
                    IDevFileService devservice = null;
                    DeviceProfileInfo devProfile = fileJob.DstConnection.GetDeviceProfileInfo() as DeviceProfileInfo;
                    devservice = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)fileJob.DstConnection.DeviceConnectionID, (uint)fileJob.DstConnection.HarewareIndex, (uint)fileJob.DstConnection.GetConnectionModeIndex(),
                                                                                                fileJob.DstConnection.StructSerialize(devProfile.devInfo));
                    // The new job has no source connection because this leg sends from the PC temp
                    // folder to the target device; its events reach the same handlers as the first
                    // leg.
                    FileJob_ fj = new FileJob_();
                    fj.SrcConnection = null;
                    fj.DstConnection = fileJob.DstConnection;
                    fj.ProgressChanged += fileJobMTP_ProgressChanged;           // 생성된 Job 이벤트 Delegate 등록
                    fj.JobEnd += fileJobMTP_JobEnd;                             // 생성된 Job 이벤트 Delegate 등록
                    // isDirect true makes DRMProcess take its TransferFile branch for the
                    // PC-to-device leg.
                    DRMProcess(devservice, filePath, target, fj, true);        // DRM Process
                    // Setting the step to 1 after the request is queued makes later events map to
                    // the upper half of the progress range and forward the final end to the
                    // caller's job.
                    this._step = 1;
                    devservice = null;
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log(ex.Message);
                    return;
                }
            }));
        }

        /// <summary>
        /// At step 0 the device-to-PC leg has ended, so the second leg is started on a new thread
        /// with the temp path and target; at step 1 the end of the second leg is passed on as the
        /// end of the caller's job.
        /// </summary>
        private void fileJobMTP_JobEnd(object sender, JobEndEventArgs e)
        {
            if (_step == 0)
            {
                // 임시 폴더의 파일을 대상 폴더로 전송
                Thread thread = new Thread(MTPCopyThread);
                _tmpFileJob.ParameterList.Clear();
                _tmpFileJob.ParameterList.Add(_tmpFilePath);                          
                _tmpFileJob.ParameterList.Add(_tmpTarget);
                thread.Start(_tmpFileJob);
            }
            else if (_step == 1)
            {
                _tmpFileJob.SimulateJobEndEvent((FileJobInfo_)e.JobInfo);
            }
            
        }

        /// <summary>
        /// Maps the two legs onto one doubled range for the caller's job: a leg at 50 of 200 is
        /// reported as 50 of 400 at step 0 and 250 of 400 at step 1.
        /// </summary>
        private void fileJobMTP_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Done events of a leg are not forwarded as progress, so the caller's job shows
            // completion only through the end event.
            if (e.JobInfo.State == CalleVex.Common.Interfaces.FileService.JobState.Done) return;
            // Filejob 일 경우
            if (this._step == 0)
            {
                if (e.JobInfo.State == CalleVex.Common.Interfaces.FileService.JobState.AbnormalTerminated)
                {
                    MessageBox.Show("Device->PC로 파일전송중 Device에서 에러가 발생했습니다.");
                }
                e.JobInfo.Current = e.JobInfo.Current;
                e.JobInfo.Max = e.JobInfo.Max * 2;
                
            }
            else
            {
                if (e.JobInfo.State == CalleVex.Common.Interfaces.FileService.JobState.AbnormalTerminated)
                {
                    MessageBox.Show("PC->Device로 파일전송중 Device에서 에러가 발생했습니다.");
                }
                e.JobInfo.Current = e.JobInfo.Max + e.JobInfo.Current;
                e.JobInfo.Max = e.JobInfo.Max * 2;
            }
            _tmpFileJob.SimulateProgressChangedEvent((FileJobInfo_)e.JobInfo);
        }
        /// <summary>
        /// Caller's job for a two-leg transfer; progress and end events of both legs are re-raised
        /// on it, and DRMProcess also sets its CurrentJob whenever it is set.
        /// </summary>
        private FileJob_ _tmpFileJob;
        /// <summary>
        /// 0 while the device-to-PC leg runs and 1 while the PC-to-device leg runs; the handlers
        /// branch on it.
        /// </summary>
        private int _step;
        /// <summary>
        /// 임시 파일명
        /// </summary>
        private string _tmpFilePath;
        /// <summary>
        /// Target folder remembered between the two legs.
        /// </summary>
        private IFolder_ _tmpTarget;

        
        /// <summary>
        /// Chooses among device-to-local upload, a two-leg copy through the PC temp folder, and a
        /// device-to-device transfer through DRMProcess, registering each device job in the shared
        /// table.
        /// </summary>
        private void CopyToThreadFunc(object state)
        {            
            FileJob_ fJob = (FileJob_)state;

            // The current path is saved so the finally block can restore it after FullPath is
            // temporarily replaced by the job's changed path when the job reports that the item
            // was renamed.
            string filePath = FullPath;
            // Copy 할 경우 Rename 되면 경로 재설정
            if (fJob.IsChanged)
            {
                FullPath = fJob.ChangePath;
            }

            IFolder_ folder_target = (IFolder_)fJob.ParameterList[0];
            IDevFileService sh;

            try
            {
                sh = null;
                DeviceProfileInfo devProfile = (Connection).GetDeviceProfileInfo() as DeviceProfileInfo;
                // Write permission is checked on the target folder's path using the source
                // device's profile.
                if (!FileService_.CanWrite(devProfile, Connection, ((IFileSystemObject_)folder_target).FullPath))
                {
                    var jobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.NotSupported, Res.CMN_MSG_FileOperationFail, true);
                    fJob.SimulateJobEndEvent(jobInfo);
                    return;
                }

                DeviceFolder_ decideFolder = folder_target as DeviceFolder_;
                // For a MassStorage source copying to a device folder, the service is queried with
                // the target folder's connection IDs, still serialized with the source device's
                // info; otherwise the source connection is used.
                if (decideFolder != null && Connection.ConnectionMode == ConnectionMode.MassStorage)
                {
                    sh = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)decideFolder.Connection.DeviceConnectionID, (uint)decideFolder.Connection.HarewareIndex, (uint)decideFolder.Connection.GetConnectionModeIndex(),
                                                                                        decideFolder.Connection.StructSerialize(devProfile.devInfo));
                }
                else
                {
                    sh = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)Connection.DeviceConnectionID, (uint)Connection.HarewareIndex, (uint)Connection.GetConnectionModeIndex(),
                                                                                            Connection.StructSerialize(devProfile.devInfo));
                }

                if (sh == null)
                {
                    var jobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.Fail, Res.CMN_MSG_FileOperationFail, true);
                    fJob.SimulateJobEndEvent(jobInfo);
                    return;
                }
                
                IJob jb = null;
                fJob.SrcConnection = _connection;

                // Device to Local
                if (folder_target.GetType() == typeof(LocalFolder_) || folder_target.GetType() == typeof(LocalDrive_) || folder_target.GetType() == typeof(Desktop_))
                {
                    fJob.DstConnection = null;

                    lock (DevFileServiceWrapper._jobs)
                    {
                        fJob.SourceFullPath = FullPath;
                        fJob.TargetPath = ((IFileSystemObject_)folder_target).FullPath;
                        fJob.Name = Name;

                        string tmpMaxname = ((IFileSystemObject_)folder_target).FullPath + fJob.Name;
                        // The target path and the name, added together, must fit in 255
                        // characters, or the job ends as Done with JobError.Fail and no upload is
                        // queued.
                        if (tmpMaxname.Length > 255)
                        {
                            var jobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.Fail, Res.CMN_MSG_FileOperationFail, true);
                            fJob.SimulateJobEndEvent(jobInfo);
                            return;
                        }
                        // UploadFile carries the file from the device to the local target folder.
                        jb = sh.UploadFile(FullPath, ((IFileSystemObject_)folder_target).FullPath, false);
                        fJob.CurrentJob = jb;
                        DevFileServiceWrapper._jobs.Add(jb.ID, fJob);
                    }                    
                }
                else    // Device to Device 
                {
                    DeviceFolder_ destFolder = folder_target as DeviceFolder_;
                    fJob.DstConnection = destFolder.Connection;
                   
                    //Different Device case
                    if ((Connection.ConnectionMode != ConnectionMode.MassStorage) && (Connection.ConnectionMode != ConnectionMode.MTPForQuavilor))           // SR Memory Device List Move
                    {
                        FileJob_ tmpFileJob = new FileJob_();
                        IJob renameJob = null;                                      // 장비 내의 단말 전송을 PC Temp 영역으로 Copy 시 파일명 중복일 발생으로 Copy 시 Rename
                        string filePath1 = System.IO.Path.GetTempPath();            // PC의 임시폴더 경로
                        // root 경로의 / 쌍 맞지 않아서 생기는 문제 수정하기 위해 라인 추가
                        filePath1 = filePath1.TrimEnd('\\');
                        _tmpFileJob = fJob;
                        _step = 0;
                        _tmpTarget = folder_target;
                        _tmpFilePath = filePath1 + @"\"+ Name;

                        tmpFileJob.SrcConnection = _connection;
                        tmpFileJob.DstConnection = null;
                        tmpFileJob.ProgressChanged += fileJobMTP_ProgressChanged;           // 생성된 Job 이벤트 Delegate 등록
                        tmpFileJob.JobEnd += fileJobMTP_JobEnd;                             // 생성된 Job 이벤트 Delegate 등록
                        lock (DevFileServiceWrapper._jobs)
                        {
                            renameJob = sh.UploadFile(FullPath, filePath1, false);
                            tmpFileJob.CurrentJob = renameJob;
                            DevFileServiceWrapper._jobs.Add(renameJob.ID, tmpFileJob);
                        }
                    }
                    else            // UMS Device 는 기존 방식을 유지한다.
                    {
                        // Device 끼리 연결 (소스 기기에서 대상 기기의 정보를 받아옴)
                        DRMProcess(sh, FullPath, folder_target, fJob, false);
                    }
                }
                sh = null;
            }
            catch (Exception ex)
            {
                // Any exception ends the job as Done with JobError.Fail and is logged, so the
                // caller still receives an end event.
                var jobInfo = new FileJobInfo_(JobState.Done, 100, 100, null, JobError.Fail, Res.CMN_MSG_FileOperationFail, true);
                fJob.SimulateJobEndEvent(jobInfo);
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.ERROR);
            }
            finally
            {
                // Restores the path saved at entry, so the changed path lasts only for this call.
                FullPath = filePath;
            }
        }

        /// <summary>
        /// A null target is logged as fatal and throws; otherwise the target is stored at index 0
        /// for CopyToThreadFunc.
        /// </summary>
        public void CopyTo(IFolder_ target, ref IFileJob_ fileJob)
        {
            FileJob_ fj = (FileJob_)fileJob;
            if (target == null)
            {
                OBRARENLogger.Log("CopyTo 함수의 Target이 Null일 수는 없습니다.", LOG_LEVEL.FATAL);
                throw new ArgumentNullException();
            }
            fj.ParameterList.Clear();
                fj.ParameterList.Add(target);

            fj.BeginFunc = CopyToThreadFunc;
        }

        /// <summary>
        /// Builds the destination path from the target folder plus NewName when one is given,
        /// chooses UploadFile or TransferFile, and registers the device job under the job table
        /// lock.
        /// </summary>
        private void DRMProcess(IDevFileService devFileService, string filePath, IFolder_ target, FileJob_ fileJob, bool isDirect)
        {            
            IJob jb = null;
            lock (DevFileServiceWrapper._jobs)
            {
                string sPath = ((IFileSystemObject_)target).FullPath;

                if (fileJob.NewName != null && fileJob.NewName != "")
                    sPath = sPath + @"\" + fileJob.NewName;

                // A MassStorage source is always treated as direct, so it never takes the
                // device-to-device branch.
                if (Connection.ConnectionMode == ConnectionMode.MassStorage)  // UMS Device 는 직접 주고 받는 형태(Copy As Upload / Copy As Download)로만 처리하고 이외 Case는 장비 데이터 기준 DRM 의 분기 처리로 타든다
                {
                    isDirect = true;
                }

                // Connection 별 DRM 전송 시나리오 참조	
                if (target is DeviceFolder_ && !isDirect) // Device to Device
                {
                    // Connections sharing a Parent use UploadFile with the file name appended when
                    // no NewName is given, e.g. target "Music" and source "A\b.mp3" give
                    // "Music\b.mp3"; other pairs use TransferFile with the folder path.
                    if (Connection.Parent == (target as DeviceFolder_).Connection.Parent) // Same USB ID
                    {
                        if (fileJob.NewName == null || fileJob.NewName == "")
                            sPath = sPath + @"\" + System.IO.Path.GetFileName(filePath);
                        jb = devFileService.UploadFile(filePath, sPath, false);
                    }
                    else
                    {
                        jb = devFileService.TransferFile(filePath, sPath, false, null, null, false);
                    }
                }
                else //PC to Device
                {
                    jb = devFileService.TransferFile(filePath, sPath, false, null, null, false);
                }
                
                fileJob.CurrentJob = jb;
                // When a two-leg transfer's caller job is set, it is also pointed at the newest
                // device job.
                if (_tmpFileJob != null)
                {
                    _tmpFileJob.CurrentJob = jb;
                }
                DevFileServiceWrapper._jobs.Add(jb.ID, fileJob);
            }
        }

        /// <summary>
        /// Records the source connection, then throws NotSupportedException, so this file type
        /// cannot be read this way.
        /// </summary>
        public void Read(string localFilePath, ref IFileJob_ fileJob)
        {
            ((FileJob_)fileJob).SrcConnection = _connection;
            throw new NotSupportedException();
        }

        /// <summary>
        /// Records the source connection, then throws NotSupportedException, so this file type
        /// cannot be written this way.
        /// </summary>
        public void Write(string localFilePath, ref IFileJob_ fileJob)
        {
            ((FileJob_)fileJob).SrcConnection = _connection;
            throw new NotSupportedException();
        }
        #endregion
    }
}
