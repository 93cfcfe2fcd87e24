/*
 * Scans music, photo and video paths on a background thread, hands each file of the requested kind
 * to the main window to add to the media database, and records added paths and sizes in the shared
 * ScanResult. BackgoundScan walks each category's path list, sending files to ScanFile and folders
 * to ScanFolder, which recurses depth-first and calls ScanFile for every file it finds. Other
 * threads steer the scan through IsStop, IsCancel, IsSuspend and WaitEvent, which are checked
 * between files and folders. A stop ends the scan silently, while a cancel or a normal end raises
 * _scanCompleteEvent with the result. _progressEvent reports each file when it is visited and
 * again after it is added.
 */
#define TRACE

using System;
using System.Collections;
using System.Linq;
using System.Diagnostics;
using System.Threading;

using System.IO;
using CalleVex.Media;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.Common;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Widget.ContentsManager.PhotoEx;


namespace CalleVex.Widget.ContentsManager {
    internal class ScanWorker
    {

        /// <summary>
        /// Set by another thread to pause; the scan then blocks in IsScanCancel until WaitEvent is
        /// signalled.
        /// </summary>
        public bool IsSuspend { get; set; }
        /// <summary>
        /// Set by another thread to end early; BackgoundScan still raises the completion event with
        /// the partial result.
        /// </summary>
        public bool IsCancel { get; set; }
        /// <summary>
        /// Set by another thread to end at once without a completion event; a suspended scan
        /// notices it only after WaitEvent is signalled.
        /// </summary>
        public bool IsStop { get; set; }

        /// <summary>
        /// Replaced with a new unsignalled event at the start of every BackgoundScan, so suspend
        /// and resume signals must come after the scan has started; as an AutoResetEvent, each Set
        /// releases one wait and then resets itself.
        /// </summary>
        public AutoResetEvent WaitEvent { get; set; }

        /// <summary>
        /// The public add and remove accessors forward subscriptions to this private event, and
        /// only this class invokes it.
        /// </summary>
        private event ScanCompleteEventHandler _scanCompleteHandler;
        public event ScanCompleteEventHandler _scanCompleteEvent
        {
            add { _scanCompleteHandler += value; }
            remove { _scanCompleteHandler -= value; }
        }

        private event ProgressChangeEventHandler _progressHandler;
        public event ProgressChangeEventHandler _progressEvent
        {
            add { _progressHandler += value; }
            remove { _progressHandler -= value; }
        }

