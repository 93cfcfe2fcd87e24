/*
 * Lets the user attach time stamps to a track's lyric lines while the track plays through
 * _bassManager, then saves the stamped text through _lyrics and marks the music row as having
 * lyrics. The constructor loads any stored stamped lyrics into _lyricsData through SearchData and
 * SetEditLyricsView, and SetNewLyrics fills rows with no stamp from freshly typed text. This
 * window owns playback only while _currentItem2 is non-null. The play button stops the main
 * player, loads this file and starts a 50 ms timer that moves the slider and shows the current
 * lyric lines. Positions travel as a 0..1 fraction of the track, getPos2 turns them into
 * "[mm:ss.xx]" stamps, and ui_btnSetSync_Click writes those stamps row by row at syncCnt.
 */
using System;
using EnumPlayState = CalleVex.Media.Play.BassManager._enumPlayState;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Media.MetaData;
using CalleVex.Media.Play;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using CalleVex.Common.Data;

namespace CalleVex.Widget.ContentsManager
{
    public partial class LyricsEditWindow : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Frame that hosts this control; save and cancel both close it, so it must be set before
        /// those buttons are used.
        /// </summary>
        public SubFrame SubFrameInstance
        {
            get;
            set;
        }

        /// <summary>
        /// Starts false; set true when a stamp is placed or the lyrics are saved successfully.
        /// </summary>
        public bool IsChanged
        {
            get;set;
        }

        public MusicInfo MusicInfoObj
        {
            get;
            set;
        }

        private DataTable TableNowPlay
        {
            get { return _tableNowPlay; }
        }

        private readonly DBManager _dbManager = DBManager.Instance;
        

        private readonly Stack<DataRow> _historyStack = new Stack<DataRow>();

        /// <summary>
        /// Lyrics helper used to read stored lyrics (SearchData), to look up the line for the
        /// elapsed time (TimerPlay) and to write the stamped text (ui_btnSyncSave_Click).
        /// </summary>
        private readonly Lyrics _lyrics = new Lyrics();

        /// <summary>
        /// Rows bound to ui_lstLyricsEditView; each pairs a stamp (Position, null until set) with
        /// one text line.
        /// </summary>
        private readonly ObservableCollection<LyricsInfo> _lyricsData = new LyricsInfoCollection();

        /// <summary>
        /// Engine reached through a static Instance. This window drives volume, seek and pause only
        /// while _currentItem2 is set, and it stops the main window's player before loading its own
        /// file.
        /// </summary>
        private readonly BassManager _bassManager = BassManager.Instance;

        /// <summary>
        /// Timer period in milliseconds. With the counter in TimerPlay, the lyric lines refresh
        /// every tenth tick, about every 500 ms.
        /// </summary>
        private readonly int _updateInterval = 50;

        private FileFormat _fileFormat = FileFormat.Instance;


        /// <summary>
        /// NowPlay rows loaded in InitializeApplication; only scanned for their IsNowPlay and
        /// IsPlay flags.
        /// </summary>
        private DataTable _tableNowPlay = new DataTable();

        private DoubleAnimation _titleAnimation = new DoubleAnimation();

        private Storyboard _titleStoryBoard = new Storyboard();

        /// <summary>
        /// Holds the edited file's path and its lyrics text. An empty Lyrics makes
        /// ui_btnSetSync_Click append new stamped rows instead of stamping existing ones.
        /// </summary>
        private MusicInfo musicInfo = new MusicInfo();

        /// <summary>
        /// First NowPlay row flagged IsNowPlay, or null; TimerPlay runs a full Stop when it is null
        /// and the engine is not playing.
        /// </summary>
        private DataRow _currentItem;
        /// <summary>
        /// Non-null only while this window owns playback: the play button's start branch sets it to
        /// _tempItem, and every Stop clears it.
        /// </summary>
        private DataRow _currentItem2;
        /// <summary>
        /// The music row being edited; its FilePath, PlayLength and Bitrate feed playback and
        /// saving, and HasLyrics is written back on save.
        /// </summary>
        private DataRow _tempItem;

        /// <summary>
        /// Set while TimerPlay moves the slider, so ui_sldMusic_ValueChanged does not treat that
        /// move as a user seek and set the engine back to its own position.
        /// </summary>
        private bool _isChangeInSource;

        /// <summary>
        /// Settings given fixed defaults by GetPlayInformation; of these fields, only volume,
        /// isMute and nAlbumID are read in this class.
        /// </summary>
        private struct PlayInfo
        {
            public bool isFold;
            public bool isMute;
            public bool isShuffle;
            public long nAlbumID;

            public int nDNSeType;

            public int nRepeatType;
            public int nTopType;
            public double volume;
        }

        /// <summary>
        /// Values stored as ints in PlayInfo.nRepeatType and nTopType.
        /// </summary>
        public enum _enumPlayInfo : int
        {
            Repeat_Normal = 0,
            Repeat_Forever = 1,
            Repeat_Only = 2,
            Top_Title = 3,
            Top_Spectrum = 4,
            Top_Lyrics = 5,
        }

        private PlayInfo _playInfo;
        private DispatcherTimer _timerHandler;
        private WidgetEventHandler _widgetEventHandler;

        /// <summary>
        /// Builds the editor for one music row. The lyrics argument goes into musicInfo.Lyrics, the
        /// row's title and artist fill the two lyric lines, and the track length is derived into
        /// several forms. The widget event subscription made here is removed in
        /// UserControl_unLoaded.
        /// </summary>
        public LyricsEditWindow(string lyrics, DataRow item, ContentsManagerMainWindow mainWnd)
        {
            InitializeComponent();

            ui_sldVolume.controlType = (byte)RatingSlider.enumControlType.LyricsEdit;
            _mainWnd = mainWnd;
            IsChanged = false;

            bPlay = false;
            musicInfo.FilePath = item["FilePath"].ToString();
            
            musicInfo.Lyrics = lyrics;
            _currentItem2 = null;
            _tempItem = item;
            
            ui_txtLyrics1.Text = item["Title"].ToString();
            ui_txtLyrics2.Text = item["Artist"].ToString();
            ui_txtFileName.Text = System.IO.Path.GetFileNameWithoutExtension(musicInfo.FilePath);
            
            // PlayLength is parsed as whole seconds; a value that is not a number makes int.Parse
            // throw out of the constructor.
            strs = item["PlayLength"].ToString();
            ui_txtPosition.Text = "00:00";
            
            test001 = int.Parse(strs);
            // Track length packed as mm*100+ss with integer division: 245 seconds gives 4*100+5 =
            // 405, which EndPos shows as 04:05 and FirstSyncErr uses as the end bound.
            pos2 = ((test001 / 60) * 100) + (test001 % 60);
            strEnd = pos2.ToString();

            // Defaults for the step count and the arrow-key jump in seconds, shown in the two
            // settings boxes so ui_btnSetting_Click can parse them again.
            syncNum = 10;
            playNum = 3;
            ui_txtSetSync.Text = syncNum.ToString();
            ui_txtSetPlayMove.Text = playNum.ToString();
            // Length in seconds divided by 100 (245 s gives 2.45); OnWindow_KeyDown and getPos2
            // use it to convert between seconds and slider fractions.
            playMove = test001 * 0.01;

            _widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
            // Fills the list from stored stamped lyrics, if any; the constructor's lyrics argument
            // does not create rows.
            SearchData(musicInfo.FilePath);
            // A false result only means the timer could not be created; it is logged, and
            // construction still completes.
            if (!this.InitializeApplication())
            {
                OBRARENLogger.Log("[CTM] LyricsEditWindow : if(!this.InitializeApplication())");
            }
        }

