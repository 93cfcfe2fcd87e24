/*
 * Wraps one file chosen for web upload, holding its path, sizes, metadata strings and a cancel
 * flag. A local path, a non-device file object, or a device file whose connection mode is
 * ConnectedAll or ConnectedMainOnly is upload-ready at once. Any other device file gets a
 * temp-folder path and must first be copied there by BeginCopyToTemp, which runs a file job. The
 * job's progress and end events are relayed to CopyToLocalProgressEvent subscribers as
 * CopyToLocalProgressArgs, and the end event sets IsUploadReady from the job's error.
 * CancelCopyToTemp stops a job that has been started.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Network.ToWeb
{
    public class ToWebFileObj
    {
        private CopyToLocalProgressDelegate _copyToLocalProgress;
        private string _fullPath = "";
        private bool _isUploadReady;
        private bool _isCopyWait;
        /// <summary>
        /// Stays -1 for local paths and non-device file objects; only device files take their
        /// connection's ID.
        /// </summary>
        private int _deviceConnectionID = -1;
        /// <summary>
        /// Equals the file size when the file is ready, and twice the file size when a temp copy is
        /// needed, e.g. a 10-byte device file gives 20.
        /// </summary>
        private long _jobSize;
        private long _fileSize;
        private string _title = "";
        private string _desc = "";
        private string _openlevel = "";
        private string _tags = "";
        private bool _cancle = false;
        private IFileSystemObject_ _fileObject;
        private IFileJob_ _fileJob;

        /// <summary>
        /// Handlers are kept in _copyToLocalProgress, which the job handlers below invoke directly.
        /// </summary>
        public event CopyToLocalProgressDelegate CopyToLocalProgressEvent
        {
            add
            {
                this._copyToLocalProgress += value;
            }
            remove
            {
                this._copyToLocalProgress -= value;
            }
        }

        /// <summary>
        /// The size is read from disk through FileInfo, so the path must name an existing file.
        /// </summary>
        public ToWebFileObj(string filePath)
        {
            _fullPath = filePath;
            _isUploadReady = true;
            System.IO.FileInfo fi = new System.IO.FileInfo(filePath);
            _fileSize = fi.Length;
            _jobSize = _fileSize;
        }

        public ToWebFileObj(IFileSystemObject_ fileObject)
        {
            _fileObject = fileObject;
            if (fileObject is DeviceFile_)
            {
                DeviceFile_ df = (fileObject as DeviceFile_);

                // ToPeer file transfer is ready,
                if (df.Connection.ConnectionMode == ConnectionMode.ConnectedAll || df.Connection.ConnectionMode == ConnectionMode.ConnectedMainOnly)
                {
                    _fullPath = df.FullPath;
                    _isUploadReady = true;
                    _fileSize = (long)df.FileSize;
                    _jobSize = _fileSize;
                }
                else
                {
                    // ToHome file transfer have to copy to local for upload
                    string tempDir = System.IO.Path.GetTempPath();
                    // GetFileName drops any directory part of the device name, e.g. "a/b/clip.mp4"
                    // gives "clip.mp4". This keeps the target directly in the temp directory, and
                    // empty, "." or ".." names are rejected.
                    string fileName = System.IO.Path.GetFileName(df.Name);
                    if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..")
                    {
                        throw new InvalidOperationException();
                    }
                    // GetTempPath ends with a separator, so plain concatenation yields a file path
                    // inside it.
                    _fullPath = tempDir + fileName;

                    // Stays false until the copy job ends without error in fileJob_JobEnd.
                    _isUploadReady = false;
                    _fileSize = (long)df.FileSize;
                    _jobSize = _fileSize * 2;
                }
                _deviceConnectionID = df.Connection.DeviceConnectionID;
            }
            else
            {
                _fullPath = fileObject.FullPath;
                _isUploadReady = true;
                _fileSize = (long)fileObject.FileInfo.Size;
                _jobSize = _fileSize;
                _deviceConnectionID = -1;
            }
        }

        public bool IsUploadReady
        {
            get { return this._isUploadReady; }
        }

        public bool IsCopyWait
        {
            get { return this._isCopyWait; }
        }

        public string FullPath
        {
            get { return this._fullPath; }
        }

        public long JobSize
        {
            get { return this._jobSize; }
        }

        public long FileSize
        {
            get { return this._fileSize; }
        }

        public int DeviceConnectionID
        {
            get { return this._deviceConnectionID; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Desc
        {
            get { return _desc; }
            set { _desc = value; }
        }

        public string OpenLeVel
        {
            get { return _openlevel; }
            set { _openlevel = value; }
        }

        public string TAGS
        {
            get { return _tags; }
            set { _tags = value; }
        }

        public bool CANCLE
        {
            get { return this._cancle; }
            set { this._cancle = value; }
        }

        public IFileSystemObject_ FileObject
        {
            get { return _fileObject; }
        }

        /// <summary>
        /// The temp path is split at its last backslash into parent and folder name to describe the
        /// temp folder as a LocalFolder_, e.g. "C:\Tmp\" is trimmed to "C:\Tmp" and gives parent
        /// "C:" and folder "Tmp". With no backslash it throws.
        /// </summary>
        public void BeginCopyToTemp()
        {
            string tempPath = System.IO.Path.GetTempPath();
            tempPath = tempPath.TrimEnd(new char[] { '\\' });

            int lastSepIndex = tempPath.LastIndexOf('\\');
            if (lastSepIndex < 0)
            {
                throw new InvalidOperationException();
            }
            string tempParentFolder = tempPath.Substring(0, lastSepIndex);
            string tempMyFolder = tempPath.Substring(lastSepIndex + 1);

            FileInfo_ fileinfo = new FileInfo_(tempParentFolder, tempMyFolder, true, false, false, false, 0, DateTime.Today, DateTime.Today, DateTime.Today);

            LocalFolder_ tempFolder = new LocalFolder_();
            tempFolder.FileInfo = fileinfo;

            if (tempFolder != null)
            {
                // Set before the job starts so IsCopyWait reads true for the whole copy;
                // fileJob_JobEnd or CancelCopyToTemp clears it.
                _isCopyWait = true;

                _fileJob = new FileJob_();
                // CopyTo fills _fileJob through the ref argument, and its target is then pointed
                // at the temp path chosen in the constructor. Both handlers are attached before
                // Begin so no event from the job is missed.
                this.FileObject.CopyTo(tempFolder, ref _fileJob);
                (_fileJob as FileJob_).TargetPath = this.FullPath;

                _fileJob.JobEnd += new EventHandler<JobEndEventArgs>(fileJob_JobEnd);
                _fileJob.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(fileJob_ProgressChanged);

                _fileJob.Begin();
            }
        }

        /// <summary>
        /// Does nothing if BeginCopyToTemp was never called; otherwise it cancels and marks the
        /// file as neither ready nor waiting.
        /// </summary>
        public void CancelCopyToTemp()
        {
            if (_fileJob != null)
            {
                _fileJob.CancelTransfer();
                this._isUploadReady = false;
                this._isCopyWait = false;
            }
        }

        /// <summary>
        /// Forwards interim progress only when someone subscribed, with Complete and IsSuccess
        /// false and the job's current and max values as Current and Total.
        /// </summary>
        private void fileJob_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_copyToLocalProgress != null)
            {
                CopyToLocalProgressArgs arg = new CopyToLocalProgressArgs();
                arg.Complete = false;
                arg.IsSuccess = false;

                arg.Current = (long)e.JobInfo.Current;
                arg.Total = (long)e.JobInfo.Max;

                _copyToLocalProgress(this, arg);
            }
        }

        private void fileJob_JobEnd(object sender, JobEndEventArgs e)
        {
            // Both JobError.None and JobError.Success count as a finished copy; any other error
            // leaves the file not ready.
            this._isUploadReady = e.JobInfo.Error == JobError.None || e.JobInfo.Error == JobError.Success;
            this._isCopyWait = false;

            if (_copyToLocalProgress != null)
            {
                CopyToLocalProgressArgs arg = new CopyToLocalProgressArgs();
                arg.Complete = true;
                // IsSuccess mirrors the ready flag just computed, so subscribers see the same
                // outcome as IsUploadReady.
                if (!this._isUploadReady)
                {
                    arg.IsSuccess = false;
                }
                else
                {
                    arg.IsSuccess = true;
                }

                arg.Current = (long)e.JobInfo.Current;
                arg.Total = (long)e.JobInfo.Max;

                _copyToLocalProgress(this, arg);
            }
        }
    }

    /// <summary>
    /// 로컬로 파일을 복사해 오는 주기..
    /// </summary>
    public class CopyToLocalProgressArgs : EventArgs
    {
        /// <summary>
        /// Current and Total carry the job's current and max values; Complete is true only on the
        /// final event.
        /// </summary>
        public long Current { get; set; }
        public long Total { get; set; }
        public bool Complete { get; set; }
        public bool IsSuccess { get; set; }

        public CopyToLocalProgressArgs()
        {
        }
    }
}
