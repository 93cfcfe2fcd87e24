/*
 * Runs the CD ripping progress page: when it loads it picks one of two ripping paths based on the
 * output format, combines per-track progress into an overall bar, and tags and registers each
 * finished file. MP3, OGG and WMA are ripped one track at a time through CDRipWrapper, which
 * reports through window messages caught by a hook on the main window. Other formats subscribe to
 * the view model's audio grabber events instead. Both paths meet in OnBurnProgressEvent, which
 * turns a track percent and a 1-based track index into an overall percentage and updates controls
 * through the dispatcher. _curIndex, _curPercent, isCanceled and _isBassMode are shared across
 * these paths, and cancel, close and unload each undo whichever path was set up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using AMG.Lasso;

using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

using File = System.IO.File;

namespace CalleVex.Widget.CDRip
{
    public partial class ProcessingRipping : UserControl
    {
        /// <summary>
        /// Window message ids that WndProc matches for the progress and error notifications of the
        /// message-based ripping path.
        /// </summary>
        private const int WM_CD_LIST = 1264;
        private const int WM_RIPPING_PROGRESS = 1265;
        private const int WM_RIPPING_ERROR = 1266;

        /// <summary>
        /// Must be assigned before the control loads, because Loaded and Initialize dereference
        /// ViewModel without a null check and InitBass hooks _MainWindow.
        /// </summary>
        public CDRipMainWindow _MainWindow = null;
        public CDRipMainWindowViewModel ViewModel = null;

        /// <summary>
        /// Also required before Loaded, which subscribes to its PreviewClose and Closed events.
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// Set by CancelRipping; OnBurnProgressEvent then ignores progress, and WndProc stops
        /// advancing to the next track.
        /// </summary>
        private bool isCanceled = false;
        /// <summary>
        /// Seconds counted by _timer since Initialize; WriteTimeLog formats it.
        /// </summary>
        private int _EllapsedTimeSecond = 0;
        private int _ellapsedRippingTime = 0;

        private DispatcherTimer _timer = null;
        private DispatcherTimer _rippingTimer = null;

        /// <summary>
        /// Non-null while the WndProc hook is installed on the main window; DeInitBass resets it to
        /// null.
        /// </summary>
        private System.Windows.Interop.HwndSource _hWndSource = null;
        /// <summary>
        /// Set only in InitBass and never cleared, so it marks the control as using the message
        /// path for its whole life.
        /// </summary>
        private bool _isBassMode = false;

        /// <summary>
        /// Output file names, indexed in parallel with ViewModel._rippingItemsReal by _curIndex; it
        /// is only created empty here, so entries must be added before ripping starts.
        /// </summary>
        public List<string> _targetNames;
        /// <summary>
        /// Zero-based index of the track being ripped on the message path.
        /// </summary>
        private int _curIndex = 0;

        /// <summary>
        /// Progress is counted as 100 units per track, so three tracks give a maximum of 300.
        /// </summary>
        public int ProgressValue { get; set; }
        public int ProgressMaxValue { get; set; }

        /// <summary>
        /// isRegisted makes OnCompressionEvent's completion step run at most once.
        /// </summary>
        private bool isStarted = false;
        private bool isRegisted = false;

        /// <summary>
        /// Set when a track or the whole rip completes; Unloaded only notifies the content manager
        /// when this is true and the status is SUCCESS.
        /// </summary>
        private bool isPopup = false;

        /// <summary>
        /// Drive index passed to CDRip_RippingData.
        /// </summary>
        public int _CD_Index { get; set; }
        /// <summary>
        /// Last percent received in WndProc, used to drop repeated progress messages.
        /// </summary>
        int _curPercent = 0;

        /// <summary>
        /// Number of items to rip, shown as the total in the "(n/total)" status text.
        /// </summary>
        private int RippingCount { get; set; }

        /// <summary>
        /// Maps the quality setting to kbps; any quality outside the four cases keeps the default
        /// 128. For example HIGH1 gives 256, which the MP3HD encoder receives as 256000.
        /// </summary>
        private int Bitrate
        {
            get
            {
                int converted = 128;

                switch (ViewModel._musicQuality)
                {
                    case MusicQuality.LOW:
                        converted = 128;
                        break;
                    case MusicQuality.NORMAL:
                        converted = 192;
                        break;
                    case MusicQuality.HIGH1:
                        converted = 256;
                        break;
                    case MusicQuality.HIGH2:
                        converted = 320;
                        break;
                }

                return converted;
            }
        }

        /// <summary>
        /// Only wires the lifecycle handlers; all real setup waits for Loaded, because ViewModel
        /// and SubFrameInstance are assigned after construction.
        /// </summary>
        public ProcessingRipping()
        {
            this.InitializeComponent();
            _targetNames = new List<string>();
            this.Loaded += ProcessingRipping_Loaded;
            this.Unloaded += ProcessingRipping_Unloaded;
        }

        /// <summary>
        /// Sizes the bar at 100 per item, so 4 items give Maximum 400. The stop button stays
        /// disabled until the first progress report enables it.
        /// </summary>
        private void Initialize()
        {
            try
            {
                RippingCount = ViewModel._rippingItemsReal.Count;
                this.ui_prgRippingProgress.Maximum = ViewModel._rippingItemsReal.Count * 100;
                this.ui_prgRippingProgress.Value = 0;
                this.ui_btnStopBurning.IsEnabled = false;

                ProgressValue = 0;
                ProgressMaxValue = ViewModel._rippingItemsReal.Count * 100;

                StartTimer();
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        /// <summary>
        /// Grabber path: if audioGrabber is null nothing is subscribed, and no progress ever
        /// arrives.
        /// </summary>
        private void InitGrabberEvnet()
        {
            try
            {
                if (ViewModel.audioGrabber != null)
                {
                    ViewModel.audioGrabber.OnBurnProgressEvent += OnBurnProgressEvent;
                    ViewModel.audioGrabber.OnCompressionEvent += OnCompressionEvent;
                    ViewModel.audioGrabber.OnFinishEvent += OnFinishEvent;
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        /// <summary>
        /// Removes the same three handlers; cancel, close and unload may each call this, so it can
        /// run more than once.
        /// </summary>
        private void DeInitGrabberEvent()
        {
            try
            {
                if (ViewModel.audioGrabber != null)
                {
                    ViewModel.audioGrabber.OnBurnProgressEvent -= OnBurnProgressEvent;
                    ViewModel.audioGrabber.OnCompressionEvent -= OnCompressionEvent;
                    ViewModel.audioGrabber.OnFinishEvent -= OnFinishEvent;
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        /// <summary>
        /// Sets up the message path and starts ripping the first track.
        /// </summary>
        private void InitBass()
        {
            try
            {
                // Removes any earlier hook first, so WndProc is not hooked twice and does not
                // receive each message twice.
                if (_hWndSource != null)
                    DeInitBass();

                // FromVisual yields null if the main window has no presentation source yet;
                // AddHook then throws, and the error ends in the catch popup.
                _hWndSource =
                        PresentationSource.FromVisual(_MainWindow) as System.Windows.Interop.HwndSource;
                _hWndSource.AddHook(this.WndProc);
                _isBassMode = true;

                // The hooked window's handle goes to CDRip_Init, and WndProc listens on that same
                // window for the progress and error messages.
                CDRipWrapper.CDRip_Init(_hWndSource.Handle);

                StartBassRipping();
            }
            catch (Exception ex)
            {
                WriteError(ex);

                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Message
                    , string.Format("Message:{0}\r\nStactrace:{1}", ex.Message, ex.StackTrace)
                    , Res.CDR_MainTitle, MessageBoxOption.OKOnly);
            }
        }

        /// <summary>
        /// Unhooks WndProc. The finally clears _hWndSource even on failure, so later calls return
        /// early and a new InitBass starts clean.
        /// </summary>
        private void DeInitBass()
        {
            try
            {
                if (_hWndSource == null)
                    return;
                _hWndSource.RemoveHook(this.WndProc);
            }
            catch (Exception ex)
            {
                WriteError(ex);

                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Message
                    , string.Format("Message:{0}\r\nStactrace:{1}", ex.Message, ex.StackTrace)
                    , Res.CDR_MainTitle, MessageBoxOption.OKOnly);
            }
            finally
            {
                _hWndSource = null;
            }
        }

        /// <summary>
        /// Rips the single track at _curIndex; WndProc calls this again for the next track after
        /// each success.
        /// </summary>
        private void StartBassRipping()
        {
            // Format code: MP3 0, OGG 1, WMA 2. Loaded enters this path only for these three
            // types.
            int Brate = 0;
            if (ViewModel._musicType == MusicType.MP3)
                Brate = 0;
            else if (ViewModel._musicType == MusicType.OGG)
                Brate = 1;
            else if (ViewModel._musicType == MusicType.WMA)
                Brate = 2;

            // After a device error, no further track is started.
            if (ViewModel.RipStatusProperty == RippStatus.ERROR)
                return;


            try
            {
                // Both lists are indexed by _curIndex, so an out-of-range index throws and is
                // reported by the popup. TrackNumber minus one is passed, so track 1 is sent as 0.
                CDRipWrapper.CDRip_RippingData(this._CD_Index
                    , _targetNames[_curIndex]
                    , ViewModel._rippingItemsReal[_curIndex].TrackNumber - 1
                    , 0
                    , this.Bitrate
                    , Brate);
            }
            catch (Exception e)
            {
                WriteError(e);
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Message
                    , string.Format("Message:{0}\r\nStactrace:{1}", e.Message, e.StackTrace)
                    , Res.CDR_MainTitle, MessageBoxOption.OKOnly);
            }
        }
        /// <summary>
        /// Cancels encoding before removing the hook; used by CloseWindow and by the device-error
        /// branch.
        /// </summary>
        public void StopBassRipping()
        {
            try
            {
                CDRipWrapper.CDRip_CancelEncoding();
                DeInitBass();
            }
            catch (Exception ex)
            {
                WriteError(ex);

                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Message
                    , string.Format("Message:{0}\r\nStactrace:{1}", ex.Message, ex.StackTrace)
                    , Res.CDR_MainTitle, MessageBoxOption.OKOnly);
            }
        }

        #region RippingTimer
        /// <summary>
        /// One-second timer that counts _ellapsedRippingTime; StartRippingTimer creates it lazily.
        /// </summary>
        private void InitRippingTimer()
        {
            _rippingTimer = new DispatcherTimer();
            _rippingTimer.Interval = new TimeSpan(0, 0, 1);
            _rippingTimer.Tick += new EventHandler(_rippingTimer_Tick);
        }

        /// <summary>
        /// A new delegate for the same method and target still unsubscribes the original handler,
        /// because delegates compare by target and method.
        /// </summary>
        private void DeInitRippintTimer()
        {
            if (_rippingTimer == null)
                return;
            _rippingTimer.Tick -= new EventHandler(_rippingTimer_Tick);
            _rippingTimer = null;
        }

        /// <summary>
        /// Returns early if the timer is already running, so repeated calls do not restart it.
        /// </summary>
        private void StartRippingTimer()
        {
            if (_rippingTimer == null)
            {
                InitRippingTimer();
            }
            if (_rippingTimer.IsEnabled)
                return;

            _rippingTimer.IsEnabled = true;
            _rippingTimer.Start();
            
            WriteLog("StartRippingTimer()");
        }

        /// <summary>
        /// Resets the elapsed count, so every start counts from zero.
        /// </summary>
        private void StopRippintTimer()
        {
            if (_rippingTimer == null)
                return;
            if (!_rippingTimer.IsEnabled)
                return;

            _rippingTimer.IsEnabled = false;
            _rippingTimer.Stop();
            _ellapsedRippingTime = 0;
            
            WriteLog("StoptRippingTimer()");
        }

        void _rippingTimer_Tick(object sender, EventArgs e)
        {
            _ellapsedRippingTime++;
            WriteLog(string.Format("Elapsed Time:{0}", _ellapsedRippingTime));
        }
        #endregion

        /// <summary>
        /// Handles the ripping library's messages. wParam is a status code: 0 is progress and 1 is
        /// end of track, which is a cancel or a success depending on lParam. lParam is treated as a
        /// percent. Codes 2 and 3 pass the filters and are logged and marked handled, but nothing
        /// else happens for them.
        /// </summary>
        public IntPtr WndProc(
            IntPtr hwnd
            , int msg
            , IntPtr wParam
            , IntPtr lParam
            , ref bool handled)
        {
            if (msg == WM_RIPPING_PROGRESS)
            {
                // Codes above 3 are ignored.
                if (wParam.ToInt32() > 3)
                    return IntPtr.Zero;

                // 리핑률이 0 최종리핑률 100 이면 리핑성공했다
                if (wParam.ToInt32() == 0 && lParam.ToInt32() == 100)
                {
                    

                    return IntPtr.Zero;
                }

                // A repeated percent is dropped before any UI update: if 40 was stored and another
                // 40 arrives, the method returns.
                if (_curPercent != lParam.ToInt32())
                {
                    _curPercent = lParam.ToInt32();
                }
                else
                {
                    // 리핑성공했으면 더 이상 리핑하지 않는다
                    if (lParam.ToInt32() == 100 && _curPercent == 0)
                    {
                        return IntPtr.Zero;
                    }
                    return IntPtr.Zero;
                }

                WriteLog(string.Format("WndProc()-Percent:{0:d},wParam:{1:d},File-{2},Count:{3:d}"
                    , lParam.ToInt32(), wParam.ToInt32(), _targetNames[_curIndex].ToString(), _targetNames.Count));

                //Ripping Progress
                handled = true;
                // Progress: _curIndex+1 is passed so OnBurnProgressEvent's 1-based arithmetic
                // holds. With _curIndex 1 and lParam 30, totalPercent becomes 130.
                if (wParam.ToInt32() == 0)
                {
                    this.OnBurnProgressEvent(
                        lParam.ToInt32()
                        , 0
                        , RippingCount
                        , _curIndex + 1
                        , _targetNames[_curIndex]);
                }
                //Cancel
                else if (wParam.ToInt32() == 1)
                {
                    // End of track: the final percent is reported first so the bar reflects it.
                    this.OnBurnProgressEvent(
                            lParam.ToInt32(),
                            0,
                            RippingCount,
                            _curIndex + 1,
                            _targetNames[_curIndex]);

                    if (_rippingTimer != null)
                    {
                        if (_rippingTimer.IsEnabled)
                            StopRippintTimer();
                    }
                    // An end-of-track code below 100 is treated as a canceled rip.
                    if (lParam.ToInt32() < 100)
                    {
                        SetStatusText(Res.CDR_MSG_CANCEL);
                        SetDiscRippingUIStatus(DiscRippingUIStatus.DiscFail);
                    }
                    else // 리핑성공
                    {
                        // Reset so that the next track's 100 is not dropped by the duplicate check
                        // above as a repeat of this one.
                        _curPercent = 0;
                        isPopup = true;
                        if (ViewModel._rippingItemsReal == null)
                            return IntPtr.Zero;
                        // Guards the index before reading the item.
                        if (ViewModel._rippingItemsReal.Count > _curIndex)
                        {
                            RippingItem item
                                = ViewModel._rippingItemsReal[_curIndex];
                            WriteLog(string.Format("Ripping Success:{0}", item._reNamed));
                            // AfterRipping queues its work at background priority, so tagging and
                            // registration run after this handler returns.
                            this.AfterRipping(item);
                            // Moves to the next track unless canceled or on the last one; the next
                            // rip starts synchronously inside this message handler.
                            if (!isCanceled && _curIndex != ViewModel._rippingItemsReal.Count - 1)
                            {
                                _curIndex++;
                                StartBassRipping();
                            }
                            else // 이후 리핑 리스트가 없다 리핑 오버 완료
                            {
                                // Leaving handled false lets the final message continue to other
                                // hooks and the window procedure.
                                handled = false;
                            }
                        }
                    }
                }
            }
            //Device Not Ready
            else if (msg == WM_RIPPING_ERROR)
            {
                // Device error: mark ERROR first so StartBassRipping refuses further tracks.
                handled = true;
                ViewModel.RipStatusProperty = RippStatus.ERROR;
                StopBassRipping();

                WidgetEventAgent.MessageBoxPopup(this
                    , TypedMessagePanel.MessageType.Message
                    , Res.CDR_DEVICE_ERROR
                    , Res.CDR_MainTitle
                    , MessageBoxOption.OKOnly);

                // CloseWindow runs StopBassRipping again; the hook removal is skipped that time
                // because _hWndSource is already null.
                CloseWindow();
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Grabber-path per-file callback; curIdx is 1-based, so curIdx 3 reads item index 2.
        /// Button changes go through Dispatcher.Invoke so this can run on any thread.
        /// </summary>
        private void OnCompressionEvent(int percent, int totalCount, int curIdx, string fileName)
        {
            try
            {
                RippingItem item = ViewModel._rippingItemsReal[curIdx - 1];

                //레코딩 시작시 버튼 비활성화
                Dispatcher.Invoke(new Action(() =>
                {
                    this.ui_btnStopBurning.IsEnabled = false;
                }));

                //File이 완료되면 파일 태깅을 한다
                if (percent == 100)
                {
                    AfterRipping(item);
                }

                //100% 이면 파일 등록과 완료처리를 한다
                if (percent == 100 && totalCount == curIdx && !isRegisted)
                {
                    isRegisted = true;
                    Dispatcher.Invoke(new Action(() =>
                    {
                        this.ui_btnStopBurning.IsEnabled = true;
                    }));
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        /// <summary>
        /// Shared progress sink for both paths: it computes the overall percent, updates the bar
        /// and texts, and handles per-track and overall completion.
        /// </summary>
        private void OnBurnProgressEvent(
            int nPercent,
            int TimeRemaining,
            int TotalCount,
            int CurrentIndex,
            string FileName)
        {
            try
            {
                try
                {
                    if (!isStarted)
                        isStarted = true;

                    // After a cancel, progress is ignored, but the finally block below still runs.
                    if (isCanceled)
                        return;

                    int tempPercent = 0;
                    // With ProgressMaxValue 300 (3 tracks), CurrentIndex 2 and nPercent 50:
                    // totalPercent 150 and tempPercent 50. The cast truncates, so 101 of 300 shows
                    // 33.
                    int totalPercent = nPercent + ((CurrentIndex - 1) * 100);
                    tempPercent = (int)(totalPercent * 100.0 / ProgressMaxValue);
                    string strStatus = string.Empty;

                    string progressValue
                        = string.Format("{0:d}%", tempPercent);

                    System.Diagnostics.Trace.WriteLine(string.Format("nPercent:{0:d},TimeRemaining:{1:d},TotalCount:{2:d},CurrentIndex:{3:d},FileName:{4}", nPercent, TimeRemaining, TotalCount, CurrentIndex, FileName));
                    System.Diagnostics.Trace.WriteLine("단일 파일 퍼센트:" + nPercent.ToString());
                    System.Diagnostics.Trace.WriteLine("남은 시간:" + TimeRemaining.ToString());
                    System.Diagnostics.Trace.WriteLine("현재 진행값:" + totalPercent);
                    System.Diagnostics.Trace.WriteLine("토탈 진행값:" + ProgressMaxValue);
                    System.Diagnostics.Trace.WriteLine("토탈 파일 퍼센트:" + tempPercent);
                    System.Diagnostics.Trace.WriteLine("리핑 파일 이름:" + FileName);
                    System.Diagnostics.Trace.WriteLine("--------------------------------------------------------------------------------");

                    // MP3HD produces a .wav that is encoded to .mp3 below, so the status shows the
                    // .mp3 name.
                    if (ViewModel._musicType ==  MusicType.MP3HD)
                    { 
                        strStatus = string.Format(Res.CDR_MSG_RIPPING
                            , string.Format("{0} ({1:d}/{2:d})"
                            , 
                            FileName.Replace(".wav", ".mp3")
                            , CurrentIndex
                            , TotalCount));
                    }
                    else
                    {
                         strStatus = string.Format(Res.CDR_MSG_RIPPING
                            , string.Format("{0} ({1:d}/{2:d})"
                            , FileName
                            , CurrentIndex
                            , TotalCount));                    
                    }


                    // The bar's Maximum is also count*100, so totalPercent is applied directly.
                    this.ProgressValue = totalPercent;
                    SetProgressValue(totalPercent);
                    SetStatusText(strStatus);
                    SetPercentText(progressValue);

                    if (FileName != "ENC_END")
                    {
                        SetStatusText(strStatus);
                    }
                    if (nPercent == 100)
                    {
                        isPopup = true;
                        // On the message path, overall completion needs tempPercent 100, which
                        // only the last track at 100 reaches: track 3 of 3 gives 300*100/300.
                        if (_isBassMode)
                        {
                            if (tempPercent == 100)
                            {
                                SetStatusText(Res.CDR_MSG_RIP_FINISHED);
                                SetPercentText("100%");
                                FinishUI();

                                if (_isBassMode)
                                    Dispatcher.Invoke(new Action(() => { ui_btnStopBurning.IsEnabled = true; }));

                                PopupAlertMessageEventArgs arg
                                    = new PopupAlertMessageEventArgs();
                                arg.Message = Res.CDR_MSG_RIP_FINISHED;
                                WidgetEventAgent.CallEvent(this, arg);
                            }
                        }
                        else
                        {
                            // On the grabber path only MP3HD does extra work here; other grabber
                            // formats finish through OnCompressionEvent and OnFinishEvent.
                            if (ViewModel._musicType == MusicType.MP3HD)
                            {
                                Action compAction = null;

                                // 인코딩이 완료될때까지 버튼 비활성화 완료 후 활성화
                                // CDRip의 경우 인코딩이 빠르기 때문에 버튼비활성화하면 어색하다
                                // MP3HD는 인코딩이 느리니 비활성화한다
                                Dispatcher.Invoke(new Action(() => { ui_btnStopBurning.IsEnabled = false; }));

                                // 파일 경로
                                string sFilePath = string.Format("{0}\\{1}",
                                    ViewModel.DestinationFullPath,
                                    FileName);

                                string sConvertedFilePath = string.Format("{0}\\{1}",
                                    ViewModel.DestinationFullPath,
                                    FileName.Replace(".wav", ".mp3"));

                                // Bitrate is in kbps and the encoder receives bits per second, so
                                // 320 becomes 320000. The encode runs synchronously inside this
                                // handler.
                                int convertResult = MP3HDEncoderWrapper.
                                    encode_mp3HD(sFilePath,
                                            sConvertedFilePath,
                                            this.Bitrate * 1000);

                                // Any non-negative result counts as success, and the intermediate
                                // .wav is then deleted at background priority. On a negative
                                // result the .wav is kept.
                                if (convertResult > -1)
                                {
                                    compAction = new Action(() => { DeleteTempfile(sFilePath); });

                                    Dispatcher.BeginInvoke(
                                        DispatcherPriority.Background,
                                        compAction);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Below 100, the stop button is enabled so the user can cancel mid-track.
                        Dispatcher.Invoke(new Action(() =>
                        {
                            if (!ui_btnStopBurning.IsEnabled)
                                ui_btnStopBurning.IsEnabled = true;
                        }));
                    }
                }
                catch (Exception ex)
                {
                    WriteError(ex);
                }
            }
            finally
            {
                // Re-enables the stop button on every exit path, including the canceled early
                // return and caught exceptions.
                Dispatcher.Invoke(new Action(() =>
                {
                    if (!ui_btnStopBurning.IsEnabled)
                        ui_btnStopBurning.IsEnabled = true;
                }));
            }
        }

        /// <summary>
        /// Grabber completion: the result code is not inspected, and the finished state is always
        /// shown.
        /// </summary>
        private void OnFinishEvent(ResultCode _resultCode)
        {
            SetStatusText(Res.CDR_MSG_RIP_FINISHED);
            SetPercentText("100%");

            FinishUI();

            Dispatcher.Invoke(new Action(() => { ui_btnStopBurning.IsEnabled = true; }));
        }

        /// <summary>
        /// isCanceled is set first, so in-flight progress is ignored and WndProc will not start
        /// another track. StopGrab is called in both modes.
        /// </summary>
        public void CancelRipping()
        {
            isCanceled = true;
            ViewModel.StopGrab();
            ViewModel.RipStatusProperty = RippStatus.CANCEL;
            ui_spnSucceed.Visibility = Visibility.Hidden;
            ui_spnStop.Visibility = Visibility.Visible;
            ui_btnStopBurning.Visibility = Visibility.Hidden;

            SetStatusText(Res.CDR_MSG_CANCEL);
            SetDiscRippingUIStatus(DiscRippingUIStatus.DiscFail);
            // Done stays disabled while events or the hook are torn down, then is enabled again.
            ui_btnDone.IsEnabled = false;
            // Grabber-mode rips unsubscribe the grabber events; the message mode removes the
            // window hook instead.
            if (!_isBassMode)
            {
                DeInitGrabberEvent();
            }
            else
            {
                DeInitBass();
            }
            ui_btnDone.IsEnabled = true;
        }

        private void DeleteTempfile(string filePath)
        {
            try
            {
                File.Delete(filePath);
            }
            catch (System.Exception ex)
            {
                this.WriteError(ex);
            }
        }

        /// <summary>
        /// Queues tagging and content registration for a finished item at background priority.
        /// </summary>
        private void AfterRipping(RippingItem item)
        {
            this.Dispatcher.BeginInvoke(
                DispatcherPriority.Background,
                new Action(() =>
                {
                    //파일이 존재하는지 체크하고 넘겨야
                    FileInfo fi1;
                    try
                    {
                        fi1 = new FileInfo(ViewModel.DestinationFullPath + item._reNamed);
                        // A missing file or any error reading its info skips both tagging and
                        // registration for this item.
                        if (!fi1.Exists)
                            return;
                        // Pauses 500 ms on the dispatcher thread before tagging.
                        Thread.Sleep(500);
                    }
                    catch
                    {
                        return;
                    }
                    SetTaggingInfo(item);

                    // 히스토리 넣자
                    string path = ViewModel.DestinationFullPath
                        + (string.IsNullOrEmpty(item._reNamed)
                            ? ViewModel.FormatRippingName(item)
                            : item._reNamed);

                    ViewModel.RegisterMusicForContentsManager(path, Media.EMediaType.MUSIC);
                    isPopup = true;
                }));
        }

        /// <summary>
        /// Only MP3 and WMA are tagged, so OGG files return untouched. A failed SetMusicInfo is
        /// retried once after 500 ms, and the retry's result is ignored.
        /// </summary>
        private void SetTaggingInfo(RippingItem item)
        {
            if ((ViewModel._musicType == MusicType.MP3) || (ViewModel._musicType == MusicType.WMA))
            {
                if (item == null)
                {
                    System.Diagnostics.Trace.WriteLine(
                        string.Format("ID3 tagging Failed-{0}"
                        , item._reNamed));
                    return;
                }

                MusicInfo musicInfo = GetMusicInfo(item);
                if (musicInfo == null)
                    return;
                Thread.Sleep(500);
                MediaFileManager mfManager = new MediaFileManager();
                //재시도
                if (!mfManager.SetMusicInfo(musicInfo, false, false))
                {
                    Thread.Sleep(500);
                    mfManager.SetMusicInfo(musicInfo, false, false);
                }
            }
        }

        /// <summary>
        /// Builds the tag from the item. TotalTrack is the album's full list count, not the number
        /// of selected tracks, so ripping 3 of 12 tracks writes 12. Lyrics, Gracenote id and
        /// composer are written empty.
        /// </summary>
        private MusicInfo GetMusicInfo(RippingItem item)
        {
            MusicInfo musicInfo = null;
            string strPath = ViewModel.DestinationFullPath + item._reNamed;
            musicInfo = new MusicInfo(strPath);

            musicInfo.Album = item.AlbumTitle;
            musicInfo.Artist = item.Artist;
            musicInfo.Comment = item.Description;
            musicInfo.DatePublished = item.IssueDate.ToString();
            musicInfo.Genre = item.Genre;
            musicInfo.PlayLength = (long)item.RealRunningSeconds;
            musicInfo.Title = item.Title;
            musicInfo.TrackNo = item.TrackNumber;
            musicInfo.TotalTrack = ViewModel.RippingAlbumInfo.List.Count;
            musicInfo.Year = item.IssueDate.Year;
            musicInfo.Lyrics = "";
            musicInfo.GracenoteTagID = "";
            musicInfo.Composer = "";

            return musicInfo;
        }

        /// <summary>
        /// Clears the current drive and undoes the active path, cancelling encoding on the message
        /// path. The control must sit inside a SubFrame, because the found parent is used without a
        /// null check.
        /// </summary>
        public void CloseWindow()
        {
            CDDeviceManager.CurrentRippingDrive = string.Empty;

            if (!_isBassMode)
                DeInitGrabberEvent();
            else
                StopBassRipping();

            SubFrame parent = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            parent.Close();
        }
        /// <summary>
        /// Does not stop the message path; the hook is removed later by Unloaded's DeInitBass.
        /// continueEvent is passed through to Close.
        /// </summary>
        public void CloseWindow(bool continueEvent)
        {
            CDDeviceManager.CurrentRippingDrive = string.Empty;

            if (!_isBassMode)
                DeInitGrabberEvent();
            
            SubFrame parent = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            parent.Close(continueEvent);
        }

        private void WriteLog(string msg)
        {
        }
        private void WriteError(Exception e)
        {
        }

        #region Timer
        /// <summary>
        /// Setting IsEnabled starts the timer; each call creates a new timer.
        /// </summary>
        private void StartTimer()
        {
            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 1);
            _timer.IsEnabled = true;
            _timer.Tick += new EventHandler(OnTimer);
        }

        /// <summary>
        /// Only grabber-mode rips disable and detach the elapsed timer here.
        /// </summary>
        private void StopTimer()
        {
            if (!_isBassMode)
            {
                _timer.IsEnabled = false;
                _timer.Tick -= new EventHandler(OnTimer);
            }
        }


        private void OnTimer(object sender, EventArgs arg)
        {
            _EllapsedTimeSecond++;
        }

        /// <summary>
        /// Turns the second count into a TimeSpan, so 75 seconds becomes 00:01:15.
        /// </summary>
        private void WriteTimeLog()
        {
            TimeSpan t = new TimeSpan(0, 0, _EllapsedTimeSecond);
            string log
                = string.Format("{0}--->{1}", "Ellapsed Time", t.ToString());
        }
        #endregion

        #region UI
        /// <summary>
        /// The three setters marshal through Dispatcher.Invoke so callbacks on any thread can use
        /// them; each call blocks until the UI is updated.
        /// </summary>
        private void SetProgressValue(int value)
        {
            try
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    this.ui_prgRippingProgress.Value = value;
                }));
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        private void SetStatusText(string text)
        {
            try
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    this.ui_txtStatus.Text = text;
                }));
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }
        private void SetPercentText(string text)
        {
            try
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    ui_txtPercent.Text = text;
                }));
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }
        /// <summary>
        /// Sets RIPPING, which PreviewClose checks to decide whether to ask before closing.
        /// </summary>
        private void StartUI()
        {
            ui_txtAlbumInfo.Text =
                string.Format(Res.CDR_Ripping
                    , ViewModel.RippingAlbumInfo.Artist, ViewModel.RippingAlbumInfo.AlbumTitle);

            ui_spnSucceed.Visibility = Visibility.Hidden;
            ui_spnStop.Visibility = Visibility.Hidden;
            ui_btnStopBurning.Visibility = Visibility.Visible;
            ViewModel.RipStatusProperty = RippStatus.RIPPING;
            SetDiscRippingUIStatus(DiscRippingUIStatus.DiscRipping);
        }

        /// <summary>
        /// Sets SUCCESS, which Unloaded requires before notifying the content manager.
        /// </summary>
        private void FinishUI()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                ui_spnStop.Visibility = Visibility.Hidden;
                ui_spnSucceed.Visibility = Visibility.Visible;
                ui_btnStopBurning.Visibility = Visibility.Hidden;
                ViewModel.RipStatusProperty = RippStatus.SUCCESS;

                SetDiscRippingUIStatus(DiscRippingUIStatus.DiscSuccess);
                StopTimer();
                WriteTimeLog();
            }));
        }

        /// <summary>
        /// Hides all four disc images and stops the storyboard, so only the chosen state is visible
        /// and animated.
        /// </summary>
        private void SetDiscRippingUIStatus(DiscRippingUIStatus status)
        {
            this.DiscRippIng.Visibility = Visibility.Hidden;
            this.DiscSuc.Visibility = Visibility.Hidden;
            this.DiscFail.Visibility = Visibility.Hidden;
            this.DiscStop.Visibility = Visibility.Hidden;

            Storyboard objStoryboard = this.FindResource("ui_stbRippIng") as Storyboard;
            if (objStoryboard != null)
                objStoryboard.Stop(this);

            switch (status)
            {
                case DiscRippingUIStatus.DiscRipping:
                    this.DiscRippIng.Visibility = Visibility.Visible;
                    // Beginning as controllable is what lets the later Stop(this) call halt the
                    // animation.
                    if (objStoryboard != null)
                        objStoryboard.Begin(this, true);
                    break;
                case DiscRippingUIStatus.DiscSuccess:
                    this.DiscSuc.Visibility = Visibility.Visible;
                    this.DiscSuc.Opacity = 1.0;
                    break;
                case DiscRippingUIStatus.DiscStop:
                    this.DiscStop.Visibility = Visibility.Visible;
                    this.DiscStop.Opacity = 1.0;
                    break;
                case DiscRippingUIStatus.DiscFail:
                    this.DiscFail.Visibility = Visibility.Visible;
                    this.DiscFail.Opacity = 1.0;
                    break;
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// Initialize runs outside the try, so its own errors are only logged. The format then
        /// decides between the message path and the grabber path.
        /// </summary>
        void ProcessingRipping_Loaded(object sender, RoutedEventArgs e)
        {
            Initialize();

            try
            {
                this.SubFrameInstance.PreviewClose += SubFrameInstance_PreviewClose;
                this.SubFrameInstance.Closed += SubFrameInstance_Closed;

                StartUI();
                isCanceled = false;

                if ((ViewModel._musicType == MusicType.MP3)
                    || (ViewModel._musicType == MusicType.OGG)
                    || (ViewModel._musicType == MusicType.WMA))
                {
                    InitBass();
                }
                else
                {
                    InitGrabberEvnet();
                }

                // Repeats the status and animation that StartUI already set.
                SetDiscRippingUIStatus(DiscRippingUIStatus.DiscRipping);
                ViewModel.RipStatusProperty = RippStatus.RIPPING;
            }
            catch (Exception ex)
            {
                WriteError(ex);
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Message
                    , string.Format("Message:{0}\r\nStactrace:{1}", ex.Message, ex.StackTrace)
                    , Res.CDR_MainTitle, MessageBoxOption.OKOnly);
            }
        }

        /// <summary>
        /// Detaches every subscription made in Loaded, then notifies the content manager only after
        /// a successful rip with at least one completed file.
        /// </summary>
        void ProcessingRipping_Unloaded(object sender, RoutedEventArgs e)
        {
            this.SubFrameInstance.PreviewClose -= SubFrameInstance_PreviewClose;
            this.SubFrameInstance.Closed -= SubFrameInstance_Closed;

            if (!_isBassMode)
                DeInitGrabberEvent();
            else
                DeInitBass();

            if (ViewModel.RipStatusProperty == RippStatus.SUCCESS && isPopup)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                    new Action(() =>
                    {
                        ViewModel.SendWidgetEventToContentManager();
                    }));
                // Resetting to READY keeps a later unload from sending the notification again.
                ViewModel.RipStatusProperty = RippStatus.READY;
                this.ui_btnDone.IsEnabled = false;

                //잠시 글로벌 입력을 막는다 
                WidgetEventArgs inputInhibition = new WidgetEventArgs();
                inputInhibition.EventName = CalleVex.UI.Events.WidgetEventName.INPUT_INHIBITION;
                inputInhibition.Destination = CalleVex.UI.Events.WidgetEventDestination.THUMBNAIL_VLIST;
                CalleVex.UI.Events.WidgetEventAgent.CallEvent(this, inputInhibition);
            }
        }




        /// <summary>
        /// Clears the current ripping drive once the frame has closed.
        /// </summary>
        void SubFrameInstance_Closed(object obj, SubFrameCloseEventArgs args)
        {
            CDDeviceManager.CurrentRippingDrive = string.Empty;
        }

        /// <summary>
        /// While ripping, closing is always vetoed, whatever the answer. After a Yes the status
        /// becomes CANCEL, so the next close attempt passes through.
        /// </summary>
        void SubFrameInstance_PreviewClose(object obj, FeedbackEventArgs args)
        {
            if (ViewModel.RipStatusProperty == RippStatus.RIPPING)
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this
                    , TypedMessagePanel.MessageType.Question
                    , Res.CDR_MSG_ASKSTOP
                    , Res.CDR_MainTitle
                    , MessageBoxOption.YesNo);
                if (result == MessageBoxResult.Yes)
                    CancelRipping();

                args.ContinueEvent = false;
            }
        }

        /// <summary>
        /// Asks for confirmation, then cancels the same way as a close request during ripping.
        /// </summary>
        private void ui_btnStopBurning_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this
                    , TypedMessagePanel.MessageType.Question
                    , Res.CDR_MSG_ASKSTOP
                    , Res.CDR_MainTitle
                    , MessageBoxOption.YesNo);
                if (result == MessageBoxResult.Yes)
                    CancelRipping();
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }
        /// <summary>
        /// Closing through CloseWindow also stops the message path when it is active.
        /// </summary>
        private void ui_btnDone_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }
        #endregion
    }
}