        private Visual _visual;

        public Visual SetVisual
        {
            set { _visual = value; }
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ReferenceMonitor.AddReference(this);
        }

        /// <summary>
        /// If this window never took ownership, the engine is left running and only the timer and
        /// display are reset; otherwise the engine is stopped as well.
        /// </summary>
        private void UserControl_unLoaded(object sender, RoutedEventArgs e)
        {
            if (_currentItem2 == null)
            {
                Stop(false);
            }
            else
            {
                Stop();
            }

            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
        }


        string numericEnd = "";
        string endTimes = "";
        /// <summary>
        /// Formats an mm*100+ss number by its digits as "mm:ss", zero-padding it to four digits:
        /// 405 becomes "0405" and then "04:05", and 1234 becomes "12:34". Values with more than
        /// four digits come back unformatted. Only the padded branch updates numericEnd.
        /// </summary>
        string EndPos(double end)
        {
            string aaa = end.ToString();
            if (aaa.Length == 4)
            {
                aaa = aaa.Substring(0, 2) + ":" + aaa.Substring(2, 2);
            }
            else if (aaa.Length < 4)
            {
                int i;
                int padCount = 4 - aaa.Length;
                for (i = 0; i < padCount; i++)
                {
                    aaa = "0" + aaa;
                }
                numericEnd = aaa;
                aaa = aaa.Substring(0, 2) + ":" + aaa.Substring(2, 2);
            }
            endTimes = aaa;

            return aaa;
        }

        private void EtbAlbumName_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {

            if (e.NewValue.Equals(e.OldValue))
            {
                return;
            }
        }


        int mouseClickPosition = 0;


