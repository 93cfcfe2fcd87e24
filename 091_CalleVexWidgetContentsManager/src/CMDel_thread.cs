/*
 * Runs a batch media-file deletion on a background STA thread and reports progress and completion
 * back to subscribers. DeleteThread owns the thread and a DeleteWorker, forwards the worker's
 * events, and steers it through the IsSuspend, IsCancel and IsStop flags plus the worker's
 * AutoResetEvent. The worker calls the caller-supplied delete delegate once per path.
 * ScanUpdateState is a separate bindable holder for a current number, total, file name and
 * message.
 */
using System;
using System.Threading;
using System.Timers;
using System.Diagnostics;
using Timer = System.Threading.Timer;
using CalleVex.Common.Util;
using System.Windows;
using CalleVex.Common.Resources;
using System.Printing;
using System.Data.OleDb;
using System.Windows.Threading;
using System.Windows.Controls;
using System.ComponentModel;
using CalleVex.Media;
using System.IO;
using CalleVex.Common;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// DeleteThread
    /// </summary>
    internal class DeleteThread
    {
        public event ProgressChangeEventHandler _progressEvent;
        public event DelCompleteEventHandler _delCompleteEvent;

        /// <summary>
        /// Created anew by each DeleteStart call; the control methods act on whichever worker was
        /// created last.
        /// </summary>
        DeleteWorker _delWorker = null;
        System.Threading.Thread _threadHandleDelete = null;

        public void DeleteStart(DeleteParam delParam)
        {
            _delWorker = new DeleteWorker();
            _delWorker._delCompleteEvent += new DelCompleteEventHandler(DelWorkerCompleteEvent);
            _delWorker._progressEvent += new ProgressChangeEventHandler(DelWorkerProgressEvent);
            // The worker's BackgoundDelete is the thread body, and delParam is passed to it
            // through Start.
            _threadHandleDelete = new System.Threading.Thread(new ParameterizedThreadStart(_delWorker.BackgoundDelete));
            _threadHandleDelete.IsBackground = true;
            _threadHandleDelete.SetApartmentState(ApartmentState.STA);
            _threadHandleDelete.Start(delParam);
        }

        private void DelWorkerProgressEvent(int current, int total, string fileName, string msg, EMediaType mediaType)
        {
            if (_progressEvent != null)
            {
                _progressEvent(current, total, fileName, msg, mediaType);
            }
        }

        /// <summary>
        /// The worker raises this from its own thread, so the Abort below targets the thread that
        /// is running this handler, after subscribers have been told.
        /// </summary>
        private void DelWorkerCompleteEvent(DeleteCompletedArg delResult)
        { 
            if (_delCompleteEvent != null)
            {
                _delCompleteEvent(delResult);
            }

            if (_threadHandleDelete != null)
            {
                _threadHandleDelete.Abort();
                _threadHandleDelete = null;
            }
        }

        /// <summary>
        /// 현재 작업 일시정지
        /// </summary>
        public void Suspend()
        {
            // Only sets the flag; the worker blocks on WaitEvent the next time it checks, before
            // deleting its next file.
            if (_delWorker != null)
            {
                _delWorker.IsSuspend = true;
            }
        }

        /// <summary>
        /// 현재 작업 재개
        /// </summary>
        public void Resume()
        {
            // Clears cancel as well, so a suspended worker resumes deleting. WaitEvent is only
            // created once BackgoundDelete has started running.
            if (_delWorker != null)
            {
                _delWorker.IsSuspend = false;
                _delWorker.IsCancel = false;

                _delWorker.WaitEvent.Set();
            }
        }

        /// <summary>
        /// 중지
        /// </summary>
        public void Abort()
        {
            // Signalling wakes a suspended worker so it can see IsCancel, stop the loop, and still
            // raise the completion event with IsCanceled set.
            if (_delWorker != null)
            {
                _delWorker.IsCancel = true;
                _delWorker.WaitEvent.Set();
            }
        }

        /// <summary>
        /// Unhooks the forwarding handlers before setting IsStop; the worker then returns at its
        /// next check without raising completion.
        /// </summary>
        public void Stop()
        {
            if (_delWorker != null)
            {
                _delWorker._progressEvent -= new ProgressChangeEventHandler(DelWorkerProgressEvent);
                _delWorker._delCompleteEvent -= new DelCompleteEventHandler(DelWorkerCompleteEvent);
                _delWorker.IsStop = true;
            }
        }

        /// <summary>
        /// Waits up to 1000 ms for the worker thread to exit, then aborts it if it is still
        /// running.
        /// </summary>
        public void Join()
        {
            if (_threadHandleDelete != null)
            {
                if (_threadHandleDelete.Join(1000))
                {
                    OBRARENLogger.Log("[CTM] DeleteThread Join Success");
                }
                else
                {
                    OBRARENLogger.Log("[CTM] DeleteThread Join Fail");
                    _threadHandleDelete.Abort();
                }

                _threadHandleDelete = null;
            }
        }

        /// <summary>
        /// Unlike Stop, leaves the event handlers attached, though a stopped worker raises no
        /// completion event anyway.
        /// </summary>
        public void Kill()
        {
            if (_delWorker != null)
            {
                _delWorker.IsStop = true;
            }
        }
    }

    /// <summary>
    /// DeleteWorker
    /// </summary>
    internal class DeleteWorker
    {
        public event ProgressChangeEventHandler _progressEvent;
        public event DelCompleteEventHandler _delCompleteEvent;

        /// <summary>
        /// Read by IsDeleteCancel between files; set from the controlling thread.
        /// </summary>
        public bool IsSuspend { get; set; }

        public bool IsCancel { get; set; } 

        public bool IsStop { get; set; }

        public AutoResetEvent WaitEvent { get; set; }

        /// <summary>
        /// Thread body; param must be a DeleteParam. For each path it reports progress, checks
        /// stop, then cancel or suspend, and only then deletes, so the progress count can run one
        /// ahead of the deletions.
        /// </summary>
        public void BackgoundDelete(object param)
        {
            DeleteParam delParam = (DeleteParam) param;
            IsCancel = false;
            IsSuspend = false;
            IsStop = false;
            
            // Created here rather than in a constructor, so Set calls only work once this thread
            // is running.
            WaitEvent = new AutoResetEvent(false);

            string[] aBrwsDel = delParam.DeleteFileList;
            bool bAllPlaylist = delParam.IsDeleteAllPlaylist;
            bool bDelActual = delParam.IsDeleteActually;
            EMediaType MediaType = delParam.MediaType;

            DeleteMediaFile RemoveMediaFileFunc = delParam.deleteMediaFileFunc;
            // With no delete delegate the thread ends at once and no completion event is raised.
            if (RemoveMediaFileFunc == null)
                return;

            string strMsg = Res.CTM_IsDeleting;
            string strFileName = "";
            string strMark = "";
            int delCount = 0;
            DeleteCompletedArg delResult = new DeleteCompletedArg();
            delResult.MediaType = MediaType;
            Trace.WriteLine("[DB Improv] BackgroundDelete Start");
            try
            {
                for (int i = 0; i < aBrwsDel.Length; i++)
                {
                    strFileName = System.IO.Path.GetFileName(aBrwsDel[i]);

                    if (_progressEvent != null)
                    { 
                        _progressEvent(i + 1, aBrwsDel.Length, strFileName, strMsg, delParam.MediaType);
                    }

                    // Stop leaves with no completion event, unlike cancel, which breaks out of the
                    // loop and reports.
                    if (IsStop)
                    {
                        return;
                    }

                    if (IsDeleteCancel())
                    {
                        break;
                    }

                    // A failing file is logged and skipped without being counted: with five paths
                    // where one throws, delCount ends at 4.
                    try
                    {
                        RemoveMediaFileFunc(aBrwsDel[i], bAllPlaylist, bDelActual, delParam.PlayList);
                    }
                    catch (Exception delEx)
                    {
                        OBRARENLogger.Log(delEx.ToString());
                        continue;
                    }
                    delCount++;
                    Thread.Sleep(1);    // Context Exchange(효과 미미)

                    Trace.WriteLine("Del : " + i.ToString());
                }

            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.ToString());
                OBRARENLogger.Log("[CTM] Delete Thread Aborted");
                return;
            }
            
            Trace.WriteLine("[DB Improv] BackgroundDelete End");

            // strMark stays empty for media types other than music, photo and video.
            if (_delCompleteEvent != null)
            {
                if (MediaType == EMediaType.MUSIC)
                {
                    strMark = Res.CMN_Music;
                }
                else if (MediaType == EMediaType.PHOTO)
                {
                    strMark = Res.CMN_Photo;
                }
                else if (MediaType == EMediaType.VIDEO)
                {
                    strMark = Res.CMN_Video;
                }

                // The count and the media label fill the resource format; IsCanceled tells a
                // cancelled run apart from a finished one.
                delResult.Message = String.Format(Res.CMT_DeleteComplete, delCount, strMark);
                delResult.IsCanceled = IsCancel;
                _delCompleteEvent(delResult);
            }
        }

        /// <summary>
        /// Returns true only when cancel is set; while suspended it blocks until Resume or Abort
        /// signals WaitEvent, then re-checks cancel. Any exception is treated as not cancelled.
        /// </summary>
        private bool IsDeleteCancel()
        {
            try
            {
                if (IsCancel)
                {
                    return true;
                }

                if (IsSuspend)
                {
                    // An AutoResetEvent lets one waiter through per Set and then resets, so a
                    // later Suspend blocks again.
                    WaitEvent.WaitOne();

                    if (IsCancel)
                    {
                        return true;
                    }
                    else
                    {
                        IsSuspend = false;
                        IsCancel = false;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return false;
            }

            return false;
        }
    }

    /// <summary>
    /// Each setter raises PropertyChanged even if the value is unchanged, so bound views refresh on
    /// every assignment.
    /// </summary>
    public class ScanUpdateState : INotifyPropertyChanged
    {
        private int _curNumber;
        private int _totalCount;
        private string _fileName;
        private string _message;

        public int CurNumber
        {
            get { return _curNumber; }
            set
            {
                _curNumber = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CurNumber"));
            }
        }

        public int TotalCount
        {
            get { return _totalCount; }
            set
            {
                _totalCount = value;
                OnPropertyChanged(new PropertyChangedEventArgs("TotalCount"));
            }
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("FileName"));
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Message"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        public override string ToString()
        {
            // Formats all four values, one per line, under Korean labels for serial number, total
            // count, file name and message.
            string message = String.Format("스캔 업데이트 상태\r\n일련번호 : {0}\r\nTotalCount : {1}\r\n파일명 : {2}\r\n메시지 : {3}", CurNumber, TotalCount, FileName, Message);
            return message;
        }
    }
}
