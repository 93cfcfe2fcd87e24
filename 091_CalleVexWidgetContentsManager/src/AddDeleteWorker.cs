/*
 * Runs either a media scan/add job or a file delete job on one background thread, reports progress
 * to the parent window's scan progress area, and lets the user pause and cancel from the UI. Start
 * picks the thread body by work type. A scan walks the music, photo and video path lists through
 * ScanThisMediaType, ScanFolder and ScanFile, while a delete loops over a file list and calls a
 * supplied delegate. The UI thread and the worker share the IsSuspend, IsCancel and IsStop flags
 * and the auto-reset WaitEvent. CancelRequested suspends the worker, asks the user, then calls
 * Abort or Resume, which signal the event that IsCanceled blocks on.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Diagnostics;
using System.Collections;

using CalleVex.UI.Events;
using CalleVex.Media;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using static CalleVex.UI.Dialogs.TypedMessagePanel;

namespace CalleVex.Widget.ContentsManager
{
    public class AddDeleteWorker
    {
        //Worker Thread
        private Thread AddDeleteWorkThread = null;

        /// <summary>
        /// Auto-reset, so each Set releases exactly one WaitOne and then returns to unsignalled.
        /// Start consumes the constructor's signal, so a second Start fails unless Resume or Abort
        /// has set the event again in between.
        /// </summary>
        private AutoResetEvent WaitEvent = new AutoResetEvent(false);
        public ContentsManagerMainWindow MainWnd { get; set; }
        /// <summary>
        /// Fixed by the constructor; it selects both the thread body in Start and the dialog
        /// wording in CancelRequested.
        /// </summary>
        private WorkType workType = WorkType.Add;
        /// <summary>
        /// Raised by CancelRequested while its dialog is open; the worker only pauses when it next
        /// reaches IsCanceled.
        /// </summary>
        public bool IsSuspend { get; set; }
        public bool IsCancel { get; set; }

        private ScanProgressArea workProgressArea;
        /// <summary>
        /// Assigned by the scan thread and read on the UI thread by CancelRequested to choose scan
        /// versus add wording; it stays null until a scan thread has started.
        /// </summary>
        private ScanSetting currentScanInfo;

        /// <summary>
        /// Unlike cancel, a stop makes the delete loop return without its completion message, and
        /// IsCanceled never looks at this flag.
        /// </summary>
        public bool IsStop { get; set; }

        /// <summary>
        /// Its handlers receive current index, total, file name, message, media type and work type,
        /// and are invoked from the worker thread.
        /// </summary>
        private event ProgressUpdateEventHandler progressEvent = null;

        public AddDeleteWorker(WorkType type, ContentsManagerMainWindow parentWindow)
        {
            // 스캔인지, 파일 삭제인지 선택
            workType = type;
			
            MainWnd = parentWindow;
            // progress Area 가져오기
            workProgressArea = parentWindow.ui_ucScanProgressArea;
            // 애니메이션인 progressArea 를 progressEvent 에 등록함
            progressEvent += new ProgressUpdateEventHandler(workProgressArea.UpdateProgress);
            // WaitEvent를 신호 상태로 설정함
            WaitEvent.Set();
        }

        #region AddDeleteWorker 함수

        #region 예약함수 생성
        /// <summary>
        /// m_scanWorker 예약함수
        /// </summary>
        public void Suspend()
        {
            // Only sets the flag; the worker blocks later inside IsCanceled, not here.
            IsSuspend = true;
        }

        /// <summary>
        /// m_scanWorker 예약함수
        /// </summary>
        public void Resume()
        {
            // Both flags are cleared before Set so that the worker, when it wakes inside
            // IsCanceled, sees IsCancel false and carries on.
            IsSuspend = false;
            IsCancel = false;
            WaitEvent.Set();
        }

        /// <summary>
        /// m_scanWorker 예약함수
        /// </summary>
        public void Abort()
        {
            // IsCancel must be true before Set; otherwise the woken worker would read false and
            // resume instead of stopping.
            IsCancel = true;
            WaitEvent.Set();
        }

        /// <summary>
        /// m_scanWorker 예약함수
        /// </summary>
        public void Stop()
        {
            // Does not signal WaitEvent, so a worker already blocked in IsCanceled stays blocked
            // until Resume or Abort is called.
            IsStop = true;
        }

        /// <summary>
        /// m_scanWorker 예약함수
        /// 작업 스레드가 끝날 때까지 최대 1초 기다리고, 끝나지 않으면 스레드를 중단함.
        /// </summary>
        public void Join()
        {
            if (AddDeleteWorkThread != null)
            {
                if (AddDeleteWorkThread.Join(1000))
                {
                    OBRARENLogger.Log("[CTM] DeleteThread Join Success");
                }
                else
                {
                    OBRARENLogger.Log("[CTM] DeleteThread Join Fail");
                    AddDeleteWorkThread.Abort();
                }
                // Clearing the reference makes any later Join a no-op.
                AddDeleteWorkThread = null;
            }
        }


        #endregion

        #region  m_scanWorker Start 함수
        /// <summary>
        /// 작업 종류에 따라 스캔(추가) 또는 삭제 스레드를 시작함.
        /// 스캔일 때 param 은 ScanSetting 이며,
        /// 스캔을 진행하고자 하는 곳의 fullpath 들을 포함함.
        /// 삭제일 때 param 은 DeleteParam 임.
        /// </summary>
        /// <param name="param"></param>
        public void Start(object param)
        {
            // Null input or an undefined workType value returns silently, without registering the
            // cancel handler.
            if (param == null || !Enum.IsDefined(typeof(WorkType), workType))
            {
                return;
            }

            // Consumes the pending signal. It passes at once after the constructor or after Resume
            // or Abort, and otherwise gives up after 100 ms without starting anything.
            if (!WaitEvent.WaitOne(100, false))
            {
                return;
            }

            // This registration is removed only by DeleteWorkCompleted or AddWorkCompleted.
            workProgressArea.CancelRequested += CancelRequested;

            #region AddDeleteWorkThread 스캔기능별 threadStart지정
            // scanThread 지정
            if (workType == WorkType.Add)
            {
                AddDeleteWorkThread = new Thread(new ParameterizedThreadStart(ScanThreadStart));
            }
            // deleteThread 지정
            else if (workType == WorkType.Delete)
            {
                AddDeleteWorkThread = new Thread(new ParameterizedThreadStart(DeleteThreadStart));
            }

            // Reached when workType is a defined value other than Add or Delete.
            if (AddDeleteWorkThread == null)
            {
                return;
            }
            #endregion

            // The thread body casts param without a check, so it must be a ScanSetting for Add and
            // a DeleteParam for Delete.
            AddDeleteWorkThread.Start(param);
        }

        #endregion

        /// <summary>
        /// Scan 모듈에서 발생하는 CancelRequested 이벤트임.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CancelRequested(object sender, RoutedEventArgs e)//RoutedEventArgs : 이벤트에 대한 데이터를 포함하는 기본 클래스, 이벤트에 대한 데이터는 클래스에 있는 다른 속성들로 제공
        {
            if (!Enum.IsDefined(typeof(WorkType), workType))
            {
                return;
            }
            // Suspend first, so the worker pauses at its next IsCanceled check while the dialog is
            // shown.
            Suspend();

            string strTitle = string.Empty;
            string strMessage = string.Empty;

            if (workType == WorkType.Delete)
            {
                strTitle = Res.CMN_Delete;
                strMessage = Res.CTM_DoCancelDel;
            }
            else if (workType == WorkType.Add)
            {
                // With no scan started yet, title and message keep their initial values.
                if (currentScanInfo != null)
                {
                    if (currentScanInfo.IsScan)
                    {
                        strTitle = Res.CTM_Scan;
                        strMessage = Res.CTM_ScanCancelQ;
                    }
                    else
                    {
                        strTitle = Res.CMN_Add_File;
                        strMessage = Res.CTM_AddCancelQ;
                    }
                }
            }

            // Yes calls Abort, which wakes the worker to end. Any other result calls Resume, which
            // wakes it to continue.
            var ret = WidgetEventAgent.MessageBoxPopup(MainWnd, MessageType.Question, strMessage, strTitle, MessageBoxOption.YesNo);
            if (ret == MessageBoxResult.Yes)
            {
                Abort();
            }
            else
            {
                Resume();
            }
        }
        #endregion

        #region 삭제 threadstart 함수

        /// <summary>
        /// 컨텐츠 매니저에서 Delete Worker 를 이용하여 파일 삭제를 실행한다.
        /// AddDeleteWorker delWorker = new AddDeleteWorker(WorkType.Delete, this);
        /// delWorker.Start(delParam); 실행.
        /// </summary>
        /// <param name="param">Delete 구조체</param>
        private void DeleteThreadStart(object param)
        {
            DeleteParam delParam = (DeleteParam)param;

            // Flags are reset when the thread starts, so a Suspend, Abort or Stop issued before
            // this point is discarded.
            IsCancel = false;
            IsSuspend = false;
            IsStop = false;

            string[] deleteFiles = delParam.DeleteFileList;
            bool isDeleteAllPlaylist = delParam.IsDeleteAllPlaylist;
            bool isDeleteActually = delParam.IsDeleteActually;
            EMediaType sepMediaType = delParam.MediaType;

            DeleteMediaFile deleteDeleageFunc = delParam.deleteMediaFileFunc;
            // Without a delegate the thread ends before any progress or completion message.
            if (deleteDeleageFunc == null)
            {
                return;
            }

            string message = Res.CTM_IsDeleting;

            string fileName = "";
            string typeName = "";
            int deletedItemsCount = 0;

            DeleteCompletedArg delResult = new DeleteCompletedArg();
            delResult.MediaType = sepMediaType;

            try
            {
                //delete work를 하고 있는 루틴
                for (int i = 0; i < deleteFiles.Length; i++)
                {

                    fileName = Path.GetFileName(deleteFiles[i]);
                    if (progressEvent != null)
                    {
                        // Progress is 1-based and sent before the file is deleted. With 3 files it
                        // shows 1/3, 2/3 and 3/3, each naming the file about to go.
                        progressEvent.Invoke(i + 1, deleteFiles.Length, fileName, message, delParam.MediaType, WorkType.Delete);
                    }

                    if (IsStop)
                    {
                        // A stop leaves the method without calling DeleteWorkCompleted.
                        return;
                    }

                    // May block here while the cancel dialog is open. Cancelling breaks out and
                    // still reaches the completion message with the partial count. For example,
                    // cancelling before the 3rd of 5 files reports 2.
                    if (IsCanceled())
                    {
                        break;
                    }

                    deleteDeleageFunc(deleteFiles[i], isDeleteAllPlaylist, isDeleteActually, delParam.PlayList);

                    // Counts only files that reached the delegate call without throwing.
                    deletedItemsCount++;
                    // Sleeping briefly on each pass gives other threads, including the UI, time to
                    // run between deletions.
                    System.Threading.Thread.Sleep(1);
                    Trace.WriteLine("Del : " + i.ToString());
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                OBRARENLogger.Log("[CTM] Delete Thread Aborted");
                return; // a thread has been aborted by the interruption of send scan widnow
            }

            // Media types other than these three leave typeName empty in the message.
            if (sepMediaType == EMediaType.MUSIC)
            {
                typeName = Res.CMN_Music;
            }
            else if (sepMediaType == EMediaType.PHOTO)
            {
                typeName = Res.CMN_Photo;
            }
            else if (sepMediaType == EMediaType.VIDEO)
            {
                typeName = Res.CMN_Video;
            }

            // Res.CMT_DeleteComplete receives the deleted count as argument 0 and the type name as
            // argument 1.
            delResult.Message = string.Format(Res.CMT_DeleteComplete, deletedItemsCount, typeName);
            delResult.IsCanceled = true;
            DeleteWorkCompleted(delResult);

        }
        #endregion

        #region Delete 완료 함수
        /// <summary>
        ///  Delete가 완료가 되면, 완료 메시지를 보여주고 CancelRequested 이벤트 등록을 해제함
        /// </summary>
        private void DeleteWorkCompleted(DeleteCompletedArg delResult)
        {
            // Runs on the worker thread; any exception from the progress area is only traced, so
            // the handler may stay registered.
            try
            {
                workProgressArea.ShowProgressCompleteMessage(delResult.Message, true);
                workProgressArea.CancelRequested -= CancelRequested;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
            }
        }
        #endregion

        #region scan or add threadstart 함수
        //scan or add 기능 threadStart함수.
        public void ScanThreadStart(object param)
        {
            OBRARENLogger.Log("[CTM]BackgoundScan");
            // Cast without a check, so param must be a ScanSetting.
            ScanSetting scanInfo = (ScanSetting)param;

            IsCancel = false;
            IsSuspend = false;
            IsStop = false;
            // Shared with CancelRequested on the UI thread for its choice of dialog text.
            currentScanInfo = scanInfo;

            if (scanInfo.UpdateStatus == null)
            {
                // CurNumber restarts at 0 on every run, but TotalCount is not touched here and
                // comes from the caller.
                scanInfo.UpdateStatus = new ScanUpdateState();
            }
            scanInfo.UpdateStatus.CurNumber = 0;

            try
            {
                ScanResult scanResult = scanInfo.scanResult;

                // OR-assignment means a type once marked in the shared ScanResult stays marked
                // across runs, even if it is unchecked later.
                scanResult.IsScanMusic |= scanInfo.IsCheckedMusic;
                scanResult.IsScanPhoto |= scanInfo.IsCheckedPhoto;
                scanResult.IsScanVideo |= scanInfo.IsCheckedVideo;

                // Types run in the order music, photo, video. Result lists are created on demand
                // because ScanFile adds to them without a null check.
                if (scanInfo.IsCheckedMusic)
                {
                    if (scanInfo.MusicScanPaths != null)
                    {
                        if (scanResult.MusicScanPaths == null)
                        {
                            scanResult.MusicScanPaths = new ArrayList();
                        }
                        ScanThisMediaType(scanInfo, EMediaType.MUSIC);
                    }
                }

                if (scanInfo.IsCheckedPhoto)
                {
                    if (scanInfo.PhotoScanPaths != null)
                    {
                        if (scanResult.PhotoScanPaths == null)
                        {
                            scanResult.PhotoScanPaths = new ArrayList();
                        }
                        ScanThisMediaType(scanInfo, EMediaType.PHOTO);
                    }
                }

                if (scanInfo.IsCheckedVideo)
                {
                    if (scanInfo.VideoScanPaths != null)
                    {
                        if (scanResult.VideoScanPaths == null)
                        {
                            scanResult.VideoScanPaths = new ArrayList();
                        }
                        ScanThisMediaType(scanInfo, EMediaType.VIDEO);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                OBRARENLogger.Log("[CTM] Thread Aborted");
                return; // a thread has been aborted by the MetadataExtractor on it's exception(s)
            }
            Trace.WriteLine("[DB Improv] BackgroundScan End");

            // Also reached after a stop or cancel, because ScanThisMediaType returns normally;
            // later media types then exit at their first checks.
            AddWorkCompleted(scanInfo.scanResult, scanInfo.CallAdd_X_Function);
        }

        #region scan or add 완료 함수
        /// <summary>
        /// add worker가 끝나면 호출, CancelRequested 이벤트 등록을 해제함
        /// </summary>
        private void AddWorkCompleted(ScanResult scanResult, bool callAdd_X_Function)
        {
            // Unlike the delete path, no completion message is shown; only the cancel handler is
            // removed.
            try
            {
                workProgressArea.CancelRequested -= CancelRequested;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
            }
        }
        #endregion

        #region Scan 수행함수
        /// <summary>
        /// 미디어 타입을 획득하여 해당하는 경로 목록을 확인하고 각 경로를 스캔한다.
        /// </summary>
        /// <param name="scanInfo">ScanSetting값 구조체</param>
        /// <param name="mediaType">scan 하고자 하는 Media Type</param>
        private void ScanThisMediaType(ScanSetting scanInfo, EMediaType mediaType)
        {
            ArrayList pathList = null;
            // 미디어 타입을 획득하여 해당하는 경로 목록을 확인한다
            switch (mediaType)
            {
                case EMediaType.MUSIC:
                    scanInfo.UpdateStatus.Message = string.Format(Res.CTM_FileLoading, Res.CMN_Music);
                    pathList = scanInfo.MusicScanPaths;
                    break;
                case EMediaType.PHOTO:
                    scanInfo.UpdateStatus.Message = string.Format(Res.CTM_FileLoading, Res.CMN_Photo);
                    pathList = scanInfo.PhotoScanPaths;
                    break;
                case EMediaType.VIDEO:
                    scanInfo.UpdateStatus.Message = string.Format(Res.CTM_FileLoading, Res.CTM_TIP_Video);
                    pathList = scanInfo.VideoScanPaths;
                    break;
            }

            if (pathList == null)
            {
                return;
            }

            for (int i = 0; i < pathList.Count; i++)
            {
                // An entry that is an existing file is scanned directly. Anything else is treated
                // as a folder, and ScanFolder returns at once if it is not a directory.
                if (File.Exists((string)pathList[i]))
                {
                    ScanFile((string)pathList[i], mediaType, ref scanInfo);
                }
                else
                {
                    ScanFolder((string)pathList[i], mediaType, ref scanInfo);
                }
                // Checked after each entry, so a stop takes effect only once the current file or
                // folder tree returns.
                if (IsStop)
                {
                    OBRARENLogger.Log("[CTM] Stopped at BackgoundScan" + mediaType.ToString());
                    return;
                }

                // IsCancel is tested first, so IsCanceled, which can block while paused, only runs
                // when no cancel is pending.
                if (IsCancel || IsCanceled())
                {
                    // Cancelling removes the cancel handler here; ScanThreadStart then calls
                    // AddWorkCompleted again after the remaining types.
                    AddWorkCompleted(scanInfo.scanResult, scanInfo.CallAdd_X_Function);
                    return;
                }
            }
        }

        #region ScanFolder
        /// <summary>
        /// hidden 속성의 폴더는 드라이브 루트가 아니면 스캔하지 않는다.
        /// scanInfo.IsScan 인 경우
        /// Windows 와 Program Files 폴더는 스캔하지 않는다.
        /// 폴더 안의 파일을 스캔한 뒤 하위 폴더를 재귀적으로 스캔한다.
        /// </summary>
        /// <param name="folderPath"></param>
        /// <param name="scanMediaType"></param>
        /// <param name="scanInfo"></param>
        private void ScanFolder(string folderPath, EMediaType scanMediaType, ref ScanSetting scanInfo)
        {
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    return;
                }
                DirectoryInfo di = new DirectoryInfo(folderPath);
                // di.Root is the drive root. For D:\Music it is D:\, so only a hidden drive root
                // itself is still scanned.
                if ((di.Attributes & FileAttributes.Hidden) != 0 && !di.FullName.Equals(di.Root.FullName))
                {
                    return;
                }

                #region scan 일 때 : Windows, Program Files 폴더 제외
                if (scanInfo.IsScan)
                {
                    string winFolder = Environment.ExpandEnvironmentVariables("%WinDir%");
                    string progFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

                    // Case is ignored, but otherwise only an exact match of the path text excludes the
                    // folder. Subfolders are excluded because the recursion reaches this check for
                    // them too.
                    if (di.FullName.Equals(winFolder, StringComparison.OrdinalIgnoreCase) || di.FullName.Equals(progFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }
                }
                #endregion

                #region 파일 검사
                // Files in this folder are scanned first. An enumeration error such as access
                // denial is swallowed, so the subfolders are still visited.
                try
                {
                    string[] files = Directory.GetFiles(folderPath);
                    foreach (string filePath in files)
                    {
                        if (IsStop)
                        {
                            OBRARENLogger.Log("[CTM] Stopped at ScanFolder");
                            // Returning here leaves the whole method, which skips the subfolders
                            // as well.
                            return;
                        }
                        if (IsCancel || IsCanceled())
                        {
                            return;
                        }
                        ScanFile(filePath, scanMediaType, ref scanInfo);
                    }
                }
                catch (Exception e)
                {
                    e.ToString();
                }

                #endregion

                #region sub folder 검사
                // Subfolders are walked depth-first after the files. The checks after each child
                // let a stop or cancel unwind every recursion level.
                try
                {
                    string[] subDirs = Directory.GetDirectories(folderPath);
                    foreach (string subDir in subDirs)
                    {
                        ScanFolder(subDir, scanMediaType, ref scanInfo);
                        if (IsStop)
                        {
                            OBRARENLogger.Log("[CTM] Stopped at Scan Sub Folder");
                            return;
                        }
                        if (IsCancel || IsCanceled())
                        {
                            return;
                        }
                    }
                }
                catch (Exception e)
                {
                    e.ToString();
                    // An error listing or walking subfolders ends this folder only; the caller
                    // goes on with its next entry.
                    return;
                }
                #endregion
            }
            catch (Exception e)
            {
                // Errors such as an inaccessible DirectoryInfo are swallowed, so one bad folder
                // does not end the scan.
                e.ToString();
            }
        }
        #endregion

        #region ScanFile
        private void ScanFile(string filePath, EMediaType scanMediaType, ref ScanSetting scanInfo)
        {
            OBRARENLogger.Log("[CTM] ScanFile");
            if (IsStop)
            {
                OBRARENLogger.Log("[CTM] Stopped at ScanFile");
                return;
            }
            // May block here while paused; it returns true once cancelled.
            if (IsCanceled())
            {
                return;
            }

            if (progressEvent != null)
            {
                // Zero counts report only the current path before the file is classified, so every
                // file visited appears in progress, including ones later skipped.
                progressEvent.Invoke(0, 0, filePath, "", 0, WorkType.Add);
            }

            try
            {
                {
                    EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(filePath);//path에 대한 컨텐츠 타입을 구함

                    #region 코덱이 필요한 포맷인지 체크, 코덱이 없는 경우 return(진행하지 않음)
                    // Files of these formats are skipped entirely unless
                    // scanInfo.IsHaveMyfreeCodec is set.
                    if (mediaType == EMediaType.MUSIC_WMA ||
                        mediaType == EMediaType.VIDEO_AVI ||
                        mediaType == EMediaType.VIDEO_WMV ||
                        mediaType == EMediaType.VIDEO_MP4 ||
                        mediaType == EMediaType.VIDEO_MKV ||
                        mediaType == EMediaType.VIDEO_MOV ||
                        mediaType == EMediaType.VIDEO_3GP ||
                        mediaType == EMediaType.VIDEO_TS ||
                        mediaType == EMediaType.VIDEO_ISO
                        )
                    {
                        if (!scanInfo.IsHaveMyfreeCodec)
                        {
                            return;
                            // for Video file [no codec, system codec, but no license] case 
                        }
                    }
                    #endregion

                    // Masking keeps only the top byte, so a format subtype compares equal to its
                    // category value such as VIDEO.
                    EMediaType sepMediaType = (EMediaType)((int)mediaType & unchecked((int)0xff000000));//상위 바이트로 미디어 분류를 구함
                    if (sepMediaType == scanMediaType)
                    {
                        OBRARENLogger.Log("[CTM] ScanFile : if (sepMediaType == scanMediaType)");
                        FileInfo fileInfo = new FileInfo(filePath);
                        // Music below the minimum size is skipped. With a minimum of 100000, a
                        // 40000-byte file never reaches AddMediaFileEx.
                        if (scanMediaType == EMediaType.MUSIC
                            && scanInfo.MusicScanMinSize > fileInfo.Length)
                        {
                            return;
                        }
                        scanInfo.UpdateStatus.FileName = Path.GetFileName(filePath);
                        bool skip = true;

                        // skip starts true and is passed by ref. The result lists are updated only
                        // when AddMediaFileEx returns true and leaves skip true.
                        if (scanInfo.MainWnd.AddMediaFileEx(filePath, scanMediaType, scanInfo, ref skip))
                        {
                            if (skip)
                            {
                                OBRARENLogger.Log("[CTM] ScanFile : if (!skip)");

                                // This is new business goes with test of "Addition of music does not increases the total size of media in the TV"
                                if (scanMediaType == EMediaType.MUSIC && !scanInfo.scanResult.MusicScanPaths.Contains(filePath))
                                {
                                    scanInfo.scanResult.MusicScanPaths.Add(filePath);
                                    // Sizes are summed as ulong, the file length in bytes.
                                    scanInfo.scanResult.MusicScanSize = scanInfo.scanResult.MusicScanSize + ((ulong)fileInfo.Length);
                                }
                                else if (scanMediaType == EMediaType.PHOTO && !scanInfo.scanResult.PhotoScanPaths.Contains(filePath))
                                {
                                    scanInfo.scanResult.PhotoScanPaths.Add(filePath);
                                    scanInfo.scanResult.PhotoScanSize = scanInfo.scanResult.PhotoScanSize + ((ulong)fileInfo.Length);
                                }
                                else if (scanMediaType == EMediaType.VIDEO && !scanInfo.scanResult.VideoScanPaths.Contains(filePath))
                                {
                                    scanInfo.scanResult.VideoScanPaths.Add(filePath);
                                    scanInfo.scanResult.VideoScanSize = scanInfo.scanResult.VideoScanSize + ((ulong)fileInfo.Length);
                                }
                                // End of This is new business goes with test of "Addition of music does not increases the total size of media in the TV"
                            }
                            // Incremented on every true return from AddMediaFileEx, even when the
                            // path was already recorded or skip was cleared.
                            scanInfo.UpdateStatus.CurNumber++;
                            if (progressEvent != null)
                            {
                                progressEvent.Invoke(scanInfo.UpdateStatus.CurNumber, scanInfo.UpdateStatus.TotalCount, scanInfo.UpdateStatus.FileName, scanInfo.UpdateStatus.Message, scanMediaType, WorkType.Add);
                            }
                            Trace.WriteLine("[CTM]scan .. : " + scanInfo.UpdateStatus.CurNumber.ToString() + "," + scanInfo.UpdateStatus.FileName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure on one file is traced and the scan moves on to the next file.
                Trace.WriteLine(e.Message);
            }
        }
        #endregion
        /// <summary>
        /// Returns true at once when cancelled. When suspended, it blocks the worker on WaitEvent
        /// with no timeout until Resume or Abort, then returns true if Abort was chosen, and
        /// otherwise clears both flags and returns false.
        /// </summary>
        private bool IsCanceled()
        {
            try
            {
                if (IsCancel)
                {
                    return true;
                }

                if (IsSuspend)  // add cancel popup on 
                {
                    WaitEvent.WaitOne();

                    if (IsCancel)
                    {
                        return true;
                    }
                    // Clearing the flags here as well keeps the next check from blocking again,
                    // even though Resume has already cleared them.
                    IsSuspend = false;
                    IsCancel = false;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return false;
            }

            return false;
        }
        #endregion

        #endregion

    }
}
