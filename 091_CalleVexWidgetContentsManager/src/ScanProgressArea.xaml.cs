/*
 * Shows scan and import progress inside the main window. UpdateProgress and
 * ShowProgressCompleteMessage may be called from any thread and run their work on the control's
 * dispatcher, where UpdateState and CompleteMessage switch between the scanning grid and the
 * completion grid. Updates with both counts at zero show a shortened folder path; other updates
 * show a message, a position and, optionally, a counter bar. After a completion message, an
 * optional three-second DispatcherTimer collapses the whole control. The cancel button raises the
 * CancelRequested routed event for the host to handle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;
using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Media;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// ScanProgressArea.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ScanProgressArea : UserControl
    {
        /// <summary>
        /// Backs IsCounterProgress, which decides whether the counter bar or the other progress
        /// element is shown.
        /// </summary>
        bool _isCounterProgress = false;

        public ContentsManagerMainWindow MainWnd { get; set; }

        /// <summary>
        /// Direct routing means only handlers attached to this control see the event; it does not
        /// bubble up to the main window.
        /// </summary>
        private static readonly RoutedEvent CancelRequestedEvent =
            EventManager.RegisterRoutedEvent("CancelRequested", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ScanProgressArea));

        public event RoutedEventHandler CancelRequested
        {
            add { AddHandler(CancelRequestedEvent, value); }
            remove { RemoveHandler(CancelRequestedEvent, value); }
        }

        public bool IsCounterProgress
        {
            get
            {
                return _isCounterProgress;
            }
            set
            {
                // Exactly one of the two progress elements ends up visible. The null checks let
                // the property be set before the named elements exist.
                if (value)
                {
                    if (ui_progressCounter != null)
                        ui_progressCounter.Visibility = Visibility.Visible;
                    if (ui_progress != null)
                        ui_progress.Visibility = Visibility.Collapsed;
                }
                else
                {
                    if (ui_progressCounter != null)
                        ui_progressCounter.Visibility = Visibility.Collapsed;
                    if (ui_progress != null)
                        ui_progress.Visibility = Visibility.Visible;
                }
                _isCounterProgress = value;
            }
        }
        
        /// <summary>
        /// The shortened path last shown while scanning, used to skip rewriting the same label
        /// text.
        /// </summary>
        string _sPrevScanPath = string.Empty;

        public ScanProgressArea()
        {
            InitializeComponent();
        }

        protected virtual void OnCancelRequested(RoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ScanProgressArea.CancelRequestedEvent, this);
            OnCancelRequested(newEventArgs);
        }

        #region Progress Close
        DispatcherTimer progressCloseTimer;

        /// <summary>
        /// Runs once: it stops and unhooks the timer and clears the field before collapsing the
        /// control.
        /// </summary>
        void ProgressAreaClose_Tick(object sender, EventArgs e)
        {
            if (progressCloseTimer != null)
            {
                progressCloseTimer.Stop();
                progressCloseTimer.Tick -= new EventHandler(ProgressAreaClose_Tick);
                progressCloseTimer = null;
            }
            Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Internal Function

        public void UpdateProgress(int current, int total, string fileName, string msg, EMediaType mediaType, WorkType type)
        {
            // Invoke blocks the calling thread until the UI has been updated, so a background scan
            // waits here on each report.
            Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
            {
                ScanUpdateState state = new ScanUpdateState();
                state.CurNumber = current;
                state.TotalCount = total;
                state.FileName = fileName;
                state.Message = msg;

                UpdateState(state);
                // Main window views are refreshed only for database scans whose media type is the
                // one on screen. For photos and videos, the album view is rebuilt unless the
                // library shows all items, and each type then runs its empty-library guide check.
                if (type == WorkType.ScanDB && this.MainWnd != null && this.MainWnd.CurrentMediaType == mediaType)
                {
                    switch (mediaType)
                    {
                        case EMediaType.EM_TYPE_AUDIO:
                            this.MainWnd._MusicManagerEx.ShowInfoGuideWhenNoMusicExist();
                            break;
                        case EMediaType.EM_TYPE_IMG:
                            {
                                if (!this.MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.IsAllSelected)
                                {
                                    this.MainWnd.ui_ucLibraryArea.RefreshPhotoAlbumView(true);
                                }
                                this.MainWnd._PhotoManagerEx.ShowInfoGuideWhenNoPhotoExist();
                            }
                            break;
                        case EMediaType.EM_TYPE_VIDEO:
                            {
                                if (!this.MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.IsAllSelected)
                                {
                                    this.MainWnd.ui_ucLibraryArea.RefreshVideoAlbumView(true);
                                }
                                this.MainWnd._VideoManagerEx.ShowInfoGuideWhenNoVideoExist();
                            }
                            break;
                    }
                }
            }));

        }

        public void ShowProgressCompleteMessage(string message, bool isAutoClose)
        {
            // CompleteMessage runs first. With auto close, any earlier timer is stopped before a
            // new 3000 ms one starts, so repeated completions restart the delay instead of
            // stacking timers.
            Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
            {
                CompleteMessage(message);
                if (isAutoClose)
                {
                    StopCloseTimer();
                    progressCloseTimer = new DispatcherTimer();
                    progressCloseTimer.Interval = new TimeSpan(0, 0, 0, 0, 3000);
                    progressCloseTimer.Tick += new EventHandler(ProgressAreaClose_Tick);
                    progressCloseTimer.Start();
                }
            }));
        }

        /// <summary>
        /// Stops a pending auto close and drops the timer, so the area stays visible until it is
        /// hidden another way.
        /// </summary>
        public void StopCloseTimer()
        {
            if (progressCloseTimer != null)
            {
                progressCloseTimer.Stop();
                progressCloseTimer = null;
            }
        }

        public void Close()
        {
            if (progressCloseTimer != null)
            {
                progressCloseTimer.Tick -= new EventHandler(ProgressAreaClose_Tick);
                progressCloseTimer = null;
            }
        }

        #endregion

        #region Sub Function

        /// <summary>
        /// Any update makes the control and its scanning grid visible again, hiding the completion
        /// grid left by CompleteMessage.
        /// </summary>
        internal void UpdateState(ScanUpdateState state)
        {
            if (Visibility != Visibility.Visible)
            {
                Visibility = Visibility.Visible;
            }
            if (ui_grdScanning.Visibility != Visibility.Visible)
            {
                ui_grdScanning.Visibility = Visibility.Visible;
                ui_grdScanComplete.Visibility = Visibility.Hidden;
            }

            // Both counts at zero mark a plain scanning report that carries only a file name.
            if (state.CurNumber == 0 && state.TotalCount == 0) //Scanning
            {
                string path = System.IO.Path.GetDirectoryName(state.FileName);

                string scanningPath = string.Empty;
                string[] strings = new string[1] { @"\" };
                string[] subpaths = path.Split(strings, StringSplitOptions.None);
                // Paths with more than three parts are cut to the first two and the last. For
                // example, D:\Media\Music\Rock\Live splits into five parts and shows as
                // D:\Media\...\Live, while D:\Media\Music has three parts and is shown whole.
                if (subpaths.Length > 3)
                {
                    scanningPath = subpaths[0] + @"\" + subpaths[1] + @"\...\" + subpaths[subpaths.Length - 1];
                }
                else
                {
                    scanningPath = path;
                }


                string musicScanningMsg = string.Format(Res.CTM_FileLoading, Res.CMN_Music);
                string photoScanningMsg = string.Format(Res.CTM_FileLoading, Res.CMN_Photo);
                string videoScanningMsg = string.Format(Res.CTM_FileLoading, Res.CTM_TIP_Video);

                // When the same folder is still being scanned and the label already shows a
                // scanning or loading message, nothing is rewritten, so per-file reports within
                // one folder do not reset the labels.
                if (_sPrevScanPath == scanningPath)
                {
                    if( ui_lblMsg.Text == Res.CTM_Scanning ||
                        ui_lblMsg.Text == musicScanningMsg ||
                        ui_lblMsg.Text == photoScanningMsg ||
                        ui_lblMsg.Text == videoScanningMsg)
                        return;
                }
                ui_lblMsg.Text = Res.CTM_Scanning;
                ui_lblOrder.Text = "";
                ui_lblTitle.Text = scanningPath;
                _sPrevScanPath = scanningPath;
            }
            else
            {
                ui_lblMsg.Text = state.Message;

                //counter mode이면 현재 진행상황을 업데이트 한다.
                if (state.CurNumber == 1 &&
                    state.TotalCount > 0 &&
                    this.IsCounterProgress)
                {
                    // The first item of a known total resets the counter bar to run from 0 to
                    // TotalCount, so each run starts from an empty bar; e.g. item 1 of 40 sets
                    // Maximum to 40.
                    ui_progressCounter.Minimum = ui_progressCounter.Value = 0;
                    ui_progressCounter.Maximum = state.TotalCount;
                    
                }

                // With a known total the position reads like 3/10; otherwise it shows just the
                // current number.
                if (state.TotalCount > 0)
                {
                    ui_lblOrder.Text = state.CurNumber.ToString() + "/" + state.TotalCount.ToString();
                    if (this.IsCounterProgress)
                    {
                        ui_progressCounter.Value = state.CurNumber;
                    }
                }
                else
                {
                    ui_lblOrder.Text = state.CurNumber.ToString();
                }
                ui_lblTitle.Text = state.FileName;
                Trace.WriteLine(state.Message + ", " + state.FileName);
            }
        }

        internal void CompleteMessage(string msg)
        {
            Trace.WriteLine("ScanProgressArea->CompleteMessage() excute .. ");

            // Pauses the other progress element and swaps to the completion grid, where the
            // message appears; UpdateState swaps back on the next report.
            ui_progress.Pause();

            ui_grdScanning.Visibility = Visibility.Hidden;
            ui_grdScanComplete.Visibility = Visibility.Visible;

            ui_tbkMessage.Text = msg;
        }

        #endregion
    }
}