        /// <summary>
        /// Takes object so it can serve as a thread start routine; param must be a ScanSetting, and
        /// because the cast happens before the try block, a wrong type is not caught here.
        /// </summary>
        public void BackgoundScan(object param)
        {
            OBRARENLogger.Log("[CTM]BackgoundScan");
            ScanSetting scanSetting = (ScanSetting)param;

            // The flags are reset on entry, so a stop or cancel that was set before the scan
            // started is cleared.
            IsCancel = false;
            IsSuspend = false;
            IsStop = false;
            WaitEvent = new AutoResetEvent(false);

            if (scanSetting.UpdateStatus == null)
                scanSetting.UpdateStatus = new ScanUpdateState();

            // CurNumber restarts from zero for each scan; TotalCount keeps whatever value the
            // caller set.
            scanSetting.UpdateStatus.CurNumber = 0;

            Trace.WriteLine("[DB Improv] BackgroundScan Start");

            try
            {
                // r is the same object as scanSetting.scanResult, so additions made by ScanFile
                // land in the result raised at the end; a null scanResult throws on the next line
                // into the catch below, which ends the scan with no completion event.
                ScanResult r = scanSetting.scanResult;
                // |= keeps categories already marked in an earlier result and adds the ones
                // checked now.
                r.IsScanMusic |= scanSetting.IsCheckedMusic;
                r.IsScanPhoto |= scanSetting.IsCheckedPhoto;
                r.IsScanVideo |= scanSetting.IsCheckedVideo;

                if (scanSetting.IsCheckedMusic && scanSetting.MusicScanPaths != null)
                {
                    // The list is created only for checked categories, and ScanFile appends added
                    // paths to it.
                    if (r.MusicScanPaths == null)
                        r.MusicScanPaths = new System.Collections.ArrayList();

                    scanSetting.UpdateStatus.Message = String.Format(Res.CTM_FileLoading, Res.CMN_Music);

                    for (int i = 0; i < scanSetting.MusicScanPaths.Count; i++)
                    {
                        // Each entry may be a file or a folder: for entries C:\a.mp3 and D:\Music,
                        // the first goes straight to ScanFile and the second is walked by
                        // ScanFolder; an entry that is neither is dropped quietly by ScanFolder.
                        if (File.Exists((string)scanSetting.MusicScanPaths[i]))
                            ScanFile((string)scanSetting.MusicScanPaths[i], EMediaType.MTAudio, ref scanSetting);
                        else
                            ScanFolder((string)scanSetting.MusicScanPaths[i], EMediaType.MTAudio, ref scanSetting);

                        // Stop is checked before cancel, so a stopped scan never raises the
                        // completion event.
                        if (IsStop)
                        {
                            OBRARENLogger.Log("[CTM] Stopped at BackgoundScan(Music)");
                            return;
                        }

                        // IsScanCancel also blocks here while the scan is suspended.
                        if (true == IsCancel || true == IsScanCancel())
                        {
                            if (_scanCompleteHandler != null)
                                _scanCompleteHandler.Invoke(r);
                            return;
                        }
                    }
                }

                // The photo and video passes repeat the music pass; a cancel in any pass skips the
                // passes after it.
                if (scanSetting.IsCheckedPhoto && scanSetting.PhotoScanPaths != null)
                {
                    if (r.PhotoScanPaths == null)
                        r.PhotoScanPaths = new System.Collections.ArrayList();

                    scanSetting.UpdateStatus.Message = String.Format(Res.CTM_FileLoading, Res.CMN_Photo);

                    for (int i = 0; i < scanSetting.PhotoScanPaths.Count; i++)
                    {
                        if (File.Exists((string)scanSetting.PhotoScanPaths[i]))
                            ScanFile((string)scanSetting.PhotoScanPaths[i], EMediaType.MTPhoto, ref scanSetting);
                        else
                            ScanFolder((string)scanSetting.PhotoScanPaths[i], EMediaType.MTPhoto, ref scanSetting);

                        if (IsStop)
                        {
                            OBRARENLogger.Log("[CTM] Stopped at BackgoundScan(Photo)");
                            return;
                        }

                        if (true == IsCancel || true == IsScanCancel())
                        {
                            if (_scanCompleteHandler != null)
                                _scanCompleteHandler.Invoke(r);
                            return;
                        }
                    }
                }

                if (scanSetting.IsCheckedVideo && scanSetting.VideoScanPaths != null)
                {
                    if (r.VideoScanPaths == null)
                        r.VideoScanPaths = new System.Collections.ArrayList();

                    scanSetting.UpdateStatus.Message = String.Format(Res.CTM_FileLoading, Res.CTM_TIP_Video);

                    for (int i = 0; i < scanSetting.VideoScanPaths.Count; i++)
                    {
                        if (File.Exists((string)scanSetting.VideoScanPaths[i]))
                            ScanFile((string)scanSetting.VideoScanPaths[i], EMediaType.MTVideo, ref scanSetting);
                        else
                            ScanFolder((string)scanSetting.VideoScanPaths[i], EMediaType.MTVideo, ref scanSetting);

                        if (IsStop)
                        {
                            OBRARENLogger.Log("[CTM] Stopped at BackgoundScan(Video)");
                            return;
                        }

                        if (IsCancel || IsScanCancel())
                        {
                            if (_scanCompleteHandler != null)
                                _scanCompleteHandler.Invoke(r);
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception that escapes the passes, including one thrown by a completion
                // handler during a cancel, ends the scan here without a completion event.
                Trace.WriteLine(e.Message);
                OBRARENLogger.Log("[CTM] Thread Aborted");
                return;
            }

            // Reached only when every checked pass ran to the end without a stop or cancel.
            Trace.WriteLine("[DB Improv] BackgroundScan End");

			// 스캔완료, Local : Save or Cancel
			if (_scanCompleteHandler != null)
				_scanCompleteHandler.Invoke(scanSetting.scanResult);
        }

        /// <summary>
        /// Returns true when the scan should end. While IsSuspend is set it blocks on WaitEvent;
        /// after the wait, IsCancel decides: true ends the scan, otherwise the suspend is cleared
        /// and scanning resumes. To cancel a paused scan, set IsCancel before signalling WaitEvent.
        /// </summary>
        private bool IsScanCancel()
        {
            try
            {
                if (IsCancel == true)
                    return true;

                if (IsSuspend == true)
                {
                    WaitEvent.WaitOne();
                    if (IsCancel == true)
                        return true;

                    IsSuspend = false;
                    IsCancel = false;
                }
            }
            catch (Exception)
            {
                // A failure here, for example a null WaitEvent, is treated as not cancelled.
                return (false);
            }

            return false;
        }

        /// <summary>
        /// Recurses depth-first: a folder's own files are scanned before its subfolders, and the
        /// same ScanSetting variable is passed down by reference so every level adds to one
        /// ScanResult.
        /// </summary>
        private void ScanFolder(string folderPath, EMediaType scanMediaType, ref ScanSetting scanInfo)
        {
            ScanResultSub resultSub;
            resultSub = new ScanResultSub();
            resultSub.ScanPath = new ArrayList();
            resultSub.ScanSize = 0;

            try
            {
                // Missing paths end quietly; BackgoundScan sends here every entry that is not an
                // existing file.
                if (Directory.Exists(folderPath) == false)
                    return;

                DirectoryInfo info = new DirectoryInfo(folderPath);
                if ((info.Attributes & System.IO.FileAttributes.Hidden) != 0)
                {
                    if (info.FullName.Equals(info.Root.FullName) == false)    // 루트 폴더일 경우 Hidden 인 경우도 있음
                        return;
                }

                // The Windows and Program Files exclusion applies only when scanInfo.IsScan is
                // true.
                if (scanInfo.IsScan == true)
                {
                    // Windows 폴더 및 Program Files 폴더는 분석에서 제외한다.
                    string winFolderPath = System.Environment.ExpandEnvironmentVariables("%WinDir%");
                    string progFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);

                    // The comparison ignores case but is otherwise exact, so a trailing-slash
                    // path for the same folder is not excluded.
                    if (info.FullName.Equals(winFolderPath, StringComparison.OrdinalIgnoreCase) == true)
                        return;

                    if (info.FullName.Equals(progFolderPath, StringComparison.OrdinalIgnoreCase) == true)
                        return;
                }

                // 파일 처리
                try
                {
                    string[] files;
                    // If listing the files fails, the error is swallowed and the subfolders are
                    // still tried.
                    files = Directory.GetFiles(folderPath);
                    foreach (string filePath in files)
                    {
                        if (true == IsStop)
                        {
                            OBRARENLogger.Log("[CTM] Stopped at ScanFolder");
                            return;
                        }

                        if (true == IsCancel || true == IsScanCancel())
                            return;

                        ScanFile(filePath, scanMediaType, ref scanInfo);
                    }
                }
                catch (Exception e) { e.ToString(); }

                // 서브폴더 처리
                {
                    string[] subFolders;
                    try
                    {
                        // If listing the subfolders fails, this folder ends without scanning the
                        // rest.
                        subFolders = Directory.GetDirectories(folderPath);
                        foreach (string subFolderPath in subFolders)
                        {
                            // Stop and cancel are checked after each subfolder returns, so the
                            // recursion unwinds one level at a time.
                            ScanFolder(subFolderPath, scanMediaType, ref scanInfo);
                            if (true == IsStop)
                            {
                                OBRARENLogger.Log("[CTM] Stopped at Scan Sub Folder");
                                return;
                            }

                            if (true == IsCancel || true == IsScanCancel())
                                return;
                        }
                    }
                    catch (Exception e) { e.ToString(); return; }
                }
            }
            catch (Exception e) { e.ToString(); }
        }

        // 파일검색, AddMediaFileEx
        private void ScanFile(string filePath, EMediaType scanMediaType, ref ScanSetting scanInfo)
        {
            OBRARENLogger.Log("[CTM] ScanFile");

            FileInfo fileInfo;
            bool isAddDB = true;

            if (true == IsStop)
            {
                OBRARENLogger.Log("[CTM] Stopped at ScanFile");
                return;
            }

            // This call may block while the scan is suspended; IsScanCancel checks IsCancel
            // itself, so no separate IsCancel check is needed here.
            if (true == IsScanCancel())
            {
                return;
            }

            // Fires for every visited file before its type is known, with zero counts and an empty
            // message, so listeners can show the current path.
            if (_progressHandler != null)
                _progressHandler.Invoke(0, 0, filePath, "", EMediaType.TMEDIA_NONE);

            try
            {
                EMediaType sepType = FileFormat.Instance.RetrieveFileMediaType(filePath);

                switch (sepType)
                {
                    case EMediaType.TMEDIA_BACKLIGHTON_PMP:
                    case EMediaType.TMEDIA_BACKLIGHTON_DATA:
                    case EMediaType.TMEDIA_MLC_PMP:
                    case EMediaType.TMEDIA_MLC_DATA:
                    case EMediaType.TMEDIA_S3_PMP:
                    case EMediaType.TMEDIA_S3_DATA:
                    case EMediaType.TMEDIA_WORLDDMB_PMP:
                    case EMediaType.TMEDIA_WORLDDMB_DATA:
                    case EMediaType.TMEDIA_FILE_PGM:
                        {
                            // myfree 라이브러리가 없을 경우 스캔하지 않도록 한다.
                            if (!scanInfo.IsHaveMyfreeCodec)
                                return;
                        }
                        break;
                    default:
                        break;

                }


                // Masking with TMEDIA_MIDDLEMASK reduces the detailed type to its category, which
                // must equal the category being scanned; a photo found during the music pass is
                // skipped here and is picked up only if the photo pass also covers that folder.
                EMediaType scanType = sepType & EMediaType.TMEDIA_MIDDLEMASK;

                if (scanType == scanMediaType)
                {
                    OBRARENLogger.Log("[CTM] ScanFile : if (sepMediaType == scanMediaType)");
                    fileInfo = new FileInfo(filePath);
                    if (scanMediaType == EMediaType.MTAudio && scanInfo.MusicScanMinSize > fileInfo.Length) // 최소 크기 미만의 파일은 스캔대상에서 제외
                        return;

                    scanInfo.UpdateStatus.FileName = Path.GetFileName(filePath);

                    // AddMediaFileEx reports success through its return value and sets isAddDB by
                    // reference; isAddDB starts true, so it stays true unless the call clears it.
                    if (true == scanInfo.MainWnd.AddMediaFileEx(filePath, scanMediaType, scanInfo, ref isAddDB))
                    {
						// DB 에 동일파일이 있을 경우 스캔 결과의 파일 목록과 용량을 증가시키지 않는다.
						if (true == isAddDB)
						{
                            // The Contains check also keeps a path listed only once when the same
                            // result is scanned into again, and the size total grows only when a
                            // path is added.
                            if (scanMediaType == EMediaType.MTAudio && !scanInfo.scanResult.MusicScanPaths.Contains(filePath))
                            {
                                scanInfo.scanResult.MusicScanPaths.Add(filePath);
                                scanInfo.scanResult.MusicScanSize += (ulong)(fileInfo.Length);
                            }
                            else if (scanMediaType == EMediaType.MTPhoto && !scanInfo.scanResult.PhotoScanPaths.Contains(filePath))
                            {
                                scanInfo.scanResult.PhotoScanPaths.Add(filePath);
                                scanInfo.scanResult.PhotoScanSize += (ulong)(fileInfo.Length);
                            }
                            else if (scanMediaType == EMediaType.MTVideo && !scanInfo.scanResult.VideoScanPaths.Contains(filePath))
                            {
                                scanInfo.scanResult.VideoScanPaths.Add(filePath);
                                scanInfo.scanResult.VideoScanSize += (ulong)(fileInfo.Length);
                            }
						}
                        
                        // 검색 Progress, +
                        scanInfo.UpdateStatus.CurNumber += 1;
                        // CurNumber counts every file AddMediaFileEx accepted, including files
                        // already in the database, and is reported against the caller's
                        // TotalCount.
                        if (_progressHandler != null)
                            _progressHandler.Invoke(scanInfo.UpdateStatus.CurNumber, scanInfo.UpdateStatus.TotalCount, scanInfo.UpdateStatus.FileName, scanInfo.UpdateStatus.Message, scanMediaType);

                        Trace.WriteLine("[CTM]scan .. : " + scanInfo.UpdateStatus.CurNumber.ToString() + "," + scanInfo.UpdateStatus.FileName);
                    }
                }
            }
            catch (Exception e) { Trace.WriteLine(e.Message); }
        }

        private struct ScanResultSub
        {
            public ArrayList ScanPath { get; set; }
            public ulong ScanSize { get; set; }
        }
    }
}
