/*
 * Represents one file on the local PC disk as a node of a browsable file tree, and carries out
 * rename, delete, move and copy requests for it as deferred jobs. Rename, Delete, MoveTo and
 * CopyTo do no file work themselves: they load parameters into a FileJob_ and point its BeginFunc
 * at a private thread function, which later reads the parameters back, does the work, and reports
 * through the job's progress and end events. Copies to another local folder run through
 * FileService_.AsyncFileCopy and AsyncFileCopyCallback. Copies to a device pick a connection, may
 * resize photos, adjust tags or write a temp stream copy, then start a device transfer and
 * register it in DevFileServiceWrapper._jobs. Most properties read or write one shared FileInfo_
 * record and raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using System.IO;
using System.ComponentModel;
using System.Windows.Controls;
using CalleVex.Common.Interfaces.DeviceManagement;
using DevFileServiceLib;
using CalleVex.Common.Data;
using CalleVex.Media;
using CalleVex.Common.Resources;
using System.Security.AccessControl;
using System.Windows;
using CalleVex.Media.DRM;
using CalleVex.Media.MetaData;
using CalleVex.Services.FileServiceImpl.CoreWrapper;
using Microsoft.Win32;
using JobState = DevFileServiceLib.JobState;
using JobError = DevFileServiceLib.JobError;
using ConnectionMode = CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode;

namespace CalleVex.Services.FileServiceImpl
{
    /// <summary>
    /// Instances are created empty, so FileInfo must be assigned before any name, path, time or
    /// size property is used, because those properties go straight to _fileInfo with no null check.
    /// </summary>
    public class LocalFile_ : IFile_
    {
        #region 멤버변수들
        /// <summary>
        /// Shared record behind Name, ParentPath, FullPath, the three time properties and FileSize;
        /// every one of them reads or writes it directly, so this object is the single place the
        /// file's identity and path live.
        /// </summary>
        private FileInfo_ _fileInfo;

        /// <summary>
        /// While this stays empty, DisplayName returns Name instead, and that value also feeds
        /// ToString and TreePath.
        /// </summary>
        private string _displayName = "";

        /// <summary>
        /// Owning tree node; TreePath is built on top of its TreePath, and DeleteThreadFunc casts
        /// it to LocalFolder_ to take this file out of its ChildList.
        /// </summary>
        private IFileSystemObject_ _parent;

        private int _fileType;

        /// <summary>
        /// EMediaType code kept as an int; the Name setter recomputes it from the path,
        /// CopyToThreadFunc fills it in when it is MT_UNKNOWN, and the device copy path masks it
        /// with MT_MASK to get the major type (audio, photo, video) or compares it with exact
        /// subtypes.
        /// </summary>
        private int _fileMediaType;

        /// <summary>
        /// Passed unchanged as the playlist argument of the device TransferFile and TransferStream
        /// calls in CopyToThreadFunc.
        /// </summary>
        private string _playlistName;

        /// <summary>
        /// When true, the device branch of CopyToThreadFunc sends with UploadFile to uploadPath
        /// instead of TransferFile; it is set through the write-only IsUploadMode property, or by
        /// CopyToThreadFunc itself for renamed copies and for video sent over Mini_DOS to a device
        /// without phone info.
        /// </summary>
        private bool _isUploadMode = false;

        /// <summary>
        /// This is the WPF Image control, since System.Windows.Controls is imported and
        /// System.Drawing is not; it only backs the Thumbnail property.
        /// </summary>
        private Image _thumbnail;

        #endregion

        #region 프로퍼티 구현들

        public string PlayListName
        {
            set
            {
                _playlistName = value;
            }

            get
            {
                return _playlistName;
            }

        }

        public IFileInfo_ FileInfo
        {
            get
            {
                return _fileInfo;
            }
            set
            {
                // The cast to the concrete FileInfo_ makes any other IFileInfo_ implementation
                // fail with InvalidCastException; the getter hands back the same object, so a
                // caller that edits it changes this file's name, paths and times.
                _fileInfo = (FileInfo_)value;
            }
        }

        /// <summary>
        /// Holds the directory part; the FullPath setter stores it without a trailing backslash,
        /// and an empty value makes FullPath return Name alone.
        /// </summary>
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
                // Runs after the new name is stored because FullPath is built from _fileInfo;
                // renaming to song.mp3 in C:\Music makes the lookup see C:\Music\song.mp3 rather
                // than the old path.
                FileMediaType = (int)FileFormat.Instance.RetrieveFileMediaType(this.FullPath);

                // DisplayName and FullPath are both derived from Name, so listeners are told about
                // all three.
                OnPropertyChanged("Name");
                OnPropertyChanged("DisplayName");
                OnPropertyChanged("FullPath");
            }
        }

        /// <summary>
        /// Write-only; the flag is read only by the device branch of CopyToThreadFunc, which may
        /// also set it itself.
        /// </summary>
        public bool IsUploadMode
        {
            set
            {
                _isUploadMode = value;
            }
        }

        public string DisplayName
        {
            get
            {
                // The comparison is against the empty string, so the fallback covers the initial
                // value of _displayName.
                if (_displayName == "")
                    return this.Name;
                return _displayName;
            }
            set
            {
                // Any assignment throws InvalidOperationException, so a binding on DisplayName
                // must be one-way.
                throw new InvalidOperationException();
            }
        }

        public String TreePath
        {
            get
            {
                // Needs a non-null Parent; a parent TreePath of Desktop\Music with DisplayName
                // a.mp3 gives Desktop\Music\a.mp3. FullPath2TreePath tests this value to choose
                // how to map disk paths into the tree.
                return Parent.TreePath + "\\" + DisplayName;

            }
        }

        public string FullPath
        {
            get
            {
                // Example: ParentPath C:\Music and Name a.mp3 give C:\Music\a.mp3; with an empty
                // ParentPath the result is just Name, with no leading backslash.
                if (_fileInfo.ParentPath == "") // 부모경로가 없다면..
                    return _fileInfo.Name;      // 이것 자체가 폴더이다.
                return _fileInfo.ParentPath + "\\" + _fileInfo.Name;
            }
            set
            {
                string _FullPath = value;

                // Splits at the last backslash: C:\Music\a.mp3 gives the name a.mp3 and the parent
                // C:\Music. The value must contain a backslash, since LastIndexOf returns -1
                // otherwise and the second Substring would get a negative length and throw.
                string _fileName = _FullPath.Substring(_FullPath.LastIndexOf('\\') + 1);

                _FullPath = _FullPath.Substring(0, _FullPath.LastIndexOf('\\'));

                // ParentPath is assigned before Name so that the Name setter's media-type lookup
                // and its FullPath notification already see the whole new path.
                ParentPath = _FullPath;
                Name = _fileName;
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

        public UInt64 FileSize
        {
            get
            {
                return _fileInfo.Size;
            }
            set
            {
                _fileInfo.Size = value;
                OnPropertyChanged("FileSize");
            }
        }
        public Image Thumbnail
        {
            get
            {
                return _thumbnail;
            }
            set
            {
                _thumbnail = value;
                OnPropertyChanged("Thumbnail");
            }
        }

        #endregion

        #region 생성자
        public LocalFile_()
        {
        }
        #endregion

        #region 이벤트 구현들

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The delegate is copied to a local before the null test so that a handler removed on
        /// another thread between the test and the call cannot turn into a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region 메소드 구현들

        /// <summary>
        /// Lets list controls and string formatting show DisplayName, which falls back to Name.
        /// </summary>
        public override string ToString()
        {
            return this.DisplayName;
        }



        /// <summary>
        /// Carries out the rename prepared by Rename: the job arrives as state and the new name is
        /// ParameterList[0]. Names with characters Windows forbids are refused, an empty name is a
        /// no-op, and otherwise the file is moved within its own folder with File.Move. Each of
        /// these outcomes raises exactly one end event, including each caught exception; when the
        /// file is no longer on disk the method returns without raising any event.
        /// </summary>
        private void RenameThreadFunc(object state)
        {
            FileJob_ fileJob = (FileJob_)state;

            FileJobInfo_ jobInfo = null;
            String newName = (string)fileJob.ParameterList[0];

            // Any of \ / : * ? " < > | ends the job with JobError.Fail and
            // CMN_MSG_RestrictFileName before the disk is touched; for example a:b.mp3 is refused.
            if (newName.Contains(@"\") == true ||
                newName.Contains(@"/") == true ||
                newName.Contains(@":") == true ||
                newName.Contains(@"*") == true ||
                newName.Contains(@"?") == true ||
                newName.Contains("\"") == true ||
                newName.Contains(@"<") == true ||
                newName.Contains(@">") == true ||
                newName.Contains(@"|") == true)
            {
                jobInfo = new FileJobInfo_(
                         JobState.Done,
                         0.0, 0.0, null,

                         JobError.Fail,
                         Res.CMN_MSG_RestrictFileName);


                fileJob.SimulateJobEndEvent(jobInfo);
                return;
            }

            // An empty name ends the job with state Done, JobError.None rather than Success, and
            // an empty message, and nothing on disk is renamed.
            if (newName == "")
            {
                jobInfo = new FileJobInfo_(
                        JobState.Done,
                        0.0, 0.0, null,

                        JobError.None,
                        "");


                fileJob.SimulateJobEndEvent(jobInfo);
                return;
            }

            try
            {
                if (File.Exists(this.FullPath) == false)
                    return;

                string srcPath = this.FullPath;
                // The file stays in its folder: ParentPath C:\Music and new name b.mp3 give
                // C:\Music\b.mp3.
                string dstPath = this.ParentPath + "\\" + newName;

                // File.Move throws when the destination already exists or the source is in use;
                // such exceptions reach the catch blocks below, which end the job with Fail, a
                // message matching the exception type, and a log entry.
                File.Move(srcPath, dstPath);
                

                jobInfo = new FileJobInfo_(
                         JobState.Done,
                         0.0, 0.0, null,

                         JobError.Success);

                fileJob.SimulateJobEndEvent(jobInfo);
                return;
            }
            catch (UnauthorizedAccessException ex)
            {
                // 파일 상에 권한이 없는 경우.
                jobInfo = new FileJobInfo_(
                         JobState.Done,
                         0.0, 0.0, null,

                         JobError.Fail,
                         Res.CMN_MSG_UnauthPath);

                fileJob.SimulateJobEndEvent(jobInfo);
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing Rename()", LOG_LEVEL.ERROR);
            }
            catch (PathTooLongException ex)
            {
                // 너무 긴 경로인 경우.
                jobInfo = new FileJobInfo_(
                         JobState.Done,
                         0.0, 0.0, null,

                         JobError.Fail,
                         Res.CMN_MSG_PathTooLongException);

                fileJob.SimulateJobEndEvent(jobInfo);
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing Rename()", LOG_LEVEL.ERROR);
            }
            catch (Exception ex)
            {
                // 일반적인 오류.
                jobInfo = new FileJobInfo_(
                         JobState.Done,
                         0.0, 0.0, null,

                         JobError.Fail,
                         Res.CMN_MSG_FileOperationFail);

                fileJob.SimulateJobEndEvent(jobInfo);
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing Rename()", LOG_LEVEL.ERROR);
            }
        }

        /// <summary>
        /// Only configures the job: old parameters are cleared so index 0 is the new name, then
        /// BeginFunc is pointed at RenameThreadFunc. Nothing happens on disk until the caller
        /// starts the job, the way FileCopyForMove_JobEnd calls Begin after Delete.
        /// </summary>
        public void Rename(ref IFileJob_ fileJob, String name)
        {
            ((FileJob_)fileJob).ParameterList.Clear();
            ((FileJob_)fileJob).ParameterList.Add(name);
            ((FileJob_)fileJob).BeginFunc = RenameThreadFunc;
        }


        /// <summary>
        /// Deletes this file from disk, takes it out of the parent folder's child list, reports
        /// success, and then tells FileService_ so the My Computer tree can refresh its thumbnails.
        /// When the file is already gone it returns without raising any event.
        /// </summary>
        private void DeleteThreadFunc(object state)
        {
            FileJob_ fileJob = (FileJob_)state;

            try
            {
                if (File.Exists(this.FullPath) == false)
                    return;

                FileInfo fileInfo = new FileInfo(this.FullPath);

                // Attributes are reset to Normal first because File.Delete refuses a read-only
                // file with UnauthorizedAccessException.
                File.SetAttributes(this.FullPath, FileAttributes.Normal);

                File.Delete(this.FullPath);


                // 이 파일을 리스트에서 지웁니다.
                ((LocalFolder_)this.Parent).ChildList.Remove(this);

                // Raised only after the file has left both the disk and the parent's ChildList;
                // FileName carries the deleted file's name to the end-event handlers.
                FileJobInfo_ jobInfo = new FileJobInfo_(
                      JobState.Done,
                      0.0, 0.0, null,

                      JobError.Success);

                jobInfo.FileName = this.Name;

                fileJob.SimulateJobEndEvent(jobInfo);

                // MyComputer 트리썸네일 동기화를 위한 이벤트 발생.
                string treePath = FullPath2TreePath(Path.GetDirectoryName(this.FullPath));
                // FullPath still works after the delete because it comes from _fileInfo, not the
                // disk; for C:\Music\a.mp3 the directory C:\Music is what FullPath2TreePath
                // converts for this notification.
                FileService_.Instance().SimulateFSObjectDeletedForMyComputerEvent(null, treePath, this);


            }
            catch (UnauthorizedAccessException ex)
            {
                // 파일 상에 권한이 없는 경우.
                FileJobInfo_ jobInfo = new FileJobInfo_(
                                        JobState.Done,
                                        0.0, 0.0, null,

                                        JobError.Fail,
                                        Res.CMN_MSG_UnauthPath);

                fileJob.SimulateJobEndEvent(jobInfo);
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing Delete()", LOG_LEVEL.ERROR);
            }
            catch (PathTooLongException ex)
            {
                // 너무 긴 경로인 경우.
                FileJobInfo_ jobInfo = new FileJobInfo_(
                                        JobState.Done,
                                        0.0, 0.0, null,

                                        JobError.Fail,
                                        Res.CMN_MSG_PathTooLongException);

                fileJob.SimulateJobEndEvent(jobInfo);
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing Delete()", LOG_LEVEL.ERROR);
            }
            catch (Exception ex)
            {
                // 일반적인 오류.
                FileJobInfo_ jobInfo = new FileJobInfo_(
                                        JobState.Done,
                                        0.0, 0.0, null,

                                        JobError.Fail,
                                        Res.CMN_MSG_FileOperationFail);

                fileJob.SimulateJobEndEvent(jobInfo);
                OBRARENLogger.Log(ex.Message + " : Exception Occured duing Delete()", LOG_LEVEL.ERROR);
            }
        }

        /// <summary>
        /// Sets only BeginFunc; no parameters are needed because DeleteThreadFunc works on this
        /// object's own FullPath.
        /// </summary>
        public void Delete(ref IFileJob_ fileJob)
        {
            ((FileJob_)fileJob).BeginFunc = DeleteThreadFunc;
        }



        /// <summary>
        /// Moves this file to the folder in ParameterList[0]. Local targets are handled here: on
        /// the same drive File.Move is used and the job reports at once, across drives the file is
        /// copied asynchronously and the callback deletes the source. Device targets go through
        /// CopyToThreadFunc, and the source is deleted once that copy's end event reports success.
        /// </summary>
        private void MoveToThreadFunc(object state)
        {
            FileJob_ fileJob = (FileJob_)state;
            // When the job carries a substitute path (IsChanged), this object is repointed to
            // ChangePath before anything else, so the whole move works on that file.
            if (fileJob.IsChanged)
            {
                this.FullPath = fileJob.ChangePath;
            }

            IFolder_ target = (IFolder_)fileJob.ParameterList[0];

            // The source is always on the PC, so there is no source device connection; the
            // destination connection is set in each branch below.
            fileJob.SrcConnection = null; // 로컬의 경우는 null이다.

            // Exact type comparison rather than is, so subclasses of these three folder types fall
            // through to the NotSupportedException branch.
            if (target.GetType() == typeof(LocalFolder_)
                || target.GetType() == typeof(LocalDrive_)
                || (target.GetType() == typeof(Desktop_)) // 로컬의 경우는 null이다.
                )
            {
                fileJob.DstConnection = null;
                string target_path = "";
                // A non-empty NewName renames the file as it moves; otherwise it keeps Name.
                // Target D:\Backup with NewName b.mp3 gives D:\Backup\b.mp3.
                if (fileJob.NewName != "")
                {
                    target_path = target.FullPath.TrimEnd(new Char[] { '\\' }) + "\\" + fileJob.NewName;
                }
                else
                {
                    target_path = target.FullPath.TrimEnd(new Char[] { '\\' }) + "\\" + this.Name;
                }

                // Moving a file onto itself ends the job with Fail and full progress; the
                // comparison ignores case as Windows paths do, so c:\a\x.mp3 and C:\A\X.MP3 count
                // as the same file.
                if (this.FullPath.ToUpper() == target_path.ToUpper())
                {

                    FileJobInfo_ jobInfo = new FileJobInfo_(
                        JobState.Done,
                        100.0, 100.0, null,

                        JobError.Fail);

                    fileJob.SimulateJobEndEvent(jobInfo);
                    return;
                }

                try
                {
                    // A file already at the destination is deleted first, so the move or copy
                    // replaces it instead of failing.
                    if (File.Exists(target_path) == true)
                        File.Delete(target_path);

                    if (this.FullPath.ToUpper().CompareTo(target_path.ToUpper()) != 0)
                    {
						// Only the first character is compared, which is the drive letter for
						// paths such as C:\...; C:\a.mp3 to C:\b\a.mp3 is a direct File.Move,
						// while D:\... needs a copy followed by a delete.
						if (this.FullPath.Substring(0,1).ToUpper() == target_path.Substring(0,1).ToUpper())
                        {
                            File.Move(this.FullPath, target_path);
                            FileJobInfo_ jobInfo = new FileJobInfo_(
                                 JobState.Done,
                                 100.0, 100.0, null,

                                 JobError.Success);

							// After a same-drive move a progress event and an end event are both
							// raised, each with 100 of 100 and Success, so listeners waiting for
							// progress and listeners waiting for the end both complete.
							fileJob.SimulateProgressChangedEvent(jobInfo);
							FileJobInfo_ jobInfo2 = new FileJobInfo_(
								 JobState.Done,
								 100.0, 100.0, null,

								 JobError.Success);

							fileJob.SimulateJobEndEvent(jobInfo2);
                        }
                        else
                        {
                            // AsyncFileCopyCallback reads this flag and, after a successful copy,
                            // starts a delete job for this file to complete the move.
                            _isMove = true;
                            // Across drives a move is a copy and then a delete; the callback
                            // raises the progress and end events, and fileJob is handed to it so
                            // those events reach the caller's job.
                            FileService_.AsyncFileCopy(this.FullPath, target_path, AsyncFileCopyCallback, fileJob);
                        }
                    }
                    else
                    {
                        FileJobInfo_ jobInfo = new FileJobInfo_(
                                           JobState.Done,
                                           100.0, 100.0, null,

                                           JobError.Fail);

                        fileJob.SimulateJobEndEvent(jobInfo);
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    // 파일 상에 권한이 없는 경우.
                    FileJobInfo_ jobInfo = new FileJobInfo_(
                             JobState.Done,
                             0.0, 0.0, null,

                             JobError.Fail,
                             Res.CMN_MSG_UnauthPath);

                    fileJob.SimulateJobEndEvent(jobInfo);
                    OBRARENLogger.Log(ex.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.ERROR);
                }
                catch (PathTooLongException ex)
                {
                    // 너무 긴 경로인 경우.
                    FileJobInfo_ jobInfo = new FileJobInfo_(
                             JobState.Done,
                             0.0, 0.0, null,

                             JobError.Fail,
                             Res.CMN_MSG_PathTooLongException);

                    fileJob.SimulateJobEndEvent(jobInfo);
                    OBRARENLogger.Log(ex.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.ERROR);
                }
                catch (Exception ex)
                {
                    // 일반적인 오류.
                    FileJobInfo_ jobInfo = new FileJobInfo_(
                             JobState.Done,
                             0.0, 0.0, null,

                             JobError.Fail,
                             Res.CMN_MSG_FileOperationFail);

                    fileJob.SimulateJobEndEvent(jobInfo);
                    OBRARENLogger.Log(ex.Message + " : Exception Occured duing MoveTo()", LOG_LEVEL.ERROR);
                }
            }
            else if (target.GetType() == typeof(DeviceFolder_)
                || target.GetType() == typeof(DeviceDrive_))
            {
                if (target is DeviceFolder_)
                {
                    // The target's own connection is put on the job here; CopyToThreadFunc later
                    // overwrites DstConnection with the connection it actually chooses.
                    fileJob.DstConnection = ((DeviceFolder_)target).Connection;
                }
                else
                {
                    fileJob.DstConnection = ((DeviceDrive_)target).Connection;
                }

                // CopyToThreadFunc only queues its work on the UI dispatcher, so the handler below
                // is attached after the copy has been queued; FileCopyForMove_JobEnd then deletes
                // the local source when the copy's end event reports success.
                CopyToThreadFunc(state);
                fileJob.JobEnd += FileCopyForMove_JobEnd;
                return;
            }
            else
            {
                // Any other target type leaves the thread function with NotSupportedException and
                // no end event.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// 어떠한 웅장한 ServiceLayer로도 표현되지 못하는 DirtyTree. 이 부분을 깔끔하게 정리함으로써 차회 버전의 발전을 이끌어내도록 하자.
        /// 만약 그 피와 땀에 대한 책임감이 없다면 굳이 손대지 마라라라.
        /// </summary>
        private string FullPath2TreePath(string fullPath)
        {
            // Converts a disk directory into the path form of the navigation tree. The rule is
            // picked from where this file sits in the tree, its TreePath, not from the disk path:
            // under the desktop's SBR_MyDocument node the personal-folder prefix is replaced,
            // under SBR_MyComputer the disk path is appended to that node, and otherwise the
            // desktop folder prefix is replaced by the desktop node name.
            string myDocument = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);


            string treePath = "";
            string my_docu = Res.SBR_Desktop + "\\" + Res.SBR_MyDocument;
            string my_comp = Res.SBR_Desktop + "\\" + Res.SBR_MyComputer;

            // Both sides are upper-cased so the test ignores case; the My Document test comes
            // first, so a TreePath containing both node paths takes that rule.
            if (this.TreePath.ToUpper().Contains(my_docu.ToUpper()))
            {
                // String.Replace is case-sensitive, so a fullPath that spells the personal folder
                // with different case comes back unchanged.
                treePath = fullPath.Replace(myDocument, Res.SBR_Desktop + "\\" + Res.SBR_MyDocument);
            }
            else if (this.TreePath.ToUpper().Contains(my_comp.ToUpper()))
            {
                // The drive letter becomes a tree level: fullPath D:\Music gives the My Computer
                // node path followed by \D:\Music.
                treePath = my_comp + "\\" + fullPath;
            }
            else
            {
                treePath = fullPath.Replace(desktop, Res.SBR_Desktop);
            }
            return treePath;
        }

        /// <summary>
        /// An end event with state JS_FINISHED and no error triggers the delete. JS_FINISHED is
        /// also used for failed jobs, so the error code is checked too.
        /// </summary>
        private void FileCopyForMove_JobEnd(object sender, JobEndEventArgs e)
        {
            if (FileService_.CopyEndedWell(e))
            {
                // A fresh FileJob_ runs the delete rather than reusing the finished copy job;
                // DeleteThreadFunc then removes the source and raises its own end and tree events.
                IFileJob_ deleteJob = new FileJob_();
                this.Delete(ref deleteJob);
                deleteJob.Begin();
            }
        }


        /// <summary>
        /// A null target is logged at FATAL level and rejected before the job is touched; otherwise
        /// the parameters are reset so index 0 is the target, and the move runs when the job
        /// begins.
        /// </summary>
        public void MoveTo(IFolder_ target, ref IFileJob_ fileJob)
        {
            if (target == null)
            {
                OBRARENLogger.Log("MoveTo 함수에서는 target이 Null일 수 없습니다!", LOG_LEVEL.FATAL);
                throw new ArgumentNullException();
            }

            ((FileJob_)fileJob).ParameterList.Clear();
            ((FileJob_)fileJob).ParameterList.Add(target);
            ((FileJob_)fileJob).BeginFunc = MoveToThreadFunc;
        }

        /// <summary>
        /// Decides whether CopyToThreadFunc takes its encryption branch for an MP3 sent to a
        /// korea-market device. It answers false for a device whose operator string is non-empty,
        /// contains a fixed operator code, and lists at least one music format, and for a Standard
        /// device that has an operator value but no phone info elements; every other device gets
        /// true.
        /// </summary>
        bool IsNeedEncryption(IDeviceConnection dc, DeviceProfileInfo dpInfo)
        {
            //암호화 하지 않는 경우
            if( (dpInfo.Operator != null && dpInfo.Operator != "") &&          //단말기의 operator 정보를 가지고있고
                dpInfo.Operator.ToLower().Contains("skt") &&                             //해당 운영사 단말기이며
                dpInfo._supportMediaType._MusicInfo.Count > 0                   //음악정보가 있는 단말기
                )
                return false;
            
            //단말기 인터페이스 인데, 운영사 정보가 존재하고, 단말기 정보가 없는 경우도 복호화 할 필요 없다.
            if( dc.TypeOfDevice == ConnectedDeviceType.Standard 
                && dpInfo.Operator != null
                && dc.Parent.PhoneInfoHelper.PhoneInfoElements.Count == 0
                )
                return false;

            
            return true; // 암호화 해야한다.
        }

        /// <summary>
        /// Copies this file to the folder in ParameterList[0]. The body is posted to the WPF
        /// dispatcher at ContextIdle and runs later on the UI thread; it may repoint FullPath to a
        /// hot-plug path, a resized image or a renamed MGI copy, and sets it back to the saved path
        /// at the end. Local targets get an asynchronous file copy; device targets get a chosen
        /// connection, optional rich info, and a transfer through TransferFile, TransferStream,
        /// TransferFileWithPhotoTag or UploadFile that is registered in
        /// DevFileServiceWrapper._jobs.
        /// </summary>
        private void CopyToThreadFunc(object state)
        {
            // BeginInvoke returns at once, so the caller, MoveToThreadFunc included, carries on
            // before any of this runs.
            Application.Current.Dispatcher.
                BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (Action)delegate()
                {
                    #region

                    FileJob_ fileJob = (FileJob_)state;
                    string srcPath = this.FullPath; //소스경로를 대상경로 등으로 변경되게 하기 전의 Path를 기억해 둔다.

                    if (fileJob.IsChanged)//핫플러그인 Paste
                    {
                        this.FullPath = fileJob.ChangePath;
                        // The substituted file's creation, access and write times are all set to
                        // the current time on disk.
                        FileInfo modifyFileInfo = new FileInfo(this.FullPath);
                        modifyFileInfo.CreationTime = DateTime.Now;
                        modifyFileInfo.LastAccessTime = DateTime.Now;
                        modifyFileInfo.LastWriteTime = DateTime.Now;
                    }

                    // An unknown media type gets a second lookup through
                    // RetrieveNotSupportMediaType, so the type checks further down work on a
                    // concrete code.
                    if (this.FileMediaType == (int)EMediaType.MT_UNKNOWN)
                    {
                        this.FileMediaType = (int)FileFormat.Instance.RetrieveNotSupportMediaType(this.FullPath);
                    }


                    IFolder_ target = (IFolder_)fileJob.ParameterList[0];
                    IDeviceConnection dstConnection = null;

                    fileJob.SrcConnection = null; // 로컬의 경우는 null이다.

                    if (
                            target.GetType() == typeof(LocalFolder_)
                            || target.GetType() == typeof(LocalDrive_)
                            || target.GetType() == typeof(Desktop_) // 로컬의 경우는 null이다.
                        )
                    {
                        fileJob.DstConnection = null;
                        string target_path = "";
                        if (fileJob.NewName != "")
                        {
                            // As in MoveTo, a trailing backslash is trimmed first, so a drive
                            // root such as "C:\" yields no doubled separator.
                            target_path = target.FullPath.TrimEnd(new Char[] { '\\' }) + "\\" + fileJob.NewName;
                        }
                        else
                        {
                            target_path = target.FullPath.TrimEnd(new Char[] { '\\' }) + "\\" + this.Name;
                        }

                        // Same self-copy rule as in MoveToThreadFunc: a target equal to the
                        // source, ignoring case, ends the job with Fail and full progress.
                        if (this.FullPath.ToUpper() == target_path.ToUpper())
                        {
                            FileJobInfo_ jobInfo = new FileJobInfo_(
                                JobState.Done,
                                100.0, 100.0, null,

                                JobError.Fail);

                            fileJob.SimulateJobEndEvent(jobInfo);
                            return;
                        }

                        try
                        {
                            if (File.Exists(target_path) == true)
                                File.Delete(target_path);

                            // Unlike MoveToThreadFunc there is no same-drive shortcut here: each
                            // local copy goes through AsyncFileCopy, and AsyncFileCopyCallback
                            // raises the progress and end events. _isMove is not set on this path.
                            FileService_.AsyncFileCopy(this.FullPath, target_path, new FileService_.FileCopyProgress(this.AsyncFileCopyCallback), fileJob);
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            // 파일 상에 권한이 없는 경우.
                            FileJobInfo_ jobInfo = new FileJobInfo_(
                                     JobState.Done,
                                     0.0, 0.0, null,

                                     JobError.Fail,
                                     Res.CMN_MSG_UnauthPath);

                            fileJob.SimulateJobEndEvent(jobInfo);
                            OBRARENLogger.Log(ex.Message + " : Exception Occured duing CopyTo()", LOG_LEVEL.ERROR);
                        }
                        catch (PathTooLongException ex)
                        {
                            // 너무 긴 경로인 경우.
                            FileJobInfo_ jobInfo = new FileJobInfo_(
                                     JobState.Done,
                                     0.0, 0.0, null,

                                     JobError.Fail,
                                     Res.CMN_MSG_PathTooLongException);

                            fileJob.SimulateJobEndEvent(jobInfo);
                            OBRARENLogger.Log(ex.Message + " : Exception Occured duing CopyTo()", LOG_LEVEL.ERROR);
                        }
                        catch (Exception ex)
                        {
                            // 일반적인 오류.
                            FileJobInfo_ jobInfo = new FileJobInfo_(
                                     JobState.Done,
                                     0.0, 0.0, null,

                                     JobError.Fail,
                                     Res.CMN_MSG_FileOperationFail);

                            fileJob.SimulateJobEndEvent(jobInfo);
                            OBRARENLogger.Log(ex.Message + " : Exception Occured duing CopyTo()", LOG_LEVEL.ERROR);
                        }
                    }
                    else if (target.GetType() == typeof(DeviceFolder_)
                        || target.GetType() == typeof(DeviceDrive_))
                    {
                        try
                        {
                            IDeviceConnection finalConnection = null;
                            // Connection choice for device targets: image-set jobs (MyImageSetType
                            // above -1) and the five special audio types listed, going to a device
                            // whose TargetMarket contains korea and whose volume is External, are
                            // redirected to a BufferedIO sibling connection from
                            // GetMMDAConnection; when there is none, or the rule does not apply,
                            // the target's own connection is used.
                            if (target is DeviceFolder_)
                            {
                                if ((int)fileJob.MyImageSetType > -1 ||
                                    (this.FileMediaType == (int)EMediaType.MT_AUDIO_MP3BOOMBOX ||
                                    this.FileMediaType == (int)EMediaType.MT_AUDIO_MP3BOOMBOX_STR ||
                                    this.FileMediaType == (int)EMediaType.MT_AUDIO_MP3BOOMBOX_SINGLE ||
                                    this.FileMediaType == (int)EMediaType.MT_AUDIO_LG64COLOR ||
                                    this.FileMediaType == (int)EMediaType.MT_AUDIO_CUSTOMIZE) &&
                                    (((DeviceFolder_)target).Connection.TargetMarket != null &&
                                     ((DeviceFolder_)target).Connection.TargetMarket.ToLower().Contains("korea")))
                                {
                                    if (((DeviceFolder_)target).Connection.VolumeInfo == VolumeInfo.External)
                                    {
                                        finalConnection = GetMMDAConnection(((DeviceFolder_)target).Connection);
                                    }
                                }

                                if (finalConnection == null)
                                {
                                    finalConnection = ((DeviceFolder_)target).Connection;
                                }
                                
                              
                            }
                            else
                            {
                                if ((int)fileJob.MyImageSetType > -1 ||
                                    (this.FileMediaType == (int)EMediaType.MT_AUDIO_MP3BOOMBOX ||
                                    this.FileMediaType == (int)EMediaType.MT_AUDIO_MP3BOOMBOX_STR ||
                                    this.FileMediaType == (int)EMediaType.MT_AUDIO_MP3BOOMBOX_SINGLE ||
                                    this.FileMediaType == (int)EMediaType.MT_AUDIO_LG64COLOR ||
                                    this.FileMediaType == (int)EMediaType.MT_AUDIO_CUSTOMIZE) &&
                                    (((DeviceFolder_)target).Connection.TargetMarket != null &&
                                     ((DeviceFolder_)target).Connection.TargetMarket.ToLower().Contains("korea")))
                                {
                                    if (((DeviceFolder_)target).Connection.VolumeInfo == VolumeInfo.External)
                                    {
                                        finalConnection = GetMMDAConnection(((DeviceDrive_)target).Connection);
                                    }
                                }

                                if (finalConnection == null)
                                {
                                    finalConnection = ((DeviceDrive_)target).Connection;
                                }
                                
                            }


                            dstConnection = finalConnection;
                            fileJob.DstConnection = dstConnection;


                            DeviceProfileInfo dpInfo;

                            // The profile supplies the supported media formats, default folders,
                            // LCD size and operator details that the rest of this method and
                            // IsNeedConvertImage consult.
                            dpInfo = dstConnection.GetDeviceProfileInfo() as DeviceProfileInfo;

                            // 장치의 폴더에 파일을 복사할 수 없는 경우 작업을 중단합니다.
                            if (FileService_.CanWrite(dpInfo, dstConnection, target.FullPath) == false)
                            {
                                // A folder the device cannot write to ends the job with
                                // NotEnoughDisk and full progress before any device service is
                                // queried; the trailing true is an extra FileJobInfo_ argument
                                // that the other reports in this file do not pass.
                                FileJobInfo_ jobInfo = new FileJobInfo_(
                                                       JobState.Done,
                                                       100.0, 100.0, null,

                                                       JobError.NotEnoughDisk,
                                                       Res.CMN_MSG_FileOperationFail, true);

                                fileJob.SimulateJobEndEvent(jobInfo);
                                return;
                            }

                            // The device file service comes from a shared pool keyed by connection
                            // ID, hardware index, connection-mode index and the serialized device
                            // info; a null service returns without raising an end event.
                            IDevFileService dev = DevFileServiceWrapper._devFileServicePool.QueryDevFileService(
                                (uint)dstConnection.DeviceConnectionID, (uint)dstConnection.HarewareIndex, (uint)dstConnection.GetConnectionModeIndex(),
                                dstConnection.StructSerialize(dpInfo.devInfo));

                            if (dev == null)
                                return;


                            IJob job = null;


                            string rich_info = null;


                            // x records whether rich info is sent: for the file's major type after
                            // MT_MASK, the first entry of the matching music, image or video
                            // support list must have isRichInfo set. An MP3 going to a device
                            // whose first music entry has isRichInfo true sets x.
                            bool x = false;

                            ///////////////// Rich 정보를 보낼 것인지 먼저 체크 해보자. ///////////////


                            if ((this.FileMediaType & (int)EMediaType.MT_MASK) == (int)EMediaType.MT_AUDIO)
                            {
                                if (dpInfo._supportMediaType._MusicInfo.Count > 0)
                                {
                                    if (dpInfo._supportMediaType._MusicInfo[0].isRichInfo)
                                        x = true;       // Rich 정보를 보낼 것이다.
                                }
                            }
                            else if ((this.FileMediaType & (int)EMediaType.MT_MASK) == (int)EMediaType.MT_PHOTO)
                            {
                                if (dpInfo._supportMediaType._ImageInfo.Count > 0)
                                {
                                    if (dpInfo._supportMediaType._ImageInfo[0].isRichInfo)
                                        x = true;       // Rich 정보를 보낼 것이다.
                                }
                            }
                            else if ((this.FileMediaType & (int)EMediaType.MT_MASK) == (int)EMediaType.MT_VIDEO)
                            {
                                if (dpInfo._supportMediaType._VideoInfo.Count > 0)
                                {
                                    if (dpInfo._supportMediaType._VideoInfo[0].isRichInfo)
                                        x = true;       // Rich 정보를 보낼 것이다.
                                }
                            }


                            if (true == x)
                            {   // Rich 정보 보내기가 승인 났다면 Rich 정보를 만듭니다.
                                try
                                {
                                    rich_info = (string)this.FullPath;
                                    // DBManager builds the rich info from this file's path; the
                                    // result becomes the rich_info argument of TransferFile and
                                    // TransferStream.
                                    rich_info = DBManager.Instance.Make_Encrypted_SM_RichInfoXML(rich_info);    // Rich 정보를 만든다!!!
                                }
                                catch (Exception)
                                {   // Rich 정보를 만드는 과정에 실패하면 Rich 정보 문자열을 null로 하고 다음을 진행합니다.
                                    // Rich info is optional: any failure while building it leaves
                                    // rich_info null and the transfer goes on without it.
                                    rich_info = null;
                                }
                            }

                            // Choosing the transfer call, starting it and adding the job under its
                            // ID all happen while holding the lock on DevFileServiceWrapper._jobs,
                            // so other code that takes the same lock waits until the new job is in
                            // the table.
                            lock (DevFileServiceWrapper._jobs)
                            {
                                //Defulat Folder지원유무(Mp3 Player에서 지원)
                                if ((this.FileMediaType & (int)EMediaType.MT_MASK) == (int)EMediaType.MT_AUDIO &&
                                    (this.FileMediaType != (int)EMediaType.MT_AUDIO_MP3BOOMBOX) &&
                                    (this.FileMediaType != (int)EMediaType.MT_AUDIO_MP3BOOMBOX_STR) &&
                                    (this.FileMediaType != (int)EMediaType.MT_AUDIO_MP3BOOMBOX_SINGLE) &&
                                    (this.FileMediaType != (int)EMediaType.MT_AUDIO_LG64COLOR) &&
                                    (this.FileMediaType != (int)EMediaType.MT_AUDIO_CUSTOMIZE) &&
                                    dev.ConnectionMode == DevFileServiceLib.ConnectionMode.BufferedIO &&
                                    dstConnection.TargetMarket != null && dpInfo._DefaultFolder.Count > 0
                                    )
                                {
                                    // Reached for a plain audio file, none of the five special
                                    // types, sent in BufferedIO mode to a device with a
                                    // TargetMarket and at least one default folder. The file goes
                                    // straight through TransferFile unless the device is an MP3
                                    // player or has phone info and the file is MP3, OGG or WMA;
                                    // only that combination takes the media branch below.
                                    if ((dstConnection.TypeOfDevice != ConnectedDeviceType.MP3 &&
                                         dstConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count <= 0) ||
                                        (this.FileMediaType != (int)EMediaType.MT_AUDIO_MP3 &&
                                         this.FileMediaType != (int)EMediaType.MT_AUDIO_OGG &&
                                         this.FileMediaType != (int)EMediaType.MT_AUDIO_WMA))
                                    {
                                        job = dev.TransferFile(this.FullPath, target.FullPath, false, PlayListName, rich_info, false);
                                    }
                                    else // phone 이라면..
                                    {
                                        #region Media 데이터 사용을 위해 다른 위치로 이동이 수반됨

                                        // MMDA인 U380K 단말기를 위한
                                        // MediaFileManager을 만든다.
                                        MediaFileManager mediaFileManager = new MediaFileManager();

                                        //Mp3Player인 경우
                                        if (dstConnection.TypeOfDevice == ConnectedDeviceType.MP3)
                                        {

                                            // For MP3 players, UpdateForMp3Player adjusts album
                                            // art and lyrics on the PC-side file before the length
                                            // and raw data are read below, so those reads see its
                                            // changes.
                                            UpdateForMp3Player(dpInfo, this.FullPath, mediaFileManager, dstConnection.ModelName);

                                        } //if(dstConnection.TypeOfDevice == ConnectedDeviceType.MP3)

                                        DRMManager DRMManager = new DRMManager();
                                        #region OMA DRM 처리
                                        bool isOMADRM = false;
                                        // A WMA whose DRM type is OmaDrm is sent unchanged with
                                        // TransferFile and skips the length, subscription and
                                        // encryption steps below.
                                        if ((this.FileMediaType == (int)EMediaType.MT_AUDIO_WMA) && (DRMManager.GetDRMType(this.FullPath) == (int)Media.DRM.DRMManager.DRMType.OmaDrm))
                                        {
                                            job = dev.TransferFile(this.FullPath, target.FullPath, false, PlayListName, rich_info, false);
                                            isOMADRM = true;
                                        }
                                        #endregion

                                        if (!isOMADRM)
                                        {
                                            // TargetMarket cannot be null here because the
                                            // enclosing condition checked it; the test ignores
                                            // case.
                                            bool isKTCN = dstConnection.TargetMarket.ToLower().Contains("korea");

                                            // The length comes from MediaFileManager first and
                                            // from the file system second; a length that is still
                                            // zero or negative means there is nothing to read, so
                                            // the file is sent as it is.
                                            int length = (int)mediaFileManager.GetFileLength(this.FullPath);
                                            //if we cant get the length from mediaFileManager try with fileStream
                                            if (length <= 0)
                                            {
                                                FileInfo _info = new System.IO.FileInfo(this.FullPath);
                                                length = (int)_info.Length;
                                                if (length <= 0)
                                                {
                                                    // Taking the same lock again is allowed because
                                                    // Monitor locks are re-entrant for the thread that
                                                    // owns them; this early return registers its job
                                                    // here because it skips the shared registration
                                                    // after the branches.
                                                    lock (DevFileServiceWrapper._jobs)
                                                    {
                                                        job = dev.TransferFile(this.FullPath, target.FullPath, false, PlayListName, rich_info, false);
                                                        fileJob.CurrentJob = job;
                                                        DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
                                                    }
                                                    dev = null;
                                                    return;
                                                }
                                            }

                                            #region OMA DRM 처리
                                            // For forward-lock files, a subscription gives a
                                            // validity window in seconds counted from the Unix
                                            // epoch that is turned into day strings; without a
                                            // subscription only the end string is set, to the
                                            // fixed value the comment below explains.
                                            int drm_type = (int)DRMManager.GetDRMType(this.FullPath);
                                            long vstart = 0;
                                            long vend = 0;
                                            string dstart = null;
                                            string dend = null;

                                            //원파일이 정액제인지를 확인해서 정액제 정보를 구해낸다(본 루틴에서는 OMA-DRM은 만들지 않는다)
                                            if (drm_type == (int)Media.DRM.DRMManager.DRMType.OMA_FWDLOCK)
                                            {
                                                if (DRMManager.IsSubScription(this.FullPath, ref vstart, ref vend))
                                                {
                                                    drm_type = (int)Media.DRM.DRMManager.DRMType.OmaSubscrType;
                                                    // With vstart at 86400 seconds the start lands one
                                                    // day after the epoch; the formats keep only year,
                                                    // month and day, so the start is that day at
                                                    // T000000Z and the end is the vend day at T235959Z,
                                                    // covering the whole last day.
                                                    DateTime startDateTime = new DateTime(1970, 1, 1).AddSeconds(vstart);
                                                    DateTime endDateTime = new DateTime(1970, 1, 1).AddSeconds(vend);

                                                    dstart = String.Format("{0:D4}{1:D2}{2:D2}T000000Z", startDateTime.Year, startDateTime.Month, startDateTime.Day);
                                                    dend = String.Format("{0:D4}{1:D2}{2:D2}T235959Z", endDateTime.Year, endDateTime.Month, endDateTime.Day);
                                                }
                                                else
                                                {
                                                    //원파일이 forward lock 정액제가 아닐경우 끝나는 시간을 가지고있지 않는데
                                                    //단말기가 이 끝나는 시간 정보를 요구하고 있으므로 만료되지 않는 시간(2199.12.31 23:59:59)으로 세팅한다
                                                    dend = "21991231T235959Z";
                                                }
                                            }
                                            #endregion

                                            //전송하는 단말기가 mp3player 이며 mass storage 모드 이거나
                                            //전송하는 단말기가 korea용 단말기 이면서 암호화가 필요하고 전송하고자 하는 파일이 MP3이면 encryption 
                                            if ((dstConnection.TypeOfDevice == ConnectedDeviceType.MP3 &&
                                                dstConnection.ConnectionMode == ConnectionMode.USBMassStorage)
                                                || (isKTCN && IsNeedEncryption(dstConnection, dpInfo)
                                                    && this.FileMediaType == (int)EMediaType.MT_AUDIO_MP3)
                                                )
                                            {
                                                // Taken for an MP3 player in USB mass-storage mode,
                                                // or for an MP3 going to a korea-market device when
                                                // IsNeedEncryption agrees. Exactly length bytes of
                                                // raw data are written to a fresh temp file, with
                                                // .mp3 appended for MP3 players, and sent with
                                                // TransferStream together with the original path,
                                                // target folder, original name, DRM type and date
                                                // strings. If GetRawData fails, the original file is
                                                // sent with TransferFile.
                                                byte[] encodebuffer = new byte[length];
                                                if (mediaFileManager.GetRawData(this.FullPath, encodebuffer, length))
                                                {
                                                    string tempPath = System.IO.Path.GetTempFileName();
                                                    if (dstConnection.TypeOfDevice == ConnectedDeviceType.MP3)
                                                    {
                                                        tempPath += ".mp3";
                                                    }
                                                    FileStream stream = new FileStream(tempPath, FileMode.Create);
                                                    stream.Write(encodebuffer, 0, length);
                                                    stream.Close();

                                                    #region OMA DRM 처리

                                                    job = dev.TransferStream(this.FullPath, tempPath, target.FullPath, _fileInfo.Name,
                                                        drm_type,
                                                        dstart,
                                                        dend,
                                                        PlayListName, rich_info);

                                                    #endregion
                                                }
                                                else
                                                {
                                                    job = dev.TransferFile(this.FullPath, target.FullPath, false, PlayListName, rich_info, false);
                                                }
                                            }
                                            else //mp3 player가 아니면 아니면 원본 그대로 보낸다
                                            {
                                                job = dev.TransferFile(this.FullPath, target.FullPath, false, PlayListName, rich_info, false);
                                            }
                                        }

                                        #endregion Media 데이터 사용을 위해 다른 위치로 이동이 수반됨

                                    }//end- phone 이라면..
                                }
                                else
                                {
                                    // Becomes true once FullPath has been swapped for a resized
                                    // image; it is passed as the last TransferFile argument.
                                    bool isImageChanged = false;
                                    if (dstConnection.ConnectionMode == ConnectionMode.USBMassStorage &&
                                       (FileMediaType & (int)EMediaType.MT_MASK) == (int)EMediaType.MT_PHOTO)
                                    {
                                        // Photos over USB mass storage: the service is viewed as
                                        // IDevFileServiceMTP, and the keywords stored in the
                                        // database for this path are joined, each followed by a
                                        // semicolon, so sea and trip give sea;trip;. A negative
                                        // NID or a null keyword list leaves the string empty.
                                        IDevFileServiceMTP mtpInterface = dev as IDevFileServiceMTP;
                                        StringBuilder keyword = new StringBuilder();

                                        long nID = DBManager.Instance.GetNID(this.FullPath, DBManager._tableEnum.TablePhoto);
                                        if (nID >= 0)
                                        {
                                            string[] items = DBManager.Instance.GetKeywordList(nID, EContentsType.Photo);
                                            if (items != null)
                                            {
                                                foreach (string item in items)
                                                {
                                                    keyword.Append(item);
                                                    keyword.Append(";");
                                                }
                                            }
                                        }

                                        //keyword가 존재하면...
                                        if (keyword.ToString() != "")
                                        {
                                            // Only a photo with at least one keyword takes
                                            // TransferFileWithPhotoTag, and it sends the original
                                            // file without any resizing.
                                            job = mtpInterface.TransferFileWithPhotoTag(this.FullPath, target.FullPath, keyword.ToString());
                                        }
                                        else
                                        {
                                            if (dstConnection.TargetMarket != null && dstConnection.TargetMarket.ToLower().Contains("korea") &&
                                               dstConnection.TypeOfDevice == ConnectedDeviceType.Standard ||
                                               (dstConnection.TypeOfDevice == ConnectedDeviceType.MP3
                                                 || (dstConnection.ConnectionMode == ConnectionMode.CDMADataMode && dstConnection.ModelName != null &&
                                                     (dstConnection.ModelName.Substring(0, 3).ToLower() != "sch" ||
                                                     dstConnection.ModelName.Substring(0, 3).ToLower() != "sph" ||
                                                     dstConnection.ModelName.Substring(0, 2).ToLower() != "sh" &&
                                                     dstConnection.ModelName.Substring(3, 1) == "-")
                                                    )))

                                            {
                                                // A resize happens only for non-image-set jobs
                                                // (MyImageSetType below zero), non-widget photos, a
                                                // device whose first image entry lacks isAllIgnore,
                                                // outside IsBnRMode, and when IsNeedConvertImage
                                                // agrees; ResizeImageFile returns the path of the
                                                // converted file.
                                                string newImage = this.FullPath;
                                                //변환되는 지정한 이미지 포멧을 가지면서 
                                                //원본 이미지가 사이즈 보다크면 변화시킨 이미지로 대체 한다.
                                                if ((int)fileJob.MyImageSetType < 0 &&
                                                    this.FileMediaType != (int)EMediaType.MT_PHOTO_WIDGET &&
                                                    dpInfo._supportMediaType._ImageInfo.Count > 0 &&
                                                    !dpInfo._supportMediaType._ImageInfo[0].isAllIgnore &&
                                                    !fileJob.IsBnRMode &&
                                                    this.IsNeedConvertImage(this.FullPath, dstConnection, dpInfo))
                                                {
                                                    newImage = DevFileServiceWrapper._devFileServicePool.ResizeImageFile(
                                                        this.FullPath, dstConnection.DeviceConnectionID);
                                                }

                                                //Resize된 File이 존재하면 
                                                if (newImage != null && this.FullPath.ToLower() != newImage.ToLower())
                                                {
                                                    //이미지 사이즈 조정시 사진의 정보가 사라지는 문제....
                                                    //포토 정보를 남겨 줌....
                                                    SetDateTime(this.FullPath, newImage);

                                                    // When a different file came back (compared ignoring
                                                    // case), SetDateTime copies the date property into
                                                    // it and this object points at the converted file so
                                                    // the transfer sends it; FullPath is set back to
                                                    // srcPath at the end of the delegate.
                                                    this.FullPath = newImage;
                                                    isImageChanged = true;
                                                }

                                            }
                                            else if ((FileMediaType & (int)EMediaType.MT_MASK) ==
                                                     (int)EMediaType.MT_PHOTO)
                                            {
                                                // Photos outside the branch above are resized under
                                                // fewer conditions: only IsBnRMode and
                                                // IsNeedConvertImage are checked.
                                                string newImage = this.FullPath;
                                                if (!fileJob.IsBnRMode &&
                                                    this.IsNeedConvertImage(this.FullPath, dstConnection, dpInfo))
                                                {
                                                    newImage = DevFileServiceWrapper._devFileServicePool.ResizeImageFile(
                                                        this.FullPath, dstConnection.DeviceConnectionID);
                                                }

                                                //Resize된 File이 존재하면 
                                                if (newImage != null && this.FullPath.ToLower() != newImage.ToLower())
                                                {
                                                    //이미지 사이즈 조정시 사진의 정보가 사라지는 문제....
                                                    //포토 정보를 남겨 줌....
                                                    SetDateTime(this.FullPath, newImage);

                                                    this.FullPath = newImage;
                                                    isImageChanged = true;
                                                }
                                            }

                                            string pngFileName = null;
                                            if (this.FileMediaType == (int)EMediaType.MT_PHOTO_MGI)
                                            {
                                                //iPhone에서 PNG 파일 전송
                                                pngFileName = GetMGIFilePath(dstConnection, this.FullPath, target.FullPath);
                                                // GetMGIFilePath returns srcPath unless the name is
                                                // taken on the device drive; otherwise it returns a
                                                // renamed copy, which is then sent instead.
                                                if (pngFileName != this.FullPath)
                                                {
                                                    this.FullPath = pngFileName;
                                                }
                                            }
                                            job = dev.TransferFile(this.FullPath, target.FullPath, false, PlayListName, rich_info, isImageChanged);
                                        }
                                    }
                                    else
                                    {
                                        ///// 사이즈 조정 기능.../////
                                        if (dstConnection.TargetMarket != null && dstConnection.TargetMarket.ToLower().Contains("korea") &&
                                               dstConnection.TypeOfDevice == ConnectedDeviceType.Standard ||
                                               (dstConnection.TypeOfDevice == ConnectedDeviceType.MP3 || (dstConnection.ConnectionMode == ConnectionMode.CDMADataMode && dstConnection.ModelName != null &&
                                                     (dstConnection.ModelName.Substring(0, 3).ToLower() != "sch" ||
                                                     dstConnection.ModelName.Substring(0, 3).ToLower() != "sph" ||
                                                     dstConnection.ModelName.Substring(0, 2).ToLower() != "shw" &&
                                                     dstConnection.ModelName.Substring(3, 1) == "-"))))
                                        {
                                            if ((FileMediaType & (int)EMediaType.MT_MASK) ==
                                                     (int)EMediaType.MT_PHOTO)
                                            {
                                                // newImage starts as null here, so when no resize is
                                                // done the null test below skips the swap.
                                                string newImage = null;
                                                //변환되는 지정한 이미지 포멧을 가지면서 
                                                //원본 이미지가 사이즈 보다크면 변화시킨 이미지로 대체 한다.
                                                if ((int)fileJob.MyImageSetType < 0 &&
                                                    this.FileMediaType != (int)EMediaType.MT_PHOTO_WIDGET &&
                                                    dpInfo._supportMediaType._ImageInfo.Count > 0 &&
                                                    !dpInfo._supportMediaType._ImageInfo[0].isAllIgnore &&
                                                    !fileJob.IsBnRMode &&
                                                    this.IsNeedConvertImage(this.FullPath, dstConnection, dpInfo))
                                                {
                                                    newImage = DevFileServiceWrapper._devFileServicePool.ResizeImageFile(
                                                        this.FullPath, dstConnection.DeviceConnectionID);
                                                }

                                                //Resize된 File이 존재하면 
                                                if (newImage != null && this.FullPath.ToLower() != newImage.ToLower())
                                                {
                                                    SetDateTime(this.FullPath, newImage);

                                                    this.FullPath = newImage;
                                                    isImageChanged = true;
                                                }
                                            }
                                        }
                                        else if ((this.FileMediaType & (int)EMediaType.MT_MASK) ==
                                                 (int)EMediaType.MT_PHOTO)
                                        {
                                            string newImage = this.FullPath;
                                            if (!fileJob.IsBnRMode &&
                                                this.IsNeedConvertImage(this.FullPath, dstConnection, dpInfo))
                                            {
                                                newImage = DevFileServiceWrapper._devFileServicePool.ResizeImageFile(
                                                    this.FullPath, dstConnection.DeviceConnectionID);
                                            }

                                            //Resize된 File이 존재하면 
                                            if (newImage != null && this.FullPath.ToLower() != newImage.ToLower())
                                            {
                                                SetDateTime(this.FullPath, newImage);

                                                this.FullPath = newImage;
                                                isImageChanged = true;
                                            }
                                        }

                                        string pngFileName = null;
                                        if (this.FileMediaType == (int)EMediaType.MT_PHOTO_MGI)
                                        {
                                            //iPhone에서 PNG 파일 전송
                                            pngFileName = GetMGIFilePath(dstConnection, this.FullPath, target.FullPath);
                                            if (pngFileName != this.FullPath)
                                            {
                                                this.FullPath = pngFileName;
                                            }
                                        }

                                        // If GetDriveName returns (E:\), Trim drops the
                                        // parentheses to give E:\ and TrimEnd drops the backslash,
                                        // leaving E: for the upload path.
                                        string driveName = FileService_.GetDriveName(dstConnection, dstConnection.HarewareIndex);
                                        driveName = driveName.Trim('(', ')');
                                        driveName = driveName.TrimEnd('\\', ')');

                                        string uploadPath = "";
                                        // A renamed copy over Mini_DOS or BufferedIO is uploaded
                                        // to a full destination path: E: with target.FullPath
                                        // \Music and NewName b.mp3 gives E:\Music\b.mp3. Any other
                                        // case keeps target.FullPath alone.
                                        if (fileJob.NewName != "" &&
                                            (dstConnection.ConnectionMode == ConnectionMode.Mini_DOS ||
                                             dstConnection.ConnectionMode == ConnectionMode.BufferedIO))
                                        {
                                            uploadPath = driveName + target.FullPath + "\\" + fileJob.NewName;
                                            _isUploadMode = true;
                                        }
                                        else
                                        {
                                            uploadPath = target.FullPath;
                                        }

                                        // 단말기 정보가 없는 장치로 동영상을 보낼 때는 Upload 방식으로 보낸다.
                                        if (!_isUploadMode && dstConnection != null && dstConnection.ConnectionMode == ConnectionMode.Mini_DOS)
                                        {
                                            // A null PhoneInfoElements list is treated the same as
                                            // an empty one.
                                            if (dstConnection.Parent.PhoneInfoHelper.PhoneInfoElements == null ||
                                                dstConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count == 0)
                                            {
                                                if ((this.FileMediaType & (int)EMediaType.MT_MASK) == (int)EMediaType.MT_VIDEO)
                                                {
                                                    _isUploadMode = true;
                                                }
                                            }
                                        }

                                        // UploadFile takes the full uploadPath and no playlist or
                                        // rich info; TransferFile takes the folder path,
                                        // PlayListName, rich_info and isImageChanged.
                                        if (_isUploadMode)
                                        {
                                            job = dev.UploadFile(this.FullPath, uploadPath, false);
                                        }
                                        else
                                        {
                                            job = dev.TransferFile(this.FullPath, target.FullPath, false, PlayListName, rich_info, isImageChanged);
                                        }
                                    }
                                }

                                // Image-set jobs with a positive MyImageSetType also get the
                                // device's image INI updated with the sent file name, which is the
                                // converted name when FullPath was swapped.
                                if ((int)fileJob.MyImageSetType > 0)
                                {
                                    // 마이이미지셋팅에서 전송되었을때는 Image.ini에 MyImageSet.ini 파일을 만들어줌.
                                    FileService_.UpdateINIforMyImage(dstConnection,
                                        Path.GetFileName(this.FullPath),
                                        fileJob.MyImageSetType);
                                }
                                // The device job is stored on fileJob and in the shared table
                                // under its ID, still inside the lock.
                                fileJob.CurrentJob = job;
                                DevFileServiceWrapper._jobs.Add(job.ID, fileJob);
                            }

                            dev = null;
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            // 파일 상에 권한이 없는 경우.
                            FileJobInfo_ jobInfo = new FileJobInfo_(
                                     JobState.Done,
                                     0.0, 0.0, null,

                                     JobError.Fail,
                                     Res.CMN_MSG_UnauthPath);

                            fileJob.SimulateJobEndEvent(jobInfo);
                            OBRARENLogger.Log(ex.Message + " : Exception Occured duing CopyTo()", LOG_LEVEL.ERROR);
                        }
                        catch (PathTooLongException ex)
                        {
                            // 너무 긴 경로인 경우.
                            FileJobInfo_ jobInfo = new FileJobInfo_(
                                     JobState.Done,
                                     0.0, 0.0, null,

                                     JobError.Fail,
                                     Res.CMN_MSG_PathTooLongException);

                            fileJob.SimulateJobEndEvent(jobInfo);
                            OBRARENLogger.Log(ex.Message + " : Exception Occured duing CopyTo()", LOG_LEVEL.ERROR);
                        }
                        catch (Exception ex)
                        {
                            // 일반적인 오류.
                            FileJobInfo_ jobInfo = new FileJobInfo_(
                                     JobState.Done,
                                     0.0, 0.0, null,

                                     JobError.Fail,
                                     Res.CMN_MSG_FileOperationFail);

                            fileJob.SimulateJobEndEvent(jobInfo);
                            OBRARENLogger.Log(ex.Message + " : Exception Occured duing CopyTo()", LOG_LEVEL.ERROR);
                        }
                    }
                    else
                    {
                        throw new NotSupportedException();
                    }

                    // Restores the path saved at the start, so after hot-plug, resize or MGI
                    // substitutions this object again names the user's file.
                    this.FullPath = srcPath;
                    #endregion
                });

        }

        /// <summary>
        /// Copies one metadata property from the original photo into the converted file. The target
        /// is opened, GetDateTime adds the property, and the image is saved next to it under
        /// targetPath plus new.jpg; when the source lacks the property nothing is rewritten. The
        /// delete and move come after the using block because GDI+ keeps a file opened with
        /// FromFile locked until the image is disposed.
        /// </summary>
        private void SetDateTime(string sourcePath, string targetPath)
        {
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(targetPath))
            {
                bool isExist = false;

                isExist = GetDateTime(sourcePath, image);

                if (isExist == false) return;
                // C:\Temp\x.jpg is saved as C:\Temp\x.jpgnew.jpg, which then takes over the
                // original name below.
                image.Save(targetPath + "new.jpg");
            }

            File.Delete(targetPath);
            File.Move(targetPath + "new.jpg", targetPath);
        }

        /// <summary>
        /// Searches the source's PropertyIdList for ID 36867 and, when it is there, copies that
        /// item onto image and returns true. A missing property, or any exception while loading the
        /// source, returns false.
        /// </summary>
        private bool GetDateTime(string sourcePath, System.Drawing.Image image)
        {
            System.Drawing.Image source;
            bool progExist;
            System.Drawing.Imaging.PropertyItem item;

            try
            {
                source = System.Drawing.Image.FromFile(sourcePath);
                progExist = false;
                foreach (int w in source.PropertyIdList)
                {
                    if (w == 36867)
                    {
                        progExist = true;
                        break;
                    }
                }
                if (progExist)
                {
                    item = source.GetPropertyItem(36867);
                    image.SetPropertyItem(item);
                    return true;
                }
                return false;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Finds a name that is free on the device drive and returns a PC path to send under that
        /// name. When the plain name is taken, numbered names are tried in turn, a.mgi then
        /// a001.mgi, a002.mgi and so on, and the source is copied next to itself under the first
        /// free numbered name; otherwise srcPath comes back unchanged.
        /// </summary>
        private string GetMGIFilePath(IDeviceConnection con, string srcPath, string filePath)
        {
            string pngPath = srcPath;
            char[] trimChar = { '(', ')', '\\', ':' };

            // connection에서는 driveName 가져올때 스페이스 가 있어서 replace 메소드가 들어가지 않아서 다시 만들었습니다
            string driveLetter = con.Drive;
            // Parentheses, backslashes and colons are trimmed from both ends, so a Drive value of
            // (E:\) becomes E, and the format below adds the colon back.
            driveLetter = driveLetter.Trim(trimChar);

            string fileName = string.Format("{0}:{1}{2}", driveLetter, filePath, Path.GetFileName(srcPath));
            int fileNameOverlapCount = 0;
            while (System.IO.File.Exists(fileName))
            {
                fileName = Path.GetFileNameWithoutExtension(srcPath) +
                           (string.Format("{0:D3}", ++fileNameOverlapCount) + Path.GetExtension(srcPath));
                fileName = string.Format("{0}:{1}{2}", driveLetter, filePath, fileName);
            }

            if (fileNameOverlapCount > 0)
            {
                pngPath = System.IO.Path.GetDirectoryName(srcPath) + "\\" + Path.GetFileName(fileName);
                // File.Copy without overwrite throws IOException when the numbered copy already
                // exists on the PC; nothing here catches it, so it reaches the caller's catch
                // blocks.
                System.IO.File.Copy(srcPath, pngPath);
            }

            return pngPath;
        }


        /// <summary>
        /// Prepares a source file for an MP3 player. For an MP3 with album art, the art is written
        /// to a temp .jpg, resized by the service pool to the profile's albumArtWidth and
        /// albumArtHeight, read back, and handed to SetFileInfo. Then, if the file has lyrics and
        /// the registry enables the lyrics service, MP3 and WMA lyrics are converted for the player
        /// named in the profile, and an OGG is rewritten through a .temp file that replaces it. Any
        /// exception is discarded, so the transfer continues with the file as it stands.
        /// </summary>
        private void UpdateForMp3Player(DeviceProfileInfo dpInfo,
                                        string fullPath, 
                                        MediaFileManager mediaFileManager,
                                        string modelName
                                        )
        {
            try
            {
                ////////////////////////AlbumArt 의 PictureSize 변경 후 업데이트처리
                if (this.FileMediaType == (int)EMediaType.MT_AUDIO_MP3)
                {
                    MusicInfo musicInfo = new MusicInfo(fullPath);
                    MP3FileInfo tagReader = new MP3FileInfo();
                    tagReader.GetFileInfo(ref musicInfo);

                    if (musicInfo.AlbumArtBuffer != null)
                    {
                        AlbumArt temsttest = new AlbumArt(musicInfo.AlbumArtBuffer);
                        byte[] readBuffer = null;
                        string temp = System.IO.Path.GetTempFileName() + ".jpg";
                        FileStream fileStream = File.OpenWrite(temp);
                        fileStream.Write(musicInfo.AlbumArtBuffer, 0, musicInfo.AlbumArtBuffer.Length); //임시파일에 저장
                        fileStream.Close();
                        string pResizedFilePath = //임시파일의 width, height를 장치 정보에 맞게 resize한다.
                            DevFileServiceWrapper._devFileServicePool.ResizeAlbumArt(
                            temp,
                            (int)dpInfo._supportMediaType.albumArtWidth,
                            (int)dpInfo._supportMediaType.albumArtHeight
                            );

                        // The unresized temp copy is deleted right after resizing, before the
                        // result is checked.
                        File.Delete(temp);

                        // When the resizer produced no file, the tags are left untouched.
                        if (File.Exists(pResizedFilePath))
                        {
                            fileStream = File.OpenRead(pResizedFilePath); // Resize된 파일을 열어서
                            if (fileStream != null)
                            {
                                musicInfo.AlbumArtBuffer = null;
                                readBuffer = new Byte[fileStream.Length];
                                fileStream.Read(readBuffer, 0, (int)fileStream.Length);
                                fileStream.Close();
                                File.Delete(pResizedFilePath);
                            }

                            if (readBuffer != null)
                            {
                                musicInfo.AlbumArtBuffer = readBuffer; // 버퍼에 복사하여 musicInfo에 쓰고
                            }

                            tagReader.SetFileInfo(musicInfo, false, true); // sync시킨다.
                        }
                    }
                }

                if ((MediaFileManager._lyricsInstance.HasLyrics(fullPath)) && RegistryManager.IsLyricsServiceAvailable())//mp3 플레이어 전송할때 가사임베딩
                {
                    if ((FileMediaType == (int)EMediaType.MT_AUDIO_MP3) || (FileMediaType == (int)EMediaType.MT_AUDIO_WMA))
                    {
                        Lyrics.LyricsFileConvertToPlayerW(fullPath, dpInfo.ldbPlayerInfo.szName);
                    }
                    else if ((FileMediaType == (int)EMediaType.MT_AUDIO_OGG) && Lyrics.LyricsOggConvW(fullPath, dpInfo.ldbPlayerInfo.szName, fullPath + ".temp"))
                    {
                        // The .temp file exists only when LyricsOggConvW returned true; the
                        // original is then deleted and the .temp file takes its name.
                        File.Delete(fullPath);
                        File.Move(fullPath + ".temp", fullPath);
                    }
                }
                ////////////////////////
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }

        /// <summary>
        /// Reads the tag size from a 10-byte ID3v2 header, where bytes 6 to 9 carry seven bits each
        /// and are shifted by 21, 14, 7 and 0. Bytes 00 00 02 01 give 2 &lt;&lt; 7 + 1 = 257. A
        /// header that does not start with ID3 gives 0, and the array must hold at least 10 bytes.
        /// </summary>
        private int GetId3V2Size(byte[] header)
        {
            if (header[0] != 'I' || header[1] != 'D'
                || header[2] != '3')	// not id3v2 format
                return 0;
            int tagsize = 0;
            int l = 21;
            for (int i = 6; i < 10; i++)
            {
                tagsize += Convert.ToInt32(header[i]) << l;
                l = l - 7;
            }
            return tagsize;
        }

        /// <summary>
        /// Opens filePath, reads the 10-byte header, and when it is ID3v2 with a positive size
        /// reads that many following bytes into v2Header and sets nTagSize. It returns true when
        /// any tag bytes were read, even if fewer than nTagSize arrived, and false with v2Header
        /// null when the file is empty, not ID3v2, or the read returns nothing. FileMode.Open
        /// throws when the file does not exist.
        /// </summary>
        private bool ReadID3V2Header(out byte[] v2Header, ref int nTagSize, string filePath)
        {
            v2Header = null;

            System.IO.FileStream fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open);

            byte[] readHeader = new byte[10];
            if (fileStream.Read(readHeader, 0, 10) <= 0)
                return false;

            nTagSize = GetId3V2Size(readHeader);
            if (nTagSize <= 0)
                return false;

            v2Header = new byte[nTagSize];
            int a = fileStream.Read(v2Header, 0, nTagSize);
            fileStream.Close();

            if (a > 0)
                return true;

            v2Header = null;
            return false;
        }

        /// <summary>
        /// 복사는 끝난 후에 임시 변환 파일을 삭제해준다.
        /// 이 작업은 복사진행 상황 및 복사후 동작의 영향을 주지 않도록 한다.
        /// </summary>
        private void DeleteTempImageFile_JobEnd(object sender, JobEndEventArgs e)
        {
            try
            {
                File.Delete(_tempConvertPath);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Set only by the cross-drive branch of MoveToThreadFunc; AsyncFileCopyCallback reads it
        /// to decide whether a finished copy deletes the source.
        /// </summary>
        private bool _isMove = false;
        private string _tempConvertPath = "";//Temp Folder 위치

        /// <summary>
        /// A null target is logged at FATAL level and rejected with ArgumentNullException;
        /// otherwise the target is appended to ParameterList and BeginFunc points at
        /// CopyToThreadFunc, which reads index 0. Unlike Rename and MoveTo the list is not cleared
        /// first, so the job is expected to arrive with an empty list.
        /// </summary>
        public void CopyTo(IFolder_ target, ref IFileJob_ fileJob)
        {
            if (target == null)
            {
                OBRARENLogger.Log("CopyTo 함수에서는 target이 Null일 수 없습니다!", LOG_LEVEL.FATAL);
                throw new ArgumentNullException();
            }

            ((FileJob_)fileJob).ParameterList.Add(target);
            ((FileJob_)fileJob).BeginFunc = CopyToThreadFunc;
        }

        /// <summary>
        /// Receives progress and completion from FileService_.AsyncFileCopy for local copies and
        /// cross-drive moves, and turns them into job events on the UI thread. Progress is
        /// forwarded with total and cur as the sizes, Fail becomes a Fail end or the error code
        /// supplied, Cancel becomes an Interrupted end, and any other status counts as success.
        /// </summary>
        private void AsyncFileCopyCallback(Int64 cur, Int64 total, FileService_.FileCopyStatus status, JobError errorCode, IFileJob_ fileJob)
        {
            // Dispatcher.Invoke blocks the calling thread until the UI thread has handled the
            // report, so the job events are raised on the UI thread.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ChildListOperation(delegate()
            {
                if (status == FileService_.FileCopyStatus.Progress)
                {
                    // 3 MB of a 10 MB copy arrive as total 10485760 and cur 3145728, passed as
                    // doubles; the state is Done even for a progress report.
                    FileJobInfo_ jobInfo = new FileJobInfo_(
                                       JobState.Done,
                                       (double)total, (double)cur, null,
                                       JobError.None);

                    ((FileJob_)fileJob).SimulateProgressChangedEvent(jobInfo);
                    return;
                }
                if (status == FileService_.FileCopyStatus.Fail)
                {
                    FileJobInfo_ jobInfo = null;
                    // A failure reported with JobError.None is changed to Fail so the end event
                    // does not look successful; any other code is passed through unchanged.
                    if (errorCode == JobError.None)
                    {
                        jobInfo = new FileJobInfo_(
                                  JobState.Done,
                                  100.0, 100.0, null,

                                  JobError.Fail);
                    }
                    else
                    {
                        jobInfo = new FileJobInfo_(
                                     JobState.Done,
                                     100.0, 100.0, null,

                                     errorCode);
                    }
                    ((FileJob_)fileJob).SimulateJobEndEvent(jobInfo);
                    return;
                }
                if (status == FileService_.FileCopyStatus.Cancel)
                {
                    FileJobInfo_ jobInfo = new FileJobInfo_(
                              JobState.Interrupted,
                              100.0, 100.0, null,

                              JobError.None);

                    ((FileJob_)fileJob).SimulateJobEndEvent(jobInfo);
                    return;
                }
                else
                {
                    // For a move the delete job is begun before the Success end event is raised.
                    if (_isMove)
                    {
                        IFileJob_ deleteJob = new FileJob_();
                        this.Delete(ref deleteJob);
                        deleteJob.Begin();
                    }

                    FileJobInfo_ jobInfo = new FileJobInfo_(
                     JobState.Done,
                     100.0, 100.0, null,

                     JobError.Success);

                    ((FileJob_)fileJob).SimulateJobEndEvent(jobInfo);
                    return;
                }
            }));
        }

        /// <summary>
        /// Returns the first connection of the same parent device that runs in BufferedIO mode,
        /// which may be connection itself, or null when none does; CopyToThreadFunc then keeps the
        /// target's own connection.
        /// </summary>
        private IDeviceConnection GetMMDAConnection(IDeviceConnection connection)
        {
            foreach (IDeviceConnection conn in connection.Parent.DeviceConnectionList)
            {
                if (conn.ConnectionMode == ConnectionMode.BufferedIO)
                {
                    return conn;
                }
            }
            return null;
        }

        /// <summary>
        /// Parameterless delegate type used to wrap the anonymous method given to
        /// Dispatcher.Invoke, which needs a concrete delegate type.
        /// </summary>
        private delegate void ChildListOperation();
        /// <summary>
        /// 이미지 변환 기능에 대한 Logic
        /// 전송할 이미지를 장치에 맞게 변환해야 하는지 판단한다.
        /// </summary>
        public bool IsNeedConvertImage(string srcPath,
                                             IDeviceConnection connection, DeviceProfileInfo dpinfo)
        {
            // Rules are tested in order: a device with phone info elements is always converted
            // for; then come the DeviceDB registry values FixedImageSize and ForceConvertLCD; then
            // the image list in the profile. A non-empty FixedImageSize forces conversion.
            if (connection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
            {
                return true;
            }

            /////////////////////////////
            //레지스트리 DeviceDB에 FixedImageSize 값이 정해져 있으면
            //전송되는 Image화일은 무조건 변환을 하도록 한다.
            string strKey = string.Format(@"\DeviceDB");
            string strFixedImageSize = RegistryManager.GetValueEx(strKey, "FixedImageSize", RegistryValueKind.String) as string;
            if (strFixedImageSize != null && strFixedImageSize != "")
            {
                return true;
            }
            else
            {
                // With ForceConvertLCD set to true in any case, the LCD size decides: a null
                // LCDSize means no conversion, a value with no x separator means conversion, and
                // an extension missing from every listed image format also means conversion.
                strFixedImageSize = RegistryManager.GetValueEx(strKey, "ForceConvertLCD", RegistryValueKind.String) as string;
                if (strFixedImageSize != null && strFixedImageSize.ToLower() == "true")
                {
                    if (dpinfo.LCDSize == null)
                    {
                        return false;
                    }

                    string[] arr = dpinfo.LCDSize.Split('x');

                    if (arr.Length > 1)
                    {
                        if (dpinfo._supportMediaType._ImageInfo.Count > 0)
                        {
                            bool exist = false;
                            string ext = Path.GetExtension(srcPath);
                            foreach (SupportMediaDetailInfo detail in dpinfo._supportMediaType._ImageInfo)
                            {
                                if (ext.ToLower().Contains(detail.mediaFormat))
                                {
                                    exist = true;
                                }
                            }

                            if (exist == false)
                            {
                                return true;
                            }
                        }

                        int setWidth = Int32.Parse(arr[0]);
                        int setHeight = Int32.Parse(arr[1]);

                        // The bounds are raised to at least 480 by 640 before comparing. LCDSize
                        // 240x320 becomes 480x640; a 600x400 photo fails the first test (600 >
                        // 480) but passes the rotated one (600 ≤ 640, 400 ≤ 480), so it is not
                        // converted, while an 800x600 photo fails both and is.
                        if (setWidth < 480)
                        {
                            setWidth = 480;
                        }
                        if (setHeight < 640)
                        {
                            setHeight = 640;
                        }

                        MediaFileManager mFileManager = new MediaFileManager();
                        PhotoInfo pInfo = new PhotoInfo(srcPath);
                        if (!mFileManager.GetPhotoInfo(ref pInfo))
                        {
                            return true; //mFileManager가 원도우 이미지 뷰어에서 호환을 지원하지 않는 이미지 속성을 가진 화일을 컨버팅 해주지 못하고 문제가 생김...
                        }

                        if (pInfo.Width <= setWidth && pInfo.Height <= setHeight)
                        {
                            return false;
                        }
                        else if (pInfo.Width <= setHeight && pInfo.Height <= setWidth)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            /////////////////////////////

            if (dpinfo._supportMediaType.imageOption != null
                && dpinfo._supportMediaType.imageOption.ToLower() == "sizeignore")
            {
                //사이즈을 무시...
            }
            else
            {
                // Profile-based rule, skipped entirely when imageOption is sizeignore, in which
                // case conversion is requested. An empty image list, or a first entry of 0 by 0,
                // means no conversion.
                if (dpinfo._supportMediaType._ImageInfo.Count <= 0)
                {
                    return false;
                }
                //리소스로 인한 메모리 용량 초과현상 해결을 위해 가로 세로 길이가 0인값을 가진 단말기에 대해 무시
                if ((dpinfo._supportMediaType._ImageInfo[0].height == 0) && (dpinfo._supportMediaType._ImageInfo[0].width == 0))
                {
                    return false;
                }

                if (dpinfo._supportMediaType._ImageInfo.Count > 0)
                {
                    string ext = Path.GetExtension(srcPath);
                    foreach (SupportMediaDetailInfo detail in dpinfo._supportMediaType._ImageInfo)
                    {
                        // The first entry whose mediaFormat occurs in the lower-cased extension
                        // decides, such as jpg inside .jpg. Within it, a .wbmp file returns false,
                        // unreadable photo info returns true, supportSize 0 returns false, and a
                        // file larger than supportSize bytes returns true, e.g. 500000 against
                        // 300000. Every other matched file returns false; an extension that
                        // matches no entry falls through to true.
                        if (ext.ToLower().Contains(detail.mediaFormat))
                        {
                            //WBMP는 예외 처리 한다.확장자가 맞으면, resizing 대상이 아니다.
                            if (ext.ToLower() == ".wbmp")
                            {
                                return false;
                            }

                            MediaFileManager mFileManager = new MediaFileManager();
                            PhotoInfo pInfo = new PhotoInfo(srcPath);
                            if (!mFileManager.GetPhotoInfo(ref pInfo))
                            {
                                return true; //PhotoInfo를 구하지 못하면 Default로 변경하도록 한다.
                            }

                            // The length is read through a FileStream opened with FileMode.Open,
                            // which throws when the file is missing; that exception leaves this
                            // method.
                            FileStream fileStream = new FileStream(srcPath, FileMode.Open);
                            UInt64 source_size = (UInt64)fileStream.Length;
                            fileStream.Close();

                            if (detail.supportSize == 0) // 0 은 무시하라는 뜻.
                            {
                                return false;
                            }
                            else if (source_size > detail.supportSize)
                            {
                                return true;
                            }
                            else if (detail.width >= pInfo.Width && detail.height >= pInfo.Height)
                            {
                                return false;
                            }

                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copying between a PC path and a file that is already on the PC goes through CopyTo, as
        /// on the device side.
        /// </summary>
        public void Read(string localFilePath, ref IFileJob_ fileJob)
        {
            // Reading into or writing from a local path is refused for a local file with
            // NotSupportedException, in both Read and Write.
            throw new NotSupportedException();
        }

        public void Write(string localFilePath, ref IFileJob_ fileJob)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