        /// <summary>
        /// Records the list's current position on mouse-up; lst_MouseDoubleClick uses it as the row
        /// to seek to.
        /// </summary>
        private void lst_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
              mouseClickPosition = ui_lstLyricsEditView.Items.CurrentPosition;
        }

        /// <summary>
        /// Copies the time shown by the up/down control into the selected row's Position.
        /// </summary>
        private void UpDownButtonClicked(object sender, RoutedEventArgs e)
        {
            var txt = sender as UpDownButtonTextBlock;

            if (txt == null)
            {
                return;
            }

            var item = ui_lstLyricsEditView.Items[ui_lstLyricsEditView.SelectedIndex] as LyricsInfo;
            item.Position = txt.Text;
        }

        /// <summary>
        /// Gives the up/down control its context. It passes the step count from the sync box
        /// (syncNum if the box does not parse), the list size and position, the padded length from
        /// EndPos, and the stamps of the rows before and after the selection, empty at either end
        /// of the list.
        /// </summary>
        private void ButtonViewModeChanging(object sender, RoutedEventArgs e)
        {
            var txt = sender as UpDownButtonTextBlock;

            if (txt == null)
            {
                return;
            }

            int detailCount;
            txt.DetailCount = int.TryParse(ui_txtSetSync.Text, out detailCount) ? detailCount : syncNum;
            txt.RowCount    = ui_lstLyricsEditView.Items.Count;
            txt.RowPosition = ui_lstLyricsEditView.Items.CurrentPosition;
            txt.LyricLength = numericEnd;
            txt.Len         = musicInfo.Lyrics.Length;



            var idx = ui_lstLyricsEditView.SelectedIndex;

            if (idx - 1 < 0)
            {
                txt.BeforeText = string.Empty;
            }
            else
            {
                var param = ui_lstLyricsEditView.Items[idx - 1] as LyricsInfo;
                if (param != null) txt.BeforeText = param.Position;
            }

            if (idx + 1 >= ui_lstLyricsEditView.Items.Count)
            {
                txt.NextText = string.Empty;
            }
            else
            {
                var param = ui_lstLyricsEditView.Items[idx + 1] as LyricsInfo;
                if (param != null) txt.NextText = param.Position;
            }

        }


        /// <summary>
        /// Pauses on a double-click only when this window owns playback and it is playing; the
        /// timer stops, so the position text stays still during editing.
        /// </summary>
        private void Numeric_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_currentItem2 != null)
            {
                if (_bassManager._playState == (int)EnumPlayState.Playing)
                {
                    if (_bassManager.Pause() == true)
                    {
                        _timerHandler.Stop();
                        ui_btnMusicPlayPause.IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Index of the last lyric row, as left by SetNewLyrics, SetEditLyricsView and the sync
        /// appends.
        /// </summary>
        int cnt = 0;
        /// <summary>
        /// Playback position as a 0..1 fraction of the track, shared by the slider, Play, MDC_Count
        /// and Stop.
        /// </summary>
        double pos = 0;
        double pos2 = 0;
        int test001 = 0;

        int syncNum = 0;

        double playMove;

        /// <summary>
        /// Seconds moved by one arrow key press; ui_btnSetting_Click clamps it to 1..60.
        /// </summary>
        int playNum;

        /// <summary>
        /// Seeks to a "[mm:ss.xx]" stamp. It shows "mm:ss" as the position, converts the stamp to
        /// seconds and divides by the track length in seconds. For "[01:30.50]" on a 245-second
        /// track: 60+30+0.50 = 90.5 s, and 90.5/245 ≈ 0.369. The endPos argument is overwritten;
        /// any parse or substring failure shows the error popup.
        /// </summary>
        private void MDC_Count(string temp, double endPos)
        {
            try
            {
                string aaa = temp;


                ui_txtPosition.Text = aaa.Substring(1, 5);


                // Joins the digit pairs at offsets 1, 4 and 7, so "[01:30.50]" becomes "013050".
                aaa = aaa.Substring(1, 2) + aaa.Substring(4, 2) + aaa.Substring(7, 2);

                int dh = int.Parse(aaa.Substring(0, 2));
                int dm = int.Parse(aaa.Substring(2, 2));
                int ds = int.Parse(aaa.Substring(4, 2));
                double dmm = (dh * 60) + dm + (ds * 0.01);
                pos = dmm;

                int ttt = int.Parse(strs);

                double end = ttt;

                strEnd = EndPos(end);
                ui_txtDuration.Text = strEnd;


                endPos = end;


                pos = pos / endPos;

                ui_sldMusic.Value = pos;
                _bassManager.SetPosition(pos);
            }
            catch (System.Exception)
            {
                WidgetEventAgent.MessageBoxPopup(TypedMessagePanel.MessageType.Exclamation,
                        Res.CTM_UNKNOWN_ERROR, string.Empty);
            }
        }



        string compareLyrics = "";
        /// <summary>
        /// On a stamped row, starts or resumes this window's playback, seeks to the row's time and
        /// shows that row and the next. If this window was playing, the first toggle call pauses
        /// it, so the second call resumes. Otherwise the second call stops the main player and
        /// starts this file. Unstamped rows are ignored, and so is everything while the lyrics are
        /// empty.
        /// </summary>
        private void lst_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && musicInfo.Lyrics != "")
            {

                double endPos = 0;

                LyricsInfo currentPos = ui_lstLyricsEditView.Items[mouseClickPosition] as LyricsInfo;

                if (currentPos.Position != null)
                {

                    if (_currentItem2 == null)
                    {
                    }
                    else if (_bassManager._playState == (int)EnumPlayState.Playing)
                    {
                        this.ui_btnMusicPlayPause_Click(sender, e);
                    }


                    bPlay = true;

                    ui_btnMusicPlayPause.IsChecked = true;
                    this.ui_btnMusicPlayPause_Click(sender, e);




                    // cnt is the last row's index, so a next row exists only below it; the last
                    // row shows just its own text.
                    if (mouseClickPosition < cnt)
                    {

                        var nextPos = ui_lstLyricsEditView.Items[mouseClickPosition + 1] as LyricsInfo;


                        MDC_Count(currentPos.Position, endPos);

                        ui_txtLyrics1.Text = currentPos.Lyrics;
                        ui_txtLyrics2.Text = nextPos.Lyrics;
                    }
                    else if (mouseClickPosition == cnt)
                    {
                        MDC_Count(currentPos.Position, endPos);

                        ui_txtLyrics1.Text = currentPos.Lyrics;

                    }

                }

            }
        }

        private string strLyrics;

        bool firstEditSetSuccess = false;
        /// <summary>
        /// Reads the stored lyrics for a path: GetDataLength sizes the buffer that GetData fills.
        /// If GetData fails, the text stays null, which SetEditLyricsView turns into no rows.
        /// Returns false without touching the list when the path is null or no lyrics are stored.
        /// </summary>
        private bool SearchData(string str)
        {
            if (str == null)
                return false;
            if (_lyrics.HasLyrics(str) == false)
                return false;

            _lyrics.GetFullLyrics(str, ref strLyrics);
            int nLength = _lyrics.GetDataLength(str);
            StringBuilder sb = new StringBuilder(nLength);
            string szLyrics = null;

            bool bSuccess = _lyrics.GetData(sb, nLength);
            if (bSuccess) szLyrics = sb.ToString();

            return firstEditSetSuccess = SetEditLyricsView(szLyrics);
        }

        private string Left(string param, int index)
        {
            string temp = param.Substring(0, index);
            return temp;
        }

        /// <summary>
        /// Returns the characters from index up to position length; callers pass param.Length, so
        /// the result is the rest of the string: Mid("abcdef", 2, 6) gives "cdef".
        /// </summary>
        private string Mid(string param, int index, int length)
        {
            string temp = param.Substring(index, length - index);
            return temp;
        }

        /// <summary>
        /// Appends one row and rebinds the list to the same collection.
        /// </summary>
        private void AddData(string str1, string str2)
        {
            LyricsInfo info = new LyricsInfo(str1, str2);
            this._lyricsData.Add(info);
            ui_lstLyricsEditView.ItemsSource = (_lyricsData);
        }

        /// <summary>
        /// Splits plain text into unstamped rows, one per line, appending them to _lyricsData; the
        /// new-text caller clears the collection first. It also sets musicInfo.Lyrics, so stamping
        /// works on these rows. Empty text adds nothing and leaves Lyrics empty, which makes
        /// syncing append rows instead.
        /// </summary>
        public void SetNewLyrics(string listData)
        {
            var until = 0;
            string listDataTemp = listData;
            int s = listDataTemp.Length;
            musicInfo.Lyrics = listData;
            if (listData != "")
            {
                // This counts lines by repeatedly cutting just past each "\r". When it ends, cnt
                // is one less than the number of CRLF pairs. For example, "a\r\nb\r\nc" leaves cnt
                // = 1, so the loop below makes rows "a" and "b"; text after the last CRLF is then
                // added as a last row.
                for (int a = 0; a < s; a++)
                {
                    until = listDataTemp.IndexOf("\r\n");
                    cnt = a;
                    until += 1;
                    listDataTemp = listDataTemp.Substring(until, listDataTemp.Length - until);
                    if (listDataTemp.Contains("\r\n") == false)
                    {
                        break;
                    }
                }
                // Each pass moves the text before the next CRLF into a row and drops the CRLF.
                // Math.Min keeps Mid in range once no CRLF remains, so the whole rest becomes a
                // row.
                for (int a = 0; a < (cnt + 1); a++)
                {
                    int iLen = 0;
                    string time;

                    iLen = listData.IndexOf("\r\n");
                    if (iLen < 0) iLen = listData.Length;
                    time = Left(listData, iLen);
                    listData = Mid(listData, Math.Min(iLen + 2, listData.Length), listData.Length);

                    LyricsInfo item = new LyricsInfo(null, time);
                    this._lyricsData.Add(item);
                }
                // Text after the last CRLF becomes a final row, and cnt grows so it still indexes
                // the last row; "a\r\nb\r\nc" ends with cnt at 2.
                if (listData != "")
                {
                    this._lyricsData.Add(new LyricsInfo(null, listData));
                    cnt++;
                }

                ui_lstLyricsEditView.ItemsSource = (_lyricsData);
            }
            ui_lstLyricsEditView.UpdateLayout();
            
        }

        /// <summary>
        /// Parses stored stamped text into rows and refreshes the duration from pos2. Each line is
        /// a 10-character stamp, then its text, then CRLF: "[00:12.34]Hi\r\n[00:15.00]Yo\r\n" gives
        /// two rows and cnt = 1. A null or 10-character argument, such as the lone stamp
        /// ui_btnSetSync_Click passes, only refreshes the duration and leaves the sync button
        /// shown. Always returns true.
        /// </summary>
        private bool SetEditLyricsView(string listData)
        {
            compareLyrics = listData;
            var until = 0;
            string listDataTemp = listData;
            int s = listDataTemp == null ? 0 : listDataTemp.Length;

            string aaa = "";
            aaa = EndPos(pos2);
            ui_txtDuration.Text = aaa;

            ui_btnSetSync.Visibility = Visibility.Visible;
            if (listData != null && listData.Length != 10)
            {
                ui_btnSetSync.Visibility = Visibility.Collapsed;
                // Same CRLF count as in SetNewLyrics: for N lines that each end in CRLF, cnt ends
                // at N-1 and the next loop makes N rows.
                for (int a = 0; a < s; a++)
                {
                    until = listDataTemp.IndexOf("\r\n");
                    cnt = a;
                    until += 1;
                    listDataTemp = listDataTemp.Substring(until, listDataTemp.Length - until);
                    if (listDataTemp.Contains("\r\n") == false)
                    {
                        break;
                    }
                }
                for (int a = 0; a < (cnt + 1); a++)
                {
                    string time = "";
                    int iLen = 0;
                    string scriptSentence = "";

                    time = Left(listData, 10);
                    listData = Mid(listData, 10, listData.Length);

                    iLen = listData.IndexOf("\r\n");
                    scriptSentence = Left(listData, iLen);
                    listData = Mid(listData, iLen + 2, listData.Length);

                    LyricsInfo item = new LyricsInfo(time, scriptSentence);
                    this._lyricsData.Add(item);
                }

                ui_lstLyricsEditView.ItemsSource = (_lyricsData);
            }

            return true;

        }

        /// <summary>
        /// GetPlayInformation has to run before the table load, because it sets nAlbumID, the album
        /// whose NowPlay items are read. Returns false only when the timer cannot be made, and then
        /// nothing after it runs, so the key handler is not attached.
        /// </summary>
        private bool InitializeApplication()
        {
            if (this.InitializeTimer() == false)
            {
                OBRARENLogger.Log("[CTM] InitializeApplication : if (!this.InitializeTimer())");
                return false;
            }
            this.GetPlayInformation();

            this._tableNowPlay = this._dbManager.GetPlayListItemsTable(this._playInfo.nAlbumID, DBManager._tableEnum.MusicList, "NowPlay");
            this.SetCurrentItem();
            this.InitializeUI();
            this.AddEventHandler();

            return true;
        }

        /// <summary>
        /// Creates the timer once. This DispatcherTimer constructor starts the timer, so it is
        /// stopped at once; only Play or a resume starts it. Returns false when the engine instance
        /// is null.
        /// </summary>
        private bool InitializeTimer()
        {
            if (_bassManager != null)
            {
                if (_timerHandler == null)
                {
                    this._timerHandler = new DispatcherTimer(
                        TimeSpan.FromMilliseconds(this._updateInterval), DispatcherPriority.Background, this.TimerPlay, this.Dispatcher);
                    this._timerHandler.Stop();

                    if (_timerHandler == null)
                    {
                        OBRARENLogger.Log("[CTM] InitializeTimer() : if(this._timerHandler == null)");
                        return false;
                    }
                }
            }
            else
            {
                OBRARENLogger.Log("[CTM] InitializeTimer() : if(this._bassManager != null)");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets fixed defaults rather than reading any settings. The constructor gets here before
        /// layout, when ActualHeight is still 0, so isFold comes out true.
        /// </summary>
        private void GetPlayInformation()
        {
            this._playInfo.volume = 0.50;
            this._playInfo.isShuffle = true;
            this._playInfo.nRepeatType = (int)_enumPlayInfo.Repeat_Forever;
            this._playInfo.isMute = false;
            this._playInfo.nTopType = (int)_enumPlayInfo.Top_Title;
            this._playInfo.nAlbumID = 0;
            this._playInfo.nDNSeType = 0;

            if (this.ActualHeight < 170)
            {
                this._playInfo.isFold = true;
            }
            else
            {
                this._playInfo.isFold = false;
            }
        }

        /// <summary>
        /// Picks the first row flagged IsNowPlay as _currentItem; if no row is flagged,
        /// _currentItem stays null.
        /// </summary>
        private bool SetCurrentItem()
        {
            foreach (DataRow row in _tableNowPlay.Rows)
            {
                if (GetIsNowPlay(row) == true)
                {
                    _currentItem = row;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The position slider covers 0..1, the same fraction used by pos and the engine's
        /// SetPosition; SmallChange is one hundredth of the track.
        /// </summary>
        private void InitializeUI()
        {
            ui_sldMusic.Maximum = 1.0;
            ui_sldMusic.LargeChange = 0.1;
            ui_sldMusic.SmallChange = 0.01;
            ui_sldMusic.Value = 0.0;
           
            ui_sldMusic.IsMoveToPointEnabled = (true);
            this.ui_sldVolume.IsMoveToPointEnabled = (true);

            ui_txtPosition.Text = "";
            ui_txtDuration.Text = "";

            ui_txtPosition.TextAlignment = TextAlignment.Right;
            ui_txtLyrics1.TextAlignment = TextAlignment.Center;
            ui_txtLyrics2.TextAlignment = TextAlignment.Center;
            ui_txtFileName.TextAlignment = TextAlignment.Center;
        }

        private void AddEventHandler()
        {
            this.AllowDrop = true;
            this.KeyDown += this.OnWindow_KeyDown;
        }


        /// <summary>
        /// The IsPlay and IsNowPlay columns are unboxed directly, so they must hold bool values.
        /// </summary>
        private bool GetIsPlay(DataRow row)
        {
            return (bool)row["IsPlay"];
        }
        private bool GetIsNowPlay(DataRow row)
        {
            return (bool)row["IsNowPlay"];
        }

        private void SetCurrentItem(DataRow Row)
        {
            if (_currentItem != null)
            {
                SetIsNowPlay(_currentItem, false);
            }
            SetIsNowPlay(Row, true);
            _currentItem = Row;
        }

        /// <summary>
        /// Counts the rows with IsPlay set; IsChecked asks the same question but stops at the first
        /// match.
        /// </summary>
        private int GetCheckedCount()
        {
            int nCount = 0;
            foreach (DataRow each in _tableNowPlay.Rows)
            {
                if (GetIsPlay(each) == true)
                {
                    nCount++;
                }
            }

            return nCount;
        }

        private bool IsChecked()
        {
            foreach (DataRow each in _tableNowPlay.Rows)
            {
                if (GetIsPlay(each) == true)
                {
                    return true;
                }
            }
            return false;
        }

        private void SetIsNowPlay(DataRow row, bool value)
        {
        }

        /// <summary>
        /// When a player event caused the stop (widgetEvent set), the slider stays at the saved pos
        /// and the texts remain. Otherwise the slider goes to 0 and the lyric, duration and
        /// position texts are cleared.
        /// </summary>
        private void ClearPlayInfo()
        {
            if (widgetEvent == true)
            {
                ui_sldMusic.Value = pos;
            }
            else
            {
                ui_sldMusic.Value = 0;
                ui_txtLyrics1.Text = "";
                ui_txtLyrics2.Text = "";
                ui_txtDuration.Text = "";
                ui_txtPosition.Text = "";
                
            }
        }

        private void SetLyrics()
        {
                ui_txtLyrics1.Visibility = Visibility.Visible;
                ui_txtFileName.Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// Shows "Title - Artist", or only the title when the artist is empty, then loads the row's
        /// file into the engine at the stored volume.
        /// </summary>
        private void SetPlayInfo(DataRow row)
        {
            SetCurrentItem(row);

            ui_txtFileName.Text = "";
            ui_txtFileName.UpdateLayout();

            if (_currentItem["Artist"].ToString().Length > 0)
            {
                ui_txtFileName.Text = _currentItem["Title"] + " - " + _currentItem["Artist"];
            }
            else
            {
                ui_txtFileName.Text = _currentItem["Title"].ToString();
            }

            _bassManager.SetSource(_currentItem["FilePath"].ToString());

            _bassManager.SetVolume(_playInfo.volume);
        }

        private bool bPlay = false;
        private void PlayItem(DataRow Row)
        {
            SetPlayInfo(Row);
            this.Play();
        }

        /// <summary>
        /// ss is the slider fraction for playNum seconds: 1/(L*0.01)*playNum*0.01 reduces to
        /// playNum/L, so 3 s of a 245-second track is about 0.0122. The arrow keys move only while
        /// at least ss remains on that side, so the slider stays within 0 and 1. Space and Enter
        /// toggle play.
        /// </summary>
        private void OnWindow_KeyDown(object sender, KeyEventArgs e)
        {
            double ss = 1.00 / playMove * playNum * 0.01;
            if (e.Key == Key.Right)
            {
                if (ui_sldMusic.Value < 1.00 - ss)
                {
                    ui_sldMusic.Value += ss;
                }
            }
            else if (e.Key == Key.Left)
            {
                if (ui_sldMusic.Value > ss && ui_sldMusic.Value != 0)
                {
                    ui_sldMusic.Value -= ss;
                }

            }
            else if (e.Key == Key.Space || e.Key == Key.Enter)
            {
                ui_btnMusicPlayPause_Click(sender, null);
            }
        }

        /// <summary>
        /// Lets through only top-row digits, keypad digits and NumLock; every other key, Backspace
        /// and Delete included, is marked handled.
        /// </summary>
        private void Txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (!(e.Key == Key.D0 || e.Key == Key.D1 || e.Key == Key.D2 || e.Key == Key.D3 ||
                e.Key == Key.D4 || e.Key == Key.D5 || e.Key == Key.D6 || e.Key == Key.D7 ||
                e.Key == Key.D8 || e.Key == Key.D9 || e.Key == Key.NumPad0 || e.Key == Key.NumPad1 ||
                e.Key == Key.NumPad2 || e.Key == Key.NumPad3 || e.Key == Key.NumPad4 || e.Key == Key.NumPad5 ||
                e.Key == Key.NumPad6 || e.Key == Key.NumPad7 || e.Key == Key.NumPad8 || e.Key == Key.NumPad9 || 
                e.Key == Key.NumLock))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Starts above 9, so the first playing tick refreshes the lyric lines at once.
        /// </summary>
        int _updateCounter = 10;

        /// <summary>
        /// While playing, copies the position, duration and slider value from the engine on each
        /// tick. On every tenth tick it puts the lines for the elapsed time into the two lyric
        /// lines; the title and artist refs carry those lines. When not playing, it clears the
        /// display and unchecks the toggle, and with no NowPlay row it also runs a full Stop.
        /// </summary>
        private void TimerPlay(object sender, EventArgs args)
        {

            if (_bassManager._playState == (int)EnumPlayState.Playing)
            {
                ui_txtPosition.Text = _bassManager.GetPositionString();
                ui_txtDuration.Text = _bassManager.GetDurationString();
                
                _isChangeInSource = true;
                ui_sldMusic.Value = _bassManager.GetPosition();
                _isChangeInSource = false;

                this._updateCounter++;

                if (this._updateCounter > 9)
                {
                    string title = null, artist = null;
                    bool bEmpty = false;

                    if (_lyrics.SetLyrics(musicInfo.FilePath))
                    {
                        _lyrics.GetLyricsByTime((long)_bassManager.GetElapsed(), ref title, ref artist, ref bEmpty);
                        ui_txtLyrics1.Text = title;
                        ui_txtLyrics2.Text = artist;
                    }
                    else
                    {
                        ui_txtLyrics1.Text = Res.CTM_NoLyrics;
                        ui_txtLyrics2.Text = "";
                    }
                    this._updateCounter = 0;
                }
            }
            else
            {
                ClearPlayInfo();
                ui_btnMusicPlayPause.IsChecked = false;

                if (_currentItem == null)
                {
                    this.Stop();
                    bPlay = false;

                    ui_txtLyrics1.Text = Res.CTM_NoLyrics;
                    ui_txtLyrics2.Text = "";
                }
            }
        }

        /// <summary>
        /// _bassManager.Play()
        /// </summary>
        private void Play()
        {

            // Stopping the timer first keeps ticks off the slider while the engine moves to pos,
            // so playback starts from the saved fraction.
            _timerHandler.Stop();
            _bassManager.SetPosition(pos);

            // Only a successful Play restarts the timer and shows the pause glyph; on failure the
            // timer stays stopped.
            if (_bassManager.Play() == true)
            {
                ui_txtDuration.Text = _bassManager.GetDurationString();
                ui_txtPosition.Text = _bassManager.GetPositionString();

                SetLyrics();
                ui_sldMusic.Value = pos;
                _timerHandler.Start();

                ui_btnMusicPlayPause.Content = "||";
            }
        }

        private void Stop()
        {
            Stop(true);
        }

        /// <summary>
        /// _bassManager.Stop();
        /// </summary>
        private void Stop(bool isBassStop)
        {
            // Ownership is dropped first, so the volume, seek and pause handlers leave the engine
            // alone from here on. The widget event and an unload without ownership pass false, so
            // the engine keeps running.
            _currentItem2 = null;
            if (isBassStop)
            {
                _bassManager.Stop();
            }
            _timerHandler.Stop();

            // After a player event, the slider fraction is kept in pos so playback can resume
            // there; otherwise the next Play starts from 0.
            if (widgetEvent == true)
            {
                pos = ui_sldMusic.Value;
            }
            else
            {
                pos = 0;
            }
            this.ClearPlayInfo();
        }


        
        /// <summary>
        /// Toggles mute; the engine volume changes only while this window owns playback. Unmuting
        /// sets the volume to the slider value / 10, so a slider at 7 gives 0.7.
        /// </summary>
        private void BtnMute_Click(object sender, RoutedEventArgs e)
        {
            _playInfo.isMute = !_playInfo.isMute;
            if (_playInfo.isMute)
            {
                if (_currentItem2 != null)
                    _bassManager.SetVolume(0);
            }
            else
            {
                _playInfo.volume = ui_sldVolume.Value/10;
                if(_currentItem2 != null)
                _bassManager.SetVolume(_playInfo.volume);
            }
        }


        /// <summary>
        /// Moving the slider while muted unchecks the mute button and calls BtnMute_Click, which
        /// flips isMute back to false and applies the new volume.
        /// </summary>
        private void ui_sldVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _playInfo.volume = ui_sldVolume.Value / 10.0;
            if (_playInfo.isMute)
            {
                ui_btnMute.IsChecked = false;
                BtnMute_Click(sender, e);
            }
            else
            {
                if (_currentItem2 != null)
                _bassManager.SetVolume(_playInfo.volume);
            }
        }

        /// <summary>
        /// Without ownership, or with the engine stopped, the slider snaps back to 0. Otherwise a
        /// user move seeks the engine and updates the position text, while a timer move leaves the
        /// engine alone; in both cases pos takes the slider value.
        /// </summary>
        private void ui_sldMusic_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_currentItem2 == null || _bassManager._playState == (int)EnumPlayState.Stopped)
            {
                ui_sldMusic.Value = 0;
            }
            else
            {
                if (_currentItem2 != null)
                {
                    if (!_isChangeInSource)
                    {
                        if (_bassManager._playState == (int)EnumPlayState.Stopped)
                        {
                            if (this.bPlay)
                            {
                                ui_sldMusic.Value = pos;
                            }
                        }
                        else
                        {
                            _bassManager.SetPosition(ui_sldMusic.Value);
                            ui_txtPosition.Text = _bassManager.GetPositionString();
                        }
                    }
                    pos = ui_sldMusic.Value;
                }
            }
        }

        bool widgetEvent = false;
        /// <summary>
        /// Three-way toggle. When owned and playing, it pauses and stops the timer; when owned and
        /// paused, it resumes. In any other case it stops the music player by widget event and
        /// through the main window, loads this file at the current volume (0 when muted), plays
        /// from pos and takes ownership.
        /// </summary>
        private void ui_btnMusicPlayPause_Click(object sender, RoutedEventArgs e)
        {
            if (_currentItem2 != null && _bassManager._playState == (int)EnumPlayState.Playing)
            {
                if (_bassManager.Pause())
                {
                    _timerHandler.Stop();
                    bPlay = false;
                }
            }
            else if (_currentItem2 != null && _bassManager._playState == (int)EnumPlayState.Paused)
            {
                if (_bassManager.Play())
                {
                    _timerHandler.Start();
                    ui_btnMusicPlayPause.Content = "||";
                }
            }
            else
            {
                SendStopToMusicPlayer();
                StopMainWindowMusicPlayer();
                _bassManager.SetSource(musicInfo.FilePath);
                _bassManager.SetPosition(0);
                if (_playInfo.isMute)
                {
                    _bassManager.SetVolume(0);
                }
                else
                {
                    _bassManager.SetVolume(_playInfo.volume);
                }
                Play();
                bPlay = true;

                _currentItem2 = _tempItem;
            }

        }

        /// <summary>
        /// Sends MusicFileInfoChecked to the player area. OnWidgetEventCalled reacts only when that
        /// event is aimed at LyricsRangeViewer, so this window's own send does not stop it.
        /// </summary>
        public void SendStopToMusicPlayer()
        {
            FileWidgetEventArgs fileWidgetArgs = new FileWidgetEventArgs();

            fileWidgetArgs.EventName = WidgetEventName.MusicFileInfoChecked;
            fileWidgetArgs.Destination = WidgetEventDestination.PlayerMain_To_PlayerArea;

            WidgetEventAgent.CallEvent(this, fileWidgetArgs);
        }

        /// <summary>
        /// Main window passed to the constructor; used only to stop its player area.
        /// </summary>
        ContentsManagerMainWindow _mainWnd;

        public void StopMainWindowMusicPlayer()
        {
            _mainWnd._PlayerArea.StopMusic();
        }

        private void ui_btnMusicStop_Click(object sender, RoutedEventArgs e)
        {
            this.Stop();
        }

        /// <summary>
        /// PlayLength text of the edited row in whole seconds; MDC_Count parses it again.
        /// </summary>
        string strs = "";
        string strEnd = "";

        string LrcLyrics = "";
        /// <summary>
        /// Builds the text from every row that has both a stamp and non-empty text. Other rows are
        /// skipped and trigger the positions notice, but saving is abandoned only when the first
        /// row has no stamp. On success the row gets HasLyrics = true and is written to MusicList.
        /// The frame closes whether or not anything was saved.
        /// </summary>
        private void ui_btnSyncSave_Click(object sender, RoutedEventArgs e)
        {
            bool bSet = false;
            this.LrcLyrics = "";
            for (int i = 0; i < ui_lstLyricsEditView.Items.Count; i++)
            {
                LyricsInfo Position = ui_lstLyricsEditView.Items[i] as LyricsInfo;

                if (Position.Position != null)
                {
                    if (Position.Lyrics != "")
                    {
                        // Each kept row adds, for example, "[00:12.34]" + "Hello" + CRLF, the
                        // layout SetEditLyricsView reads back.
                        this.LrcLyrics = this.LrcLyrics.Insert(this.LrcLyrics.Length, Position.Position);
                        this.LrcLyrics = this.LrcLyrics.Insert(this.LrcLyrics.Length, Position.Lyrics);
                        this.LrcLyrics = this.LrcLyrics.Insert(this.LrcLyrics.Length, "\r\n");
                    }
                    else
                    {
                        bSet = true;
                    }
                }
                else
                {
                    bSet = true;
                }
            }
            if (bSet == true)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.CTM_LyricsPosSet);
                LyricsInfo Position = ui_lstLyricsEditView.Items[0] as LyricsInfo;
                if (Position.Position == null)
                {
                    return;
                }
            }

            if (LrcLyrics.Length != 0)
            {
                // The play length and bitrate go along with the text; a false result leaves the
                // database row unchanged.
                bool bMark = _lyrics.MarkingData(musicInfo.FilePath, LrcLyrics, this.LrcLyrics.Length, _tempItem["PlayLength"].ToString(), _tempItem["Bitrate"].ToString());

                if (bMark == false)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Exclamation,
                        Res.CTM_MarkLyricsFail, string.Empty);
                }
                else
                {
                    _tempItem["HasLyrics"] = true;
                    IsChanged = true;
                    DBManager.Instance.UpdateTable(DBManager._tableEnum.MusicList, _tempItem); 

                    WidgetEventAgent.MessageBoxPopup(this,
                        TypedMessagePanel.MessageType.Info,
                        Res.CTM_MarkLyricsSuccess, String.Empty);
                }
            }
            SubFrameInstance.Close();
        }

        /// <summary>
        /// Opens the plain-text editor for this row in a message-box frame and reads its IsChanged
        /// as soon as PopupSubFrame returns. If set, the list is rebuilt from the editor's text as
        /// unstamped rows, the sync button reappears and stamping restarts at row 0.
        /// </summary>
        private void ui_btnNewTxtEdit_Click(object sender, RoutedEventArgs e)
        {
            var lyricsTextWnd = new LyricsNewTextEditWindow(_tempItem);

            lyricsTextWnd.ParentWindow = this;
            var subFrame = new MessageBoxFrame(lyricsTextWnd, Res.CTM_InsertLyrics);
            lyricsTextWnd.SubFrameInstance = subFrame;
            WidgetEventAgent.PopupSubFrame(this, subFrame, true);

            if (lyricsTextWnd.IsChanged)
            {
                _lyricsData.Clear();
                ui_lstLyricsEditView.UpdateLayout();
                ui_btnSetSync.Visibility = Visibility.Visible;
                this.UpdateLayout();
                SetNewLyrics(lyricsTextWnd.ui_txtEdit.Text);
                syncCnt = 0;
            }
        }

        /// <summary>
        /// Shows the chosen .lrc file's name in the file-name line; the list is not changed.
        /// </summary>
        private void ui_btnOpenIrc_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Multiselect = false;
            dlg.FileName = " ";
            dlg.DefaultExt = ".*";
            dlg.Filter = "LRC FILES (*.lrc) |*.LRC";

            bool? result = dlg.ShowDialog();
            if (result == false || result == null)
            {
                return;
            }
            ui_txtFileName.Text = dlg.SafeFileName;
            int a = (int)dlg.OpenFile().Length;
        }
        /// <summary>
        /// Index of the next row that ui_btnSetSync_Click stamps; reset to 0 when new text is
        /// entered.
        /// </summary>
        int syncCnt = 0;
        /// <summary>
        /// Clamps the step count (6000 or more becomes 4000, 0 or less becomes 1) and the jump
        /// seconds (to 1..60), then writes both back, because ButtonViewModeChanging reads the box
        /// text. A value that is not a number shows an error; if only the second box is bad,
        /// DetailCount has already changed.
        /// </summary>
        private void ui_btnSetting_Click(object sender, RoutedEventArgs e)
        {

                try
                {
                    DetailCount = int.Parse(ui_txtSetSync.Text);
                    playNum = int.Parse(ui_txtSetPlayMove.Text);

                    if (DetailCount >= 6000)
                    {
                        DetailCount = 4000;

                    }
                    else if (DetailCount <= 0)
                    {
                        DetailCount = 1;
                    }
                    ui_txtSetSync.Text = DetailCount.ToString();

                    if (playNum > 60)
                    {
                        playNum = 60;
                    }
                    else if (playNum <= 0)
                    {
                        playNum = 1;
                    }
                    ui_txtSetPlayMove.Text = playNum.ToString();
                }
                catch (Exception)
                {
                    WidgetEventAgent.MessageBoxPopup(this,
                            TypedMessagePanel.MessageType.Exclamation, 
                            Res.CTM_ERROR_VALUE, string.Empty);
                }

        }

        /// <summary>
        /// Closes the frame only after a Yes answer; nothing is saved.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            

                if (WidgetEventAgent.MessageBoxPopup(this,
                    TypedMessagePanel.MessageType.Question,
                    Res.CTM_Lyrics_Stop, String.Empty,
                        MessageBoxOption.YesNo) == MessageBoxResult.Yes)
                {
                    SubFrameInstance.Close();
                }
        }

        public int DetailCount { get; set; }

        public int RowCount { get; set; }

        public int RowPosition { get; set; }

        public string LyricLength { get; set; }
        public int Len { get; set; }

        /// <summary>
        /// Turns the engine's position fraction, as text, into a "[mm:ss.xx]" stamp. Multiplying by
        /// playMove/100 gives seconds/10000, whose first six decimals are four digits of seconds
        /// and two of hundredths. For 0.3694285714 on a 245-second track: 90.51 s → "009051" → 90 s
        /// packs to 130 → "13051" → "[01:30.51]". Returns null for "0", a leading digit of 1 or
        /// more, 60 minutes or more, or any failure.
        /// </summary>
        private string getPos2(string str)
        {
            try
            {

                if (str == "0" || int.Parse(str.Substring(0, 1)) >= 1)
                {
                    return null;
                }


                // The fraction text needs at least 12 characters for this cut.
                str = str.Substring(0, 12);
                double pos = double.Parse(str) * playMove / 100;

                str = pos.ToString();
                str = str.Substring(2, 6);
                string sm = str.Substring(0, 4);
                // Packs the four seconds digits as mm*100+ss, the same form as pos2.
                sm = ((int.Parse(sm) / 60) * 100 + (int.Parse(sm) % 60)).ToString();
                sm += str.Substring(4, 2);
                double posPos = int.Parse(sm);
                str = sm;

                if (str.Length != 6 && str.Length < 6)
                {
                    for (int asdf = 0; asdf < (8 - str.Length); asdf++)
                    {
                        str = "0" + str;
                        if (str.Length == 6)
                        {
                            break;
                        }
                    }
                }

                // Below 600000 means under 60 minutes, so two minute digits are enough.
                if (str.Length == 6 && posPos < 600000)
                {
                    str = "[" + str.Substring(0, 2) + ":" +  str.Substring(2, 2) + "." + str.Substring(4, 2) + "]";
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception)
            {
                WidgetEventAgent.MessageBoxPopup(TypedMessagePanel.MessageType.Exclamation,
                        Res.CTM_UNKNOWN_ERROR, string.Empty);
                return null;
            }
            return str;
        }


        /// <summary>
        /// Stamps the current time, only while playing or paused. A stamp is dropped when getPos2
        /// fails, when it is not before the track end, or when it is not later than the previous
        /// row's stamp. With text rows, the row at syncCnt gets the stamp and syncCnt moves on;
        /// after the last row the button hides.
        /// </summary>
        private void ui_btnSetSync_Click(object sender, RoutedEventArgs e)
        {
            if (_bassManager._playState == (int)EnumPlayState.Playing)
            {
                string temp;
                temp = getPos2(_bassManager.GetPosition().ToString());

                if (temp == null)
                {
                    return;
                }
                if (FirstSyncErr(temp))
                {
                    return;
                }
                 LyricsInfo scriptSentence = new LyricsInfo("", "");
                if (syncCnt > 0)
                {
                    scriptSentence = ui_lstLyricsEditView.Items[syncCnt] as LyricsInfo;
                    LyricsInfo item = ui_lstLyricsEditView.Items[syncCnt - 1] as LyricsInfo;
                    if (SyncCntFunc(temp, item.Position))
                    {
                        return;
                    }
                }


                // No text: the stamp becomes a new row with empty text, and syncCnt advances only
                // if it was below the row count before the add.
                if (musicInfo.Lyrics == "")
                {
                    LyricsInfo item = new LyricsInfo(temp, "");
                    
                    if (syncCnt < ui_lstLyricsEditView.Items.Count)
                    {
                        _lyricsData.Add(item);
                        syncCnt++;
                    }
                    else
                    {
                        cnt++;
                        _lyricsData.Add(item);

                    }
                    ui_lstLyricsEditView.ItemsSource = (_lyricsData);
                    // A 10-character stamp makes SetEditLyricsView only refresh the duration and
                    // keep the sync button visible.
                    if (SetEditLyricsView(temp))
                    {
                        ui_lstLyricsEditView.UpdateLayout();
                    }
                }
                else
                {
                    // Removing the row and inserting it at the same index raises collection-change
                    // notifications, so the list redraws it.
                    scriptSentence = ui_lstLyricsEditView.Items[syncCnt] as LyricsInfo;
                    scriptSentence.Position = temp;
                    _lyricsData.RemoveAt(syncCnt);
                    _lyricsData.Insert(syncCnt, scriptSentence);
                    if (syncCnt < ui_lstLyricsEditView.Items.Count - 1)
                    {
                        syncCnt++;
                    }
                    else
                    {
                        ui_btnSetSync.Visibility = Visibility.Collapsed;
                    }
                }
                IsChanged = true;
                ui_lstLyricsEditView.ScrollIntoView(ui_lstLyricsEditView.Items[syncCnt]);
            }
            else if (_bassManager._playState == (int)EnumPlayState.Paused)
            {
                string temp;
                temp = getPos2(_bassManager.GetPosition().ToString());

                if (temp == null)
                {
                    return;
                }
                if (FirstSyncErr(temp))
                {
                    return;
                }

                LyricsInfo scriptSentence = new LyricsInfo("", "");
                if (syncCnt > 0)
                {
                    scriptSentence = ui_lstLyricsEditView.Items[syncCnt] as LyricsInfo;
                    LyricsInfo item = ui_lstLyricsEditView.Items[syncCnt - 1] as LyricsInfo;
                    if (SyncCntFunc(temp, item.Position))
                    {
                        return;
                    }
                }


                if (musicInfo.Lyrics == "")
                {
                    LyricsInfo item = new LyricsInfo(temp, "");

                    if (ui_lstLyricsEditView.Items.Count > 0)
                    {
                        int Get = ui_lstLyricsEditView.Items.Count;
                        LyricsInfo PositionN = ui_lstLyricsEditView.Items[Get-1] as LyricsInfo;

                        if(SyncCntFunc(temp, PositionN.Position))
                        {
                            return;
                        }
                    }
                    
                    if (syncCnt < ui_lstLyricsEditView.Items.Count)
                    {
                        _lyricsData.Add(item);
                        syncCnt++;
                    }
                    else
                    {
                        cnt++;
                        _lyricsData.Add(item);

                    }

                    ui_lstLyricsEditView.ItemsSource = (_lyricsData);

                    if (SetEditLyricsView(temp))
                    {
                        ui_lstLyricsEditView.UpdateLayout();
                    }
                }
                else
                {
                    scriptSentence = ui_lstLyricsEditView.Items[syncCnt] as LyricsInfo;
                    scriptSentence.Position = temp;
                    _lyricsData.RemoveAt(syncCnt);
                    _lyricsData.Insert(syncCnt, scriptSentence);
                    
                    if (syncCnt < ui_lstLyricsEditView.Items.Count - 1)
                    {
                        syncCnt++;
                    }
                    else
                    {
                        ui_btnSetSync.Visibility = Visibility.Collapsed;
                    }
                }
                IsChanged = true;
                if (syncCnt > 1)
                {
                    ui_lstLyricsEditView.ScrollIntoView(ui_lstLyricsEditView.Items[syncCnt]);
                }

            }
        }

        /// <summary>
        /// True (reject) when stamp strA is at or before strB, comparing the mmssxx digits as
        /// integers: "[01:30.51]" against "[01:31.00]" gives 13051 &lt;= 13100. A null strB, an
        /// unstamped row, never rejects.
        /// </summary>
        private bool SyncCntFunc(string strA, string strB)
        {
            if (strB == null)
            {
                return false;
            }
                string str1 = "";


                str1 = strA.Substring(1, 2) + strA.Substring(4, 2) + strA.Substring(7, 2);

                int e = int.Parse(str1);

                str1 = strB.Substring(1, 2) + strB.Substring(4, 2) + strB.Substring(7, 2);

                int f = int.Parse(str1);

                if (e <= f)
                {
                    return true;
                }

                return false;
        }

        /// <summary>
        /// True (reject) for null or for a stamp not before the end, which is pos2 with "00"
        /// appended: a 405 track gives 40500, and "[01:30.51]" gives 13051, which is accepted.
        /// </summary>
        private bool FirstSyncErr(string str) 
        {
            if (str == null)
            {
                return true;
            }
            string str1 = "";

                str1 = str.Substring(1, 2) + str.Substring(4, 2) + str.Substring(7, 2);


                int a = int.Parse(str1);
                int b = int.Parse(pos2.ToString() + "00");

                if (a < b)
                {
                    return false;
                }

            return true;
        }
 
        /// <summary>
        /// For MusicFileInfoChecked aimed at LyricsRangeViewer, it drops ownership and stops the
        /// timer without stopping the engine, then unchecks the toggle. widgetEvent is set during
        /// the stop, so pos and the slider keep their place.
        /// </summary>
        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            if (args.Destination == WidgetEventDestination.LyricsRangeViewer && args.EventName == WidgetEventName.MusicFileInfoChecked)
            {
                widgetEvent = true;
                this.Stop(false);
                ui_btnMusicPlayPause.IsChecked = false;
                widgetEvent = false;
            }
        }

    }
}
