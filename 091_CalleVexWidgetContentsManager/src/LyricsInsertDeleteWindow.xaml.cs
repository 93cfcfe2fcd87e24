using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.Media.DRM;
using CalleVex.Media.MetaData;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;

namespace CalleVex.Widget.ContentsManager
{
    public partial class LyricsInsertDeleteWindow : UserControl
    {
        /// <summary>
        /// Chosen once in the constructor and fixed for the control's lifetime; picks which worker
        /// method Loaded starts.
        /// </summary>
        public enum LyricsMode
        {
            INSERT, DELETE
        }
        private readonly LyricsMode _Mode;

        private Thread _lyricsThread = null;
        private MusicManagerEx _parentWindowEx;
        private LyricsProcess _lyricsProcess;

        /// <summary>
        /// Starts unsignalled but the constructor sets it at once, so the first Loaded wait
        /// succeeds; being an auto-reset event, that wait consumes the signal.
        /// </summary>
        private AutoResetEvent _autoRE = new AutoResetEvent(false);
        public bool IsSuccessed { get; set; }
        public IList SelectedMusics;

        public MusicManagerEx ParentWindowEx
        {
            set { _parentWindowEx = value; }
        }

        public SubFrame SubFrameInstance
        {
            get;
            set;
        }

        /// <summary>
        /// selectedRows must hold DataRowView items with MediaType, FilePath, Title, Artist,
        /// PlayLength and Bitrate columns; the worker reads each of them by name.
        /// </summary>
        public LyricsInsertDeleteWindow(IList selectedRows, LyricsMode mode)
        {
            InitializeComponent();

            SelectedMusics = selectedRows;
            _Mode = mode;

            // Signal now so that the first Loaded passes the 100 ms wait below.
            _autoRE.Set();
        }

        /// <summary>
        /// Loaded can fire more than once for a WPF control; the event wait and the thread check
        /// keep a second run from starting another worker.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // wait dispose
            if (!_autoRE.WaitOne(100, false))
            {
                return;
            }

            // Guards repeat loads in INSERT mode only, since the DELETE branch starts its thread
            // in a local and never stores it in _lyricsThread.
            if (_lyricsThread != null)
            {
                return;
            }

            ui_prgLyrics.Minimum = 0;
            // The bar counts one step per selected row, so a value of N on the worker side means N
            // rows have been handled, including skipped ones.
            ui_prgLyrics.Maximum = SelectedMusics.Count;

            _lyricsProcess = new LyricsProcess();
            _lyricsProcess.isExit = false;
            _lyricsProcess.isCompleted = false;
            // ParentWindowEx must be set before the control loads; it is dereferenced here for the
            // list view without a null check.
            _lyricsProcess.ParentWindowEx = _parentWindowEx;
            _lyricsProcess.ProgressWindow = this;

            // The worker threads are started inside this block, so only the list refresh during
            // the start-up is deferred, not the whole run.
            using (_parentWindowEx.ui_lsvMusicList.Items.DeferRefresh())
            {
                switch (_Mode)
                {
                    case LyricsMode.INSERT:
                        {
                            ThreadStart pts = new ThreadStart(_lyricsProcess.InsertLyricsThread);
                            _lyricsThread = new Thread(pts);
                            _lyricsThread.Start();
                        }
                        break;
                    case LyricsMode.DELETE:
                        {
                            ThreadStart pts = new ThreadStart(_lyricsProcess.DeleteLyricsThread);
                            Thread pt = new Thread(pts);
                            pt.Start();
                        }
                        break;
                }
            }

            // sub frame close event handler
            SubFrame control =
                 (SubFrame)(this).GetValue(DependencyProperties.MainSubFrameProperty);
            // PreviewClose can only be attached when the control sits in a SubFrame; otherwise
            // nothing blocks closing while the worker runs.
            if (control != null)
                control.PreviewClose += new FeedbackEventHandler(PreviewClose);
        }

        /// <summary>
        /// Vetoes closing until the worker has set isCompleted, so the frame cannot go away while
        /// the thread still writes to this control.
        /// </summary>
        private void PreviewClose(object obj, FeedbackEventArgs args)
        {
            if (_lyricsProcess.isCompleted == false)
            {
                args.ContinueEvent = false;
                return;
            }

            // The handle is closed only after completion; a later Loaded on this instance would
            // then fail at WaitOne.
            _autoRE.Close();
        }

