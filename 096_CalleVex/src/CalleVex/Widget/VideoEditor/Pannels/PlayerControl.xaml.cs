/*
 * Runs the player panel of a video editor. It hosts a native child window (ScreenHost) and
 * launches external helper processes with that window's handle in hex, then reads their
 * WM_SELFMVMSG replies in ControlMsgFilter. OpenMovieFile starts thumbnail import, and the replies
 * add a clip through MainWindow.AddMovieClip. StartSave and StartClipSave build a project file and
 * start the encoder, whose replies drive the export popup; m_bEncoding decides which of these two
 * meanings a reply has. The mouse and slider jog handlers pick a signed speed band and start or
 * pause MainWindow.video, sharing bJogging, nJogState, m_bPlaying and m_bSearching.
 * SetCurrentStartTime, SetTotalTime and SetTrimmingPosition fill the trimming fields that
 * InsertTrimmingClip later turns into a new storyboard clip.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace CalleVex.Widget.VideoEditor.Pannels {
    // PlayerControl.xaml 中的交互逻辑
    public partial class PlayerControl : UserControl {
        /// <summary>
        /// Managed mirror of the Win32 structure carried by WM_COPYDATA; sequential layout keeps
        /// the three fields in declared order when marshalled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct COPYDATASTRUCT {
            public int dwData;
            public int cbData;
            public IntPtr lpData;

            public COPYDATASTRUCT(int dwdata, int cbdata, IntPtr lpdata) {
                dwData = dwdata;
                cbData = cbdata;
                lpData = lpdata;
            }
        }

        /// <summary>
        /// Standard Win32 list-box and window message numbers. WM_SELFMVENCODINGMSG and
        /// WM_SELFMVMSG lie above WM_USER (0x400), so they are private messages; ControlMsgFilter
        /// only acts on WM_SELFMVMSG.
        /// </summary>
        internal const Int32 LBN_SELCHANGE = 0x00000001;
        internal const Int32 WM_COMMAND = 0x00000111;
        internal const Int32 LB_GETCURSEL = 0x00000188;
        internal const Int32 LB_GETTEXTLEN = 0x0000018A;
        internal const Int32 LB_ADDSTRING = 0x00000180;
        internal const Int32 LB_GETTEXT = 0x00000189;
        internal const Int32 LB_DELETESTRING = 0x00000182;
        internal const Int32 LB_GETCOUNT = 0x0000018B;
        internal const Int32 WM_COPYDATA = 0x004A;
        internal const Int32 WM_SELFMVENCODINGMSG = 0x00000464;
        internal const Int32 WM_SELFMVMSG = 0x00000469;
        internal const Int32 WM_CLOSE = 0x00000010;
        internal const Int32 WM_USER = 0x400;

        /// <summary>
        /// Overload that passes wParam and lParam as raw pointer-sized values.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern Int32 SendMessage(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Overload that marshals lParam as a writable UTF-16 buffer, for messages that copy text
        /// back into the caller's StringBuilder.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern Int32 SendMessage(IntPtr hwnd, Int32 msg, Int32 wParam, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder lParam);
        /// <summary>
        /// Overload that passes a managed string as lParam input.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hwnd, Int32 msg, IntPtr wParam, string lParam);
        /// <summary>
        /// PostMessage queues the message and returns at once, so CloseSMV does not block on the
        /// target window's message loop.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr PostMessage(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// A null windowText matches any title, so only the class name decides the match.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr FindWindow(String className, String windowText);

        /// <summary>
        /// Frees the GDI bitmap handle that Bitmap.GetHbitmap allocates; InsertTrimmingClip calls
        /// it after building a BitmapSource from that handle.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Owning editor window, reached through the MainWindow property. Nearly every method
        /// dereferences it, and UserControl_Loaded reads Popup_Export from it, so it must be
        /// assigned before the control loads.
        /// </summary>
        MovieBase m_Main;
        /// <summary>
        /// Native host window. Its Handle is handed to helper processes on their command line, its
        /// MessageHook feeds ControlMsgFilter, and SelfMVHwnd stores the helper window handle
        /// announced with wParam 0.
        /// </summary>
        private ScreenHost m_SelfMVScreenHost;
        /// <summary>
        /// Selects how WM_SELFMVMSG codes are read: true for export progress and completion, false
        /// for import length and thumbnail results. StartEncoding sets it, while OpenMovieFile and
        /// completion code 2 clear it.
        /// </summary>
        public bool m_bEncoding = false;
        /// <summary>
        /// Keeps the delayed start timer from being created again when Loaded fires more than once.
        /// </summary>
        public bool m_bLoaded = false;
        private System.Windows.Threading.DispatcherTimer m_StartTimer;
        /// <summary>
        /// Set on the first load; StopInitButtonGlow restores button opacity only while it is set,
        /// then clears it.
        /// </summary>
        private bool m_bInitGlow = false;
        /// <summary>
        /// Becomes true once the delayed StartInitThumbnails call has run.
        /// </summary>
        public bool m_bStartFinished = false;
        public MovieBase MainWindow {
            get { return m_Main; }
            set { m_Main = value; }
        }
        private string m_strMovieFilePath;
        public string m_strPreMovieFilePath;
        /// <summary>
        /// Seconds-of-day token given to the thumbnail helper; ControlMsgFilter matches temp files
        /// whose name before the first '_' equals this token.
        /// </summary>
        private string m_strMovieFileName;
        /// <summary>
        /// Length reported by import code 4, then passed as the clip duration when code 2 arrives.
        /// </summary>
        private int m_nMovieLength;
        public bool m_bPlaying = false;
        public bool bJogging;
        public long m_lTag = 0;
        /// <summary>
        /// Jog direction: 0 neutral, 1 forward, 2 reverse. It survives past the last move so the
        /// release handlers know whether the final band was reverse.
        /// </summary>
        private int nJogState = 0;
        /// <summary>
        /// Pointer x inside ctrlJog when the jog began; each move is measured from it.
        /// </summary>
        private double m_dFirstX = 0;
        /// <summary>
        /// Width of one jog speed band, one twelfth of the jogDial width, set in
        /// UserControl_Loaded.
        /// </summary>
        private double m_dRatio = 0;
        /// <summary>
        /// Signed jog multiplier: 1 in the dead zone, 2 to 32 forward, -2 to -32 reverse.
        /// Slider_DragCompleted resets it to 1.
        /// </summary>
        public int m_nRatio = 1;
        public bool m_bShowIndicator = false;
        /// <summary>
        /// True while a jog started playback from a paused state, so later moves in the same drag
        /// do not call Play again.
        /// </summary>
        private bool m_bSearching = false;
        public double m_dOverlayVal = 0;
        /// <summary>
        /// Timeline offset of the current clip; RefreshSlider adds the video's progress inside the
        /// clip to it.
        /// </summary>
        private long m_lCurrentStartTime = 0;
        /// <summary>
        /// When true, export completion code 2 also calls MainWindow.CopyToDevice.
        /// </summary>
        private bool m_bDeviceEncoding = false;
        /// <summary>
        /// Export popup taken from MainWindow on load; it receives progress, file name, project
        /// path and the force-close flag.
        /// </summary>
        private EncodingProgress ep;
        /// <summary>
        /// Encoder process started by StartEncoding, kept so TerminateSMV can kill it.
        /// </summary>
        private System.Diagnostics.Process exeSMV;
        public bool m_bTrimming = false;
        /// <summary>
        /// Trim values share units with clip lStartTime/lEndTime. They are multiplied by 10000
        /// before being written to MediaPosition, and RefreshSlider divides MediaPosition by 10000
        /// to come back.
        /// </summary>
        public long m_lTrimmingPosition = 0;
        public long m_lTrimmingStartPosition = 0;
        public long m_lTrimmingEndPosition = 0;
        /// <summary>
        /// True between SetTrimming(true) and ClearTrimming.
        /// </summary>
        public bool m_bOnSetTrimming = false;

        
        public PlayerControl() {
            InitializeComponent();
            bJogging = false;
            m_dFirstX = 0;
        }

        /// <summary>
        /// The ScreenHost is sized from the host element's current layout, and its hook is attached
        /// before any helper is launched so no reply is lost.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            m_SelfMVScreenHost = new ScreenHost(ControlHostElement.ActualHeight, ControlHostElement.ActualWidth);
            ControlHostElement.Child = m_SelfMVScreenHost;
            m_SelfMVScreenHost.MessageHook += new HwndSourceHook(ControlMsgFilter);
            SetPlayButtonVisible(0);
            System.Windows.Controls.ToolTip playTooltip = new System.Windows.Controls.ToolTip();
            playTooltip.Content = Common.Resources.Res.VEW_CUT;
            System.Windows.Controls.ToolTip playBtnTooltip = new System.Windows.Controls.ToolTip();
            playBtnTooltip.Content = Common.Resources.Res.VEW_PLAY;
            this.ui_btnplay.ToolTip = playBtnTooltip;
            System.Windows.Controls.ToolTip pauseBtnTooltip = new System.Windows.Controls.ToolTip();
            pauseBtnTooltip.Content = Common.Resources.Res.VEW_PAUSE;
            this.ui_btnpause.ToolTip = pauseBtnTooltip;
            System.Windows.Controls.ToolTip StopBtnTooltip = new System.Windows.Controls.ToolTip();
            StopBtnTooltip.Content = Common.Resources.Res.VEW_TOOLTIP_STOP_TITLE;
            this.ui_btnStop.ToolTip = StopBtnTooltip;
            System.Windows.Controls.ToolTip sndtooltip = new System.Windows.Controls.ToolTip();
            sndtooltip.Content = Common.Resources.Res.CTM_TIP_Mute_On;
            this.ui_btnMute.ToolTip = sndtooltip;

            // Example: a 240 px jogDial gives 20 px bands, so dragging 65 px right exceeds 3 × 20
            // and selects x8.
            m_dRatio = (double)jogDial.ActualWidth / 12;
            // The start timer is created only when the native window exists, and only on the first
            // load; thumbnail init then runs 2000 ms later.
            if (m_SelfMVScreenHost.Handle.ToInt32() != 0) {
                if (m_bLoaded == false) {
                    m_StartTimer = new System.Windows.Threading.DispatcherTimer();
                    m_StartTimer.Tick += StartTimer_Tick;
                    m_StartTimer.Interval = new TimeSpan(0, 0, 0, 0, 2000);
                    m_StartTimer.Start();
                    if (m_bInitGlow == false) {
                        m_bInitGlow = true;
                    }
                }
                m_bLoaded = true;
            }
            this.SectionControl.ParentWindow = this;
            // Fails with a null reference if MainWindow has not been assigned before Loaded.
            ep = MainWindow.Popup_Export;
        }

        /// <summary>
        /// One-shot timer: stopping it and removing the handler makes StartInitThumbnails run once
        /// per timer.
        /// </summary>
        private void StartTimer_Tick(object sender, EventArgs e) {
            System.Windows.Threading.DispatcherTimer StartTimer = (sender as System.Windows.Threading.DispatcherTimer);
            StartTimer.Stop();
            StartTimer.Tick -= StartTimer_Tick;
            MainWindow.StartInitThumbnails();
            m_bStartFinished = true;
        }

        /// <summary>
        /// Each tick flips both open-file buttons between full and 0.3 opacity. Only the file bin
        /// button is tested, and the main button is set to the same value so the two stay in step.
        /// </summary>
        private void StartTimer_Tick2(object sender, EventArgs e) {
            if (MainWindow.FileBin.ui_btnFileOpen.Opacity == 1)
            {
                MainWindow.FileBin.ui_btnFileOpen.Opacity = 0.3;
                MainWindow.ui_btnFileOpen.Opacity = 0.3;
            }
            else
            {
                MainWindow.FileBin.ui_btnFileOpen.Opacity = 1;
                MainWindow.ui_btnFileOpen.Opacity = 1;
            }
        }

        public void StopInitButtonGlow() {
            if (m_bInitGlow == true)
            {
                MainWindow.FileBin.ui_btnFileOpen.Opacity = 1;
                MainWindow.ui_btnFileOpen.Opacity = 1;
                m_bInitGlow = false;
            }
        }

        /// <summary>
        /// Writes the movie path as UTF-16LE with no byte-order mark or terminator into the fixed
        /// file A.DAT under the documents path, deleting any old copy first, and returns that
        /// file's path for the helper's command line. Each call replaces the previous content.
        /// </summary>
        private string MakeThumbnailPRJ(string strFilePath) {
            string strRetPath = String.Format("{0}\\A.DAT", MainWindow.GetMyDocumentPath());
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(strRetPath);

            if (fileInfo.Exists) {
                System.IO.File.Delete(strRetPath);
            }

            System.IO.FileStream fs = new System.IO.FileStream(strRetPath, System.IO.FileMode.Create);
            StringBuilder sb = new StringBuilder();
            sb.Append(strFilePath);

            // Length * 2 equals the byte count Encoding.Unicode produces, because every UTF-16
            // code unit takes two bytes.
            fs.Write(System.Text.Encoding.Unicode.GetBytes(sb.ToString()), 0, strFilePath.Length * 2);
            fs.Flush();
            fs.Close();
            return strRetPath;
        }

        /// <summary>
        /// Starts import of one movie without waiting: it closes any running helper (CloseSMV may
        /// block up to three seconds), fills the import popup, launches the hidden thumbnail
        /// helper, and returns 0 at once. The actual result arrives later as WM_SELFMVMSG codes 4
        /// and 2 in ControlMsgFilter.
        /// </summary>
        public long OpenMovieFile(string strFilePath, string strThumbPath, string strName, int nCurrentIndex) {
            CloseSMV();
            string strPopName = strName + "...";
            MainWindow.Popup_Import.txtWait.Text = strPopName;
            MainWindow.Popup_Import.txtMessage.Text = Common.Resources.Res.VEW_FILE_INCLUDING + " ";
            // nCurrentIndex is zero-based. Example: index 2 of 8 shows "3/8" and 25%, the share of
            // files finished before this one.
            MainWindow.Popup_Import.txtFileName.Text = String.Format("{0}/{1}", nCurrentIndex + 1, MainWindow.m_nAddTotalFileCount);
            // m_nAddTotalFileCount must be non-zero; with zero the ratio is NaN or infinity and
            // Convert.ToInt32 throws OverflowException.
            double dPerNum = ((double)nCurrentIndex / (double)MainWindow.m_nAddTotalFileCount);
            int nPer = Convert.ToInt32(dPerNum * 100.0f);
            MainWindow.Popup_Import.txtRemainTime.Text = String.Format("{0}%", nPer);
            MainWindow.Popup_Import.progEncoder.Maximum = MainWindow.m_nAddTotalFileCount;
            MainWindow.Popup_Import.progEncoder.Value = nCurrentIndex;
            MainWindow.SetDisable(true, 4);
            MainWindow.SetWaitingPopup(true);
            m_strMovieFilePath = strFilePath;
            long lRetVal = 0;
            System.DateTime dt = System.DateTime.Now;
            System.TimeSpan ts = dt.TimeOfDay;
            // Token is whole seconds since midnight, rounded: 13:05:07 gives 47107. Two imports
            // started in the same second receive the same token.
            int nTime = Convert.ToInt32(ts.TotalSeconds);
            String strFileName = nTime.ToString();
            m_strMovieFileName = strFileName;
            String strThumbCreatorFullPath = MainWindow.GetEXThumbnailPath();
            String strDestPath = MakeThumbnailPRJ(strFilePath);
            // The host handle appears twice as eight uppercase hex digits (handle 0x1A2B gives
            // 00001A2B), together with the path file, thumbnail path, token and a 400 x 300 size.
            String strOption = String.Format("\"{0}\" ?c-{1} ?O={1} \"?w={2}\" ?w-{3} ?W={4} ?H={5} ?t=-1000 ?notray ?reloadfilename", strDestPath, m_SelfMVScreenHost.Handle.ToString("X08"), strThumbPath, strFileName, 400, 300);
            // Cleared before launch so the helper's replies are read as import codes, not export
            // codes.
            m_bEncoding = false;
            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(strThumbCreatorFullPath, strOption);
            info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            System.Diagnostics.Process.Start(info);

            return lRetVal;
        }

        public void ClearSMVHandle() {
            m_SelfMVScreenHost.SelfMVHwnd = IntPtr.Zero;
        }

        /// <summary>
        /// Runs for every message reaching the ScreenHost. It leaves handled false, so default
        /// processing continues, and it always returns zero. wParam is a code whose meaning depends
        /// on m_bEncoding.
        /// </summary>
        public IntPtr ControlMsgFilter(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
            handled = false;

            if (msg == WM_COMMAND) {
                int nMsg = wParam.ToInt32();
            }

            // Code 0 announces the helper's own window handle in lParam whatever the mode; it is
            // stored for later use and cleared when an import finishes.
            if (msg == WM_SELFMVMSG && wParam.ToInt32() == 0) {
                m_SelfMVScreenHost.SelfMVHwnd = (IntPtr)lParam;
            }

            if (msg == WM_SELFMVMSG) {
                if (m_bEncoding == true) {
                    if (wParam.ToInt32() == 4) {
                    }
                    else if (wParam.ToInt32() == 1) {
                        // Export progress: lParam is a position against progEncoder.Maximum.
                        // Example: Maximum 60000 and lParam 15000 give 0.25, shown as "25%".
                        long lVal = (long)lParam;

                        if (ep != null) {
                            ep.progEncoder.Value = lVal;
                            double dPerNum = ep.progEncoder.Value / ep.progEncoder.Maximum;
                            int nPer = Convert.ToInt32(dPerNum * 100.0f);
                            string strPer = String.Format("{0}%", nPer);
                            ep.txtRemainTime.Text = strPer;
                        }
                    }
                    else if (wParam.ToInt32() == 2) {
                        if (m_bDeviceEncoding)
                            MainWindow.CopyToDevice();
                        m_bEncoding = false;
                        ep.bForceClose = false;
                        MainWindow.SetDisable(false, 5);

                        MainWindow.EncodingComplete(true);
                    }
                    else if (wParam.ToInt32() == 3) {
                        ep.bForceClose = false;
                        MainWindow.SetDisable(false, 5);
                        MainWindow.EncodingComplete(true);
                    }
                }
                else {
                    if (wParam.ToInt32() == 4) {
                        // Import code 4 carries the movie length, stored until code 2 adds the
                        // clip.
                        m_nMovieLength = (int)lParam;
                    }
                    else if (wParam.ToInt32() == 2) {
                        // Import code 2: look in the temp folder for the helper's output whose
                        // name starts with this import's token, move it into the thumbnail folder
                        // as .jpg, and add the clip with the stored length.
                        long lPrevTime = m_nMovieLength;
                        bool bFound = false;
                        string[] fileEntries = System.IO.Directory.GetFiles(MainWindow.GetTempFolderPath());
                        if (fileEntries.Length > 0) {
                            foreach (string entry in fileEntries) {
                                // Takes the text between the last backslash and the last dot:
                                // "C:\T\47107_1.jpg" gives "47107_1", whose part before '_' is
                                // compared with the token. An entry with no dot after its last
                                // backslash gives a negative length, and Substring throws.
                                int nFileIndex = entry.LastIndexOf('\\') + 1;
                                int nFileLen = entry.LastIndexOf('.') - (entry.LastIndexOf('\\') + 1);
                                string strTempFileName = entry.Substring(nFileIndex, nFileLen);
                                string[] nTempFileName = strTempFileName.Split(new Char[] { '_' });
                                if (m_strMovieFileName.CompareTo(nTempFileName[0]) == 0) {
                                    // The file keeps its base name, and any existing thumbnail
                                    // with that name is replaced; only the first matching file is
                                    // used.
                                    String strNewDestPath = string.Format("{0}\\{1}.jpg", MainWindow.GetThumbnailFolderPath(), strTempFileName);
                                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(strNewDestPath);
                                    if (fileInfo.Exists) {
                                        System.IO.File.Delete(strNewDestPath);
                                    }
                                    System.IO.File.Move(entry, strNewDestPath);
                                    MainWindow.AddMovieClip(m_strMovieFilePath, strNewDestPath, lPrevTime);
                                    bFound = true;
                                    break;
                                }
                            }

                        }
                        // With no matching output the preview falls back to the still image, the
                        // window is re-enabled, an error box is shown, and StartOneThumbnail is
                        // called.
                        if (!bFound) {
                            MainWindow.imgPreview.Visibility = Visibility.Visible;
                            MainWindow.video.Visibility = Visibility.Collapsed;
                            MainWindow.SetDisable(false, 5);
                            string strErr = Common.Resources.Res.VEW_FAILED_THUMBNAIL;
                            UI.Events.WidgetEventAgent.MessageBoxPopup(this, strErr, "http://www.codecguide.com", Common.Resources.Res.CMN_Ok, UI.Dialogs.MessageBoxOption.OK); 
                            MainWindow.StartOneThumbnail();
                        }
                        // The helper handle is cleared whether or not a thumbnail was found.
                        m_SelfMVScreenHost.SelfMVHwnd = IntPtr.Zero;
                    }
                }
            }
            return IntPtr.Zero;
        }

        private void play_Click(object sender, RoutedEventArgs e) {
            StartPlay();
        }

        /// <summary>
        /// Two playback paths. A selection that is not a timeline clip (including no selection)
        /// plays MainWindow.video directly, and only when the current clip is a movie. A timeline
        /// clip goes through MainWindow.PlayPreview, and the buttons switch only if that returns
        /// true.
        /// </summary>
        public void StartPlay() {
            if (!CheckTimeLineClip()) {
                if (MainWindow.m_bCurrentClipIsMovie == false) {
                    string strErr = Common.Resources.Res.VEW_SELECT_VIDEO_CLIP;
                    UI.Events.WidgetEventAgent.MessageBoxPopup(this, strErr);
                    return;
                }

                    MainWindow.m_bRequestPreviewPlay = false;
                    MainWindow.video.Play();
                    MainWindow.imgPreview.Visibility = Visibility.Collapsed;
                    MainWindow.video.Visibility = Visibility.Visible;
                    m_bPlaying = true;
                    MainWindow.StartPlayTimer();
                    SetPlayButtonVisible(1);
                    MainWindow.Endindicator();
            }
            else {
                if (MainWindow.PlayPreview()) {
                    SetPlayButtonVisible(1);
                }
            }

        }

        /// <summary>
        /// Mirrors StartPlay: it pauses the direct video, or stops the timeline preview, then shows
        /// the play button.
        /// </summary>
        private void pause_Click(object sender, RoutedEventArgs e) {
            if (!CheckTimeLineClip()) {
                MainWindow.video.Pause();
                SetPlayButtonVisible(0);
                m_bPlaying = false;
            }
            else {
                MainWindow.StopPreview();
                SetPlayButtonVisible(0);
            }
        }

        /// <summary>
        /// True only when a clip is selected and flagged as a timeline clip; no selection counts as
        /// false.
        /// </summary>
        public bool CheckTimeLineClip() {
            if (MainWindow.gridStroyBoard.m_CurrentSelectedClip != null) {
                if (MainWindow.gridStroyBoard.m_CurrentSelectedClip.bTimeLineClip == true) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps an integer volume to a 0-based level: add 6, zero anything below 3, then divide by
        /// 10. Examples: -4 gives 0, -3 gives 0.3, 0 gives 0.6, 4 gives 1.0.
        /// </summary>
        public double GetElementVolume(int nSelfMVVolume) {
            double dSelfMVVol = Convert.ToDouble(nSelfMVVolume + 6);
            if (dSelfMVVol < 3) {
                dSelfMVVol = 0;
            }
            double dVolume = dSelfMVVol / 10;
            return dVolume;
        }

        /// <summary>
        /// Starts a mouse jog on ctrlJog, recording the start x and resetting m_lTag. It is refused
        /// with a message when the current clip is not a movie.
        /// </summary>
        private void ctrlJog_MouseDown(object sender, MouseButtonEventArgs e) {
            if (MainWindow.m_bCurrentClipIsMovie == false) {
                string strErr = Common.Resources.Res.VEW_SELECT_VIDEO_CLIP;
                UI.Events.WidgetEventAgent.MessageBoxPopup(this, strErr);
                return;
            }
            m_lTag = 0;
            System.Windows.Point pt = e.GetPosition(ctrlJog);
            bJogging = true;
            m_dFirstX = pt.X;
            MainWindow.jogRatio.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Picks a speed band from the horizontal distance since the press, testing thresholds from
        /// most positive to most negative with strict comparisons. Example with 20 px bands: +25
        /// gives x2, +20 stays neutral, -25 gives x-2, -101 gives x-32.
        /// </summary>
        private void ctrlJog_MouseMove(object sender, MouseEventArgs e) {
            System.Windows.Point pt = e.GetPosition(ctrlJog);
            if (bJogging) {
                nJogState = 0;
                double dDiffValue = pt.X - m_dFirstX;
                if (dDiffValue > 5 * m_dRatio) {
                    m_nRatio = 32;
                    nJogState = 1;
                    MainWindow.jogRatio.Text = "x32";
                }
                else if (dDiffValue > 4 * m_dRatio) {
                    m_nRatio = 16;
                    nJogState = 1;
                    MainWindow.jogRatio.Text = "x16";
                }
                else if (dDiffValue > 3 * m_dRatio) {
                    m_nRatio = 8;
                    nJogState = 1;
                    MainWindow.jogRatio.Text = "x8";
                }
                else if (dDiffValue > 2 * m_dRatio) {
                    m_nRatio = 4;
                    nJogState = 1;
                    MainWindow.jogRatio.Text = "x4";
                }
                else if (dDiffValue > 1 * m_dRatio) {
                    m_nRatio = 2;
                    nJogState = 1;
                    MainWindow.jogRatio.Text = "x2";
                }
                else if (dDiffValue > -1 * m_dRatio) {
                    m_nRatio = 1;
                    nJogState = 0;
                    MainWindow.jogRatio.Text = "";
                }
                else if (dDiffValue > -2 * m_dRatio) {
                    m_nRatio = -2;
                    nJogState = 2;
                    MainWindow.jogRatio.Text = "x-2";
                }
                else if (dDiffValue > -3 * m_dRatio) {
                    m_nRatio = -4;
                    nJogState = 2;
                    MainWindow.jogRatio.Text = "x-4";
                }
                else if (dDiffValue > -4 * m_dRatio) {
                    m_nRatio = -8;
                    nJogState = 2;
                    MainWindow.jogRatio.Text = "x-8";
                }
                else if (dDiffValue > -5 * m_dRatio) {
                    m_nRatio = -16;
                    nJogState = 2;
                    MainWindow.jogRatio.Text = "x-16";
                }
                else {
                    m_nRatio = -32;
                    nJogState = 2;
                    MainWindow.jogRatio.Text = "x-32";
                }

                // Button modes: 3 shows rewind, 2 shows fast-forward, 0 shows play.
                if (nJogState == 2) {
                    jogNormal.Visibility = Visibility.Collapsed;
                    jogFF.Visibility = Visibility.Collapsed;
                    jogREW.Visibility = Visibility.Visible;
                    SetPlayButtonVisible(3);
                }
                else if (nJogState == 1) {
                    jogNormal.Visibility = Visibility.Collapsed;
                    jogFF.Visibility = Visibility.Visible;
                    jogREW.Visibility = Visibility.Collapsed;
                    SetPlayButtonVisible(2);
                }
                else {
                    jogNormal.Visibility = Visibility.Visible;
                    jogFF.Visibility = Visibility.Collapsed;
                    jogREW.Visibility = Visibility.Collapsed;
                    SetPlayButtonVisible(0);
                }
                // The first non-neutral band reached while paused starts playback once;
                // m_bSearching keeps later moves from repeating it.
                if (nJogState != 0) {
                    if (!m_bPlaying && !m_bSearching) {
                        MainWindow.m_bRequestPreviewPlay = false;
                        MainWindow.video.Play();
                        MainWindow.imgPreview.Visibility = Visibility.Collapsed;
                        MainWindow.video.Visibility = Visibility.Visible;
                        MainWindow.StartPlayTimer();
                        m_bSearching = true;
                    }
                }
            }
        }

        /// <summary>
        /// Ends a mouse jog and puts SpeedRatio back to 1. If playback was not running before, the
        /// video is paused again; otherwise playback continues, with Play called again when the
        /// last band was reverse. Unlike Slider_DragCompleted, it leaves nJogState, m_nRatio and
        /// the ratio text unchanged.
        /// </summary>
        private void ctrlJog_MouseUp(object sender, MouseButtonEventArgs e) {
            if (bJogging) {
                bJogging = false;
                MainWindow.video.SpeedRatio = 1;
                jogNormal.Visibility = Visibility.Visible;
                jogFF.Visibility = Visibility.Collapsed;
                jogREW.Visibility = Visibility.Collapsed;
                MainWindow.jogRatio.Visibility = Visibility.Collapsed;
                if (!m_bPlaying) {
                    MainWindow.video.Pause();
                    SetPlayButtonVisible(0);
                }
                else {
                    if (nJogState == 2) {
                        MainWindow.video.Play();
                    }
                    SetPlayButtonVisible(1);
                }
                m_bSearching = false;
            }
        }

        /// <summary>
        /// Turns the current trim range into a new storyboard clip. It seeks to the trim start and
        /// pauses, captures the video area as a thumbnail image, adds the clip at nDestIndex, and
        /// then resets start time, drop state, trimming and file bin selection. The video must have
        /// a positive MediaDuration, and CheckTimeLineCount(1) must allow it.
        /// </summary>
        public void InsertTrimmingClip(int nDestIndex) {
            if (SectionControl.sectioncanvas.bDragDrop)
            {
                SectionControl.sectioncanvas.bDragDrop = false;
            }
            if (MainWindow.m_bCurrentClipIsMovie == false) {
                string strErr = Common.Resources.Res.VEW_SELECT_VIDEO_CLIP;
                UI.Events.WidgetEventAgent.MessageBoxPopup(this, strErr);
                return;
            }
            if (MainWindow.video.MediaDuration > 0) {
                if (MainWindow.CheckTimeLineCount(1)) {
                    MainWindow.Endindicator();
                    m_bPlaying = false;
                    ui_btnOverlay.IsEnabled = false;
                    // Trim start is scaled by 10000 into MediaPosition units, the same factor
                    // RefreshSlider divides by.
                    MainWindow.video.MediaPosition = m_lTrimmingStartPosition * 10000;
                    MainWindow.video.Pause();
                    SetPlayButtonVisible(0);
                    Graphics g1 = Graphics.FromHwnd(IntPtr.Zero);
                    // The left image receives the current preview, and the right image later
                    // receives the captured frame.
                    MainWindow.imgLeft.Source = MainWindow.imgPreview.Source;
                    // Renders the video element into a bitmap the size of the player background,
                    // at 96 DPI in premultiplied BGRA, so the frame can be cropped by canvas
                    // coordinates.
                    RenderTargetBitmap rtb = new RenderTargetBitmap(Convert.ToInt32(MainWindow.pnPlayerBackground.ActualWidth), Convert.ToInt32(MainWindow.pnPlayerBackground.ActualHeight), 96, 96, PixelFormats.Pbgra32);

                    rtb.Render(MainWindow.video);

                    BitmapSource bms = BitmapFrame.Create(rtb);
                    BitmapSource trsc = new
                    TransformedBitmap(bms, new ScaleTransform(1, 1));

                    int width = trsc.PixelWidth;
                    int height = trsc.PixelHeight;
                    // Bytes per row: 32 bits per pixel rounds up to 4 bytes, so a width of 640
                    // gives a stride of 2560.
                    int stride = width * ((bms.Format.BitsPerPixel + 7) / 8);
                    byte[] bits = new byte[height * stride];
                    bms.CopyPixels(bits, stride, 0);

                    Bitmap bmp1 = null;
                    GCHandle hBits = GCHandle.Alloc(bits, GCHandleType.Pinned);

                    // The Bitmap wraps the array without copying it, so hBits keeps the array
                    // pinned until the Bitmap has been cloned and disposed.
                    bmp1 = new Bitmap(width, height, stride, System.Drawing.Imaging.PixelFormat.Format32bppPArgb, hBits.AddrOfPinnedObject());
                    // Canvas.GetLeft/GetTop return NaN when no position was set, which is treated
                    // as 0.
                    double dLeft = Canvas.GetLeft(MainWindow.video);
                    double dTop = Canvas.GetTop(MainWindow.video);
                    if (double.IsNaN(dLeft)) {
                        dLeft = 0;
                    }
                    int nLeft = Convert.ToInt32(dLeft);
                    if (double.IsNaN(dTop)) {
                        dTop = 0;
                    }
                    int nTop = Convert.ToInt32(dTop);
                    // Crops to the video element's position and size inside the panel, for example
                    // left 80, top 0, 480 x 360. GDI+ Clone throws OutOfMemoryException if this
                    // rectangle reaches outside the bitmap.
                    System.Drawing.Rectangle rect1 = new System.Drawing.Rectangle(nLeft, nTop, (int)MainWindow.video.ActualWidth, (int)MainWindow.video.ActualHeight);
                    System.Drawing.Bitmap bmp2 = bmp1.Clone(rect1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    bmp1.Dispose();
                    hBits.Free();
                    // Thumbnail name is the seconds-of-day token, so a second capture within the
                    // same second writes over the first file.
                    string strTempName = Convert.ToInt32(DateTime.Now.TimeOfDay.TotalSeconds).ToString();
                    string strTempfile = String.Format("{0}\\{1}.jpg", MainWindow.GetThumbnailFolderPath(), strTempName);

                    bmp2.Save(strTempfile);
                    bmp2.Dispose();
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(strTempfile);
                    // Reloads the saved file and converts it to a WPF BitmapSource through an
                    // HBITMAP. The stream and Bitmap are then closed so the file is not left open,
                    // and DeleteObject releases the GDI handle.
                    if (fileInfo.Exists) {
                        System.IO.FileStream fs = new System.IO.FileStream(strTempfile, System.IO.FileMode.Open);
                        System.Drawing.Bitmap bitm1 = new System.Drawing.Bitmap(fs);
                        IntPtr hBitmap = new IntPtr();
                        hBitmap = bitm1.GetHbitmap();

                        BitmapSource bs1 = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

                        fs.Close();
                        bitm1.Dispose();
                        DeleteObject(hBitmap);

                        MainWindow.imgRight.Source = bs1;
                    }
                    ClipData clip = MainWindow.gridStroyBoard.m_CurrentSelectedClip;
                    // Uses the selected clip's source path, the new thumbnail and the trim range;
                    // nDestIndex is passed through unchanged, and Overlay_Click passes -1.
                    MainWindow.gridStroyBoard.AddClip(clip.Path, strTempfile, m_lTrimmingStartPosition, m_lTrimmingEndPosition, (int)nDestIndex, 0);
                    MainWindow.gridStroyBoard.ResetIndex(0, 1);

                    long lCurrentStartTime = 0;
                    MainWindow.ctrlPlayer.SetCurrentStartTime(lCurrentStartTime);
                    MainWindow.gridStroyBoard.ResetPreviewSliderChildren();
                    MainWindow.gridStroyBoard.ClearDropClip();
                    MainWindow.ctrlPlayer.ClearTrimming();
                    MainWindow.FileBin.ThumbFileBin.SelectedIndex = -1;
                    MainWindow.FileBin.ListFileBin.SelectedIndex = -1;
                }
            }
            else {
                String strDesc = Common.Resources.Res.VEW_CUT_AFTER_PLAY;
                UI.Events.WidgetEventAgent.MessageBoxPopup(this, strDesc);
            }

        }

        private void Overlay_Click(object sender, RoutedEventArgs e) {
            InsertTrimmingClip(-1);
        }

        /// <summary>
        /// Sets the clip's timeline offset, updates the time text and slider, and makes the trim
        /// start follow the new offset.
        /// </summary>
        public void SetCurrentStartTime(long lStartTime) {
            m_lCurrentStartTime = lStartTime;
            string strCurTime = MainWindow.GetTimeString(lStartTime, true);
            txtPlayTime.Text = strCurTime;
            SectionControl.sliderPlay.Value = lStartTime;
            m_lTrimmingStartPosition = lStartTime;
        }

        /// <summary>
        /// Same as SetCurrentStartTime but leaves sliderPlay as it is.
        /// </summary>
        public void SetCurrentStartTimeNoVisual(long lStartTime) {
            m_lCurrentStartTime = lStartTime;
            string strCurTime = MainWindow.GetTimeString(lStartTime, true);
            txtPlayTime.Text = strCurTime;
            m_lTrimmingStartPosition = lStartTime;
        }

        /// <summary>
        /// Also sets the slider range and makes the trim end default to the whole length.
        /// </summary>
        public void SetTotalTime(long lTotalTime) {
            txtTotalTime.Text = MainWindow.GetTimeString(lTotalTime, true);
            SectionControl.sliderPlay.Maximum = lTotalTime;
            m_lTrimmingEndPosition = lTotalTime;
        }

        /// <summary>
        /// Timeline time = clip offset + (MediaPosition / 10000 - selected clip lStartTime), with
        /// negative progress clamped to 0. Example: 150000000 / 10000 = 15000, minus 10000 gives
        /// 5000, plus offset 2000 gives 7000. The slider is left alone while
        /// MainWindow.m_bThumbDrag is set, and a selected clip is required.
        /// </summary>
        public void RefreshSlider() {
            double dStartTime = m_lCurrentStartTime;
            double dCurPos = MainWindow.video.MediaPosition / 10000 - MainWindow.gridStroyBoard.m_CurrentSelectedClip.lStartTime;
            if (dCurPos < 0) {
                dCurPos = 0;
            }
            double dVal = dStartTime + dCurPos;
            long lVal = Convert.ToInt64(dVal);
            if (!MainWindow.m_bThumbDrag) {
                SectionControl.sliderPlay.Value = dVal;
            }
            string strCurTime = MainWindow.GetTimeString(lVal, true);
            txtPlayTime.Text = strCurTime;
        }

        /// <summary>
        /// Exports the whole storyboard. It builds the project file, resets the popup to 0% against
        /// MainWindow.m_lTotalTime, disables the window, then starts the encoder.
        /// </summary>
        public void StartSave(string strDestPath, bool bDevie) {
            m_bDeviceEncoding = bDevie;
            string strPRJ = MainWindow.gridStroyBoard.MakeProject(strDestPath);
            ep.strDestPath = strDestPath;
            ep.strPRJPath = strPRJ;
            ep.progEncoder.Maximum = MainWindow.m_lTotalTime;
            ep.progEncoder.Value = 0;
            ep.txtRemainTime.Text = "0%";
            // Display name is the text after the last backslash: "D:\out\a.mp4" gives "a.mp4", and
            // a path with no backslash is shown whole.
            int nFileIndex = strDestPath.LastIndexOf('\\') + 1;
            string strName = strDestPath.Substring(nFileIndex);
            String strMsg = String.Format("{0} {1} {2}...", Common.Resources.Res.VEW_NOW_EXPORTING, strName, Common.Resources.Res.CDB_CAPTION_FILE);
            ep.txtFileName.Text = strMsg;
            MainWindow.SetDisable(true, 5);
            MainWindow.SetWaitingPopup(false);
            MainWindow.Focus();
            StartEncoding(strPRJ, strDestPath);
        }

        /// <summary>
        /// Sets m_bEncoding before the encoder starts, so its first replies are read as export
        /// codes. The host handle is passed as eight uppercase hex digits, and the Process is kept
        /// for TerminateSMV.
        /// </summary>
        public void StartEncoding(string strPRJPath, string strDestPath) {
            String strSelfMVCreatorFullPath = MainWindow.GetSelfMVPath();

            String strOption = String.Format("{0} ?A=0 ?W=320 ?H=240 ?X=17 ?Y=38 ?C-{1} ?notray", strPRJPath, m_SelfMVScreenHost.Handle.ToString("X08"));
            m_bEncoding = true;
            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(strSelfMVCreatorFullPath, strOption);
            info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            exeSMV = System.Diagnostics.Process.Start(info);
        }

        /// <summary>
        /// Acts only on the process started by StartEncoding and only while it is still running.
        /// </summary>
        public void TerminateSMV() {
            if (exeSMV != null && !exeSMV.HasExited)
                exeSMV.Kill();
        }

        /// <summary>
        /// Exports only the range from lStartTime to lEndTime; progress is measured against that
        /// span, so 5000 to 20000 gives a maximum of 15000. It also tells the popup which player
        /// owns the export.
        /// </summary>
        public void StartClipSave(string strDestPath, long lStartTime, long lEndTime, bool bDevie) {
            m_bDeviceEncoding = bDevie;
            string strPRJ = MainWindow.gridStroyBoard.MakeClipProject(strDestPath, lStartTime, lEndTime);
            ep.PlayerWnd = this;
            ep.strDestPath = strDestPath;
            ep.strPRJPath = strPRJ;
            ep.progEncoder.Maximum = lEndTime - lStartTime;
            ep.txtRemainTime.Text = "0%";
            int nFileIndex = strDestPath.LastIndexOf('\\') + 1;
            string strName = strDestPath.Substring(nFileIndex);
            String strMsg = String.Format("{0} {1} {2}...", Common.Resources.Res.VEW_NOW_EXPORTING, strName, Common.Resources.Res.CDB_CAPTION_FILE);
            ep.txtFileName.Text = strMsg;
            MainWindow.SetDisable(true, 5);
            MainWindow.SetWaitingPopup(true);
            StartEncoding(strPRJ, strDestPath);
        }

        #region Player control methods
        private void sliderPlay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            
        }

        /// <summary>
        /// Hides all five transport buttons, then shows one by mode: 0 play, 1 pause for direct
        /// video or stop for timeline preview, 2 fast-forward, 3 rewind. Any other value leaves
        /// them all hidden.
        /// </summary>
        public void SetPlayButtonVisible(int nMode) {
            ui_btnplay.Visibility = Visibility.Hidden;
            ui_btnpause.Visibility = Visibility.Hidden;
            ui_btnStop.Visibility = Visibility.Hidden;
            ui_btnff.Visibility = Visibility.Hidden;
            ui_btnrew.Visibility = Visibility.Hidden;
            if (nMode == 0) {
                ui_btnplay.Visibility = Visibility.Visible;
            }
            else if (nMode == 1) {
                if (!CheckTimeLineClip()) {
                    ui_btnpause.Visibility = Visibility.Visible;
                }
                else {
                    ui_btnStop.Visibility = Visibility.Visible;
                }
            }
            else if (nMode == 2) {
                ui_btnff.Visibility = Visibility.Visible;
            }
            else if (nMode == 3) {
                ui_btnrew.Visibility = Visibility.Visible;
            }
        }


        #endregion


        /// <summary>
        /// Jog through dragging jogDial; the drag arguments give no position relative to ctrlJog,
        /// so the mouse position is read directly. A refused jog also recenters the dial at 50.
        /// </summary>
        private void Slider_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e) {
            if (MainWindow.m_bCurrentClipIsMovie == false) {
                jogDial.Value = 50;
                string strErr = Common.Resources.Res.VEW_SELECT_VIDEO_CLIP;
                UI.Events.WidgetEventAgent.MessageBoxPopup(this, strErr);
                return;
            }
            m_lTag = 0;
            System.Windows.Point pt = System.Windows.Input.Mouse.GetPosition(ctrlJog);
            bJogging = true;
            m_dFirstX = pt.X;
            MainWindow.jogRatio.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same band selection and playback start as ctrlJog_MouseMove, fed by slider drag deltas.
        /// </summary>
        private void Slider_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e) {
            System.Windows.Point pt = System.Windows.Input.Mouse.GetPosition(ctrlJog);
            if (bJogging) {
                nJogState = 0;
                double dDiffValue = pt.X - m_dFirstX;
                if (dDiffValue > 5 * m_dRatio) {
                    m_nRatio = 32;
                    nJogState = 1;
                    MainWindow.jogRatio.Text = "x32";
                }
                else if (dDiffValue > 4 * m_dRatio) {
                    m_nRatio = 16;
                    nJogState = 1;
                    MainWindow.jogRatio.Text = "x16";
                }
                else if (dDiffValue > 3 * m_dRatio) {
                    m_nRatio = 8;
                    nJogState = 1;
                    MainWindow.jogRatio.Text = "x8";
                }
                else if (dDiffValue > 2 * m_dRatio) {
                    m_nRatio = 4;
                    nJogState = 1;
                    MainWindow.jogRatio.Text = "x4";
                }
                else if (dDiffValue > 1 * m_dRatio) {
                    m_nRatio = 2;
                    nJogState = 1;
                    MainWindow.jogRatio.Text = "x2";
                }
                else if (dDiffValue > -1 * m_dRatio) {
                    m_nRatio = 1;
                    nJogState = 0;
                    MainWindow.jogRatio.Text = "";
                }
                else if (dDiffValue > -2 * m_dRatio) {
                    m_nRatio = -2;
                    nJogState = 2;
                    MainWindow.jogRatio.Text = "x-2";
                }
                else if (dDiffValue > -3 * m_dRatio) {
                    m_nRatio = -4;
                    nJogState = 2;
                    MainWindow.jogRatio.Text = "x-4";
                }
                else if (dDiffValue > -4 * m_dRatio) {
                    m_nRatio = -8;
                    nJogState = 2;
                    MainWindow.jogRatio.Text = "x-8";
                }
                else if (dDiffValue > -5 * m_dRatio) {
                    m_nRatio = -16;
                    nJogState = 2;
                    MainWindow.jogRatio.Text = "x-16";
                }
                else {
                    m_nRatio = -32;
                    nJogState = 2;
                    MainWindow.jogRatio.Text = "x-32";
                }

                if (nJogState == 2) {
                    jogNormal.Visibility = Visibility.Collapsed;
                    jogFF.Visibility = Visibility.Collapsed;
                    jogREW.Visibility = Visibility.Visible;
                    SetPlayButtonVisible(3);
                }
                else if (nJogState == 1) {
                    jogNormal.Visibility = Visibility.Collapsed;
                    jogFF.Visibility = Visibility.Visible;
                    jogREW.Visibility = Visibility.Collapsed;
                    SetPlayButtonVisible(2);
                }
                else {
                    jogNormal.Visibility = Visibility.Visible;
                    jogFF.Visibility = Visibility.Collapsed;
                    jogREW.Visibility = Visibility.Collapsed;
                    SetPlayButtonVisible(0);
                }
                if (nJogState != 0) {
                    if (!m_bPlaying && !m_bSearching) {
                        MainWindow.m_bRequestPreviewPlay = false;
                        MainWindow.video.Play();
                        MainWindow.imgPreview.Visibility = Visibility.Collapsed;
                        MainWindow.video.Visibility = Visibility.Visible;
                        MainWindow.StartPlayTimer();
                        m_bSearching = true;
                    }
                }
            }
        }

        /// <summary>
        /// Ends a slider jog like ctrlJog_MouseUp, then also clears the direction, ratio and text
        /// and recenters the dial at 50.
        /// </summary>
        private void Slider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) {
            if (bJogging) {
                bJogging = false;
                MainWindow.video.SpeedRatio = 1;
                jogNormal.Visibility = Visibility.Visible;
                jogFF.Visibility = Visibility.Collapsed;
                jogREW.Visibility = Visibility.Collapsed;
                MainWindow.jogRatio.Visibility = Visibility.Collapsed;
                if (!m_bPlaying) {
                    MainWindow.video.Pause();
                    SetPlayButtonVisible(0);
                }
                else {
                    if (nJogState == 2) {
                        MainWindow.video.Play();
                    }
                    SetPlayButtonVisible(1);
                }
                m_bSearching = false;
                nJogState = 0;
                MainWindow.jogRatio.Text = "";
                m_nRatio = 1;
                jogDial.Value = 50;
            }
        }

        private void jogDial_Click(object sender, RoutedEventArgs e) {
            jogDial.Value = 50;
        }
        /// <summary>
        /// Closes the helper window found by class name. It posts WM_CLOSE up to twice and waits a
        /// second after each, then kills the encoder process and waits once more, so the UI thread
        /// can block for up to three seconds. It returns true once the window is gone after an
        /// attempt and false if it survives the kill.
        /// </summary>
        public bool CloseSMV() {
            IntPtr selfmvWindow = FindWindow("TG_SMV", null);
            if (selfmvWindow != IntPtr.Zero) {
                PostMessage(selfmvWindow, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                Thread.Sleep(1000);
                selfmvWindow = FindWindow("TG_SMV", null);
                if (selfmvWindow != IntPtr.Zero) {
                    PostMessage(selfmvWindow, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                    Thread.Sleep(1000);
                    selfmvWindow = FindWindow("TG_SMV", null);
                    if (selfmvWindow != IntPtr.Zero) {
                        TerminateSMV();
                        Thread.Sleep(1000);
                        selfmvWindow = FindWindow("TG_SMV", null);
                        if (selfmvWindow != IntPtr.Zero) {
                            return false;
                        }
                        else {
                            // Only when the kill was needed does the export state get reset here;
                            // a polite close that succeeds returns without touching it.
                            ep.bForceClose = false;
                            MainWindow.SetDisable(false, 5);
                            MainWindow.EncodingComplete(true);
                            return true;
                        }
                    }
                    else {
                        return true;
                    }
                }
                else {
                    return true;
                }
            }
            else {
                // When no helper window exists at all, the export popup and window state are still
                // reset and completion is reported, yet the result is false.
                ep.bForceClose = false;
                MainWindow.SetDisable(false, 5);
                MainWindow.EncodingComplete(true);
                return false;
            }
        }

        public void PauseEncoding(bool bPause) {
            m_SelfMVScreenHost.PauseEncoding(bPause);
        }



        /// <summary>
        /// m_bOnSetTrimming is only set here and only cleared by ClearTrimming, so passing false
        /// leaves it unchanged.
        /// </summary>
        public void SetTrimming(bool bSet) {
            m_bTrimming = bSet;
            if (bSet) {
                m_bOnSetTrimming = true;
                ui_btnOverlay.IsEnabled = true;
            }
        }

        /// <summary>
        /// Converts a percentage of the selected clip's lEndTime into a trim position: 25 percent
        /// of 40000 gives 10000. It stores the value as the start or the end, and shows it as a
        /// tooltip on that marker.
        /// </summary>
        public void SetTrimmingPosition(double dPercent, bool bStart) {
            m_lTrimmingPosition = Convert.ToInt64((double)MainWindow.gridStroyBoard.m_CurrentSelectedClip.lEndTime * (dPercent / 100));
            if (bStart) {
                m_lTrimmingStartPosition = m_lTrimmingPosition;
            }
            else {
                m_lTrimmingEndPosition = m_lTrimmingPosition;
            }
            
            string strTime = MainWindow.GetTimeString(m_lTrimmingPosition, false);
            SectionControl.SetTooltipText(strTime, bStart);
        }

        public void ClearTrimming() {
            m_bOnSetTrimming = false;
            SectionControl.ClearSection();
            ui_btnOverlay.IsEnabled = false;
        }

        /// <summary>
        /// True only for a movie that is selected in the storyboard and is not a timeline clip; no
        /// selection gives false.
        /// </summary>
        public bool CheckCurrentMovie() {
            bool bValue = false;
            if (MainWindow.m_bCurrentClipIsMovie == true) {
                if (MainWindow.gridStroyBoard.m_CurrentSelectedClip != null) {
                    if (MainWindow.gridStroyBoard.m_CurrentSelectedClip.bTimeLineClip == false) {
                        bValue = true;
                    }
                }
            }
            return bValue;
        }

        private void VolumeSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) {
            
        }

        /// <summary>
        /// -4 is the mute floor. The current volume is saved only when it is above -4, so unmuting
        /// never restores a muted level. Setting VolumeSlider.Value also fires
        /// VolumeSlider_ValueChanged, which applies the volume again and syncs the toggle.
        /// </summary>
        private void BtnAllMuteClick(object sender, RoutedEventArgs e) {
            if (this.ui_btnMute.IsChecked == true) {
                if (MainWindow.gridStroyBoard.m_nBGMVolume > -4) {
                    MainWindow.gridStroyBoard.m_nPrevBGMVolume = MainWindow.gridStroyBoard.m_nBGMVolume;

                }

                MainWindow.gridStroyBoard.SetVolume(true, -4);
                VolumeSlider.Value = -4;
                System.Windows.Controls.ToolTip sndtooltip = new System.Windows.Controls.ToolTip();
                sndtooltip.Content = Common.Resources.Res.CTM_TIP_Mute_On;
                this.ui_btnMute.ToolTip = sndtooltip;
            }
            else {
                MainWindow.gridStroyBoard.SetVolume(true, MainWindow.gridStroyBoard.m_nPrevBGMVolume);
                VolumeSlider.Value = MainWindow.gridStroyBoard.m_nPrevBGMVolume;
                System.Windows.Controls.ToolTip sndtooltip = new System.Windows.Controls.ToolTip();
                sndtooltip.Content = Common.Resources.Res.CTM_TIP_Mute_On;
                this.ui_btnMute.ToolTip = sndtooltip;
            }


        }

        /// <summary>
        /// The null checks matter because ValueChanged can fire while XAML is still loading, before
        /// MainWindow is assigned. Values below -3.5 count as muted; Convert.ToInt32 rounds to
        /// nearest even, so -3.6 is sent as -4.
        /// </summary>
        private void VolumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (this.MainWindow != null && this.MainWindow.gridStroyBoard != null && VolumeSlider != null) {
                this.MainWindow.gridStroyBoard.SetVolume(true, Convert.ToInt32(VolumeSlider.Value));
                if (VolumeSlider.Value < -3.5) {
                    this.ui_btnMute.IsChecked = true;
                    System.Windows.Controls.ToolTip sndtooltip = new System.Windows.Controls.ToolTip();
                    sndtooltip.Content = Common.Resources.Res.CTM_TIP_Mute_On;
                    this.ui_btnMute.ToolTip = sndtooltip;
                }
                else {
                    this.ui_btnMute.IsChecked = false;
                    System.Windows.Controls.ToolTip sndtooltip = new System.Windows.Controls.ToolTip();
                    sndtooltip.Content = Common.Resources.Res.CTM_TIP_Mute_On;
                    this.ui_btnMute.ToolTip = sndtooltip;
                }
            }
        }

        public void ShowMarker(bool bShow)
        {
            this.SectionControl.ShowSection(bShow);
        }
    }

}
