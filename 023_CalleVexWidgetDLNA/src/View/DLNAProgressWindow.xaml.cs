/*
 * Shows a progress popup while a list of media files is downloaded from a media server to a local
 * folder or uploaded to a server. The transfer work is supplied from outside through the four
 * delegate properties. The constructor chosen sets the direction and signals an AutoResetEvent. On
 * Loaded, one background thread walks the list, calls the transfer delegate for each file and
 * polls progress into the bar once a second. Closing or Cancel asks for confirmation while the
 * transfer runs, then sets isExit and calls the stop delegate; the worker closes the SubFrame when
 * the list is done.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using CalleVex.Media;
using CalleVex.Widget.DLNA.ViewModels;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Events;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// DLNAProgressWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DLNAProgressWindow : UserControl
    {
        //UI와 분리해서 파일 다운로드를 하기 위함
        //DLNA-Widget에서 다운로드 할 때와 업로드 할 떄의 파라미터를 별도로 만듦

        //DWI 다운로드, DTI 업로드와 관계된 delegate
        public delegate bool DownloadFile(string path, string itemUri, string title, string mime, out int id);
        /// <summary>
        /// The download delegate returns through out id the handle later passed to
        /// ProgressPosition; uploads set no handle, so their progress queries use 0. A false return
        /// from any transfer delegate marks the current file FAILED.
        /// </summary>
        public delegate bool UploadFile(string fileName, string ItemPath, string dmsUdn);
        public delegate bool ProgressPosition(int id, out long total_size, out long cur_size);
        public delegate bool StopDownloadUpload();

        //SubFrame 은 기존에 사용되던거 그대로 사용함
        SubFrame hm;

        public SubFrame SubFrameInstance
        {
            get { return hm; }
            set { hm = value; }
        }

        //Delegate 변수일 뿐임
        private DownloadFile downloadFileMethod;
        private UploadFile uploadFileMethod;
        private ProgressPosition progressPositionMethod;
        private StopDownloadUpload stopDownloadUploadMethod;

        public DownloadFile DownloadFileMethod
        {
            get { return downloadFileMethod; }
            set { downloadFileMethod = value; }
        }

        public UploadFile UploadFileMethod
        {
            get { return uploadFileMethod; }
            set { uploadFileMethod = value; }
        }
        public ProgressPosition ProgressPositionMethod
        {
            get { return progressPositionMethod; }
            set { progressPositionMethod = value; }
        }
        public StopDownloadUpload StopDownloadUploadMethod
        {
            get { return stopDownloadUploadMethod; }
            set { stopDownloadUploadMethod = value; }
        }

        /// <summary>
        /// FileTransferMode 파일 다운로드/ 업로드 진행사항을 저장
        /// </summary>
        public enum TransferMode
        {
            /// <summary>
            /// The worker resets the mode to WAITING for each file and sets TRANSFERRING before the
            /// transfer call; polling for that file continues until the mode becomes COMPLETE or
            /// FAILED.
            /// </summary>
            Transfer_COMPLETE = 0, // 완료
            Transfer_FAILED = 1, // 실패
            Transfer_TRANSFERRING = 2, // 진행중
            Transfer_WAITING = 3
        };

        //다운로드/업로드 완료 여부
        private bool isCompleted;

        //다운로드 업로드 여부(다운로드 True, 업로드 False)
        private bool isDownloadProgress;

		/// <summary>
		/// Items are read as MediaElement: title, ItemUri and Mime for downloads, FileName and
		/// ItemPath for uploads, FileSizeValue for the bar and MediaType for the counters.
		/// </summary>
		private readonly ArrayList _fileList;
        private readonly string dirName;
        private readonly string dmsName;
        private readonly string downloadPath;
        private readonly string uploadUdn;

        /// <summary>
        /// Set only by a confirmed cancel. The worker checks it before each next file, so the
        /// current file first leaves polling through the FAILED mode and no later file starts.
        /// </summary>
        public bool isExit = false;

        /// <summary>
        /// AutoReset 변수 다운로드/업로드 시작 관리
        /// </summary>
        private AutoResetEvent _autoRE = new AutoResetEvent(false);
        /// <summary>
        /// The first Loaded consumes the reset event and creates this thread; the consumed event
        /// and the non-null thread both keep a later Loaded from starting a second worker.
        /// </summary>
        private Thread _DownloadFileThread = null;  //  파일 다운로드 쓰레드        
        private long totalFileSize = 0;

        private TransferMode fileTransferMode = TransferMode.Transfer_WAITING;
        /// <summary>
        /// The three counters below count, by media type, only files whose mode ended as COMPLETE.
        /// </summary>
        public int file_number = 0;
        public int video_number = 0;
        public int image_number = 0;
        public int sound_number = 0;
        /// <summary>
        /// True while the cancel confirmation box is open, so PreviewClose refuses any close
        /// request that arrives meanwhile.
        /// </summary>
        private bool bCancelPopup = false;

        /// <summary>
        /// 컨텐츠 다운로드를 위한 생성자
        /// </summary>
        public DLNAProgressWindow(string path, ArrayList fileList, long totalSize, string DmsName)
        {
            // dirName is the text after the last backslash, so "C:\Media\Album" gives "Album";
            // with no backslash, LastIndexOf returns -1 and the whole path is kept.
            this.InitializeComponent();
            this.isDownloadProgress = true;

            this.downloadPath = path;
            this.dirName = path.Substring(path.LastIndexOf("\\") + 1);
            this.dmsName = DmsName;

            this._fileList = fileList;
            file_number = fileList.Count;
			this._autoRE.Set();
        }

        /// <summary>
        /// 서버에 파일 업로드를 위한 생성자
        /// </summary>
        public DLNAProgressWindow(DMSElement de, ArrayList fileList)
        {
            this.InitializeComponent();
            this.isDownloadProgress = false;

            this.uploadUdn = de.UDN;
            this.dmsName = de.NAME;            
            this._fileList = fileList;            

            file_number = fileList.Count;
            // Sums every file's size to form the progress bar range; each item must be a
            // MediaElement or the foreach cast throws.
            foreach (MediaElement fi in this._fileList) totalFileSize += fi.FileSizeValue;

            _autoRE.Set();
        }

        /// <summary>
        /// Any call ends the worker's polling for the current file. true records COMPLETE, which
        /// lets the file count in the type totals; false records FAILED.
        /// </summary>
        public void SetDownloadUploadState(bool complete)
        {
            if (complete)
            {
                this.fileTransferMode = TransferMode.Transfer_COMPLETE;
            }
            else
            {
                this.fileTransferMode = TransferMode.Transfer_FAILED;
            }
        }

		private void SetDisplayWindow(bool complete)
		{
            // Runs synchronously on the grid's dispatcher, so the worker or the UI thread can call
            // it; the status text depends on direction, and the bar is reset to 0 with
            // totalFileSize as its maximum.
            ui_grdProgress.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
            {
                if (this.isDownloadProgress)
                {
                    this.ui_lblDownloadStatus.Text = string.Format(Res.CMN_DownloadingMsg, this.dmsName, this.dirName); // 다운로드 중...
                }
                else
                {
                    this.ui_lblDownloadStatus.Text = string.Format(Res.CHW_UploadingMsg, this.dmsName); // 업로드 중...
                }

                this.ui_prgDownloadFile.Visibility = System.Windows.Visibility.Collapsed;
                this.ui_prgUploadFile.Visibility = System.Windows.Visibility.Visible;

                this.ui_prgDownloadFile.Minimum = 0;
                this.ui_prgDownloadFile.Value = 0;
                this.ui_prgDownloadFile.Maximum = this.totalFileSize;
            }
            ));
		}

        private void DisplayFileStatus(int current, int max)
		{
            string format = "{0}/{1}";
            // Invoke blocks the worker until the label updates; the text reads "2/5" for the
            // second of five files, and is written only while the label is visible.
            this.ui_lblFileStatus.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (this.ui_lblFileStatus.Visibility == Visibility.Visible)
                {
                    this.ui_lblFileStatus.Text = string.Format(format, current, max);
                }
            }));
		}

        //파일 다운로드/업로드 체크하는 Task Handler의 호출 지점
        private void ProcessAsyncCallback(IAsyncResult iAR)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => ProcessEndInvoke(iAR)));
        }
        
        //파일 다운로드/업로드 EndInvoke
        private void ProcessEndInvoke(IAsyncResult iAR)
        {
            try
            {
                UploadFile ac = (UploadFile)iAR.AsyncState;
                ac.EndInvoke(iAR);                
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        //파일 다운로드/업로드 주요 로직 dwi/dti에서 각각 선언받은 delegate를 사용함
        //파일 다운로드/업로드 Api를 호출함과 동시에 ProgressPosition을 통해 진행중임을 표시
        private object UploadDownloadFile()
        {            
            try
            {
                // If both delegates are set, only downloadFileMethod is called for each file; if
                // neither is set, no file is processed and completion is marked straight away.
                if (this.downloadFileMethod != null || this.UploadFileMethod != null)
                {                    
                    // Holds the bytes of every file already handled, whether it succeeded or not;
                    // the bar shows this plus the current file's progress. For example, after
                    // files of 3,000,000 and 2,000,000 bytes, a third file reporting 1,000,000
                    // puts the bar at 6,000,000.
                    long cur_progress = 0;

                    for (int idx = 0; idx <this._fileList.Count && isExit == false; idx++)
					{
                        // Reset for each file so the previous file's COMPLETE or FAILED does not
                        // carry over.
                        this.fileTransferMode = TransferMode.Transfer_WAITING;

                        MediaElement fileInfo = this._fileList[idx] as MediaElement;
                        Global.DebugLog("UploadDownloadFile [" + fileInfo.title + "] start: "
                            + fileInfo.FileSizeValue.ToString());
                        this.DisplayFileStatus(idx + 1, this._fileList.Count);
                        this.ui_lblFileName.Dispatcher.Invoke(DispatcherPriority.Normal,
                            new Action(delegate() { this.ui_lblFileName.Text = fileInfo.title; }));

                        int id = 0;
                        //DWI의 경우 호출
                        if (this.downloadFileMethod != null)
                        {
                            this.fileTransferMode = DLNAProgressWindow.TransferMode.Transfer_TRANSFERRING; 
                            if (this.downloadFileMethod(this.downloadPath, fileInfo.ItemUri, fileInfo.title, fileInfo.Mime, out id) == false)
                            {
                                this.fileTransferMode = DLNAProgressWindow.TransferMode.Transfer_FAILED;
                            }
                        }
                        //DTI 의 경우 호출
                        else if (this.UploadFileMethod != null)
                        {
                            this.fileTransferMode = DLNAProgressWindow.TransferMode.Transfer_TRANSFERRING; 
                            if (this.uploadFileMethod(fileInfo.FileName, fileInfo.ItemPath, this.uploadUdn) == false)
                            {
                                this.fileTransferMode = DLNAProgressWindow.TransferMode.Transfer_FAILED;
                            }
                        }

                        if (this.fileTransferMode != DLNAProgressWindow.TransferMode.Transfer_FAILED)
                        {
                            do
                            {
                                long total_size = 0;
                                long cur_size = 0;

                                if (this.ProgressPositionMethod != null)
                                {
                                    // A false result from the progress query marks the file FAILED
                                    // and leaves the loop at once, without updating the bar.
                                    if (this.ProgressPositionMethod(id, out total_size, out cur_size) == false)
                                    {
                                        this.fileTransferMode = DLNAProgressWindow.TransferMode.Transfer_FAILED;
                                        break;
                                    }
                                }
                                else
                                {
                                    total_size = 100000;
                                    if (cur_progress + cur_size + total_size < cur_progress + fileInfo.FileSizeValue)
                                    {
                                        cur_size += total_size;
                                    }
                                    else
                                    {
                                        cur_size = fileInfo.FileSizeValue;
                                    }
                                }

                                this.ui_prgDownloadFile.Dispatcher.Invoke(DispatcherPriority.Normal,
                                    new Action(delegate() { this.ui_prgDownloadFile.Value = cur_progress + cur_size; }));
                                
                                // Progress is sampled once a second. The loop runs at least once,
                                // and stops after the pass in which the mode leaves TRANSFERRING
                                // through SetDownloadUploadState, a failed query or a confirmed
                                // cancel.
                                Thread.Sleep(1000);
                            }
                            while (this.fileTransferMode == DLNAProgressWindow.TransferMode.Transfer_TRANSFERRING);

                            Thread.Sleep(500);
                            
                            // Only COMPLETE changes the counters; a FAILED file, or a type other
                            // than Video, Sound or Photo, leaves them unchanged.
                            if (this.fileTransferMode == DLNAProgressWindow.TransferMode.Transfer_COMPLETE)
                            {
                                switch (fileInfo.MediaType)
                                {
                                    case EMediaType.Video:
                                        video_number ++;
                                        break;
                                    case EMediaType.Sound:
                                        sound_number ++;
                                        break;
                                    case EMediaType.Photo:
                                        image_number ++;
                                        break;
                                }
                            }
                        }

                        // Added even for failed or cancelled files, so the bar moves past each
                        // file's full size before the next one starts.
                        cur_progress += fileInfo.FileSizeValue;

                        Global.DebugLog("UploadDownloadFile [" + fileInfo.title + "] " +  this.fileTransferMode.ToString());
                        this.ui_prgDownloadFile.Dispatcher.Invoke(
                            DispatcherPriority.Normal, new Action(delegate() { this.ui_prgDownloadFile.Value = cur_progress; }));
					}
                }

                // Reached after the loop ends for any reason, including a cancel; an exception in
                // the loop skips this, and isCompleted stays false.
                isCompleted = true;
            }
            catch (Exception e1)
            {
                Global.DebugLog(e1.ToString());
            }

            return true;
        }

        public void DownloadThread()
        {
            // Runs on the background thread. Invoke at ContextIdle waits until the UI is idle and
            // closes the SubFrame, and only then lets the thread end.
            this.UploadDownloadFile();

            SubFrameInstance.Dispatcher.Invoke(DispatcherPriority.ContextIdle,
                new Action(() =>
                {
                    SubFrameInstance.Close();
                }));
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The constructor already set the event, so the first Loaded gets it at once; because
            // WaitOne resets it, a repeated Loaded times out after 100 ms and returns.
            if (!this._autoRE.WaitOne(100, false)) return;

            if (_DownloadFileThread != null) return;

            isCompleted = false;
            SetDisplayWindow(isCompleted);
                
            ThreadStart start = new ThreadStart(DownloadThread);
        
            //파일 다운로드 시작
            _DownloadFileThread = new Thread(start);
            _DownloadFileThread.IsBackground = true;
            _DownloadFileThread.Start();

            // Close requests from the hosting SubFrame, taken from MainSubFrameProperty, are
            // routed to PreviewClose, which can refuse them by setting ContinueEvent to false.
            SubFrame sf = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            if (sf != null)
            {
                sf.PreviewClose += new FeedbackEventHandler(this.PreviewClose);
            }
        }
        	
        private void PreviewClose(object obj, FeedbackEventArgs args)
        {
            // Popup의 Close버튼을 클릭한 경우 Handler 실행
            // 다운로드/업로드 중 단순 팝업 창 종료 창 사용자 확인 팝업 창 표시
            // 다운로드/업로드 중 팝업 창 종료 시 isExit true 변경 및 다운로드/업로드 종료
            // 다운로드/업로드 성공 시에는 팝업창 종료 기존 처리 유지

            try
            {
                // While a transfer runs, closing asks for confirmation. Yes marks the file FAILED,
                // sets isExit, calls the stop delegate and lets the close go on; No refuses the
                // close.
                if (isExit == false && isCompleted == false)
                {
                    bCancelPopup = true;
                    string text = Res.DTR_Transfer_Failed + "\n" + Res.DTR_Transfer_IsCancel;
                    MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), text, Res.DTR_TRANSFER_CANCEL, MessageBoxOption.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        fileTransferMode = DLNAProgressWindow.TransferMode.Transfer_FAILED;
                        isExit = true;
                        StopDownloadUploadMethod();
                    }

                    else
                    {
                        if (!isCompleted)
                        {
                            bCancelPopup = false;
                            args.ContinueEvent = false;
                            return;
                        }
                    }
                    bCancelPopup = false;

                    Global.DebugLog("PreviweClose_Failed");
                }
                else
                {
                    Global.DebugLog("PreviweClose_Exit :" + isExit.ToString() +
                        ", Completed : " + isCompleted.ToString() + ", CancelPopup : " + bCancelPopup.ToString());

                    // Escape 클릭에 의한 Popup 강제 종료 시 예외처리 추가(DRAPILog도 빈번하게 발생함)
                    if (bCancelPopup)
                    {
                        // Reached when a close arrives while the confirmation box is still open,
                        // for example from Escape; that close is refused.
                        args.ContinueEvent = false;
                        return;
                    }
                    
                    // After a confirmed cancel the worker may still be finishing, so the close is
                    // refused until isCompleted is set; the worker's own Close in DownloadThread
                    // then ends the popup.
                    if (!isCompleted)
                    {
                        // 포토 홈 진입 후 빠르게 종료 시 예외처리
                        args.ContinueEvent = false;
                        return;
                    }

                    _autoRE.Close();
                }
            }
            catch (Exception e1)
            {
                Global.DebugLog(e1.ToString());
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // BtnCancel 은 사용자가 해당 팝업 창을 강제 종료시키고자 할 때 발생하는 event handler                       

            try
            {
                // Asks the same confirmation as PreviewClose; answering No leaves isExit and
                // isCompleted false, so the popup stays open.
                if (isExit == false && isCompleted == false)
                {
                    bCancelPopup = true;
                    string text = Res.DTR_Transfer_Failed + "\n" + Res.DTR_Transfer_IsCancel;
                    MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), text, Res.DTR_TRANSFER_CANCEL, MessageBoxOption.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        fileTransferMode = DLNAProgressWindow.TransferMode.Transfer_FAILED;
                        isExit = true;
                        StopDownloadUploadMethod();
                    }

                    bCancelPopup = false;
                }

                // Closes right away after a confirmed cancel or once the transfer is complete; if
                // PreviewClose is attached to this SubFrame and the worker has not finished, it
                // refuses this close as described there.
                if (isExit == true || isCompleted == true)
                {
                    SubFrameInstance.Dispatcher.Invoke(DispatcherPriority.ContextIdle,
                        new Action(() => 
                        {
                            SubFrameInstance.Close();
                    }));
                }

            }
            catch (Exception e1)
            {
				Global.DebugLog(e1.ToString());
            }
        }
	}
}