        #region Event Function
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The same button does two jobs: while it shows the cancel text it asks the worker to
            // stop, and once UpdateWindow has switched it to OK it closes the frame.
            if (ui_btnCancel.Content.ToString().Equals(Res.CMN_Cancel))
            {
                // Only raises a flag; the worker checks it before each row, so the file in
                // progress is still finished.
                _lyricsProcess.isExit = true;
            }
            else
            {
                SubFrameInstance.Close();
            }
        }
        #endregion
    }

    /// <summary>
    /// Runs on a background thread and touches the window's controls only through their Dispatcher;
    /// the plain bool flags are its only link to the UI thread.
    /// </summary>
    public class LyricsProcess
    {
        private MusicManagerEx _parentWindowEx;
        private LyricsInsertDeleteWindow _progressWindow;

        public MusicManagerEx ParentWindowEx
        {
            set { _parentWindowEx = value; }
        }
        public LyricsInsertDeleteWindow ProgressWindow
        {
            set { _progressWindow = value; }
        }

        public bool isExit;
        public bool isCompleted;

        private void Insert()
        {
            int cntTotal = _progressWindow.SelectedMusics.Count;
            int cntSuccess = 0;
            int cntIndex = 1;
            String fileNameStr;
            String progressStr;

            // cntIndex is the 1-based position shown to the user and moves with i, so skipped rows
            // still advance the display.
            for (int i = 0; i < _progressWindow.SelectedMusics.Count && isExit == false; cntIndex++, i++)
            {
                DataRowView drv = _progressWindow.SelectedMusics[i] as DataRowView;
                DataRow row = drv.Row;

                //Check MediaType
                EMediaType eMediaType = (EMediaType)Int32.Parse(row["MediaType"].ToString());
                switch (eMediaType)
                {
                    case EMediaType.AUDIO_MPEG:
                    case EMediaType.AUDIO_AAC:
                    case EMediaType.AUDIO_OGG:
                        break;
                    default:
                        //Thunder can insert/delete only music files
                        continue;
                }

                String filePath = row["FilePath"].ToString();
                String title = row["Title"].ToString();
                String artist = row["Artist"].ToString();
                fileNameStr = Path.GetFileName(filePath);
                progressStr = cntIndex + " / " + cntTotal;
                UpdateWindow(fileNameStr, progressStr, cntIndex, false);

                //Check DRM
                DRMManager drmManager = new DRMManager();
                int drmType = drmManager.GetDRMType(filePath);
                // Only files with no DRM are changed; protected files fall through and count as
                // failures.
                if (drmType == (int)EDRMType.DRM_NONE)
                {
                    Lyrics lyrics = new Lyrics();

                    if (lyrics.InsertLyrics(filePath, title, artist, row["PlayLength"].ToString(), row["Bitrate"].ToString()))
                    {
                        DBManager.Instance.UpdateHasLyrics(filePath, true);
                        cntSuccess++;
                    }
                }
            }

            // The table is refreshed once at the end rather than per file, and only if some row
            // changed.
            if(cntSuccess > 0)
            {
                DBManager.Instance.UpdateTable(DBManager._tableEnum.MUSIC);
            }

            _progressWindow.IsSuccessed = (cntSuccess > 0) ? true : false;

            // Failures cover skipped, protected and unsuccessful files as well as rows never
            // reached after cancel, e.g. 10 selected, 3 done, cancelled after 5 gives 3 successes
            // and 7 failures.
            int failCnt = cntTotal - cntSuccess;
            fileNameStr = string.Format(Res.CTM_InsDel_SuccessFail, cntSuccess, failCnt);
            progressStr = string.Format(Res.CTM_InsDel_Progress, cntTotal, cntSuccess, failCnt);
            // Passing true switches the button to OK, which changes what the next click does.
            UpdateWindow(fileNameStr, progressStr, cntTotal, true);
            isCompleted = true;
        }

        /// <summary>
        /// Unlike Insert, the progress is shown before the media-type check, so skipped non-music
        /// rows still appear by name.
        /// </summary>
        private void Delete()
        {
            int cntTotal = _progressWindow.SelectedMusics.Count;
            int cntSuccess = 0;
            int cntIndex = 1;
            String fileNameStr;
            String progressStr;

            // The foreach cast throws if an item is not a DataRowView, rather than yielding null.
            foreach (DataRowView drv in _progressWindow.SelectedMusics)
            {
                DataRow row = drv.Row;

                if (isExit)
                    break;

                String filePath = row["FilePath"].ToString();
                fileNameStr = Path.GetFileName(filePath);
                progressStr = cntIndex + " / " + cntTotal;
                UpdateWindow(fileNameStr, progressStr, cntIndex, false);
                cntIndex++;

                //Check MediaType
                EMediaType eMediaType = (EMediaType)Int32.Parse(row["MediaType"].ToString());
                switch (eMediaType)
                {
                    case EMediaType.AUDIO_MPEG:
                    case EMediaType.AUDIO_AAC:
                    case EMediaType.AUDIO_OGG:
                        break;
                    default:
                        //Thunder can insert/delete only music files
                        continue;
                }

                //Check DRM
                DRMManager drmManager = new DRMManager();
                int drmType = drmManager.GetDRMType(filePath);
                if (drmType == (int)EDRMType.DRM_NONE)
                {
                    Lyrics lyrics = new Lyrics();

                    if (lyrics.DeleteLyrics(filePath))
                    {
                        DBManager.Instance.UpdateHasLyrics(filePath, false);
                        cntSuccess++;
                    }
                }
            }

            if(cntSuccess > 0)
            {
                DBManager.Instance.UpdateTable(DBManager._tableEnum.MUSIC);
            }

            _progressWindow.IsSuccessed = (cntSuccess > 0) ? true : false;

            int failCnt = cntTotal - cntSuccess;
            fileNameStr = string.Format(Res.CTM_InsDel_SuccessFail, cntSuccess, failCnt);
            progressStr = string.Format(Res.CTM_InsDel_Progress, cntTotal, cntSuccess, failCnt);
            UpdateWindow(fileNameStr, progressStr, cntTotal, true);
            isCompleted = true;
        }

        /// <summary>
        /// Invoke blocks the worker until the UI thread applies each change, keeping updates in
        /// order with the final summary.
        /// </summary>
        private void UpdateWindow(String fileNameStr, String progressStr, int progressNum, bool isCompleted)
        {
            _progressWindow.ui_tbkFileName.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate()
                {
                    _progressWindow.ui_tbkFileName.Text = fileNameStr;
                }
            ));
            _progressWindow.ui_prgLyrics.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate()
                {
                    _progressWindow.ui_prgLyrics.Value = progressNum;
                }
            ));

            if (isCompleted == true)
            {
                _progressWindow.ui_btnCancel.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        _progressWindow.ui_btnCancel.Content = Res.CMN_Ok;
                    }
                ));
            }
        }

        public void InsertLyricsThread()
        {
            Insert();
        }

        public void DeleteLyricsThread()
        {
            Delete();
        }
    }
}
