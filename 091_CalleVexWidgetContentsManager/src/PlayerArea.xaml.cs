using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Media.DRM;
using CalleVex.Media.MetaData;
using CalleVex.Media.Play;
using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// PlayArea.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PlayerArea
    {
        private readonly BassManager _musicPlayManager = BassManager.Instance;
        /// <summary>
        /// Tick period in milliseconds. Position, spectrum and the lyrics counter are all driven by
        /// this rate.
        /// </summary>
        private readonly int _updateTimerInterval = 50;
        private DispatcherTimer _timerHandler;

        private readonly Lyrics _lyrics = new Lyrics();

        //설정 값이 저장 되어지는 Key 값
        private readonly string _registryKey = "\\Widgets\\CalleVex.Widget.ContentsManagerWidget.MusicPlayer";

        //Spectrum 분석기
        private readonly SpectrumAnalyzer _spectrumAnalizer = new SpectrumAnalyzer();

        //Spectrum 그려질 이미지의 높이
        private readonly int _spectrumHeight = 100;

        //Spectrum 얼마나 촘촘히(막대 기둥의 개수) 그려질 건지
        private readonly int _spectrumBands = 20;

        //실제 Player 정보
        private PlayInfo _playInfo;

        private bool _isSkeeping;

        /// <summary>
        /// BE CAREFUL!! isChangeInSource를 true로 박아두고
        /// sldMusic.Value를 조작하면 값을 변경할 수 있음.
        /// </summary>
        private bool _isChangeInSource;

        /// <summary>
        /// DRM 관련 Manager 객체
        /// </summary> 
        private readonly DRMManager _DRMManager = new DRMManager();

        /// <summary>
        /// Title TextBlock에 적용하는 Animation
        /// </summary>
        private Storyboard _titleStoryBoard = new Storyboard();
        private DoubleAnimation _titleAnimation = new DoubleAnimation();

        private ContentsManagerMainWindow _parentWindow = null;

        /// <summary>
        /// Play 하고 있는 곡의 정보를 담은 Row
        /// </summary>
        public DataRow CurrentPlayItem { get; set; }

        public ContentsManagerMainWindow ParentWindow
        {
            get { return _parentWindow; }
            set { _parentWindow = value; }
        }

        public PlayerArea(ContentsManagerMainWindow parentWindow)
        {
            InitializeComponent();

            ui_sldVolume.controlType = 1; ParentWindow = parentWindow;

            InitializeTimer();

            InitializeTitleAnimation();

            InitializePlayInformation();

            InitUI();

            _widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);

            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
        }

        public void InitUI()
        {
            SetTopType(_playInfo.nVisualType);

            ClearPlayInfo();

            SetAllButtonState();
        }

        /// <summary>
        /// 레지스트리에 저장된 Player 정보를 읽어 옴
        /// </summary>
        /// <returns>읽기 성공 여부</returns>
        private bool InitializePlayInformation()
        {
            _playInfo = new PlayInfo();

            try
            {
                // Any parse failure logs and returns false. Fields after the failing one keep
                // their struct defaults.
                _playInfo.isMute = bool.Parse(RegistryManager.GetDataEx(_registryKey, "IsMute", bool.FalseString).ToString());
                _playInfo.nVolume = double.Parse(RegistryManager.GetDataEx(_registryKey, "nVolume", 1).ToString());
                _playInfo.isRandom = bool.Parse(RegistryManager.GetDataEx(_registryKey, "IsShuffle", bool.FalseString).ToString());
                _playInfo.nRepeatType = int.Parse(RegistryManager.GetDataEx(_registryKey, "nRepeatType", (int)_enumPlayInfo.Repeat_None).ToString());
                _playInfo.nVisualType = int.Parse(RegistryManager.GetDataEx(_registryKey, "nVisualType", (int)_enumPlayInfo.Visual_Title).ToString());
                // nAlbumID is saved on close but reset to 0 on every load.
                _playInfo.nAlbumID = 0;
                _playInfo.nDNSeType = int.Parse(RegistryManager.GetDataEx(_registryKey, "nDNSeType", 0).ToString());
                // Every session starts in list order. Temp mode is only entered when a shuffle is
                // built.
                _playInfo.isTempPlayListMode = false;

                return true;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[MPW] InitializePlayInformation : " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Title TextBlock내의 글을 좌우로 움직이는 기능 
        /// </summary>
        private void InitializeTitleAnimation()
        {
            _titleStoryBoard.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
            _titleStoryBoard.AutoReverse = true;
            ui_txtTitle.TextEffects = new TextEffectCollection();
            TextEffect _textEffect = new TextEffect();
            // PositionCount int.MaxValue makes the single TextEffect cover the whole title,
            // however long it is.
            _textEffect.PositionCount = int.MaxValue;
            _textEffect.Transform = new TranslateTransform();
            ui_txtTitle.TextEffects.Add(_textEffect);

            Storyboard.SetTargetName(_titleAnimation, "ui_txtTitle");
            PropertyPath propertyPath = new System.Windows.PropertyPath("TextEffects[0].Transform.X");
            Storyboard.SetTargetProperty(_titleAnimation, propertyPath);
            _titleAnimation.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(5));
            // The scroll starts 10 px right of the origin. To is set per title in SetPlayInfo.
            _titleAnimation.From = 10;           
            _titleStoryBoard.Children.Add(_titleAnimation);
            // Begin with isControllable true, followed at once by Stop, registers the storyboard
            // on this control. Later Begin and Stop calls in SetPlayInfo can then control it
            // without it running now.
            _titleStoryBoard.Begin(this, true);
            _titleStoryBoard.Stop(this);
        }

        /// <summary>
        /// back to initial conditions
        /// </summary>
        private void ClearPlayInfo()
        {
            // Setting the slider raises SldMusic_ValueChanged. With _isChangeInSource true, that
            // handler skips SetPosition, so resetting the gauge to 0 never seeks the stream.
            _isChangeInSource = true;
            ui_sldMusic.Value = 0;
            _isChangeInSource = false;
            ui_txtTitle.Text = Res.CMN_ListEmptyTitle;
            ui_imgSpecrum.Source = null;
            ui_txtLyrics1.Text = string.Empty;
            ui_txtLyrics2.Text = string.Empty;
            ui_txtNoneLyrics.Text = Res.MPW_NoLyrics;
            ui_txtDuration.Text = "00:00";
            ui_txtPosition.Text = "00:00";
            CurrentPlayItem = null;
            ui_txtSamplingRate.Text = string.Empty;
            ui_txtBitrate.Text = string.Empty;
        }

        /// <summary>
        /// async timer initialize
        /// </summary>
        /// <returns></returns>
        private bool InitializeTimer()
        {
            if (_musicPlayManager != null)
            {
                if (_timerHandler == null)
                {
                    // initialize timer
                    _timerHandler = new DispatcherTimer(
                        TimeSpan.FromMilliseconds(_updateTimerInterval),
                        DispatcherPriority.Background,
                        TimerPlay,
                        this.Dispatcher);
                    // This DispatcherTimer constructor starts the timer immediately. Stopping it
                    // here means ticks only run once playback starts.
                    _timerHandler.Stop();

                    if (_timerHandler == null)
                    {
                        OBRARENLogger.Log("[CTM_MP] InitializeTimer() : if(this._timerHandler == null)");
                        //handled error
                        return false;
                    }
                }
            }
            else
            {
                OBRARENLogger.Log("[CTM_MP] InitializeTimer() : if(this._musicPlayManager != null)");
                //handled error
                return false;
            }

            return true;
        }

        private void BtnPlay_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Play and Pause only toggle while this panel owns playback. For media other than
            // music, the same button acts as Stop.
            if (_musicPlayManager._playState == (int)MusicPlayManager._enumPlayState.Playing && _isPlayOwnerMe)
            {
                _parentWindow._MusicManagerEx.RefreshCoverViewOnly();

                if (ParentWindow.CurrentMediaType == EMediaType.Music)
                {
                    // pause
                    PauseMusic();
                }
                else
                {
                    StopMusic();
                }
            }
            else if (_musicPlayManager._playState == (int)MusicPlayManager._enumPlayState.Pause && _isPlayOwnerMe)
            {
                if (ParentWindow.CurrentMediaType == EMediaType.Music)
                {
                    _parentWindow._MusicManagerEx.RefreshCoverViewOnly();

                    // resume
                    if (_musicPlayManager.Play())
                    {
                        _parentWindow._MusicManagerEx.SetPlayingStatus(CurrentPlayItem["FilePath"].ToString(), true, true);
                        _timerHandler.Start();
                    }
                }
                else
                {
                    StopMusic();
                }
            }
            //예외
            //플레이 중이지 않으니깐 플레이 시작.
            else
            {
                // Reached when this panel does not own playback or the engine is stopped. Playback
                // is started by the manager of the media type shown.
                switch (ParentWindow.CurrentMediaType)
                {
                    case EMediaType.Music:
                        ParentWindow._MusicManagerEx.PlaybackMusics();
                        break;
                    case EMediaType.Picture:
                        ParentWindow._PhotoManagerEx.ViewPhoto(false);
                        break;
                    case EMediaType.Movie:
                        ParentWindow._VideoManagerEx.PlayVideo(false);
                        break;
                    default:
                        break;

                }               
            }

            SetAllButtonState();
        }

        /// <summary>
        /// Music 이 Pause로 될 때 실행하는 함수. 
        /// </summary>
        public void PauseMusic()
        {
            if (_musicPlayManager.Pause())
            {
                _timerHandler.Stop();
                _parentWindow._MusicManagerEx.ResetMusicTablePlayStatus(true);

                SetAllButtonState();
            }
        }

        /// <summary>
        /// PMP가 Stop상태로 변경될 때 호출되는 함수. 
        /// </summary>
        public void StopMusic()
        {
            _parentWindow._MusicManagerEx.RefreshCoverViewOnly();
            // Only an owned, active item is stopped. If another player holds the engine, it is
            // left running.
            if (CurrentPlayItem != null && _isPlayOwnerMe)
            {
                Stop();
                InitUI();
            }
        }

        /// <summary>
        /// Play하고 있는 곡을 처음부터 다시 Play
        /// </summary>
        public void Playback()
        {
            // Stop and clearing the item force SetCurrentPlayItem_at_theFirstTime to pick from the
            // current selection, instead of resuming the old item.
            Stop();
            CurrentPlayItem = null;
            
            SetCurrentPlayItem_at_theFirstTime();

            PlayMusic();

            SetAllButtonState();
        }        
      
        private void SetCurrentPlayItem_at_theFirstTime()
        {
            // Another music player widget is asked to stop first, so only one plays.
            SendStopToMusicPlayer();

            //처음 state를 stop으로 줬을 경우에는 CurrentPlayitem이 null이 된다.
            if (CurrentPlayItem == null)
            {
                // An empty list or no selection leaves CurrentPlayItem null. PlayMusic then does
                // nothing.
                if (_parentWindow._MusicManagerEx.ui_lsvMusicList.Items.Count <= 0)
                {
                    //플레이 할 리스트 없음.
                    return;
                }

                if (_parentWindow._MusicManagerEx.ui_lsvMusicList.SelectedItem == null)
                {
                    //선택된 곡 없음.
                    return;
                }
                else
                {
                    DataRow findDataRow = ((DataRowView)_parentWindow._MusicManagerEx.ui_lsvMusicList.SelectedItem).Row;

                    // The table row is found by FilePath, the key used for Rows.Find here.
                    // CurrentPlayItem is always a row of the music table, not a view row.
                    CurrentPlayItem = DBManager.Instance.GetTable(DBManager._tableEnum.Music).Rows.Find(findDataRow["FilePath"].ToString());
                    // Remembers which view and playlist playback started from. The NowPlaying
                    // button navigates back there.
                    _firstPlayViewType = ParentWindow._MusicManagerEx.CurrentSelectedCoverViewType;
                    _firstPlaylist = ParentWindow.ui_ucLibraryArea.CurrentSelectedPlayList;

                    // With shuffle on, the first item is chosen from the selection, then the temp
                    // list is built and shuffled. Prev and Next follow the shuffled order from
                    // there.
                    if (_playInfo.isRandom)
                    {
                        MakeTempPlayList();
                        MakeShuffleList();
                    }
                    else
                    {
                        _playInfo.isTempPlayListMode = false;
                    }
                }
            }
        }


        /// <summary>
        /// 현재 활성화[재생중]된 리스트에서 Temp 리스트를 만든다.
        /// </summary>
        private void MakeTempPlayList()
        {
            // While a track is playing or paused in temp mode, the existing temp order is kept, so
            // the current shuffle is not rebuilt mid-play.
            if (_musicPlayManager._playState != (int)MusicPlayManager._enumPlayState.Stop && _playInfo.isTempPlayListMode)
            {
                return;
            }

            _playInfo.isTempPlayListMode = true;

            if (_tempPlayListNID == null)
            {
                _tempPlayListNID = new List<Int64>();
            }

            // The temp list is a snapshot of the ListView's NIDs in their displayed order at this
            // moment.
            _tempPlayListNID.Clear();

            foreach (DataRowView item in _parentWindow._MusicManagerEx.ui_lsvMusicList.Items)
            {
                _tempPlayListNID.Add(long.Parse(item.Row["nid"].ToString()));
            }
        }

        public void SetTempPlayList()
        {
            MakeTempPlayList();

            if (_playInfo.isRandom)
            {
                MakeShuffleList();
            }
        }

        public void UnsetTempPlayList()
        {
            _playInfo.isTempPlayListMode = false;
        }

        public void RefreshPlayList()
        {
            // Only shuffle mode keeps a snapshot, so only then does a list change need a rebuild.
            if (_playInfo.isRandom)
            {
                SetTempPlayList();
                MakeShuffleList();
            }
        }

        private void MakeShuffleList()
        {
            Random rand = new Random();
            // Each position is swapped with a random position anywhere in the list. An empty list
            // is left as it is.
            for (int i = 0; i < _tempPlayListNID.Count; i++)
            {
                int nSwapIdx = rand.Next(_tempPlayListNID.Count);

                long nTempID = _tempPlayListNID[i];
                _tempPlayListNID[i] = _tempPlayListNID[nSwapIdx];
                _tempPlayListNID[nSwapIdx] = nTempID;            
            }
        }

        /// <summary>
        /// next play, prev play 할 곡의 정보를 저장하고 있는 CurrentPlayItem을 결정
        /// 만약, 리스트의 마지막 곡에서 Next 버튼을 누르면 false 리턴.
        /// </summary>
        /// <param name="isPrev">다음 곡, 이전 곡 플레이 수행</param> 
        /// <param name="skipCount">how many unplayable items this search has already skipped</param>
        /// <returns>다음 곡 활성화 여부</returns>
        private bool SetCurrentPlayItem_PrevNextItem(bool isPrev, int skipCount = 0)
        {
            //You must run 'Playback()'function at least once before run this function         
            if (CurrentPlayItem == null)
            {
                return false;
            }

            // Play indicators in the list are cleared before the current item changes.
            _parentWindow._MusicManagerEx.ResetMusicTablePlayStatus(true);

            int current = GetPlayListItem_Index(CurrentPlayItem);
            int count = GetPlayListItem_Count();

            // In Repeat_One the index does not move, so Prev and Next replay the current track.
            if (_playInfo.nRepeatType != (int)_enumPlayInfo.Repeat_One)
            {
                if (isPrev)
                {
                    current--;
                }
                else
                {
                    current++;
                }
            }

            // Repeat_All wraps around. With count 5, Next on index 4 gives 0, and Prev on index 0
            // gives 4.
            if (_playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_All)
            {
                //리스트의 맨 아래 항목에서 Next 버튼을 누르면 리스트의 맨 위 항목이 재생되고, 
                //리스트의 맨 위 항목에서 Prev 버튼을 누르면 리스트의 맨 아래 항목이 재생되는 기능.
                if (current < 0)
                {
                    current = count - 1;                    
                }
                else if (current >= count)
                {
                    current = 0;
                }            
            }
            else if (_playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_None)
            {
                //재생이 완료될 경우 플레이박스를 초기화함.
                if (current < 0 || current >= count)
                {
                    return false;
                }
            }

            if (current >= 0 && current < count)
            {
                CurrentPlayItem = GetPlayListItem_DataRow(current);

                // Unplayable items are skipped by recursing in the same direction. The search
                // gives up once as many items as the list holds have been skipped.
                if (!IsPlayableItem(CurrentPlayItem))
                {
                    if (skipCount >= count)
                    {
                        return false;
                    }

                    if (!SetCurrentPlayItem_PrevNextItem(isPrev, skipCount + 1))
                    {
                        return false;
                    }                   
                }
            }

            return true;
        }

        private bool IsPlayableItem(DataRow dataRow)
        {
            if (CurrentPlayItem == null)   
            {
                return false;
            }

            string filePath = dataRow["FilePath"].ToString();

            if (!File.Exists(filePath))
            {
                ParentWindow._MusicManagerEx.ui_lsvMusicList.Items.Refresh();
                return false;
            }

            if (_DRMManager.GetDRMType(filePath) == EDRMType.DRM)
            {
                if (!_DRMManager.IsLicenseExist(filePath))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// PlayList에서 n번째에 있는 DataRow 가져오는 함수
        /// </summary>
        /// <param name="indexOfplaylist">인덱스</param>
        /// <returns>n번째에 있는 DataRow</returns>
        private DataRow GetPlayListItem_DataRow(int indexOfplaylist)
        {
            //temp playlist에서는 왔다 갔다 할 수 있기 때문에
            //실제 ListView의 인덱스를 string 키로 쓰지 못한다.
            //ListView의 DataRow는 증가하는 NID를 가지기 때문에 key로 사용이 가능하다.
            if (_playInfo.isTempPlayListMode)
            {
                DataRow[] searchedRow = DBManager.Instance.GetTable(DBManager._tableEnum.Music).Select("NID=" + _tempPlayListNID[indexOfplaylist]);

                if (searchedRow.Length <= 0)
                {
                    return null;
                }

                return searchedRow[0];
            }
            else
            {
                // In list mode the ListView position gives a row, and the table row is found by
                // its FilePath key, so the returned row is the table's own.
                DataRow retRow = ((DataRowView)_parentWindow._MusicManagerEx.ui_lsvMusicList.Items[indexOfplaylist]).Row;

                return DBManager.Instance.GetTable(DBManager._tableEnum.Music).Rows.Find(retRow["FilePath"].ToString());
            }
        }

        /// <summary>
        /// 들어 온 DataRow의 Index 리턴 함수
        /// </summary>
        /// <param name="findDataRow">찾는 DataRow</param>
        /// <returns>인덱스</returns>
        private int GetPlayListItem_Index(DataRow findDataRow)
        {
            //temp playlist에서는 왔다 갔다 할 수 있기 때문에
            //실제 ListView의 인덱스를 쓰지 못한다.
            //ListView의 DataRow는 증가하는 NID를 가지기 때문에 key로 사용이 가능하다.
            if (_playInfo.isTempPlayListMode)
            {
                // In temp mode the index is the position in the shuffled list. It is -1 if the NID
                // is not in it.
                return _tempPlayListNID.IndexOf(long.Parse(findDataRow["NID"].ToString()));
            }

            if (findDataRow == null)
            {
                return -1;
            }

            int retIndex = -1;

            foreach (DataRowView currRow in _parentWindow._MusicManagerEx.ui_lsvMusicList.Items)
            {
                if ((Int64)findDataRow["NID"] == (Int64)currRow.Row["NID"])
                {
                    retIndex = _parentWindow._MusicManagerEx.ui_lsvMusicList.Items.IndexOf(currRow);
                    break;
                }
            }

            return retIndex;
        }

        /// <summary>
        /// 현재 할성화된(지금 틀고 있거나 마지막으로 틀은) 플레이리스트 개수 리턴
        /// </summary>
        /// <returns>플레이 리스트 개수</returns>
        private int GetPlayListItem_Count()
        {
            // The count comes from the same source as the index, the temp list or the ListView, so
            // the two stay consistent.
            if (_playInfo.isTempPlayListMode)
            {
                return _tempPlayListNID.Count;
            }

            return _parentWindow._MusicManagerEx.ui_lsvMusicList.Items.Count;
        }

        /// <summary>
        /// NowPlaying 버튼의 업데이트
        /// </summary>
        private void SetNowPlayingButtonState()
        {
            //플레이 중이면 NowPlaying 버튼 활성화
            if (_musicPlayManager._playState == (int)MusicPlayManager._enumPlayState.Playing && _isPlayOwnerMe)
            {
                if (ui_btnNowPlaying.Visibility != Visibility.Visible)
                {
                    ui_btnNowPlaying.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (ui_btnNowPlaying.Visibility != Visibility.Collapsed)
                {
                    ui_btnNowPlaying.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Preview 버튼의 업데이트
        /// </summary>
        private void SetPrevNextButtonState()
        {
            //리생방식이 no repeat 일 경우 첫 곡에서는 PreButton이 막혀지고(disable),
            //리생방식이 no repeat 일 경우 마지막 곡에서는 NextButton이 막혀진다(disable)       

            if (CurrentPlayItem == null)
            {
                // UI changes go through Dispatcher.Invoke so this method can be called from a
                // thread other than the UI thread.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    ui_btnPrev.IsEnabled = false;
                    ui_btnNext.IsEnabled = false;
                }
                ));

                return;
            }

            int indexOflistview = GetPlayListItem_Index(CurrentPlayItem);
            int listViewItemCount = GetPlayListItem_Count();

            //스레드에서는 핸들 되지 않는다. 그래서 UI 컨트롤 변경 작업은 UI 스레드에 의뢰
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                // An index of -1 means the item is not in the active list. Without ownership both
                // buttons are disabled as well.
                if (indexOflistview < 0 || !_isPlayOwnerMe) //-1 이면 찾지 못한 것임.
                {
                    ui_btnPrev.IsEnabled = false;
                    ui_btnNext.IsEnabled = false;

                    return;
                }

                // Only Repeat_None disables Prev on the first item and Next on the last. The other
                // repeat modes wrap or repeat, so both stay enabled.
                if (_playInfo.nRepeatType == (int)_enumPlayInfo.Repeat_None)
                {
                    if (indexOflistview == 0)
                    {
                        ui_btnPrev.IsEnabled = false;
                    }
                    else
                    {
                        ui_btnPrev.IsEnabled = true;
                    }

                    if (indexOflistview == listViewItemCount - 1)
                    {
                        ui_btnNext.IsEnabled = false;
                    }
                    else
                    {
                        ui_btnNext.IsEnabled = true;
                    }
                }
                else
                {
                    ui_btnPrev.IsEnabled = true;
                    ui_btnNext.IsEnabled = true;
                }
            }
            ));
        }

        private void PlayMusic()
        {           
            if (CurrentPlayItem == null)
            {
                return;
            }

            // Ownership is taken before setup. Button state and the play/pause toggle only act
            // while this panel owns playback.
            _isPlayOwnerMe = true;

            if (!SetPlayInfo(CurrentPlayItem))
            {
                return;
            }

            SetPrevNextButtonState();

            if (_musicPlayManager.Play())
            {
                _timerHandler.Start();
                // The played flag is written back to the music table through UpdateTable.
                CurrentPlayItem["IsPlayChecked"] = true;
                _parentWindow._MusicManagerEx.SetPlayingStatus(CurrentPlayItem["FilePath"].ToString(), true, true);
                DBManager.Instance.UpdateTable(DBManager._tableEnum.Music, CurrentPlayItem);     
            }                       
        }

        /// <summary>
        /// 정해진 시간 간격 마다 불려지는 함수 : MusicPlayArea의 주기능 수행
        /// </summary>
        /// <param name="sender">타이머 핸들</param> 
        /// <param name="args">불필요</param>
        private void TimerPlay(object sender, EventArgs args)
        {
            if (_musicPlayManager._playState == (int)MusicPlayManager._enumPlayState.Playing)
            {
                // This flag must wrap the slider update below. Without it, every 50 ms tick would
                // feed the position back into SetPosition and the stream would keep seeking to
                // where it already is.
                _isChangeInSource = true;

                //값 변경 함수가 Skip 동작에서도 호출되기 때문에(isSkipping 체크로 Skip 여부 알 수 있음),
                //게이지 값 변경에 관한 것은 MouseEvent에서 담당한다.
                if (!_isSkeeping)
                {
                    // GetPosition returns 0 to 1.0 and the slider runs 0 to 100, so 0.25 becomes
                    // 25.
                    ui_sldMusic.Value = _musicPlayManager.GetPosition() * 100; //position의 결과는 0~1.0으로 나오기 때문에 100을 곱한다.
                    ui_txtPosition.Text = _musicPlayManager.GetPositionString();
                }

                _isChangeInSource = false;

                SetNowPlayingButtonState();

                /*========== Visual Function ==========*/
                #region Spectrum Process
                if (_playInfo.nVisualType == (int)_enumPlayInfo.Visual_Spectrum)
                {
                    try
                    {
                        //Spectrum 처리를 함                    
                        int[] fftBuffer = _musicPlayManager.GetSpectrumBuffer(_spectrumBands, _spectrumHeight);

                        //픽셀처리 하는 귀찮은 일을 없이 이미지 표시
                        ui_imgSpecrum.Source = _spectrumAnalizer.GetSpectrumImage(_spectrumBands, fftBuffer);
                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.Log("[MPW] TimerPlay : Spectrum. " + ex.ToString());
                    }
                }
                #endregion

                #region Lyrics Process
                if (_playInfo.nVisualType == (int)_enumPlayInfo.Visual_Lyrics)
                {
                    if (!_playInfo.hasLyrics)
                    {
                        // Returning here also skips the rest of this tick. The slider and
                        // NowPlaying updates above have already run.
                        return;
                    }

                    // The timer ticks every 50 ms. The counter starts at 10 and the interval is 9,
                    // so the first Playing tick in lyrics mode updates at once (10 becomes 11,
                    // which is more than 9). After that, lyrics refresh on every 10th tick, about
                    // every 500 ms.
                    this._updateLyricsCounter++;

                    if (_updateLyricsCounter > _updateLyricsInterval)
                    {
                        string curLine = null;
                        string nextLine = null;
                        bool isUpdateProgress = false;

                        //Pairing이 필요없는 Lyrics 구현
                        try
                        {
                            string filepath = GetPlayItemText(CurrentPlayItem, "FilePath");

                            if (_lyrics.SetLyrics(filepath))
                            {
                                int currentPosition = _musicPlayManager.GetElapsed();

                                if (_lyrics.GetLyricsByTime((long)currentPosition, ref curLine, ref nextLine, ref isUpdateProgress))
                                {
                                    ui_txtLyrics1.Text = curLine;
                                    ui_txtLyrics2.Text = nextLine;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            OBRARENLogger.Log("[MPW] TimerPlay : Lyrics. " + ex.ToString());
                        }

                        this._updateLyricsCounter = 0;
                    }
                }
                #endregion
            }
            //Play중이 아닌 경우는 재생이 끝났거나 http로 재생 중인 경우 밖에 없으므로 재생이 끝난 sutuation을 생각하면 됨.
            //재생이 끝나는 시점은 시간이 다 됐거나, Skip을 했거나 다음곡 Play button을 눌렀거나.
            else
            {
                //playing중이 아닐 때 CurrentPlayItem이 null이 아니면 다음 곡을 재생하도록 함.
                //Stop 할 때 playingItem을 null 해줬기 때문에 문제 없음.
                //Play 화면에서 Stop 버튼을 누르든, 재생이 완료되었든, 다음곡 play를 눌러도 할당이 null 되어 play를 멈추게 됨
                if (CurrentPlayItem != null)
                {
                    // At the end of a track, the position label shows the full duration instead of
                    // the last polled position.
                    ui_txtPosition.Text = _musicPlayManager.GetDurationString();
                    _parentWindow._MusicManagerEx.ResetMusicTablePlayStatus(true);

                    //SetPlayItemInfo가 들어 가는 이유는 stop 누를 때 곡 재생 Indicator를 끄기 위해서다.
                    _parentWindow._MusicManagerEx.SetPlayItemInfo(CurrentPlayItem["FilePath"].ToString());
                    //이 FreeLib()을 호출하지 않으면 한곡이 완료되고 다음곡 플레이 시 정지 음원상태가 된다.
                    _musicPlayManager.FreeCurrentStreamSync();
                    // This is the same path as the Next button, so repeat mode, shuffle order and
                    // skipping unplayable files all apply to automatic advance.
                    BtnNext_Click(sender, null);
                }
                else
                {
                    //puts initial conditions
                    InitUI();
                    //make the timer stop
                    Stop();
                }
            }
        }

        private void SldMusic_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //정지 상태도 아니고 Playing 중도 아니면 정지 상태에서는 메인 쓰레드가 죽는 것을 막기 위함.
            if (CurrentPlayItem == null || _musicPlayManager._playState == (int)MusicPlayManager._enumPlayState.Stop)
            {
                // With no item, or in the Stop state, the gauge is pinned to 0 so it cannot be
                // dragged to a position that has no stream.
                ui_sldMusic.Value = 0;
                return;
            }

            if (_isSkeeping)
            {
                // While dragging, only the label follows the thumb. The stream is not moved until
                // the button is released.
                ui_txtPosition.Text = _musicPlayManager.GetPositionString(ui_sldMusic.Value);
            }
            else
            {
                //Skip 은 아닌 상태, 타이머에서 ValueChanged. 
                //isSeeking 이 false 일 때만 setPosition
                if (!_isChangeInSource)
                {
                    // Converts the slider's 0 to 100 scale back to the 0 to 1.0 position the
                    // engine takes. For example, 40 becomes 0.4.
                    _musicPlayManager.SetPosition((ui_sldMusic.Value / 100));
                    ui_txtPosition.Text = _musicPlayManager.GetPositionString();
                }
            }
        }

        bool IsSldMusicLeftButton;

        private void SldMusic_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //play 상태에서만 스키핑 상태로 전환
            if (CurrentPlayItem != null)
            {
                _isSkeeping = true;
            }
            

            if (!ui_sldMusic.IsMouseCaptured)
            {
                // Capturing the mouse means PreviewMouseLeftButtonUp still arrives when the button
                // is released outside the slider, so the seek is applied and _isSkeeping is
                // cleared.
                ui_sldMusic.CaptureMouse();            
            }

            IsSldMusicLeftButton = true;
        }

        private void SldMusic_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ui_sldMusic.IsMouseCaptured)
            {
                ui_sldMusic.ReleaseMouseCapture();
            }
            
            IsSldMusicLeftButton = false;

            //정지 상태도 아니고 Playing 중도 아니면 정지 상태에서는 메인 쓰레드가 죽는 것을 막기 위함.
            if (CurrentPlayItem == null || _musicPlayManager._playState == (int)MusicPlayManager._enumPlayState.Stop)
            {
                ui_sldMusic.Value = 0;
            }
            else
            {
                //grap 하면서 마우스 업이 일어나지 않고 밖으로 빠져 나가면 후처리가 되지 않음.
                _musicPlayManager.SetPosition((ui_sldMusic.Value / 100));
                ui_txtPosition.Text = _musicPlayManager.GetPositionString();
            }
                        
            // Cleared last, so the timer does not overwrite the dragged value before SetPosition
            // has run.
            _isSkeeping = false;
        }

        private void SldMusic_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A drag can start with the button already down outside the slider, so
            // PreviewMouseLeftButtonDown never fires. The first move with the left button pressed
            // is treated as that press, which enters skipping and captures the mouse.
            if (e.LeftButton == MouseButtonState.Pressed && !IsSldMusicLeftButton)
            {
                this.IsSldMusicLeftButton = true;
                this.SldMusic_PreviewMouseLeftButtonDown(null, null);
            }
        }

        /// <summary>
        /// PlayItem의 column명으로 text 리턴 함수
        /// </summary>
        /// <param name="playItem">play item</param>
        /// <param name="colName">column name</param>
        /// <returns>해당 text</returns>
        private string GetPlayItemText(DataRow playItem, string colName)
        {
            if (playItem[colName] == null)
            {
                return string.Empty;
            }

            return playItem[colName].ToString();
        }

        /// <summary>
        /// Equalizer 세팅 함수
        /// </summary>
        /// <param name="presetID">0 = None,
        /// 1 = Default, 2 = Bass, 3 = Jazz, 4 = Pop, 5 = Rock 
        /// 6 = Classical, 7 = V Bass, 8 = V Bass Bar, 9 = Loud, 10 = Treble
        /// 11 = Vocal</param>
        /// <seealso cref="SetPlayInfo"/>
        public void SetPreset(int presetID)
        {
            // Presets 0 to 11 are accepted, as listed above. Anything else leaves the current
            // equalizer as it is.
            if (presetID < 0 ||
                presetID > 11)
            {
                return;
            }

            _musicPlayManager.SetPreset(presetID);
        }

        public string SampleRateParser(float sampleRate)
        {
            // The rate is divided as a float, so 44100 gives "44.100 Hz" with three decimals.
            return string.Format("{0:0.000} Hz", sampleRate / 1000);
        }

        public string BitrateParser(int bitRate)
        {
            // 소수점 표현은 정수 타입으로 바꾸면서 원하지 않게 반올림이 되므로 짤라냈다.
            string rateBit = "";

            if (bitRate < 1000)
            {
                rateBit = string.Format("{0} bps", bitRate);
            }
            else
            {
                // Integer division drops the remainder, so 320999 gives "320 kbps", never "321
                // kbps".
                rateBit = string.Format("{0} kbps", bitRate / 1000);
            }

            return rateBit;
        }

        /// <summary>
        /// Play를 할 때 필요한 정보를 지정함
        /// </summary>
        /// <param name="playItem">play sutuation에서 사용되는 곡 정보가 담긴 row</param>
        /// <seealso cref="MusicPlayManager.SetSource"/>
        /// <seealso cref="SetPreset"/>
        /// <seealso cref="_musicPlayManager.SetVolume"/>
        private bool SetPlayInfo(DataRow playItem)
        {
            if (playItem == null)
            {
                return false;
            }

            string filePath = GetPlayItemText(playItem, "FilePath");

            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                // The title is cleared and laid out first so ActualWidth below reflects the
                // control, not the previous title.
                ui_txtTitle.Text = string.Empty;
                this.ui_txtTitle.UpdateLayout();

                string sArtist = GetPlayItemText(playItem, "Artist");
                string sTitle = GetPlayItemText(playItem, "Title");

                var songInfo = new MusicInfo(filePath);
                _parentWindow._FileManager.GetMusicInfo(ref songInfo);
                
                this.ui_txtSamplingRate.Text = SampleRateParser(songInfo.SampleRate);
                this.ui_txtBitrate.Text = BitrateParser(songInfo.Bitrate);

                // 기존 아티스트가 없을 경우 - 없으면 가운데에 text block하나만 뜨게 하고 조젆하였습니다.
                if (sArtist.Length > 0)
                {
                    this.ui_txtTitle.Text = sArtist + " - " + sTitle;
                }
                else
                {
                    this.ui_txtTitle.Text = sTitle;
                }               

                // Scrolls only titles wider than the TextBlock. For example, with ActualWidth 200
                // and text width 300, To = 200 - 300 - 10 = -110. The text then slides from 10 to
                // -110 over 5 s and back, forever.
                if (GetTextBlockLength(ui_txtTitle) > ui_txtTitle.ActualWidth)
                {
                    // -10 padding
                    _titleAnimation.To = ui_txtTitle.ActualWidth - GetTextBlockLength(ui_txtTitle) - 10;
                    _titleStoryBoard.Begin(this, true);
                }
                else
                {
                    _titleStoryBoard.Stop(this);
                }
            }
                ));

            //플레이할 뮤직소스 지정
            if (!_musicPlayManager.SetSource(filePath))
            {
                //DRM인경우 - 라이선스 갱신
                if ((int)_musicPlayManager.LastError == 1004)
                {
                    // 라이센스 갱신여부에 대한 물음 표시
                    if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question, Res.CMN_DRM_UpdateNeeded, Res.CMN_Confirm, MessageBoxOption.YesNo)
                        == MessageBoxResult.Yes)
                    {
                        //갱신모드, 갱신에 필요한 인증키는 미디어센터에서 복사해간 라이센스파일에 들어있으므로 파일경로만 Param으로 넘깁니다.
                        WMIndividualization dialog = new WMIndividualization(filePath);

                        SubFrame subFrame = new MessageBoxFrame(dialog, Res.CMN_DRM_Update);
                        // Cancel is disabled on the renewal frame. Only the dialog itself decides
                        // the outcome, which is read from Individualized afterwards.
                        subFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Btn_Cancel, false);
                        dialog.SubFrameInstance = subFrame;

                        WidgetEventAgent.PopupSubFrame(this, subFrame, true);

                        // 갱신 성공시 다시 시도
                        if (dialog.Individualized)
                        {
                            SetPlayInfo(playItem);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            //Equalizer Preset 지정
            SetPreset(int.Parse(playItem["Equalizer"].ToString()));

            // Mute sends 0 to the engine but keeps nVolume, so unmuting can restore the previous
            // level.
            if (_playInfo.isMute)
            {
                _musicPlayManager.SetVolume(0);
            }
            else
            {
                _musicPlayManager.SetVolume(_playInfo.nVolume);
            }

            // hasLyrics is set per track here and read by SetTopType and TimerPlay to choose
            // between the lyrics lines and the "no lyrics" text.
            _playInfo.hasLyrics = _lyrics.HasLyrics(filePath);

            if (_playInfo.hasLyrics)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate { ui_txtLyrics1.Text = string.Empty; }));
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate { ui_txtNoneLyrics.Text = Res.MPW_NoLyrics; }));
            }

            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate { ui_txtLyrics2.Text = string.Empty; }));
            
            // PlayLength holds seconds. For example, 245 shows "04:05", and 3725 shows "01:02:05"
            // because hours appear only when non-zero.
            double sec = double.Parse(CurrentPlayItem["PlayLength"].ToString());

            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                TimeSpan ts = TimeSpan.FromSeconds(sec);

                if (ts.Hours > 0)
                {
                    this.ui_txtDuration.Text = String.Format("{0:00}:{1:00}:{2:00}", TimeSpan.FromSeconds(sec).Hours,
                        TimeSpan.FromSeconds(sec).Minutes, TimeSpan.FromSeconds(sec).Seconds);
                }
                else
                {
                    this.ui_txtDuration.Text = String.Format("{0:00}:{1:00}", TimeSpan.FromSeconds(sec).Minutes,
                        TimeSpan.FromSeconds(sec).Seconds);
                }                
            }));

            return true;
        }

        /// <summary>
        /// Measures the rendered width of the TextBlock's current text in its own font settings.
        /// This is what the scroll distance is computed from.
        /// </summary>
        private double GetTextBlockLength(TextBlock tbl)
        {
            double fontSize = tbl.FontSize;
            FontFamily fontFamily = tbl.FontFamily;
            FontStyle fontStyle = tbl.FontStyle;
            FontWeight fontWeight = tbl.FontWeight;
            FontStretch fontStretch = tbl.FontStretch;

            Typeface typeface = new Typeface(fontFamily, fontStyle, fontWeight, fontStretch);

            FormattedText formattedText =
                new FormattedText(tbl.Text, System.Globalization.CultureInfo.CurrentCulture,
                    System.Windows.FlowDirection.LeftToRight, typeface, fontSize, Brushes.Gray);
            return formattedText.Width;
        }

        /// <summary>
        /// 가사버튼 활성화. : 사용되지 않는 제작 중지된 기능
        /// </summary>
        /// <param name="filepath">File Path</param>        
        private void SetLyricsButtonState(string filepath)
        {
        }

        /// <summary>
        /// Each radio button stores the view type, so SetPlayerInfoToRegistry saves the last one
        /// chosen.
        /// </summary>
        private void RdbTitle_Checked(object sender, RoutedEventArgs e)
        {
            _playInfo.nVisualType = (int)_enumPlayInfo.Visual_Title;
            SetTopType(_playInfo.nVisualType);
        }

        private void RdbSpectrum_Checked(object sender, RoutedEventArgs e)
        {
            _playInfo.nVisualType = (int)_enumPlayInfo.Visual_Spectrum;
            SetTopType(_playInfo.nVisualType);
        }

        private void RdbLyrics_Checked(object sender, RoutedEventArgs e)
        {
            _playInfo.nVisualType = (int)_enumPlayInfo.Visual_Lyrics;
            SetTopType(_playInfo.nVisualType);
        }

        /// <summary>
        /// 상단 표시 방식(Title, Spectrum, Lyrics) 설정
        /// </summary>
        /// <param name="nTopType">실제 top Type 값</param>
        /// <seealso cref="_enumPlayInfo"/>
        private void SetTopType(int nTopType)
        {
            if (!CalleVex.Common.Util.RegistryManager.IsLyricsServiceAvailable())
            {
                ui_rdbLyrics.IsEnabled = true;
            }

            // Everything is hidden first, then only the chosen view is shown. Sampling info
            // belongs to the spectrum view.
            ui_txtTitle.Visibility = Visibility.Hidden;
            ui_imgSpecrum.Visibility = Visibility.Hidden;
            ui_txtLyrics1.Visibility = Visibility.Collapsed;
            ui_txtLyrics2.Visibility = Visibility.Collapsed;
            ui_txtNoneLyrics.Visibility = Visibility.Collapsed;
            ui_spnSamplingInfo.Visibility = Visibility.Collapsed;

            switch (nTopType)
            {
                case (int)_enumPlayInfo.Visual_Title:
                    ui_rdbTitle.IsChecked = true;
                    ui_txtTitle.Visibility = Visibility.Visible;
                    break;
                case (int)_enumPlayInfo.Visual_Spectrum:
                    ui_rdbSpectrum.IsChecked = true;
                    ui_imgSpecrum.Visibility = Visibility.Visible;
                    ui_spnSamplingInfo.Visibility = Visibility.Visible;
                    break;
                case (int)_enumPlayInfo.Visual_Lyrics:
                    ui_rdbLyrics.IsChecked = true;

                    if (_playInfo.hasLyrics)
                    {
                        ui_txtLyrics1.Visibility = Visibility.Visible;
                        ui_txtLyrics2.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ui_txtNoneLyrics.Visibility = Visibility.Visible;
                    }
                    break;
                default:
                    break;
            }
        }              
        
        /// <summary>
        /// ContentsManager Preview Close할 때 호출
        /// Stop() : 재생을 멈추고,
        /// ResetMusicTablePlayStatus() : 화면의 Indicator 리셋
        /// </summary>
        public void PreviewClose()
        {
            if (CurrentPlayItem != null && _musicPlayManager._playState == (int)MusicPlayManager._enumPlayState.Playing)
            {
                Stop();
            }

            // Settings are saved on close even if nothing was playing.
            SetPlayerInfoToRegistry();

            // Unsubscribing stops WidgetEventAgent from calling this panel after it closes.
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
        }

        /// <summary>
        /// 재생을 멈추고 타이머를 정지하며 화면의 Indicator를 리셋
        /// </summary>
        /// <param name="isBassStop">false이면 음원 Stop 없음</param>
        private void Stop(bool isBassStop)
        {
            // isBassStop is false when another player has taken the engine. Then only this panel's
            // timer, ownership and indicators are reset, and that player's audio keeps playing.
            _playInfo.hasLyrics = false;

            //다른 Player가 재생을 가져간 경우에는 Stop 없음
            if (isBassStop)
            {
                _musicPlayManager.Stop();
            }

            _timerHandler.Stop();
            // Giving up ownership here makes SetPlayButtonState, SetNowPlayingButtonState and the
            // Prev and Next buttons fall back to their idle state.
            _isPlayOwnerMe = false;
            _parentWindow._MusicManagerEx.ResetMusicTablePlayStatus(true);
        }
        private void Stop()
        {
            Stop(true);
        }

        /// <summary>
        /// 재생버튼의 상태을 업데이트
        /// </summary>
        private void SetPlayButtonState()
        {
            //dispatcherPriority.Normal은 delegate 수행 순번 결정

            SetTopType(_playInfo.nVisualType);

            ui_btnPlay.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (_isPlayOwnerMe)
                {
                    switch (_musicPlayManager._playState)
                    {
                        //재생상태임으로 Play버튼은 일시정지 아이콘이며 상태를 못박아 둠.
                        //재생누른 상태일때 ptoRightArrow를 보임.
                        case (int)MusicPlayManager._enumPlayState.Playing:
                            if (ParentWindow.CurrentMediaType == EMediaType.Music)
                            {
                                ui_btnPlay.Tag = Res.CMN_Pause;
                            }
                            else
                            {
                                ui_btnPlay.Tag = Res.CMN_Stop;
                            }
                            
                            ui_btnPlay.ToolTip = Res.MPW_Pause;
                            break;

                        //일시정지 상태에서는 재생버튼임을 나타낸다.
                        case (int)MusicPlayManager._enumPlayState.Pause:
                            if (ParentWindow.CurrentMediaType == EMediaType.Music)
                            {
                                ui_btnPlay.Tag = Res.CMN_PlayBack;
                            }
                            else
                            {
                                ui_btnPlay.Tag = Res.CMN_Stop;
                            }
                            ui_btnPlay.ToolTip = Res.CMN_PlayBack;
                            break;
                        //Stop 버튼 누를 때 실행
                        case (int)MusicPlayManager._enumPlayState.Stop:
                            ui_btnPlay.Tag = Res.CMN_PlayBack;
                            ui_btnPlay.ToolTip = Res.CMN_PlayBack;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    ui_btnPlay.Tag = Res.CMN_PlayBack;
                    ui_btnPlay.ToolTip = Res.CMN_PlayBack;
                }
            }
                ));
        }

        /// <summary>
        /// 볼립 상태 업데이트
        /// </summary>        
        private void SetVolumeState()
        {
            ui_btnMute.IsChecked = _playInfo.isMute;

            if (_playInfo.isMute)
            {
                ui_btnMute.ToolTip = Res.CTM_TIP_Mute_On;
            }
            else
            {
                ui_btnMute.ToolTip = Res.CTM_TIP_Mute_On;
            }

            ui_sldVolume.Value = _playInfo.nVolume;
        }        

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (SetCurrentPlayItem_PrevNextItem(true))
            {
                PlayMusic();
            }
            else
            {
                //전 곡이 없으면 StopMusic
                StopMusic();
            }

            //prev, next버튼 업데이트
            SetAllButtonState();
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            if (SetCurrentPlayItem_PrevNextItem(false))
            {
                PlayMusic();
            }
            else
            {
                StopMusic();
            }

            SetAllButtonState();
        }

        /// <summary>
        /// Playarea의 변하는 정보들을 프로세스 종료시 Registry에 저장  
        /// </summary>
        private void SetPlayerInfoToRegistry()
        {
            // Values are stored as strings and read back with bool.Parse, double.Parse and
            // int.Parse in InitializePlayInformation, so the formats must match.
            RegistryManager.SetValue(_registryKey, "IsMute", _playInfo.isMute.ToString());
            RegistryManager.SetValue(_registryKey, "nVolume", _playInfo.nVolume.ToString());
            RegistryManager.SetValue(_registryKey, "IsShuffle", _playInfo.isRandom.ToString());
            RegistryManager.SetValue(_registryKey, "nRepeatType", _playInfo.nRepeatType.ToString());
            RegistryManager.SetValue(_registryKey, "nVisualType", _playInfo.nVisualType.ToString());
            RegistryManager.SetValue(_registryKey, "nAlbumID", _playInfo.nAlbumID.ToString());
            RegistryManager.SetValue(_registryKey, "nDNSeType", _playInfo.nDNSeType.ToString());
        }

        /// <summary>
        /// slider의 값이 바뀌면 실행되는 이벤트 핸들러 
        /// </summary>
        /// <param name="sender">slider handler</param>
        /// <param name="e">slider의 바뀐 값</param>
        private void SldVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _playInfo.nVolume = ui_sldVolume.Value;

            // Moving the volume while muted unmutes. IsChecked is cleared and BtnMute_Click flips
            // isMute back to false, applying the slider value.
            if (_playInfo.isMute)
            {
                ui_btnMute.IsChecked = false;
                BtnMute_Click(sender, e);
            }
            else
            {
                //CurrentPlayItem이 NULL이 아니라면, SetSource가 되었다는 의미이며
                //SetSource는 곡의 종류가 바뀔 때(Play 버튼을 눌렀을 때, 다른 곡으로 넘어갈 때) 실행
                //그러나 지금 Play 버튼을 눌러서, Play버튼을 누르기 전 CurrentPlayButton이 NULL일 경우 오류 표출
                //그러므로 CurrentPlayButton이 NULL이 아닐 경우만 SetVolume이 실행되도록
                //조건을 걸어서 오류가 일어나지 않도록 조치
                if (CurrentPlayItem != null)
                {
                    _musicPlayManager.SetVolume(_playInfo.nVolume);
                }
            }
        }

        /// <summary>
        /// mute 버튼을 누를 경우 실행되는 이벤트 
        /// </summary>
        /// <param name="sender">mute handler</param>
        /// <param name="e">타입(MouseButtonEventArgs)에만 사용</param>
        private void BtnMute_Click(object sender, RoutedEventArgs e)
        {
            _playInfo.isMute = !_playInfo.isMute;

            if (_playInfo.isMute)
            {
                if (CurrentPlayItem != null)
                {
                    _musicPlayManager.SetVolume(0);
                }

                ui_btnMute.ToolTip = Res.CTM_TIP_Mute_On;
            }
            else
            {
                // Unmuting restores the slider's current value, not necessarily what was set
                // before muting.
                _playInfo.nVolume = ui_sldVolume.Value;

                if (CurrentPlayItem != null)
                {
                    _musicPlayManager.SetVolume(_playInfo.nVolume);
                }

                ui_btnMute.ToolTip = Res.CTM_TIP_Mute_On;
            }
        }

        /// <summary>
        /// repeat 버튼을 누를 경우 실행되는 이벤트 
        /// </summary>
        /// <param name="sender">repeat handler</param>
        /// <param name="e">타입(MouseButtonEventArgs)에만 사용</param>
        private void BtnRepeat_Click(object sender, RoutedEventArgs e)
        {
            // Cycles 0, 1, 2, which matches Repeat_None, Repeat_All and Repeat_One in
            // _enumPlayInfo.
            _playInfo.nRepeatType++;

            if (_playInfo.nRepeatType > 2)
            {
                _playInfo.nRepeatType = 0;
            }

            SetAllButtonState();
        }

        private void BtnShuffle_Click(object sender, RoutedEventArgs e)
        {
            _playInfo.isRandom = !_playInfo.isRandom;

            // Turning shuffle on snapshots and shuffles the list now. Turning it off returns to
            // ListView order at once.
            if (_playInfo.isRandom)
            {
                MakeTempPlayList();
                MakeShuffleList();
            }
            else
            {
                _playInfo.isTempPlayListMode = false;
            }

            SetAllButtonState();
        }

        private void SetRepeatButtonState()
        {
            switch ((_enumPlayInfo)_playInfo.nRepeatType)
            {
                case _enumPlayInfo.Repeat_None:
                    ui_btnRepeat.Style = this.FindResource("ui_stlbtnRepeatNone") as Style;
                    ui_btnRepeat.ToolTip = Res.MPW_RepeatNone;
                    break;
                case _enumPlayInfo.Repeat_All:
                    ui_btnRepeat.Style = this.FindResource("ui_stlbtnRepeatAll") as Style;
                    ui_btnRepeat.ToolTip = Res.MPW_RepeatAll;
                    break;
                case _enumPlayInfo.Repeat_One:
                    ui_btnRepeat.Style = this.FindResource("ui_stlbtnRepeatOne") as Style;
                    ui_btnRepeat.ToolTip = Res.MPW_RepeatOne;
                    break;
                default:
                    break;
            }
        }

        private void SetPlayListShuffle()
        {
            if (_playInfo.isRandom)
            {
                ui_btnShuffle.Style = this.FindResource("ui_stlbtnShuffle") as Style;
                ui_btnShuffle.ToolTip = Res.MPW_OrderRandom;
            }
            else
            {
                ui_btnShuffle.Style = this.FindResource("ui_stlbtnShuffleNormal") as Style;
                ui_btnShuffle.ToolTip = Res.MPW_OrderSequence;
            }
        } 


        /// <summary>
        /// PlayArea의 모든 버튼들의 상태 Update
        /// </summary>
        private void SetAllButtonState()
        {
            SetPlayButtonState();
            SetPrevNextButtonState();
            SetRepeatButtonState();
            SetPlayListShuffle();
            SetNowPlayingButtonState();
            SetVolumeState();
        }        

        /// <summary>
        /// NowPlaying 버튼을 클릭 했음을 감지하는 함수
        /// </summary>
        /// <param name="sender">버튼 핸들</param>
        /// <param name="e">타입(MouseButtonEventArgs)에만 사용됨</param>
        private void Btn_NowPlaying(object sender, RoutedEventArgs e)
        {
            this.ParentWindow.GoToNowPlaying(this._firstPlayViewType, _firstPlaylist);
        }

        //프리뷰창에서 플레이 창으로 강제적으로 이동하는(evt가 필요하기 때문에 버튼을 클릭한 것처럼 만듦) 함수
        public void GoToNowPlaying()
        {
            this.ParentWindow.GoToNowPlaying(this._firstPlayViewType, _firstPlaylist);
        }

        /// <summary>
        /// Sends a FileSearch event to the MusicPlayer widget. That event is what makes the other
        /// side stop; this panel's own handler reacts to the same event when it is addressed to it.
        /// </summary>
        public void SendStopToMusicPlayer() //event 전송을 위한 함수
        {                 
            FileWidgetEventArgs buff = new FileWidgetEventArgs();
            buff.EventName = WidgetEventName.FileSearch;
            buff.Destination = WidgetEventDestination.MusicPlayer;
            WidgetEventAgent.CallEvent(this, buff);
        }

        /// <summary>
        /// Only Play is blocked while deleting. Prev, Next and seeking are not changed here.
        /// </summary>
        public void SetControlStatusWhileDelete(bool isEnable)
        {
            ui_btnPlay.IsEnabled = isEnable;
        }

        public void OnChangeShowManager(EMediaType mediaType)
        {
            this.SetAllButtonState();
        }

        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            if (args.Destination == WidgetEventDestination.ContentsManager_MusicArea && args.EventName == WidgetEventName.FileSearch)
            {
                // A FileSearch event addressed to this area means another player is taking over.
                // Ownership is dropped, and the engine is left alone through Stop(false).
                _isPlayOwnerMe = false;
                
                if (CurrentPlayItem != null && _musicPlayManager._playState == (int)MusicPlayManager._enumPlayState.Playing)
                {
                    Stop(false);
                    InitUI();
                }
            }
        }

        /// <summary>
        /// Exposes the shared engine's state as an int matching MusicPlayManager._enumPlayState. It
        /// reflects the engine, not whether this panel owns it.
        /// </summary>
        public int PlayState
        {
            get
            {
                return _musicPlayManager._playState;
            }
        }

        /// <summary>
        /// Starts above _updateLyricsInterval so the first lyrics tick updates immediately instead
        /// of waiting a full cycle.
        /// </summary>
        private int _updateLyricsCounter = 10;
        private readonly int _updateLyricsInterval = 9;

        //지금 당장 보이는 이놈을 ㅅㅐㅇ성하면 어떤 리스트에서 plauing 했는지 확인하기 쉽다.
        private SelectedCoverViewType _firstPlayViewType = SelectedCoverViewType.Track;

        /// <summary>
        /// Set together with _firstPlayViewType when the first item is chosen. It is the target of
        /// GoToNowPlaying.
        /// </summary>
        private PlayListProperty _firstPlaylist;

        /// <summary>
        /// Temp playlist에 몇번째 곡 플레이 상황인지 확인하기 위해 사용
        /// </summary>
        private List<long> _tempPlayListNID;        

        /// <summary>
        /// True while this panel started the current playback and no other player has taken the
        /// engine since.
        /// </summary>
        private bool _isPlayOwnerMe;

        private WidgetEventHandler _widgetEventHandler;

        /// <summary>
        /// Repeat values are 0 to 2 and visual values 3 to 5. Both are stored as plain ints in the
        /// registry, so the order must not change.
        /// </summary>
        public enum _enumPlayInfo
        {
            Repeat_None,
            Repeat_All,
            Repeat_One,
            Visual_Title,
            Visual_Spectrum,
            Visual_Lyrics,
        };

        // Player 기본 정보 관리
        private struct PlayInfo
        {
            public bool isMute;
            public bool isRandom;

            public bool hasLyrics;

            public long nAlbumID;
            public int nDNSeType;
            public int nRepeatType;
            public int nVisualType;
            public double nVolume;

            /// <see cref="_tempPlayListNID" />는 Playarea.Playback() 에서
            /// Temp playlist 이전에 어느 playlist를 재생했는지 정보가 저장된 list 하여 할당됨
            public bool isTempPlayListMode;
        }
    }   
}
