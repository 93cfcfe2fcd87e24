/*
 * Shows subtitles and keeps the display awake during DLNA video playback. openCaptionFile hooks
 * the player window's message loop once, then creates a CaptionLibrary bound to that window
 * handle. WndProc passes caption notifications to that library and writes the returned text into
 * the player's two caption text blocks. The same hook swallows screen-saver and monitor-power
 * system commands while playback is not stopped. openCaptionFile needs the manager passed to the
 * constructor; with the parameterless constructor the call fails and returns false.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Threading;

using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit;
using System.Windows.Controls;




namespace CalleVex.Widget.DLNA
{
    class VideoPlayerManager
    {
        // System Constant
        const int SPI_SETSCREENSAVEACTIVE = 0x0011;
        /// <summary>
        /// The window message that WndProc treats as a caption notification. Its lParam is handed
        /// to HandleSMIFile.
        /// </summary>
        private const int WM_GRAPHNOTIFY = 0x8001;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int WM_WININICHANGE = 0x001A;

        private const int SC_SCREENSAVE = 0xF140;
        private const int SC_MONITORPOWER = 0xF170;

        // Caption Instance
        CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers.CaptionLibrary _caption;
        public CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers.CaptionLibrary Caption
        {
            get { return this._caption; }
        }

        /// 비디오 자막 동기화 번위값.
        long subtitleSync = 0;
        public long SubtitleSync
        {
            get { return subtitleSync; }
            set { subtitleSync = value; }
        }

        /// 자막에 Sync delay 될때를 이벤트를 관찰하는 타이머.
        DispatcherTimer subtitleSyncLableViewTiemr = null;
        public DispatcherTimer SubtitleSyncLableViewTiemr
        {
            get { return subtitleSyncLableViewTiemr; }
            set { subtitleSyncLableViewTiemr = value; }
        }

        PlayerManager manager = null;

        // Display instance for WndProc
        IntPtr WindowPtr;
        private HwndSource _hWndSource;

        // To disable sleep mode or display power off.
        [DllImport("user32.dll")]
        private static extern int SendMessage(int hWnd, int hMsg, int wParam, int lParam);

        [DllImport("user32", CharSet = CharSet.Auto)]
        private static extern System.Boolean SystemParametersInfo(int uAction, int uParam, ref System.Boolean lpvParam, int fuWinIni);

        public VideoPlayerManager()
        {

        }

        public VideoPlayerManager(PlayerManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Registered through HwndSource.AddHook. It returns IntPtr.Zero for every message and sets
        /// handled only for the suppressed system commands.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {

            //DurationNotSupport의 DS COM Callback될 때.
            if(msg == WM_GRAPHNOTIFY)
            {
                if (_caption != null)
                {
                    string captionTest = _caption.HandleSMIFile(lParam);
                    // HandleSMIFile runs even while paused, but the text blocks keep their old
                    // caption until playback resumes. Both blocks always receive the same string.
                    if (PlayerManager.Instance.PlayState != Global._enumPlayState.StatePause)
                    {
                        manager.dlnaPlayer.ui_txtSmiView.Text = captionTest;
                        manager.dlnaPlayer.ui_txtShadeSmiView.Text = captionTest;
                    }
                    
                }
            }
            // Disable sleep mode & display power off.
            else if (msg == WM_SYSCOMMAND)
            {
                // lParam 1 and 2 are the low-power and power-off requests of SC_MONITORPOWER.
                // Unless playback is stopped, the window sends itself SC_MONITORPOWER with -1, the
                // power-on value, and marks the request handled so it is not passed on.
                if ((int)wParam == SC_MONITORPOWER &&
                         ((int)lParam == 0x0002 || (int)lParam == 0x0001))
                {
                    if (manager.PlayState != Global._enumPlayState.StateStop)
                    {
                        SendMessage(hwnd.ToInt32(), WM_SYSCOMMAND, SC_MONITORPOWER, -1);
                        handled = true;
                    }
                }
                else if ((int)wParam == SC_SCREENSAVE)
                {
                    // Marking SC_SCREENSAVE handled stops default processing, so the screen saver
                    // does not start while playback is active or paused.
                    if (manager.PlayState != Global._enumPlayState.StateStop)
                    {
                        //스크린 세이버 메시지를 클라이언트에게 처리되지 않게 멈추게 한다.
                        Global.DebugLog(string.Format("SC_SCREENSAVE : {0}", (int)lParam));
                        handled = true;
                    }
                }
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Each call replaces _caption with a new library for the given file. Returns false when
        /// setup throws; for example, FromVisual gives null when dlnaPlayer is not shown in a
        /// window yet.
        /// </summary>
        public bool openCaptionFile(string videoFileName)
        {
            try
            {
                // Initialize HwndSource
                if (_hWndSource == null)
                {              
                	// The hook is installed only on the first call that gets this far. Later calls
                	// reuse WindowPtr and do not add the hook again.
                	_hWndSource = PresentationSource.FromVisual(manager.dlnaPlayer) as HwndSource;
					_hWndSource.AddHook(WndProc);
                    WindowPtr = _hWndSource.Handle;
                }

                // Add Event Handler.
                _caption = new CaptionLibrary(videoFileName, WindowPtr);

            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return false;
            }

            return true;
        }

    }
}
