/*
 * Drives a WPF music player widget, keeping its playlist in two forms: the DataTable `_tableList`
 * of rows keyed by file path, and the `MusicItem` list `_playOrderList` with the index array
 * `_playOrder` that sets the play sequence. The constructor runs `InitializeApplication`, which
 * has to build the timer, the play settings from the registry and the table, in that order. After
 * that, a `DispatcherTimer` ticking every 50 ms calls `TimerPlay`, which refreshes the position,
 * spectrum and lyrics and, once a track ends, logs the play and moves on through `BtnNext_Click`.
 * The conversion helpers between rows and items only match entries whose album ID equals
 * `_playInfo.nAlbumID`. `GetPrevRow` and `GetNextRow` walk `_playOrder` according to the repeat
 * mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Media;
using CalleVex.Media.MetaData;
using CalleVex.Media.Play;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using System.Windows.Threading;

namespace CalleVex.Widget.MusicPlayer
{
    /// <summary>
    /// MusicPlayerMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MusicPlayerMainWindow : UserControl
    {



        #region Fields (public)
        // for xaml
        public SubFrame _mainSubFrame;
        #endregion Public Fields (public)

        #region Fields (private)
        /// <summary>
        /// Registry path under which `InitializePlayInformation` reads the saved mute, volume,
        /// shuffle, repeat, visual and DNSe settings.
        /// </summary>
        private readonly string _registryKey = @"\Widgets\CalleVex.Widget.MusicPlayer.MusicPlayerWidget";
        private readonly double _heightFold = 142;
        /// <summary>
        /// Tick period of `_timerHandler`, so every `TimerPlay` refresh happens at most once per 50
        /// ms.
        /// </summary>
        private readonly int _updateTimerInterval = 50; // 50 Milliseconds
        /// <summary>
        /// `TimerPlay` reloads lyrics when `_updateLyricsCounter` goes above this value and then
        /// resets the counter to 0. That gives 10 ticks of 50 ms, about 500 ms between lyric reads.
        /// </summary>
        private readonly int _updateLyricsInterval = 9; // => get data every 500 mili second
        private readonly int _spectrumHeight = 100;
        private readonly int _spectrumBands = 20;

        private readonly DBManager _dbManager = DBManager.Instance;
        private readonly FileFormat _fileFormat = FileFormat.Instance;
        private readonly BassManager _musicPlayManager = BassManager.Instance;
        private readonly Lyrics _lyrics = new Lyrics();
        private readonly MediaFileManager _mediaFileManager = new MediaFileManager();
        private readonly SpectrumAnalyzer _spectrumAnalizer = new SpectrumAnalyzer();
        /// <summary>
        /// Items in list order; `_playOrder` holds indexes into this list, and `GetPlayableCount`
        /// counts only entries here, not rows of `_tableList`.
        /// </summary>
        private readonly List<MusicItem> _playOrderList = new List<MusicItem>();
        private readonly DoubleAnimation _titleAnimation = new DoubleAnimation();
        private readonly Storyboard _titleStoryBoard = new Storyboard();
        private INotifyCollectionChanged _listItems;
        private INotifyCollectionChanged _listSelectedItems;
        private PlayInfo _playInfo;
        /// <summary>
        /// Lets a finished track wait one extra timer tick before `TimerPlay` advances. It goes
        /// false on the first stopped tick and back to true on the second.
        /// </summary>
        private bool _isFirstStop = true;

        private List<IDevice> _deviceList;
        /// <summary>
        /// Play sequence: each entry is an index into `_playOrderList`, and prev/next navigation
        /// moves through positions of this array.
        /// </summary>
        private int[] _playOrder;
        private int _keyState;
        private MusicItem _currentItem;
        private bool _isChangeList;
        private bool _isChangeInSource;
        private bool _isSkeeping;
        private bool _isSorted;
        private bool _isDeleteChangeMusic;
        private bool _isFold;
        private bool _isAskAAC = true;
        private bool _isAskLocal = true;
        private double _prevHeight;
        /// <summary>
        /// Starts above `_updateLyricsInterval`, so the first tick in lyrics mode shows lyrics at
        /// once rather than after 500 ms.
        /// </summary>
        private int _updateLyricsCounter = 10;
        private DispatcherTimer _timerHandler;
        private WidgetEventHandler _widgetEventHandler;
        private ContextMenu _contextMenuVisual = new ContextMenu();
        private ContextMenu _contextMenuList = new ContextMenu();
        private MenuItem _miViewTitle = new MenuItem();
        private MenuItem _miViewSpectrum = new MenuItem();
        private MenuItem _miViewLyric = new MenuItem();
        private MenuItem _miSongPlay = new MenuItem();
        private MenuItem _miSongFolder = new MenuItem();
        private MenuItem _miSongUnSelect = new MenuItem();
        private MenuItem _miSongSelectAll = new MenuItem();
        private MenuItem _miSongDelete = new MenuItem();
        private MenuItem _miSongMoveUp = new MenuItem();
        private MenuItem _miSongMoveDown = new MenuItem();
        private MenuItem _miSongProperty = new MenuItem();
        private ArrayList DeviceMenuList = new ArrayList();
        /// <summary>
        /// Rows for the current album's playlist; replaced by `InitializeDataTable`, and looked up
        /// by file path in `MusicItem2DataRow`.
        /// </summary>
        private DataTable _tableList = new DataTable();
        private bool _isNotRegister
        {
            get;
            set;
        }

        private DataTable TableList
        {
            get { return this._tableList; }
        }
        private bool _isInitialized;
        private bool IsSldMusicLeftButton;
        private double iTmpCurrentHeight;
        private double iTmpCurrentMinHeight;
        private double iTmpCurrentMaxHeight;

        #endregion Fields


        #region

        public ObservableCollection<UploadItem> _uploadItems = new ObservableCollection<UploadItem>();

        #endregion


        #region Constructors

        public MusicPlayerMainWindow()
        {
            // `InitializeComponent` must run first because it creates `ui_sldVolume` and the other
            // named controls used here and by the initializers.
            this.InitializeComponent();
            this.ui_sldVolume.controlType = (int)RatingSlider.ControlType.VOLUME;

            // If any required initializer fails, the widget closes itself. The close is queued at
            // `Loaded` priority rather than done inline, and `_mainSubFrame` is null-checked,
            // because nothing in the constructor assigns it.
            if (this.InitializeApplication() == false)
            {
                OBRARENLogger.Log(("[MPW] MusicPlayerMainWindow : if(!this.InitializeApplication())"));
                this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    if (this._mainSubFrame != null)
                    {
                        this._mainSubFrame.Close();
                    }
                }));
                return;
            }
        }

        /// <summary>
        /// 내부 Data 초기화
        /// </summary>
        /// <returns></returns>
        private bool InitializeApplication()
        {
            // The order matters: `InitializeDataTable` writes `_playInfo.nAlbumID`, so
            // `InitializePlayInformation` must create `_playInfo` first. Only the first four steps
            // can fail the start-up; the last four return nothing to check.
            if (this.InitializeTimer() == false)
            {
                OBRARENLogger.Log("[MPW] InitializeApplication : if (!this.InitializeTimer())");
                return false;
            }

            if (this.InitializePlayInformation() == false)
            {
                OBRARENLogger.Log("[MPW] InitializeApplication : if (!this.InitializePlayInformation())");
                return false;
            }

            if (this.InitializeDataTable() == false)
            {
                OBRARENLogger.Log("[MPW] InitializeApplication : if (!this.InitializeDataTable())");
                return false;
            }

            if (this.InitializeDataGrid() == false)
            {
                OBRARENLogger.Log("[MPW] InitializeApplication : if (!this.InitializeDataGrid())");
                return false;
            }

            this.InitializeTitleAnimation();
            this.InitializeUI();
            this.InitializeEventHandler();
            this.InitializeContextMenu();

            return true;
        }

        #endregion Constructors

        private void ui_btnPopupGuide_Click(object sender, RoutedEventArgs e)
        {
            this.OnOpenEasyGuide();
        }

        public void OnOpenEasyGuide()
        {
            // Runs synchronously on the application dispatcher, so the guide event is raised on
            // the UI thread even when called from elsewhere. The widget is identified by its
            // assembly name.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                WidgetEventAgent.CallEvent(this, new PopupEasyGuideArgs()
                {
                    WidgetNamespace = Assembly.GetAssembly(this.GetType()).GetName().Name,
                    EventName = WidgetEventName.PopupEasyguide,
                    Destination = WidgetEventDestination.HomeThumbnail,
                });
            }));
            
        }
        #region Initializer

        /// <summary>
        /// Dispatcher의 Timer 초기화
        /// </summary>
        /// <returns>성공여부</returns>
        private bool InitializeTimer()
        {
            // Fails only when the player singleton is missing. A timer that already exists is
            // kept, so repeated calls do not stack extra timers.
            if (this._musicPlayManager != null)
            {
                if (this._timerHandler == null)
                {
                    // Created at `Background` priority on this control's dispatcher, so ticks run
                    // on the UI thread and can touch controls directly. It is stopped right away,
                    // so no `TimerPlay` runs until something starts it.
                    this._timerHandler = new DispatcherTimer(TimeSpan.FromMilliseconds(this._updateTimerInterval), DispatcherPriority.Background, TimerPlay, this.Dispatcher);
                    this._timerHandler.Stop();

                    if (this._timerHandler == null)
                    {
                        OBRARENLogger.Log("[MPW] InitializeTimer() : if(this._timerHandler == null)");
                        return false;
                    }
                }
            }
            else
            {
                OBRARENLogger.Log("[MPW] InitializeTimer() : if(this._musicPlayManager != null)");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 재생 위치, 스펙트럼, 가사를 갱신하고 곡이 끝나면 다음 곡으로 넘어갑니다.
        /// </summary>
        private void TimerPlay(object sender, EventArgs args)
        {
            // A `_playState` of 0 is the branch that refreshes the live display; any other value
            // is treated as playback having ended or stopped.
            if (this._musicPlayManager._playState == 0)
            {
                // `_isChangeInSource` is true only while the timer itself writes the slider. This
                // lets code reacting to slider changes tell them apart from user moves. While
                // `_isSkeeping` is set, the slider and position text are left alone.
                this._isChangeInSource = true;
                if (this._isSkeeping == false)
                {
                    ((System.Windows.Controls.Primitives.RangeBase)this.ui_sldMusic).Value = this._musicPlayManager.GetPosition() * 100;
                    this.ui_txtPosition.Text = this._musicPlayManager.GetPositionString();
                }
                this._isChangeInSource = false;

                // The spectrum is redrawn on every tick as 20 bands scaled to a height of 100.
                // Errors are logged and dropped, so one bad frame does not stop the timer.
                if (this._playInfo.nVisualType == (int)_enumPlayInfo.Top_Specturum)
                {
                    try
                    {
                        int[] spectrumBuffer = this._musicPlayManager.GetSpectrumBuffer(this._spectrumBands, this._spectrumHeight);
                        this.ui_imgSpecrum.Source = this._spectrumAnalizer.GetSpectrumImage(this._spectrumBands, spectrumBuffer);
                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.Log("[MPW] TimerPlay : Spectrum. " + ex.ToString());
                    }
                }

                if (this._playInfo.nVisualType == (int)_enumPlayInfo.Top_Lyrics)
                {
                    // Without lyrics the tick ends here, and the counter does not advance.
                    if (this._playInfo.hasLyrics == false)
                    {
                        return;
                    }

                    // Worked example: the counter starts at 10, the first tick makes it 11, which
                    // is above 9, so lyrics load and the counter resets to 0. Ticks 1 to 9 are
                    // then skipped until it reaches 10 again.
                    this._updateLyricsCounter++;
                    if (this._updateLyricsCounter > this._updateLyricsInterval)
                    {
                        string lyricsLine1 = null;
                        string lyricsLine2 = null;
                        bool isLastLine = false;
                        try
                        {
                            // `SetLyrics` is given the current file path on every refresh, and the
                            // two lines are only replaced when a lyric exists for the elapsed
                            // time. Otherwise the previous text stays on screen.
                            if (this._lyrics.SetLyrics(this._currentItem.strFilePath))
                            {
                                int elapsed = this._musicPlayManager.GetElapsed();
                                if (this._lyrics.GetLyricsByTime(elapsed, ref lyricsLine1, ref lyricsLine2, ref isLastLine))
                                {
                                    this.ui_txtLyrics1.Text = lyricsLine1;
                                    this.ui_txtLyrics2.Text = lyricsLine2;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            OBRARENLogger.Log("[MPW] TimerPlay : Lyrics. " + ex.ToString());
                        }
                        this._updateLyricsCounter = 0;
                        return;
                    }
                }
            }
            else
            {
                // With an item loaded, the position text shows the full duration. The first
                // stopped tick only flips `_isFirstStop` and returns; the second tick records the
                // play and advances.
                if (this._currentItem != null)
                {
                    this.ui_txtPosition.Text = this._musicPlayManager.GetDurationString();
                    if (this._isFirstStop)
                    {
                        this._isFirstStop = false;
                        return;
                    }
                    // Reset before advancing so that the next track's end gets the same two-tick
                    // wait.
                    this._isFirstStop = true;

                    DataRow row = this.MusicItem2DataRow(this._currentItem);
                    if (row != null)
                    {
                        // Stamps the last-played date returned by the database update and adds 1
                        // to the row's play count, but only when the current item still maps to a
                        // row of this album.
                        row["DateLastPlayed"] = this._dbManager.UpdatePlayedData(DBManager._tableEnum.TableMusic, this._currentItem.strFilePath);
                        row["PlayCount"] = int.Parse(row["PlayCount"].ToString()) + 1;
                    }
                    // The finished stream is released synchronously before `BtnNext_Click` picks
                    // and starts the next item.
                    this._musicPlayManager.FreeCurrentStreamSync();
                    this.BtnNext_Click(sender, null);
                    return;
                }
                // With no current item there is nothing to advance to, so the display is cleared
                // and playback is stopped.
                this.ClearPlayInfo();
                this.Stop();
            }
        }

        /// <summary>
        /// 플레이 목록, 플레이어 속성 초기화.
        /// </summary>
        /// <returns>성공여부</returns>
        private bool InitializePlayInformation()
        {
            this._playInfo = new PlayInfo();
            try
            {
                // Each setting falls back to a default when missing. A stored value that fails to
                // parse throws, which returns false and makes the constructor close the widget.
                this._playInfo.isMute = bool.Parse((RegistryManager.GetDataEx(this._registryKey, "IsMute", bool.FalseString)).ToString());
                this._playInfo.nVolume = double.Parse((RegistryManager.GetDataEx(this._registryKey, "nVolume", 10)).ToString());
                this._playInfo.isRandom = bool.Parse((RegistryManager.GetDataEx(this._registryKey, "IsShuffle", bool.FalseString)).ToString());
                this._playInfo.nRepeatType = int.Parse((RegistryManager.GetDataEx(this._registryKey, "nRepeatType", 0)).ToString());
                this._playInfo.nVisualType = int.Parse((RegistryManager.GetDataEx(this._registryKey, "nVisualType", (int)_enumPlayInfo.Top_Title)).ToString());
                // The play info always starts on the unknown-album ID, and `InitializeDataTable`
                // loads the playlist for that same ID.
                this._playInfo.nAlbumID = (long)DBManager._unknownNID;
                this._playInfo.nDNSeType = int.Parse(RegistryManager.GetDataEx(this._registryKey, "nDNSeType", 0).ToString());

                return true;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[MPW] InitializePlayInformation : " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// DataTable 초기화
        /// </summary>
        /// <returns>성공여부</returns>
        private bool InitializeDataTable()
        {
            this._playInfo.nAlbumID = (long)DBManager._unknownNID;
            // A null table counts as failure, because every row lookup in this class goes through
            // `_tableList`.
            this._tableList = this._dbManager.GetPlayListItemsTable(this._playInfo.nAlbumID, DBManager._tableEnum.TableMusic, "MusicList");

            if (this._tableList == null)
            {
                OBRARENLogger.Log("[MPW] InitializeDataTable : if (this._tableList == null)");
                return false;
            }
            return true;
        }

        #endregion Initializer

        #region Data Accessor (Row)

        /// <summary>
        /// DataRow의 "IsPlay" Column의 값을 가져옵니다.
        /// </summary>
        /// <param name="row">가져오길 원하는 아이템</param>
        /// <returns>DataRow의 "IsPlay" Column의 값</returns>
        private bool GetIsPlay(DataRow row, out bool isSuccess)
        {
            // A false return is ambiguous: it can be the stored value or a failure. Callers that
            // care read `isSuccess`, which is false for a null or detached row.
            if (row == null)
            {
                OBRARENLogger.Log("[MPW] GetIsPlay[DataRow] : if (row == null)");
                isSuccess = false;
                return false;
            }

            if (row.RowState == DataRowState.Detached)
            {
                OBRARENLogger.Log("[MPW] GetIsPlay[DataRow] : if (row.RowState == DataRowState.Detached)");
                isSuccess = false;
                return false;
            }

            isSuccess = true;
            return (bool)row["IsPlay"];
        }
        private bool GetIsPlay(DataRow row)
        {
            bool dummy;
            return this.GetIsPlay(row, out dummy);
        }

        /// <summary>
        /// Goes through `MusicItem2DataRow`, so an item from another album or missing from the
        /// table reports failure and false.
        /// </summary>
        private bool GetIsPlay(MusicItem item, out bool isSuccess)
        {
            DataRow row = this.MusicItem2DataRow(item);
            return GetIsPlay(row, out isSuccess);
        }
        private bool GetIsPlay(MusicItem item)
        {
            bool dummy;
            return this.GetIsPlay(item, out dummy);
        }

        /// <summary>
        /// DataRow의 "IsPlay" Column의 값을 설정합니다.
        /// </summary>
        /// <param name="row">값을 설정하길 원하는 대상</param>
        /// <param name="value">설정을 원하는 값</param>
        /// <returns></returns>
        private bool SetIsPlay(DataRow row, bool isPlay)
        {
            if (row == null)
            {
                OBRARENLogger.Log("[MPW] SetIsPlay : if (row == null)");
                return false;
            }

            if (row.RowState == DataRowState.Detached)
            {
                OBRARENLogger.Log("[MPW] SetIsPlay : if (row.RowState == DataRowState.Detached)");
                return false;
            }

            // Returns whether the stored value changed. Stored true and set false returns true;
            // setting false again returns false. A null or detached row also returns false and
            // writes nothing.
            bool isWriteLogfile = (bool)row["IsPlay"];
            row["IsPlay"] = isPlay;


            return !(isWriteLogfile == isPlay);
        }

        private bool SetIsPlay(MusicItem item, bool value)
        {
            DataRow row = this.MusicItem2DataRow(item);
            return this.SetIsPlay(row, value);
        }

        /// <summary>
        /// DataRow의 "IsLicenseExpired" Column의 값을 가져옵니다.
        /// </summary>
        /// <param name="row">가져오길 원하는 아이템</param>
        /// <returns>DataRow의 "IsLicenseExpired" Column의 값</returns>
        private bool GetIsLicenseExpired(DataRow row, out bool isSuccess)
        {
            if (row == null)
            {
                OBRARENLogger.Log("[MPW] GetIsLicenseExpired[DataRow] : if (row == null)");
                isSuccess = false;
                return false;
            }

            if (row.RowState == DataRowState.Detached)
            {
                OBRARENLogger.Log("[MPW] GetIsLicenseExpired[DataRow] : if (row.RowState == DataRowState.Detached)");
                isSuccess = false;
                return false;
            }

            isSuccess = true;
            return (bool)row["IsLicenseExpired"];
        }
        private bool GetIsLicenseExpired(DataRow row)
        {
            bool dummy;
            return this.GetIsLicenseExpired(row, out dummy);
        }

        private bool GetIsLicenseExpired(MusicItem item, out bool isSuccess)
        {
            DataRow row = this.MusicItem2DataRow(item);
            return GetIsLicenseExpired(row, out isSuccess);
        }
        private bool GetIsLicenseExpired(MusicItem item)
        {
            bool dummy;
            return this.GetIsLicenseExpired(item, out dummy);
        }

        /// <summary>
        /// DataRow의 "IsLicenseExpired" Column의 값을 설정합니다.
        /// </summary>
        /// <param name="row">값을 설정하길 원하는 대상</param>
        /// <param name="value">설정을 원하는 값</param>
        /// <returns></returns>
        private bool SetIsLicenseExpired(DataRow row, bool value)
        {
            // Unlike `SetIsPlay`, there is no detached-row check here, and the result is true for
            // any non-null row, whether or not the value changed.
            if (row == null)
            {
                OBRARENLogger.Log("[MPW] SetIsLicenseExpired[DataRow] : if (row == null)");
                return false;
            }

            row["IsLicenseExpired"] = value;

            return true;
        }

        private bool SetIsLicenseExpired(MusicItem item, bool value)
        {
            DataRow row = this.MusicItem2DataRow(item);
            return this.SetIsLicenseExpired(row, value);
        }

        /// <summary>
        /// DataRow의 "IsNowPlay" Column의 값을 가져옵니다.
        /// </summary>
        /// <param name="row">가져오길 원하는 아이템</param>
        /// <returns>DataRow의 "IsNowPlay" Column의 값</returns>
        private bool GetIsNowPlay(DataRow row, out bool isSuccess)
        {
            if (row == null)
            {
                OBRARENLogger.Log("[MPW] GetIsNowPlay[DataRow] : if (row == null)");
                isSuccess = false;
                return false;
            }

            if (row.RowState == DataRowState.Detached)
            {
                OBRARENLogger.Log("[MPW] GetIsNowPlay[DataRow] : if (row.RowState == DataRowState.Detached)");
                isSuccess = false;
                return false;
            }

            isSuccess = true;
            return (bool)row["IsNowPlay"];
        }
        private bool GetIsNowPlay(DataRow row)
        {
            bool dummy;
            return this.GetIsNowPlay(row, out dummy);
        }

        private bool GetIsNowPlay(MusicItem item, out bool isSuccess)
        {
            DataRow row = this.MusicItem2DataRow(item);
            return this.GetIsNowPlay(row, out isSuccess);
        }
        private bool GetIsNowPlay(MusicItem item)
        {
            bool dummy;
            return this.GetIsNowPlay(item, out dummy);
        }

        /// <summary>
        /// Row의 "IsNowPlay" Column의 값을 설정합니다.
        /// </summary>
        /// <param name="row">값을 설정하길 원하는 대상</param>
        /// <param name="value">설정을 원하는 값</param>
        /// <returns></returns>
        private bool SetIsNowPlay(DataRow row, bool value)
        {
            // As with `SetIsLicenseExpired`, the result is true for any non-null row, without
            // comparing to the old value.
            if (row == null)
            {
                OBRARENLogger.Log("[MPW] SetIsNowPlay[DataRow] : if (row == null)");
                return false;
            }

            row["IsNowPlay"] = value;

            return true;
        }

        private bool SetIsNowPlay(MusicItem item, bool value)
        {
            DataRow row = this.MusicItem2DataRow(item);
            return SetIsNowPlay(row, value);
        }

        #endregion Data Accessor (Row)

        #region Etc

        /// <summary>
        /// Expects every list entry to be a `DataRow`, and returns their `FilePath` values in list
        /// order. A null or empty list gives null, not an empty array.
        /// </summary>
        private string[] GetFilelistFromDataRow(IList list)
        {
            if (list == null || list.Count == 0)
            {
                OBRARENLogger.Log("[WidgetDock] GetFilelistFromDataRow : if (list == null || list.Count == 0)");
                return null;
            }

            string[] filelist = new string[list.Count];
            int un = 0;

            // `un` and `nn` advance together, so `filelist[i]` always comes from `list[i]`.
            for (int nn = 0; nn < list.Count; nn++)
            {
                DataRow row = list[nn] as DataRow;
                filelist[un] = row["FilePath"] as string;
                un++;
            }

            return filelist;
        }

        private void RaiseFileWidgetEvent(string[] filePaths, WidgetEventName eventName, WidgetEventDestination destination)
        {
            // Wraps the file paths in a `FileWidgetEventArgs` with the given name and destination,
            // and hands it to `WidgetEventAgent`.
            FileWidgetEventArgs widgetEventArgs = new FileWidgetEventArgs();
            widgetEventArgs.EventName = eventName;
            widgetEventArgs.Destination = destination;
            widgetEventArgs.FilePaths = filePaths;

            WidgetEventAgent.CallEvent(this, widgetEventArgs);
        }

        /// <summary>
        /// MusicItem에 해당되는 DataRow를 반환합니다.
        /// </summary>
        /// <param name="item">MusicItem</param>
        /// <returns></returns>
        private DataRow MusicItem2DataRow(MusicItem item)
        {
            if (item == null)
            {
                OBRARENLogger.Log("[MPW] MusicItem2DataRow : if (item == null)");
                return null;
            }

            // Items from another album are rejected before any lookup, because `_tableList` holds
            // only the current album's rows.
            if (this._playInfo.nAlbumID != item.nAlbumID)
            {
                OBRARENLogger.Log("[MPW] MusicItem2DataRow : if (this._playInfo.nAlbumID != item.nAlbumID)");
                return null;
            }

            DataRow row = null;

            // `Rows.Find` searches by the table's primary key, so the file path string must be
            // that key value. Duplicate paths cannot be told apart.
            row = this._tableList.Rows.Find(item.strFilePath.ToString());

            if (row == null) OBRARENLogger.Log("[MPW] MusicItem2DataRow : if (row == null)");

            return row;
        }

        /// <summary>
        /// DataRow에 해당되는 MusicItem을 반환합니다.
        /// </summary>
        /// <param name="row">DataRow</param>
        /// <returns></returns>
        private MusicItem DataRow2MusicItem(DataRow row)
        {
            if (row == null || row.RowState == DataRowState.Detached)
            {
                OBRARENLogger.Log("[MPW] DataRow2MusicItem : if (row == null || row.RowState == DataRowState.Detached)");
                return null;
            }

            // Album IDs are compared as strings because the row value is an untyped column value.
            if (!this._playInfo.nAlbumID.ToString().Equals(row["PlayListID"].ToString()))
            {
                OBRARENLogger.Log("[MPW] DataRow2MusicItem : if (this._playInfo.nAlbumID != item.nAlbumID)");
                return null;
            }

            // Returns the existing object from `_playOrderList` that matches the row's file path,
            // not a new one, so changes to it are seen by the play-order code.
            MusicItemCompare compare = new MusicItemCompare(row["FilePath"].ToString());
            MusicItem result = this._playOrderList.Find(compare.EqualsFilepath);

            if (result == null) OBRARENLogger.Log("[MPW] DataRow2MusicItem : if (item == null)");

            return result;
        }

        /// <summary>
        /// DataRow를 MusicItem형태로 감싸서 반환 합니다. 리스트에 존재하지는 않습니다.
        /// </summary>
        /// <param name="row">감싸길 원하는 DataRow</param>
        /// <returns></returns>
        private MusicItem MakeMusicItem(System.Data.DataRow row)
        {
            if (row == null)
            {
                OBRARENLogger.Log("[MPW] MakeMusicItem[DataRow] : if (row == null)");
                return null;
            }

            if (row.RowState == DataRowState.Detached)
            {
                OBRARENLogger.Log("[MPW] MakeMusicItem[DataRow] : if (row.RowState == DataRowState.Detached)");
                return null;
            }

            // Builds a detached copy from the row's current values. Later row edits do not reach
            // it, and a column that does not parse makes this throw.
            return new MusicItem()
            {
                nAlbumID = long.Parse(row["PlaylistID"].ToString()),
                nItemID = long.Parse(row["ItemID"].ToString()),
                strFilePath = row["FilePath"].ToString(),
                strTitle = row["Title"].ToString(),
                strArtist = row["Artist"].ToString(),
                nPlayLength = long.Parse(row["PlayLength"].ToString()),
                isPlay = bool.Parse(row["IsPlay"].ToString()),
                IsLicenseExpired = bool.Parse(row["IsLicenseExpired"].ToString())
            };
        }

        /// <summary>
        /// 체크된 항목이 있는지 검사
        /// </summary>
        /// <returns>있을시 True, 없을시 False</returns>
        private bool IsExistChecked(bool compare)
        {
            // Returns true if any row's `IsPlay` equals `compare`. So `IsExistChecked(false)` asks
            // whether any row is unchecked, and an empty table gives false for both.
            foreach (DataRow row in _tableList.Rows)
            {
                if (this.GetIsPlay(row) == compare)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 플레이가 가능한 미디어인지 판단하는 함수
        /// </summary>
        /// <param name="item">해당 MusicItem</param>
        /// <returns>플레이 가능 여부</returns>
        private bool IsPlayableMusicItem(MusicItem item)
        {
            if (item == null)
            {
                OBRARENLogger.Log("[MPW] IsPlayableMusicItem[DataRow] : if (item == null)");
                return false;
            }

            // Playable means checked (`isPlay`) and not license-expired. This reads the item's own
            // fields, not its table row.
            if ((item.isPlay == false) || (item.IsLicenseExpired == true))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// 항목이 몇개인지 반환합니다.
        /// </summary>
        /// <returns>재생가능한 항목 개수</returns>
        private int GetPlayableCount()
        {
            int count = 0;

            foreach (MusicItem row in _playOrderList)
            {
                if (IsPlayableMusicItem(row))
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// item 보다 앞에 있으면서 존재하면서 재생 가능한 이전 항목을 반환합니다.
        /// </summary>
        /// <param name="item">기준이 되는 MusicItem</param>
        /// <returns>MusicItem</returns>
        private MusicItem GetPrevRow(MusicItem item)
        {
            // Returns null when nothing in `_playOrderList` is playable, so the backward search
            // below has at least one target.
            if (this.GetPlayableCount() == 0)
            {
                OBRARENLogger.Log("[MPW] GetPrevRow : if (this.GetPlayableCount() == 0)");
                return null;
            }

            int index = -1;

            MusicItemCompare compare = new MusicItemCompare(item);

            index = this._playOrderList.FindIndex(compare.EqualsMusicItem);

            if (index == -1)
            {
                OBRARENLogger.Log("[MPW] GetPrevRow : index = this._playOrderList.IndexOf(row) == -1");
                return null;
            }

            // In `Repeat_One` mode the same item is returned, without checking whether it is
            // playable.
            if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_One)
            {
                return item;
            }

            // `findResult` is a position in `_playOrder`, not a list index. Each candidate is read
            // as `_playOrderList[_playOrder[findResult]]`.
            int findResult = this.GetIndexPlayOrder(index);

            if (findResult == -1)
            {
                OBRARENLogger.Log("[MPW] GetNextRow : findResult = GetIndexPlayOrder(index) == -1");
                return null;
            }

            // The do-while moves at least one step before testing, so the starting item is only
            // returned again after a full wrap. At position 0, `Repeat_All` jumps to the last
            // position and `Repeat_None` returns null. Otherwise it steps back one and repeats
            // while the candidate is unplayable.
            do
            {
                if (findResult == 0)
                {
                    if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_All)
                    {
                        findResult = this._playOrderList.Count - 1;
                    }
                    else if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_None)
                    {
                        return null;
                    }
                }
                else
                {
                    findResult--;
                }
            }
            while (this.IsPlayableMusicItem(this._playOrderList[this._playOrder[findResult]]) == false);

            return this._playOrderList[this._playOrder[findResult]];
        }

        /// <summary>
        /// item 보다 뒤에 있으면서 존재하면서 재생 가능한 다음 항목을 반환합니다.
        /// </summary>
        /// <param name="item">기준이 되는 MusicItem</param>
        /// <returns>MusicItem</returns>
        private MusicItem GetNextRow(MusicItem item)
        {
            // Returns null when nothing in `_playOrderList` is playable, so the forward search
            // below has at least one target.
            if (this.GetPlayableCount() == 0)
            {
                OBRARENLogger.Log("[MPW] GetNextRow : if (this.GetPlayableCount() == 0)");
                return null;
            }

            int index = -1;

            MusicItemCompare compare = new MusicItemCompare(item);

            index = this._playOrderList.FindIndex(compare.EqualsMusicItem);

            if (index == -1)
            {
                OBRARENLogger.Log("[MPW] GetNextRow : index = this._playOrderList.IndexOf(row) == -1");
                return null;
            }

            if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_One)
            {
                return item;
            }

            int findResult = this.GetIndexPlayOrder(index);

            if (findResult == -1)
            {
                OBRARENLogger.Log("[MPW] GetNextRow : findResult = GetIndexPlayOrder(index) == -1");
                return null;
            }

            // Mirror of `GetPrevRow`. Example with 4 entries: at position 3 under `Repeat_All`,
            // the search wraps to 0. If that entry is unchecked it moves on to 1, and so on. Under
            // `Repeat_None`, reaching position 3 returns null, which ends the sequence.
            do
            {
                if (findResult == (this._playOrderList.Count - 1))
                {
                    if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_All)
                    {
                        findResult = 0;
                    }
                    else if (this._playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_None)
                    {
                        return null;
                    }
                }
                else
                {
                    findResult++;
                }
            }
            while (this.IsPlayableMusicItem(this._playOrderList[this._playOrder[findResult]]) == false);

            return this._playOrderList[this._playOrder[findResult]];
        }

        /// <summary>
        /// ItemID로 아이템을 추가합니다
        /// </summary>
        private bool AddDataTableItemByNID(long itemID)
        {
            bool isAdd = false;
            DataRow miLocal = null;
            DataRow[] miDB, miList;
            string str;

            // At most one row may hold this `ItemID`. None means a new row is created, one means
            // that row is updated in place, and more than one fails.
            str = "ItemID=" + itemID;
            miList = this._tableList.Select(str);

            if (miList.Length == 0)
            {
                // `NewRow` is not yet part of the table; it is added only after the database
                // lookup succeeds, so a failed lookup leaves `_tableList` unchanged.
                miLocal = this._tableList.NewRow();
                isAdd = true;
            }
            else if (miList.Length == 1)
            {
                miLocal = miList[0];
            }
            else
            {
                OBRARENLogger.Log("[MPW] AddDataTableItemByNID : if (result1.Length != 1)");
                return false;
            }

            DataTable dtbl = this._dbManager.GetTable(DBManager._tableEnum.TableMusic);

            str = "NID = " + itemID;
            miDB = dtbl.Select(str);

            // Exactly one music-table record with this `NID` is required as the source of the
            // copied columns.
            if (miDB.Length != 1)
            {
                OBRARENLogger.Log("[MPW] AddDataTableItemByNID : if (result2.Length != 1)");
                return false;
            }

            // The entry joins the current album, starts checked and not now-playing, and takes the
            // rest of its values from the music table. An existing row is overwritten with the
            // same values.
            miLocal["PlaylistID"] = this._playInfo.nAlbumID;
            miLocal["ItemID"] = miDB[0]["NID"];
            miLocal["DNSeID"] = DBManager._unknownNID;
            miLocal["IsPlay"] = true;
            miLocal["IsNowPlay"] = false;
            miLocal["IsManaged"] = miDB[0]["IsManaged"];
            miLocal["Title"] = miDB[0]["Title"];
            miLocal["FilePath"] = miDB[0]["FilePath"];
            miLocal["Artist"] = miDB[0]["Artist"];
            miLocal["PlayLength"] = miDB[0]["PlayLength"];
            miLocal["MediaProperty"] = miDB[0]["MediaProperty"];
            miLocal["IsLicenseExpired"] = miDB[0]["IsLicenseExpired"];
            miLocal["PlayCount"] = miDB[0]["PlayCount"];
            miLocal["Equalizer"] = miDB[0]["Equalizer"];
            miLocal["Rating"] = miDB[0]["Rating"];
            miLocal["SongID"] = miDB[0]["SongID"];
            miLocal["DateAdded"] = miDB[0]["DateAdded"];

            // Returns true only when a row was added. Updating an existing row returns false, the
            // same as a failure.
            if (isAdd == true)
            {
                this._tableList.Rows.Add(miLocal);
            }

            return isAdd;
        }

        #endregion Etc
    }
}
