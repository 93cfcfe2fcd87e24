/*
 * Hosts the music, photo and video managers and the player area in one control, shows one manager
 * at a time, and binds every routed command on the control and on each manager's bottom menu.
 * Scans and deletes run on worker threads, one job at a time. ScanStart and DeleteFileStart keep a
 * current job plus an ArrayList queue. Each worker's completion, marshalled through the
 * Dispatcher, starts the next queued job or, once none remain, shows the summary and unlocks the
 * UI. Closing takes two steps: OnSubFramePreviewClose stops the workers, and Close joins them.
 */
using System;
using PhotoInfoFilterType = CalleVex.Widget.ContentsManager.PhotoVideoFilterTypes;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.VideoConverter;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Network.ToWeb;

using CalleVex.Media;
using CalleVex.Services.FileServiceImpl;

using DataGridControl = Xceed.Wpf.DataGrid.DataGridControl;
using DataGridCollectionView = Xceed.Wpf.DataGrid.DataGridCollectionView;
using GridDataRow = Xceed.Wpf.DataGrid.DataRow;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// ContentsManagerMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ContentsManagerMainWindow : UserControl
    {
        #region Fields
        /// <summary>
        /// Worker for the scan in progress. ScanStart replaces it on each run, and the cancel
        /// handler, OnSubFramePreviewClose and Close reach it. It is null until the first scan.
        /// </summary>
        private ScanThread _scanWorkerThread;
        /// <summary>
        /// Worker for the delete in progress. DeleteFileStart replaces it on each job, and it is
        /// null until the first delete, which is why the cancel, stop and join calls test for null.
        /// </summary>
        private DeleteThread _delWorkerThread;
        
        /// <summary>
        /// AutoScan Thread
        /// </summary>
        private Thread _autoScanThread;
        /// <summary>
        /// 실시간 폴더 감시자
        /// </summary>
        private FolderWatcher _folderWatcher;
        /// <summary>
        /// 자동 스캔 완료 여부
        /// </summary>
        private bool _isAutoScanCompleted;

        /// <summary>
        /// 위젯 이벤트 핸들러
        /// </summary>
        private WidgetEventHandler _widgetEventHandler;
        /// <summary>
        /// 디바이스 전송 이벤트 핸들러
        /// </summary>
        private RoutedEventHandler _sendToDeviceMenuItemClick;
        /// <summary>
        /// Handler instance that CreateSendPlayListToDeviceMenu attaches. Its click handler also
        /// sends the selected playlist's title along with the files.
        /// </summary>
        private RoutedEventHandler _sendPlayListToDeviceMenuItems;

        /// <summary>
        /// 현재 진행중인 사용자 사캔 설정
        /// </summary>
        private ScanSetting _currentUserSetting;
        /// <summary>
        /// 스캔 결과 버퍼
        /// </summary>
        private ScanResult _scanResultBuffer;
        /// <summary>
        /// 현재 MainView의 상태
        /// </summary>
        private EMediaType _currentMediaType = EMediaType.Music;
        /// <summary>
        /// 삭제 파라미터
        /// </summary>
        private DeleteParam _currentDelParam;

        /// <summary>
        /// Set in the constructor: _FileManager from ContentsManagerData, the rest by
        /// GetAllManagers. Close sets the three managers and the player area to null, so they are
        /// only usable between construction and Close.
        /// </summary>
        public MediaFileManager _FileManager;
        public MusicManagerEx _MusicManagerEx;
        public PhotoManagerEx _PhotoManagerEx;
        public VideoManagerEx _VideoManagerEx;
        public PlayerArea _PlayerArea;

        /// <summary>
        /// Counter raised by each tab button click. The clicked tab's selector gets the current
        /// value, so it sits above every tab raised earlier.
        /// </summary>
        private int ZIndex = 10;

        /// <summary>
        /// Looked up by GetMusicStoreRegionCode with the upper-cased registry region. The value
        /// found is what SetMusicStoreInfo places in the store request.
        /// </summary>
        private static readonly Dictionary<string, int> _musicStoreRegionCodes = new Dictionary<string, int>
        {
            { "LY", 424 }, { "AR", 722 }, { "AB", 363 }, { "AU", 505 }, { "BE", 206 },
            { "BR", 724 }, { "BG", 284 }, { "CA", 302 }, { "CL", 730 }, { "CN", 460 },
            { "HK", 454 }, { "CO", 732 }, { "CR", 712 }, { "HR", 219 }, { "CS", 230 },
            { "DK", 238 }, { "DO", 370 }, { "EC", 740 }, { "SV", 706 }, { "FI", 244 },
            { "FR", 208 }, { "DE", 262 }, { "GR", 202 }, { "GTQ", 704 }, { "HN", 708 },
            { "HU", 216 }, { "IN", 404 }, { "ID", 510 }, { "IL", 425 }, { "IT", 222 },
            { "JM", 338 }, { "JP", 440 }, { "KR", 450 }, { "MY", 502 }, { "MX", 334 },
            { "AN", 204 }, { "NZ", 530 }, { "NI", 710 }, { "NO", 242 }, { "PA", 714 },
            { "PY", 744 }, { "PEN", 716 }, { "PH", 515 }, { "PL", 260 }, { "PT", 268 },
            { "USD", 330 }, { "RO", 226 }, { "RU", 250 }, { "SG", 525 }, { "SK", 231 },
            { "ES", 214 }, { "SE", 240 }, { "TW", 466 }, { "THB", 520 }, { "TH", 374 },
            { "TR", 286 }, { "UA", 255 }, { "UYU", 748 }, { "GB", 235 }, { "US", 315 },
            { "VE", 734 }, { "VN", 452 }
        };
        #endregion

        #region Properties
        /// <summary>
        /// 찾아보기 영역
        /// </summary>
        public LibraryArea ui_ucLibraryArea;
        /// <summary>
        /// CurrentMediaType을 반환
        /// </summary>
        public EMediaType CurrentMediaType
        {
            // This class writes it only in ShowManagerEx, and never with Virtual. Auto scan,
            // delete, playlist selection, scan progress and the monitoring-folder event read it to
            // pick the manager they act on.
            get { return _currentMediaType; }
            set { _currentMediaType = value; }
        }
        /// <summary>
        /// 음악 우클릭 메뉴를 얻음.
        /// </summary>
        public ContextMenu MusicManagerMainMenu
        {
            get
            {
                // The menu comes from the XAML button. CreateCommandBindings adds bindings to it
                // directly, so commands raised by its items find handlers on the menu itself.
                return ui_btnMusicMainMenu.ContextMenu;
                
            }
        }
        /// <summary>
        /// 사진 우클릭 메뉴를 얻음.
        /// </summary>
        public ContextMenu PhotoManagerMainMenu
        {
            get
            {
                // Photo menu; ui_btnPhotoMainMenu_Click rebuilds its send items and item states
                // before opening it.
                return ui_btnPhotoMainMenu.ContextMenu;
                
            }
        }
        /// <summary>
        /// 동영상 우클릭 메뉴를 얻음.
        /// </summary>
        public ContextMenu VideoManagerMainMenu
        {
            get
            {
                // Video menu; ui_btnVideoMainMenu_Click rebuilds its send items before opening it.
                return ui_btnVideoMainMenu.ContextMenu;
            }
        }
        /// <summary>
        /// 챕터 매니저
        /// </summary>
        public SubFrame SubFrame { get; set; }
        /// <summary>
        /// 실시간 폴더 감시자
        /// </summary>
        public FolderWatcher ContentsManagerFolderWatcher
        {
            get 
            {
                // Null until InitFolderWatcher runs in the constructor, and null again after
                // Close.
                return _folderWatcher;
            }
        }
        
        /// <summary>
        /// Downloading Folder가 변경됐을 때 다운로드 폴더 경로를 임의 저장
        /// </summary>
        private string _monitoringFolderPath = "";
        /// <summary>
        /// Download root last applied by SetFolderWatcherPath. The empty starting value makes the
        /// first call register the download folders.
        /// </summary>
        private string _downloadFolderPath = "";

        /// <summary>
        /// User's Scan list
        /// </summary>
        private ArrayList _userScanList = new ArrayList();
        /// <summary>
        /// Deletes waiting behind _currentDelParam. DeleteFileStart takes them from the front, in
        /// arrival order.
        /// </summary>
        private ArrayList _DeleteList = new ArrayList();

        public string _musicLastFolder = "";    //List - List하면서 누른 폴더를 기억함. ( AddMusic 에서 사용하고 있음 )
        public string _photoLastFolder = "";    //List - List하면서 누른 폴더를 기억함. ( AddPhoto 에서 사용하고 있음 )
        public string _videoLastFolder = "";    //List - List하면서 누른 폴더를 기억함. ( AddVideo 에서 사용하고 있음 )

        /// <summary>
        /// 삭제 가능한지 알려주는 프로퍼티임
        /// </summary>
        public bool IsDeleteAvailable(EMediaType mediatype)
        {
            // A delete of the same media type, whether running or queued, blocks a new delete.
            // MediaType is tested as a bit flag.
            if (_currentDelParam != null || _DeleteList.Count > 0)
            {
                if((_currentDelParam.MediaType & mediatype) > 0)
                {
                    return false;
                }
                else
                {
                    foreach (DeleteParam delparam in _DeleteList)
                    {
                        if ((delparam.MediaType & mediatype) > 0)
                            return false;
                    }
                }
            }
            // Deletes are refused while any scan is running or queued.
            if (_currentUserSetting != null || _userScanList.Count > 0)
            {
                return false;
            }

            // A running music metadata update also blocks deletes of every type.
            if (IsMusicUpdateRunning)
            {
                return false;
            }

            // History playlists never allow delete.
            if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.History)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Switches the register and Add buttons of all three managers together.
        /// AddMusicCmd_CanExecute, photoAdd_CanExecute, videoAdd_CanExcute and
        /// AutoScanMenuCmd_CanExecuted read these Add buttons, so the matching commands follow them
        /// on the next requery.
        /// </summary>
        public void EnableAllScan(bool isEnable)
        {
            _MusicManagerEx.ui_ucNoRegistered.ui_btnRegister.IsEnabled = isEnable;
            _MusicManagerEx.ui_btnAdd.IsEnabled = isEnable;
            _PhotoManagerEx.ui_ucNoRegistered.ui_btnRegister.IsEnabled = isEnable;
            _PhotoManagerEx.ui_btnAdd.IsEnabled = isEnable;
            _VideoManagerEx.ui_ucNoRegistered.ui_btnRegister.IsEnabled = isEnable;
            _VideoManagerEx.ui_btnAdd.IsEnabled = isEnable;
        }

        /// <summary>
        /// True while a delete runs or waits in the queue. DeletePlayListCmd_CanExecute and
        /// DeletePlayListCmd_Executed use it to block playlist deletion.
        /// </summary>
        public bool IsWorkingDelete
        {
            get
            {
                if (_currentDelParam == null && _DeleteList.Count <= 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Looks only at the queue, not at the running job. Example: with one delete running and
        /// none queued, this gives true while IsWorkingDelete is also true.
        /// </summary>
        public bool IsDeleteQueueEmpty
        {
            get
            {
                if (_DeleteList.Count <= 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// 현재 Work중 여부
        /// </summary>
        public bool IsWorkingScan
        {
            // True while a scan runs or waits. It blocks file deletes, playlist deletes and
            // playlist adds.
            get
            {
                if (_currentUserSetting == null && _userScanList.Count <= 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Backing field; the setter below writes it only after pushing the value to every advisor.
        /// </summary>
        private bool _isMusicUpdateRunning = false;

        /// <summary>
        /// The flag is pushed to every drag source/target advisor so drag and drop is refused while
        /// music metadata is being updated. Advisors that are not created yet are skipped.
        /// </summary>
        public bool IsMusicUpdateRunning
        {
            get { return _isMusicUpdateRunning; }
            set 
            {
                if ( _MusicManagerEx != null && _MusicManagerEx.ListDragSourceAdvisor != null )
                {
                    _MusicManagerEx.ListDragSourceAdvisor.IsMusicUpdateRunning = value;
                }

                if ( _MusicManagerEx != null && _MusicManagerEx.ListDragTargetAdvisor != null )
                {
                    _MusicManagerEx.ListDragTargetAdvisor.IsMusicUpdateRunning = value;
                }

                if (_PhotoManagerEx != null && _PhotoManagerEx.ListDragSourceAdvisor != null)
                {
                    _PhotoManagerEx.ListDragSourceAdvisor.IsMusicUpdateRunning = value;
                }

                if (_PhotoManagerEx != null && _PhotoManagerEx.ListDragTargetAdvisor != null)
                {
                    _PhotoManagerEx.ListDragTargetAdvisor.IsMusicUpdateRunning = value;
                }
                
                if (_VideoManagerEx != null && _VideoManagerEx.ListDragSourceAdvisor != null)
                {
                    _VideoManagerEx.ListDragSourceAdvisor.IsMusicUpdateRunning = value;
                }

                if (_VideoManagerEx != null && _VideoManagerEx.ListDragTargetAdvisor != null)
                {
                    _VideoManagerEx.ListDragTargetAdvisor.IsMusicUpdateRunning = value;
                }

                // The library area must already exist, because its advisor is reached without a
                // null check on ui_ucLibraryArea.
                if ( ui_ucLibraryArea.ListBarTargetAdvisor != null )
                {
                    ui_ucLibraryArea.ListBarTargetAdvisor.IsMusicUpdateRunning = value;
                }

                _isMusicUpdateRunning = value; 
            }
        }
        #endregion

        #region Commands
        #region CreateCommandBindings() - 커맨드 바인딩 생성
        /// <summary>
        /// Called once from the constructor, after InitializeComponent has created the menu
        /// buttons. Each CommandBinding is created once. The same instance goes into this control's
        /// bindings and, for most commands, into the bottom menu of the matching manager. The
        /// auto-scan binding is shared by all three menus, so its CanExecute always looks at the
        /// manager on screen.
        /// </summary>
        private void CreateCommandBindings()
        {
            #region Common Contents Manage Commands
            CommandBinding common_setLatestCmdBind = new CommandBinding(CommonCommands.SetLatest,
                new ExecutedRoutedEventHandler( commonSetLatestCmd_Executed));

            this.CommandBindings.Add(common_setLatestCmdBind);
            #endregion

            #region Contents Manage Commands
            // A new playlist is created through the library area for whichever manager is shown.
            CommandBinding cmmand_New_playList = new CommandBinding( MusicManagerCommands.NewPlayList,
                new ExecutedRoutedEventHandler( NewPlayListCmd_Executed) );

            CommandBinding command_New_Smart_playList = new CommandBinding(
                MusicManagerCommands.NewSmartPlayList, new ExecutedRoutedEventHandler(
                NewSmartPlayListCmd_Executed));

            // Enabled only for smart playlist types (EditSmartPlayListCmd_CanExecute).
            CommandBinding commandbinding_Edit_smartPlaylist = new CommandBinding(MusicManagerCommands.EditSmartPlayList,
                new ExecutedRoutedEventHandler(EditSmartPlayListCmd_Executed),
                new CanExecuteRoutedEventHandler(EditSmartPlayListCmd_CanExecute));

            // Enabled when the shown manager's Add button is enabled. The handler picks the scan
            // type from CurrentMediaType.
            CommandBinding command_auto_scanMu = new CommandBinding(MusicManagerCommands.AutoScanMenu,
                new ExecutedRoutedEventHandler(AutoScanMenuCmd_Executed),
                new CanExecuteRoutedEventHandler(AutoScanMenuCmd_CanExecuted));
            
            // Enabled exactly when the music Add button is.
            CommandBinding command_AddMusic = new CommandBinding(MusicManagerCommands.AddMusic,
                new ExecutedRoutedEventHandler(AddMusicCmd_Executed),
                new CanExecuteRoutedEventHandler(AddMusicCmd_CanExecute));

            CommandBinding commandbinding_musictrackProperties = new CommandBinding(MusicManagerCommands.MusicProperties,
                new ExecutedRoutedEventHandler(MusicPropertiesCmd_Executed));

            CommandBinding commandbinding_Musicupdate = new CommandBinding(MusicManagerCommands.MusicInfoUpdateSettings,
                new ExecutedRoutedEventHandler(MusicInfoUpdateSettingsCmd_Executed));

            // Enabled exactly when the music update button is; scans and deletes switch that
            // button off while they run.
            CommandBinding commandbinding_Musicupdateexecute = new CommandBinding(MusicManagerCommands.MusicInfoUpdateExecute,
                new ExecutedRoutedEventHandler(MusicInfoUpdateExecuteCmd_Executed),
                new CanExecuteRoutedEventHandler(MusicInfoUpdateExecuteCmd_CanExecute));

            // Enabled by IsDeleteAvailable for music. The handler also returns on its own while a
            // scan is working.
            CommandBinding commandbinding_Delete = new CommandBinding(MusicManagerCommands.Delete,
                new ExecutedRoutedEventHandler(DeleteCmd_Executed),
                new CanExecuteRoutedEventHandler(DeleteCmd_CanExecute));

            CommandBinding commandbinding_selectAll = new CommandBinding(MusicManagerCommands.SelectAll,
                new ExecutedRoutedEventHandler(SelectAllCmd_Executed));

            CommandBinding commandbinding_play = new CommandBinding(MusicManagerCommands.Play,
                new ExecutedRoutedEventHandler(PlayCmd_Executed));

            CommandBinding commandbinding_NextTrack = new CommandBinding(MusicManagerCommands.NextTrack,
                new ExecutedRoutedEventHandler(NextTrackCmd_Executed));

            CommandBinding commandbinding_PreviouseTrack = new CommandBinding(MusicManagerCommands.PreviouseTrack,
                new ExecutedRoutedEventHandler(PreviouseTrackCmd_Executed));

            CommandBinding commandbinding_NoRepeat = new CommandBinding(MusicManagerCommands.NoRepeat,
                new ExecutedRoutedEventHandler(NoRepeatCmd_Executed));

            CommandBinding commandbinding_RepeatAll = new CommandBinding(MusicManagerCommands.RepeatAll,
                new ExecutedRoutedEventHandler(RepeatAllCmd_Executed));

            CommandBinding commandbinding_RepeatOne = new CommandBinding(MusicManagerCommands.RepeatOne,
                new ExecutedRoutedEventHandler(RepeatOneCmd_Executed));

            CommandBinding commandbinding_PlayRandom = new CommandBinding(MusicManagerCommands.PlayRandom,
                new ExecutedRoutedEventHandler(PlayRandomCmd_Executed));

            CommandBinding commandbinging_IncresaseVolumn = new CommandBinding(MusicManagerCommands.IncreaseVolume,
                new ExecutedRoutedEventHandler(IncreaseVolumeCmd_Executed));

            CommandBinding commandbinding_DecreaseVolumn = new CommandBinding(MusicManagerCommands.DecreaseVolumn,
                new ExecutedRoutedEventHandler(DecreaseVolumnCmd_Executed));

            CommandBinding commandbinding_Mutevolumn = new CommandBinding(MusicManagerCommands.MuteVolume,
                new ExecutedRoutedEventHandler(MuteVolumeCmd_Executed));

            CommandBinding commandbinding_normalization = new CommandBinding(MusicManagerCommands.Normalization,
                new ExecutedRoutedEventHandler(NormalizationCmd_Executed));

            CommandBinding commandbinding_equlzerSettings = new CommandBinding(MusicManagerCommands.EqualizerSettings,
                new ExecutedRoutedEventHandler(EqualizerSettingsCmd_Executed));

            CommandBinding commandbinding_PlayListExposureSettings = new CommandBinding(MusicManagerCommands.PlayListExposureSettings,
                new ExecutedRoutedEventHandler(PlayListExposureSettingsCmd_Executed));

            CommandBinding commandbinding_ColumnsViewSettings = new CommandBinding(MusicManagerCommands.ColumnsViewSettings,
                new ExecutedRoutedEventHandler(ColumnsViewSettingsCmd_Executed));

            CommandBinding commandbinding_ViewSyncLyrics = new CommandBinding(MusicManagerCommands.ViewSyncLyrics,
                new ExecutedRoutedEventHandler(ViewSyncLyricsCmd_Executed));

            // Enabled only when there is a current item and the player is stopped.
            CommandBinding commandbinding_GoToPlayingMusic = new CommandBinding(MusicManagerCommands.GoToPlayingMusic,
                new ExecutedRoutedEventHandler(GoToPlayingMusicCmd_Executed),
                new CanExecuteRoutedEventHandler(GotoPlayingMusicCmd_CanExecuted));

            CommandBinding commandbinding_ViewDevices = new CommandBinding(MusicManagerCommands.ViewDevices,
                new ExecutedRoutedEventHandler(ViewDevicesCmd_Executed));

            CommandBinding commandbinding_SyncDevice = new CommandBinding(MusicManagerCommands.SyncDevice,
                new ExecutedRoutedEventHandler(SyncDeviceCmd_Executed));

            CommandBinding commandbinding_FileLocationSettings = new CommandBinding(MusicManagerCommands.FileLocationSetting,
                new ExecutedRoutedEventHandler(FileLocationSettingCmd_Executed));

            CommandBinding commandbinding_CreateSyncLyrics = new CommandBinding(MusicManagerCommands.CreateSyncLyrics,
                new ExecutedRoutedEventHandler(CreateSyncLyricsCmd_Executed));

            CommandBinding commandbinding_CDBurning = new CommandBinding(MusicManagerCommands.CDBurning,
                new ExecutedRoutedEventHandler(CDBurningCmd_Executed));

            CommandBinding commandbinding_ToDevice = new CommandBinding(MusicManagerCommands.ToDevice,
                new ExecutedRoutedEventHandler(ToDeviceCmd_Executed));

            CommandBinding commandbinding_LibraryTextView = new CommandBinding(MusicManagerCommands.LibraryTextView,
                new ExecutedRoutedEventHandler(LibraryTextViewCmd_Executed));

            CommandBinding commandbinding_LibraryImageView = new CommandBinding(MusicManagerCommands.LibraryImageView,
                new ExecutedRoutedEventHandler(LibraryImageViewCmd_Executed));

            CommandBinding command_AlbumView = new CommandBinding(MusicManagerCommands.AlbumView, new ExecutedRoutedEventHandler(AlbumViewCmd_Executed));

            CommandBinding commandbinding_TrackView = new CommandBinding(MusicManagerCommands.TrackView,
                new ExecutedRoutedEventHandler(TrackViewCmd_Executed));

            CommandBinding commandbinding_ArtistView = new CommandBinding(MusicManagerCommands.ArtistView,
                new ExecutedRoutedEventHandler(ArtistViewCmd_Executed));

            CommandBinding commandbinding_GenreView = new CommandBinding(MusicManagerCommands.GenreView,
                new ExecutedRoutedEventHandler(GenreViewCmd_Executed));

            // Enabled only when the music list has rows. The rename without ID3 below is always
            // disabled.
            CommandBinding commandbinding_FileRenameWithID3 = new CommandBinding(MusicManagerCommands.FileRenameWithID3,
                new ExecutedRoutedEventHandler(FileRenameWithID3Cmd_Executed),
                new CanExecuteRoutedEventHandler(FileRenameWithID3Cmd_CanExecute));

            CommandBinding commandbinding_FileRenameWithoutID3 = new CommandBinding(MusicManagerCommands.FileRenameWithoutID3,
                new ExecutedRoutedEventHandler(FileRenameWithoutID3Cmd_Executed),
                new CanExecuteRoutedEventHandler(FileRenameWithoutID3Cmd_CanExecute));

            // The CanExecute handlers for check and uncheck also show or hide their menu items
            // through ToggleContextMenu, in addition to enabling the commands.
            CommandBinding commandbinding_Checkitem = new CommandBinding(MusicManagerCommands.CheckedItem,
                new ExecutedRoutedEventHandler(CheckItem_Executed),
                new CanExecuteRoutedEventHandler(CheckItem_CanExecut));

            CommandBinding commandbinding_UnChecked = new CommandBinding(MusicManagerCommands.UnCheckedItem,
                new ExecutedRoutedEventHandler(UnCheckItem_Executed),
                new CanExecuteRoutedEventHandler(UnCheckItem_CnExecut));

            // Enabled for a single cover selection whose files are not all read-only.
            CommandBinding commandbinding_EditAlbumName = new CommandBinding(MusicManagerCommands.EditAlbumName,
                new ExecutedRoutedEventHandler(EditAlbumName_Executed),
                new CanExecuteRoutedEventHandler(EditAlbumName_CanExecuted));

            CommandBinding commandbinding_BurningCD = new CommandBinding(MusicManagerCommands.BurningCD,
                new ExecutedRoutedEventHandler(BurningCD_Executed),
                new CanExecuteRoutedEventHandler(BurningCD_CanExecuted));

            // Enabled only while the music manager reports at least one device.
            CommandBinding commandbinding_SaveToDevice = new CommandBinding(MusicManagerCommands.SaveToDevice,
                new ExecutedRoutedEventHandler(SaveToDevice_Executed),
                new CanExecuteRoutedEventHandler(SaveToDevice_CanExecuted));

            // Needs an authenticated device and selected files that are not all read-only.
            CommandBinding commandbinding_GetTrackInfo = new CommandBinding(MusicManagerCommands.GetTrackInfo,
                new ExecutedRoutedEventHandler(GetTrackInfo_Executed),
                new CanExecuteRoutedEventHandler(GetTrackInfo_CanExecuted));

            CommandBinding commandbinding_ShowMusicInfo = new CommandBinding(MusicManagerCommands.ShowMusicInfo,
                new ExecutedRoutedEventHandler(ShowMusicInfo_Executed),
                new CanExecuteRoutedEventHandler(ShowMusicInfo_CanExecuted));

            CommandBinding resetPlayCount = new CommandBinding(MusicManagerCommands.ResetPlayCount,
                new ExecutedRoutedEventHandler(ResetPlayCount_Executed),
                new CanExecuteRoutedEventHandler(ResetPlayCount_CanExecuted));

            // Enabled only when the music library has an all-music playlist row and no scan or
            // music update is running.
            CommandBinding addPlaylist = new CommandBinding(MusicManagerCommands.AddPlayList,
                new ExecutedRoutedEventHandler(AddPlayList_Executed),
                new CanExecuteRoutedEventHandler(AddPlayList_CanExecuted));

            // Enabled only for exactly one selected row in the music list.
            CommandBinding openFilePath = new CommandBinding(MusicManagerCommands.OpenFilePath, new ExecutedRoutedEventHandler(OpenFilePath_Executed),
                new CanExecuteRoutedEventHandler(OpenFilePath_CanExecuted));


            this.CommandBindings.Add(cmmand_New_playList);
            this.CommandBindings.Add(command_New_Smart_playList);
            this.CommandBindings.Add(commandbinding_Edit_smartPlaylist);
            this.CommandBindings.Add(command_auto_scanMu);
            this.CommandBindings.Add(command_AddMusic);
            this.CommandBindings.Add(commandbinding_musictrackProperties);
            this.CommandBindings.Add(commandbinding_Musicupdate);
            this.CommandBindings.Add(commandbinding_Musicupdateexecute);
            this.CommandBindings.Add(commandbinding_Delete);
            this.CommandBindings.Add(commandbinding_selectAll);
            this.CommandBindings.Add(commandbinding_play);
            this.CommandBindings.Add(commandbinding_NextTrack);
            this.CommandBindings.Add(commandbinding_PreviouseTrack);
            this.CommandBindings.Add(commandbinding_NoRepeat);
            this.CommandBindings.Add(commandbinding_RepeatAll);
            this.CommandBindings.Add(commandbinding_RepeatOne);
            this.CommandBindings.Add(commandbinding_PlayRandom);
            this.CommandBindings.Add(commandbinging_IncresaseVolumn);
            this.CommandBindings.Add(commandbinding_DecreaseVolumn);
            this.CommandBindings.Add(commandbinding_Mutevolumn);
            this.CommandBindings.Add(commandbinding_normalization);
            this.CommandBindings.Add(commandbinding_equlzerSettings);
            this.CommandBindings.Add(commandbinding_PlayListExposureSettings);
            this.CommandBindings.Add(commandbinding_ColumnsViewSettings);
            this.CommandBindings.Add(commandbinding_ViewSyncLyrics);
            this.CommandBindings.Add(commandbinding_GoToPlayingMusic);
            this.CommandBindings.Add(commandbinding_ViewDevices);
            this.CommandBindings.Add(commandbinding_SyncDevice);
            this.CommandBindings.Add(commandbinding_FileLocationSettings);
            this.CommandBindings.Add(commandbinding_CreateSyncLyrics);
            this.CommandBindings.Add(commandbinding_CDBurning);
            this.CommandBindings.Add(commandbinding_ToDevice);
            this.CommandBindings.Add(commandbinding_LibraryTextView);
            this.CommandBindings.Add(commandbinding_LibraryImageView);
            this.CommandBindings.Add(command_AlbumView);
            this.CommandBindings.Add(commandbinding_TrackView);
            this.CommandBindings.Add(commandbinding_ArtistView);
            this.CommandBindings.Add(commandbinding_GenreView);
            this.CommandBindings.Add(commandbinding_FileRenameWithID3);
            this.CommandBindings.Add(commandbinding_FileRenameWithoutID3);
            this.CommandBindings.Add(commandbinding_Checkitem);
            this.CommandBindings.Add(commandbinding_UnChecked);
            this.CommandBindings.Add(commandbinding_EditAlbumName);
            this.CommandBindings.Add(commandbinding_BurningCD);
            this.CommandBindings.Add(commandbinding_SaveToDevice);
            this.CommandBindings.Add(commandbinding_GetTrackInfo);
            this.CommandBindings.Add(commandbinding_ShowMusicInfo);
            this.CommandBindings.Add(resetPlayCount);
            this.CommandBindings.Add(addPlaylist);
            this.CommandBindings.Add(openFilePath);

            // The music menu gets the same instances, except GetTrackInfo, ResetPlayCount,
            // AddPlayList and OpenFilePath, which are bound only on the control.
            MusicManagerMainMenu.CommandBindings.Add( cmmand_New_playList );
            MusicManagerMainMenu.CommandBindings.Add( command_New_Smart_playList );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_Edit_smartPlaylist );
            MusicManagerMainMenu.CommandBindings.Add( command_auto_scanMu );
            MusicManagerMainMenu.CommandBindings.Add( command_AddMusic );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_musictrackProperties );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_Musicupdate );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_Musicupdateexecute );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_Delete );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_selectAll );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_play );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_NextTrack );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_PreviouseTrack );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_NoRepeat );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_RepeatAll );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_RepeatOne );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_PlayRandom );
            MusicManagerMainMenu.CommandBindings.Add( commandbinging_IncresaseVolumn );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_DecreaseVolumn );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_Mutevolumn );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_normalization );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_equlzerSettings );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_PlayListExposureSettings );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_ColumnsViewSettings );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_ViewSyncLyrics );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_GoToPlayingMusic );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_ViewDevices );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_SyncDevice );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_FileLocationSettings );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_CreateSyncLyrics );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_CDBurning );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_ToDevice);
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_LibraryTextView );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_LibraryImageView );
            MusicManagerMainMenu.CommandBindings.Add(command_AlbumView);
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_TrackView );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_ArtistView );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_GenreView );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_FileRenameWithID3 );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_FileRenameWithoutID3 );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_Checkitem );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_UnChecked );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_EditAlbumName );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_BurningCD );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_SaveToDevice );
            MusicManagerMainMenu.CommandBindings.Add( commandbinding_ShowMusicInfo );

            // PlayList
            CommandBinding commandbinding_OpenPlaylist = new CommandBinding( MusicManagerCommands.OpenPlayList, 
                new ExecutedRoutedEventHandler( OpenPlayListCmd_Executed ) );

            CommandBinding commandbinding_Rename_PlaylistName = new CommandBinding( MusicManagerCommands.RenamePlayListName, 
                new ExecutedRoutedEventHandler( RenamePlayListNameCmd_Executed ) );

            CommandBinding commandbinding_Delete_Playlist = new CommandBinding( MusicManagerCommands.DeletePlayList, 
                new ExecutedRoutedEventHandler( DeletePlayListCmd_Executed ),
                new CanExecuteRoutedEventHandler( DeletePlayListCmd_CanExecute ) );

            // Playlist bindings are added only to the control, not to any menu.
            this.CommandBindings.Add(commandbinding_OpenPlaylist);
            this.CommandBindings.Add(commandbinding_Rename_PlaylistName);
            this.CommandBindings.Add(commandbinding_Delete_Playlist);

            // Its CanExecute also toggles the visibility of the list box menu item (see
            // OpenAlbumPageCmd_CanExecute).
            CommandBinding openAlbumPage = new CommandBinding(MusicManagerCommands.OpenAlbumPage, new ExecutedRoutedEventHandler(OpenAlbumPageCmd_Executed),
                new CanExecuteRoutedEventHandler(OpenAlbumPageCmd_CanExecute));
            this.CommandBindings.Add(openAlbumPage);
            #endregion

            #region PhotoManager
            CommandBinding photo_New_playList = new CommandBinding( PhotoManagerCommands.NewPlayList, 
                new ExecutedRoutedEventHandler( photoNewPlayList_Executed ) );

            // Enabled exactly when the photo Add button is.
            CommandBinding photo_addphoto = new CommandBinding( PhotoManagerCommands.AddPhoto, 
                new ExecutedRoutedEventHandler( photoAddPhoto_Executed ),
                new CanExecuteRoutedEventHandler( photoAdd_CanExecute ) );
            
            CommandBinding command_registerTag = new CommandBinding( PhotoManagerCommands.RegisterTag, 
                new ExecutedRoutedEventHandler( photoRegisterTag_Executed ) );

            CommandBinding command_hideTagManager = new CommandBinding( PhotoManagerCommands.HideTagManager, 
                new ExecutedRoutedEventHandler( photoCloseTagManager_Executed ) );

            CommandBinding commandbinding_Librarytextview = new CommandBinding( PhotoManagerCommands.LibraryTextView, 
                new ExecutedRoutedEventHandler( photoLibraryTextView_Executed ) );

            CommandBinding Photo_commandbinding_LibraryImageView = new CommandBinding( PhotoManagerCommands.LibraryImageView,
                new ExecutedRoutedEventHandler( photoLibraryImageView_Executed ) );
            
            CommandBinding commandbinding_Playlist_exposure = new CommandBinding( PhotoManagerCommands.PlayListExposureSettings,
                new ExecutedRoutedEventHandler( photoPlayListExposureSettings_Executed ) );
            
            CommandBinding command_rotate_clockwise = new CommandBinding( PhotoManagerCommands.RotateClockwise, 
                new ExecutedRoutedEventHandler( photoRotateClockwise_Executed ) );

            CommandBinding command_rotateCounter_clockwise = new CommandBinding( PhotoManagerCommands.RotateCounterClockwise, 
                new ExecutedRoutedEventHandler( photoRotateCounterClockwise_Executed ) );

            CommandBinding command_auto_level = new CommandBinding( PhotoManagerCommands.AutoLevel, 
                new ExecutedRoutedEventHandler( photoAutoLevel_Executed ) );

            CommandBinding command_revert_to_originalImage = new CommandBinding( PhotoManagerCommands.RevertToOriginalImage, 
                new ExecutedRoutedEventHandler( photoRevertToOriginalImage_Executed ) );

            CommandBinding command_ViewPhoto = new CommandBinding( PhotoManagerCommands.ViewPhoto,
                new ExecutedRoutedEventHandler(photoViewPhotoCmd_Executed) );

            // Album view, slide show and image editor share one CanExecute handler. Photo bindings
            // created without one are always enabled.
            CommandBinding command_Photo_AlbumView = new CommandBinding( PhotoManagerCommands.PhotoAlbumView,
                new ExecutedRoutedEventHandler(photoViewPhotoAlbumCmd_Executed),
                new CanExecuteRoutedEventHandler( Check_PhotoCanExecute ) );

            CommandBinding command_SlideShowEx = new CommandBinding( PhotoManagerCommands.SlideShowEx,
                new ExecutedRoutedEventHandler( photoSlideShowExCmd_Executed),
                new CanExecuteRoutedEventHandler( Check_PhotoCanExecute ) );

            CommandBinding command_ImageEditor = new CommandBinding( PhotoManagerCommands.ImageEditor,
                new ExecutedRoutedEventHandler( photoImageEditor_Executed), 
                new CanExecuteRoutedEventHandler( Check_PhotoCanExecute ) );

            CommandBinding command_VideoEditor = new CommandBinding( PhotoManagerCommands.VideoEditor, new ExecutedRoutedEventHandler( photoVideoEditor_Executed) );
            CommandBinding command_PrintPhoto = new CommandBinding( PhotoManagerCommands.PrintPhoto, new ExecutedRoutedEventHandler( photoPrintPhoto_Executed ) );
            CommandBinding command_CDBurning = new CommandBinding( PhotoManagerCommands.CDBurning, new ExecutedRoutedEventHandler( photoCDBurning_Executed ) );
            CommandBinding command_ToDevice = new CommandBinding( PhotoManagerCommands.ToDevice, new ExecutedRoutedEventHandler( photoToDevice_Executed ) );
            
            // Web업로드
            CommandBinding command_ToWebDaum = new CommandBinding( PhotoManagerCommands.ToWebDaum, 
                new ExecutedRoutedEventHandler( photoToWeb_Executed ) );

            // All three web bindings run photoToWeb_Executed, which reads the site from the
            // clicked MenuItem rather than from the command.
            CommandBinding command_ToWebYoutube = new CommandBinding( PhotoManagerCommands.ToWebYoutube, 
                new ExecutedRoutedEventHandler( photoToWeb_Executed ) );

            CommandBinding command_ToWebFlickr = new CommandBinding( PhotoManagerCommands.ToWebFlickr, 
                new ExecutedRoutedEventHandler( photoToWeb_Executed ) );

            // The control gets every photo binding. The photo menu below gets them minus
            // HideTagManager, ViewPhoto, PhotoAlbumView and SlideShowEx, plus the shared auto-scan
            // binding.
            this.CommandBindings.Add(photo_New_playList);
            this.CommandBindings.Add(photo_addphoto);
            this.CommandBindings.Add(command_registerTag);
            this.CommandBindings.Add(command_hideTagManager);
            this.CommandBindings.Add(commandbinding_Librarytextview);
            this.CommandBindings.Add(Photo_commandbinding_LibraryImageView);
            this.CommandBindings.Add(commandbinding_Playlist_exposure);
            this.CommandBindings.Add(command_rotate_clockwise);
            this.CommandBindings.Add(command_rotateCounter_clockwise);
            this.CommandBindings.Add(command_auto_level);
            this.CommandBindings.Add(command_revert_to_originalImage);
            this.CommandBindings.Add( command_ImageEditor );
            this.CommandBindings.Add( command_VideoEditor );
            this.CommandBindings.Add( command_PrintPhoto );
            this.CommandBindings.Add( command_CDBurning );
            this.CommandBindings.Add( command_ToDevice );
            this.CommandBindings.Add( command_ToWebDaum );
            this.CommandBindings.Add( command_ToWebYoutube );
            this.CommandBindings.Add( command_ToWebFlickr );
            this.CommandBindings.Add( command_ViewPhoto );
            this.CommandBindings.Add( command_Photo_AlbumView );
            this.CommandBindings.Add( command_SlideShowEx );

            PhotoManagerMainMenu.CommandBindings.Add( photo_New_playList );
            PhotoManagerMainMenu.CommandBindings.Add( command_auto_scanMu );
            PhotoManagerMainMenu.CommandBindings.Add( photo_addphoto );            
            PhotoManagerMainMenu.CommandBindings.Add( command_registerTag );
            PhotoManagerMainMenu.CommandBindings.Add( commandbinding_Librarytextview );
            PhotoManagerMainMenu.CommandBindings.Add( Photo_commandbinding_LibraryImageView );            
            PhotoManagerMainMenu.CommandBindings.Add( commandbinding_Playlist_exposure );            
            PhotoManagerMainMenu.CommandBindings.Add( command_rotate_clockwise );
            PhotoManagerMainMenu.CommandBindings.Add( command_rotateCounter_clockwise );
            PhotoManagerMainMenu.CommandBindings.Add( command_auto_level );
            PhotoManagerMainMenu.CommandBindings.Add( command_revert_to_originalImage );
            PhotoManagerMainMenu.CommandBindings.Add( command_ImageEditor );
            PhotoManagerMainMenu.CommandBindings.Add( command_VideoEditor );
            PhotoManagerMainMenu.CommandBindings.Add( command_PrintPhoto );
            PhotoManagerMainMenu.CommandBindings.Add( command_CDBurning );
            PhotoManagerMainMenu.CommandBindings.Add( command_ToDevice );

            PhotoManagerMainMenu.CommandBindings.Add( command_ToWebDaum );
            PhotoManagerMainMenu.CommandBindings.Add( command_ToWebYoutube );
            PhotoManagerMainMenu.CommandBindings.Add( command_ToWebFlickr );
            #endregion

            #region VideoManager
            CommandBinding Video_New_playList = new CommandBinding( VideoManagerCommands.NewPlayList, 
                new ExecutedRoutedEventHandler( videoNewPlayList_Executed ) );

            // Enabled exactly when the video Add button is.
            CommandBinding video_add = new CommandBinding( VideoManagerCommands.AddVideo, 
                new ExecutedRoutedEventHandler( videoAddVideo_Executed ),
                new CanExecuteRoutedEventHandler( videoAdd_CanExcute ) );

            // Check, uncheck and album play share Check_VideoCanExecute.
            CommandBinding video_check = new CommandBinding( VideoManagerCommands.CheckItem, 
                new ExecutedRoutedEventHandler( videoCheckItem_Executed ),
                new CanExecuteRoutedEventHandler( Check_VideoCanExecute ) );

            CommandBinding video_uncheck = new CommandBinding( VideoManagerCommands.UncheckItem, 
                new ExecutedRoutedEventHandler( videoUncheckItem_Executed ),
                new CanExecuteRoutedEventHandler( Check_VideoCanExecute ) );
            
            CommandBinding Video_command_registerTag = new CommandBinding( VideoManagerCommands.RegisterTag, 
                new ExecutedRoutedEventHandler( videoRegisterTag_Executed ) );

            CommandBinding Video_command_hideTagManager = new CommandBinding( VideoManagerCommands.HideTagManager, 
                new ExecutedRoutedEventHandler( videoCloseTagManager_Executed ) );

            CommandBinding Video_commandbinding_Librarytextview = new CommandBinding( VideoManagerCommands.LibraryTextView, 
                new ExecutedRoutedEventHandler( videoLibraryTextView_Executed ) );

            CommandBinding Video_commandbinding_LibraryImageView = new CommandBinding( VideoManagerCommands.LibraryImageView, 
                new ExecutedRoutedEventHandler( videoLibraryImageView_Executed ) );

            CommandBinding Video_commandbinding_Playlist_exposure = new CommandBinding( VideoManagerCommands.PlayListExposureSettings, 
                new ExecutedRoutedEventHandler( videoPlayListExposureSettings_Executed ) );
            
            CommandBinding Video_command_VideoPlayer = new CommandBinding( VideoManagerCommands.VideoPlayer, 
                new ExecutedRoutedEventHandler( videoVideoPlayer_Executed ) );
            
            CommandBinding Video_command_VideoEditor = new CommandBinding( VideoManagerCommands.VideoEditor, 
                new ExecutedRoutedEventHandler( videoVideoEditor_Executed ) );

            CommandBinding Video_command_CDBurning = new CommandBinding( VideoManagerCommands.CDBurning, 
                new ExecutedRoutedEventHandler( videoCDBurning_Executed ) );

            CommandBinding Video_command_ToDevice = new CommandBinding( VideoManagerCommands.ToDevice, 
                new ExecutedRoutedEventHandler( videoToDevice_Executed ) );

            // All three web bindings run videoToWeb_Executed, which reads the site from the
            // clicked MenuItem.
            CommandBinding Video_command_ToWebDaum = new CommandBinding( VideoManagerCommands.ToWebDaum, 
                new ExecutedRoutedEventHandler( videoToWeb_Executed ) );

            CommandBinding Video_command_ToWebYoutube = new CommandBinding( VideoManagerCommands.ToWebYoutube, 
                new ExecutedRoutedEventHandler( videoToWeb_Executed ) );

            CommandBinding Video_command_ToWebFlickr = new CommandBinding( VideoManagerCommands.ToWebFlickr, 
                new ExecutedRoutedEventHandler( videoToWeb_Executed ) );

            CommandBinding command_AlbumPlay = new CommandBinding( VideoManagerCommands.VideoAlbumPlay , 
                new ExecutedRoutedEventHandler( videoPlayAlbumCmd_Executed ),
                new CanExecuteRoutedEventHandler( Check_VideoCanExecute ) );

            // The video menu below gets these bindings minus HideTagManager and VideoAlbumPlay,
            // plus the shared auto-scan binding.
            this.CommandBindings.Add( Video_New_playList );
            this.CommandBindings.Add( video_add );
            this.CommandBindings.Add( video_check );
            this.CommandBindings.Add( video_uncheck );
            this.CommandBindings.Add( Video_command_registerTag );
            this.CommandBindings.Add( Video_command_hideTagManager );
            this.CommandBindings.Add( Video_commandbinding_Librarytextview );
            this.CommandBindings.Add( Video_commandbinding_LibraryImageView );
            this.CommandBindings.Add( Video_commandbinding_Playlist_exposure );
            this.CommandBindings.Add( Video_command_VideoPlayer );
            this.CommandBindings.Add( command_AlbumPlay );
            this.CommandBindings.Add( Video_command_VideoEditor );
            this.CommandBindings.Add( Video_command_CDBurning );
            this.CommandBindings.Add( Video_command_ToDevice );
            this.CommandBindings.Add( Video_command_ToWebDaum );
            this.CommandBindings.Add( Video_command_ToWebYoutube );
            this.CommandBindings.Add( Video_command_ToWebFlickr );
            
            VideoManagerMainMenu.CommandBindings.Add( Video_New_playList );
            VideoManagerMainMenu.CommandBindings.Add( command_auto_scanMu );
            VideoManagerMainMenu.CommandBindings.Add( video_add );
            VideoManagerMainMenu.CommandBindings.Add( video_check );
            VideoManagerMainMenu.CommandBindings.Add( video_uncheck );
            VideoManagerMainMenu.CommandBindings.Add( Video_command_registerTag );
            VideoManagerMainMenu.CommandBindings.Add( Video_commandbinding_Librarytextview );
            VideoManagerMainMenu.CommandBindings.Add( Video_commandbinding_LibraryImageView );
            VideoManagerMainMenu.CommandBindings.Add( Video_commandbinding_Playlist_exposure );
            VideoManagerMainMenu.CommandBindings.Add( Video_command_VideoPlayer );
            VideoManagerMainMenu.CommandBindings.Add( Video_command_VideoEditor );
            VideoManagerMainMenu.CommandBindings.Add( Video_command_CDBurning );
            VideoManagerMainMenu.CommandBindings.Add( Video_command_ToDevice );
            VideoManagerMainMenu.CommandBindings.Add( Video_command_ToWebDaum );
            VideoManagerMainMenu.CommandBindings.Add( Video_command_ToWebYoutube );
            VideoManagerMainMenu.CommandBindings.Add( Video_command_ToWebFlickr );
            #endregion
        }
        #endregion

        #region CommonCommand Execute, Can Execute Functions
        void commonSetLatestCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        #endregion

        
        #region ContentsManage Function

        /// <summary>
        /// Creates a playlist through the library area; the photo and video new-playlist handlers
        /// make the same call.
        /// </summary>
        void NewPlayListCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            ui_ucLibraryArea.CreateNewPlayList();
        }

        void NewSmartPlayListCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            ui_ucLibraryArea.NewSmartPlayListDialog();
        }

        void EditSmartPlayListCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            ui_ucLibraryArea.EditSmartPlayListDialog();
        }

        void AutoScanMenuCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {            
            // Scan menu bits: 1 music, 2 photo, 4 video. A video scan first requires the codec
            // check to pass.
            int scanMenu = 1;

            // A media type outside these three keeps the default 1.
            switch (CurrentMediaType)
            {
                case EMediaType.Music:
                    scanMenu = 1;

                    break;
                case EMediaType.Photo:
                    scanMenu = 2;
                    break;

                case EMediaType.Video:
                    scanMenu = 4;

                    string msg = Res.CTM_Codec_Required;
                    // A false result from the codec check ends the command before the scan dialog
                    // appears.
                    if (!MyFreeCheck.CheckMyfreeCodec(this, msg))
                    {
                        return;
                    }
                    break;
            }

            // The scan bit reaches the scan dialog through AutoScanStart, the same path the
            // automatic scan takes on first load.
            AutoScanStart(scanMenu);
        }

        #region Music

        void AddMusicCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _MusicManagerEx.AddMusic();
        }

        void MusicPropertiesCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Passes an empty context string, while ShowMusicInfo_Executed forwards the command
            // parameter.
            _MusicManagerEx.ShowMusicInfo("");
        }

        void MusicInfoUpdateSettingsCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _MusicManagerEx.ShowMusicUpdateSetteing();
        }

        void MusicInfoUpdateExecuteCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _MusicManagerEx.ShowMusicUpdateExec();
        }

        void DeleteCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Deleting is ignored while any scan runs or waits.
            if (IsWorkingScan)
                return;

            if( Keyboard.FocusedElement is ListBoxItem && 
                ((ListBoxItem)Keyboard.FocusedElement).DataContext is PlayListProperty )
            {
                // 컨텐츠 라이브러리의 플레이 리스트 목록 리스트박스에서 딜리트 키를 눌렀을 경우
                ui_ucLibraryArea.DeletePlayList();

                return;
            }

            // The command parameter, when present, becomes the dialog's display string; null
            // becomes empty.
            string displayString = e.Parameter == null ? "" : e.Parameter.ToString();

            switch (CurrentMediaType)
            {
                case EMediaType.Music:
                    _MusicManagerEx.DeleteMusicDialog( displayString );
                    break;

                case EMediaType.Photo:
                    // 처리 안됨. 삭제 메뉴 없음.
                    break;

                case EMediaType.Video:
                    //비디오 매니저는 삭제 기능 없음.
                    break;
            }
        }

        void SelectAllCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _MusicManagerEx.SelectAll();
        }

        void PlayCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // The parameter must be a string naming a PlayMusicTriggerType member. A non-string
            // parameter fails the cast, and an unknown name makes Enum.Parse throw.
            PlayMusicTriggerType playTrigger =
                (PlayMusicTriggerType)Enum.Parse( typeof( PlayMusicTriggerType ), (string)e.Parameter );

            _MusicManagerEx.PlaybackMusics(playTrigger);
        }

        void NextTrackCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void PreviouseTrackCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void NoRepeatCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void RepeatAllCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void RepeatOneCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void PlayRandomCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void IncreaseVolumeCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void DecreaseVolumnCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void MuteVolumeCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void NormalizationCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void EqualizerSettingsCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void PlayListExposureSettingsCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Exposure settings are handled by the library area; the photo and video handlers make
            // the same call.
            ui_ucLibraryArea.PlayListExposureSettings();
        }

        void ColumnsViewSettingsCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void ViewSyncLyricsCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void GoToPlayingMusicCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Its CanExecute limits this to a stopped player with a current item.
            _PlayerArea.GoToNowPlaying();
        }

        void GotoPlayingMusicCmd_CanExecuted( object sender, CanExecuteRoutedEventArgs e )
        {
            // The GoToPlayingMusic command is enabled only when there is a current item and the
            // player is stopped.
            if (_PlayerArea.CurrentPlayItem != null && _PlayerArea.PlayState == (int)CalleVex.Media.Play.MusicPlayManager._enumPlayState.Stop)       
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        void ViewDevicesCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void SyncDeviceCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void FileLocationSettingCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void CreateSyncLyricsCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void CDBurningCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Passes null in the all-covers layout and "InWrapView" otherwise;
            // GetTrackInfo_Executed reads that same text as the wrap view.
            _MusicManagerEx.BurnMusicCD(_MusicManagerEx.CurrentCoverViewLayoutType == ToggleCoverViewType.All ? null : "InWrapView");
        }

        void ToDeviceCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void LibraryTextViewCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // true switches the library to text mode; the image-view handlers pass false.
            ui_ucLibraryArea.ChangeMode( true );
        }

        void LibraryImageViewCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            ui_ucLibraryArea.ChangeMode( false );
        }

        void AlbumViewCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void TrackViewCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void ArtistViewCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void GenreViewCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void FileRenameWithID3Cmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Handled entirely by the music manager's ChangeID3FileName; its CanExecute needs rows
            // in the music list.
            _MusicManagerEx.ChangeID3FileName();
        }

        void FileRenameWithoutID3Cmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
        }

        void CheckItem_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // true checks the selected rows; UnCheckItem_Executed passes false.
            _MusicManagerEx.ToggleCheckSelectedItem(true);
        }

        void UnCheckItem_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _MusicManagerEx.ToggleCheckSelectedItem(false);
        }

        void EditAlbumName_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _MusicManagerEx.EditName();
        }
        
        void BurningCD_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // The command parameter is forwarded as text, so a null parameter throws here.
            _MusicManagerEx.BurnMusicCD( e.Parameter.ToString() );
        }

        void SaveToDevice_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            if (e.Parameter != null)
            {
                // A parameter of any other type sends nothing; a null parameter skips the whole
                // block.
                Send2DeviceCmdParam tag = e.Parameter as Send2DeviceCmdParam;
                if (tag == null)
                {
                    return;
                }


                // 명령을 보낸 컨텍스트 메뉴 종류
                ContextMenuType topLevelContentsType = tag.SenderType;

                if (topLevelContentsType == ContextMenuType.MusicAlbumImageType)
                {
                    // Album-view sends select the whole list before sending.
                    _MusicManagerEx.ui_lsvMusicList.SelectAll();
                }

                // Sends the music list's current selection to the connection carried by the
                // parameter.
                _MusicManagerEx.SendMusic2Device( tag.Connection );
            }
        }

        void GetTrackInfo_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Only "InWrapView" and "InMusicListView" do anything, each mapped to the context menu
            // type given to GetTrackInfo. A null parameter throws at ToString.
            if( e.Parameter.ToString().Equals( "InWrapView" ) )
            {
                _MusicManagerEx.GetTrackInfo( ContextMenuType.MusicAlbumImageType );
            }
            else if( e.Parameter.ToString().Equals( "InMusicListView" ) )
            {
                _MusicManagerEx.GetTrackInfo( ContextMenuType.MusicListType );
            }
        }

        void ShowMusicInfo_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // The command parameter is forwarded as text, so it must not be null.
            _MusicManagerEx.ShowMusicInfo( e.Parameter.ToString() );
        }

        void ResetPlayCount_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Like the handlers above, this needs a non-null parameter, whose text is passed to
            // ResetPalyCount.
            _MusicManagerEx.ResetPalyCount(e.Parameter.ToString());
        }

        void AddPlayList_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            
        }

        void OpenFilePath_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Only a DataRowView selection is opened. OpenFilePath_CanExecuted enables this
            // command for exactly one selected row.
            DataRowView selectedRow = _MusicManagerEx.ui_lsvMusicList.SelectedItem as DataRowView;

            if (selectedRow != null)
            {
                OpenFilePath(selectedRow);
            }                
        }
        #endregion

        #region CanExecute
        void AutoScanMenuCmd_CanExecuted( object sender, CanExecuteRoutedEventArgs e )
        {
            // Starts enabled, so media types outside the three below keep the command available.
            e.CanExecute = true;
            switch (CurrentMediaType)
            {
                case EMediaType.Music:
                    // Each case mirrors the shown manager's Add button, which
                    // ui_ucLibraryArea_PlayListSelectionChanged and EnableAllScan switch.
                    e.CanExecute = _MusicManagerEx.ui_btnAdd.IsEnabled;
                    break;

                case EMediaType.Photo:
                    e.CanExecute = _PhotoManagerEx.ui_btnAdd.IsEnabled;
                    break;

                case EMediaType.Video:
                    e.CanExecute = _VideoManagerEx.ui_btnAdd.IsEnabled;
                    break;
            }
        }

        void AddMusicCmd_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            e.CanExecute = _MusicManagerEx.ui_btnAdd.IsEnabled;
        }

        void MusicInfoUpdateExecuteCmd_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            e.CanExecute = _MusicManagerEx.ui_btnMusicUpdate.IsEnabled;
        }

        void EditSmartPlayListCmd_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // Enabled only when the selected playlist type is Smart or NewSmart.
            e.CanExecute = ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Smart ||
                        ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.NewSmart;
        }

        void DeleteCmd_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // 뮤직만
            e.CanExecute = IsDeleteAvailable( EMediaType.Music );
        }

        void FileRenameWithID3Cmd_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // Renaming by ID3 needs at least one row in the music list.
            e.CanExecute = _MusicManagerEx.ui_lsvMusicList.Items.Count > 0 ? true : false;
        }

        void FileRenameWithoutID3Cmd_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // Renaming without ID3 is always disabled.
            e.CanExecute = false;
        }

        void CheckItem_CanExecut( object sender, CanExecuteRoutedEventArgs e )
        {
            string headertype;

            e.CanExecute = true;
            // When several rows are selected both check and uncheck are shown. For one row, only
            // the menu item that changes its state is shown.
            if (_MusicManagerEx.ui_lsvMusicList.SelectedItems.Count > 1)
            {
                // The command's Text is the header ToggleContextMenu uses to find the menu item.
                headertype = 
                    ( ( RoutedUICommand )e.Command ).Text;

                _MusicManagerEx.ToggleContextMenu( headertype, Visibility.Visible );
            }
            else
            {
                DataRowView selectedItem = _MusicManagerEx.ui_lsvMusicList.SelectedItem as DataRowView;
                bool isMusicChecked = false;
                
                if (selectedItem == null)
                {
                    // With no selection the command is disabled and the item's visibility is left
                    // as it was.
                    e.CanExecute = false;
                    return;
                }

                // A value that does not parse as a bool counts as unchecked, so the Check item
                // stays visible.
                Boolean.TryParse( selectedItem["IsPlayChecked"].ToString(), out isMusicChecked );

                headertype =
                    ( ( RoutedUICommand )e.Command ).Text;

                _MusicManagerEx.ToggleContextMenu
                    ( headertype, isMusicChecked ? Visibility.Collapsed : Visibility.Visible );
            }
        }

        void UnCheckItem_CnExecut( object sender, CanExecuteRoutedEventArgs e )
        {
            try
            {
                // With several rows both items are visible; with one row, Uncheck shows only for a
                // checked row.
                e.CanExecute = true;
                if (_MusicManagerEx.ui_lsvMusicList.SelectedItems.Count > 1)
                {
                    string headertype =
                        ((RoutedUICommand)e.Command).Text;

                    _MusicManagerEx.ToggleContextMenu(headertype, Visibility.Visible);
                }
                else
                {
                    DataRowView selectedItem = _MusicManagerEx.ui_lsvMusicList.SelectedItem as DataRowView;
                    if (selectedItem == null)
                    {
                        // With no selection this returns with CanExecute still true.
                        return;
                    }

                    bool isMusicChecked = false;
                    // A value that does not parse counts as unchecked, which hides the Uncheck
                    // item.
                    Boolean.TryParse(selectedItem["IsPlayChecked"].ToString(), out isMusicChecked);

                    string headertype = 
                        ((RoutedUICommand)e.Command).Text;

                    _MusicManagerEx.ToggleContextMenu(headertype,
                        isMusicChecked ? Visibility.Visible : Visibility.Collapsed );
                }
            }
            catch (Exception)
            {
            }
        }

        void EditAlbumName_CanExecuted( object sender, CanExecuteRoutedEventArgs e )
        {
            e.CanExecute = true;
            // Several selected covers in either cover view disable the edit.
            if (( _MusicManagerEx.ui_lbxCoverHorizontalView.SelectedItems.Count > 1) ||
                (_MusicManagerEx.ui_lbxCoverWrapView.SelectedItems.Count > 1))
            {
                e.CanExecute = false;
                return;
            }

            // Otherwise the edit is enabled unless every selected file is read-only, as judged for
            // the element that raised the command.
            e.CanExecute = ( !_MusicManagerEx.IsSelectedFileAllReadOnly( e.OriginalSource as FrameworkElement, false ) );
        }

        void BurningCD_CanExecuted( object sender, CanExecuteRoutedEventArgs e )
        {
            e.CanExecute = true;
        }

        void SaveToDevice_CanExecuted( object sender, CanExecuteRoutedEventArgs e )
        {
            // Enabled only while the music manager reports at least one device.
            e.CanExecute = _MusicManagerEx.GetDeviceCount() > 0;
        }

        void GetTrackInfo_CanExecuted( object sender, CanExecuteRoutedEventArgs e )
        {
            // Track info needs device authentication first, then the same read-only test used for
            // editing a name.
            if( RegistryManager.IsDeviceAuthenticated() )
            {
                e.CanExecute = ( !_MusicManagerEx.IsSelectedFileAllReadOnly( e.OriginalSource as FrameworkElement, false ) );
            }
            else
            {
                e.CanExecute = false;
            }
        }

        void ShowMusicInfo_CanExecuted( object sender, CanExecuteRoutedEventArgs e )
        {
            // Uses the one-argument read-only test, while the name and track-info checks also pass
            // false.
            e.CanExecute = ( !_MusicManagerEx.IsSelectedFileAllReadOnly( e.OriginalSource as FrameworkElement ) );
        }

        void ResetPlayCount_CanExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        void AddPlayList_CanExecuted( object sender, CanExecuteRoutedEventArgs e )
        {
            // 아래와 같이 체크 하도록 조건을 수정. 동기화 시에 음악 리스트가 완료되지 않은 상태에서 플레이리트스 추가하면 
            // 모든 음악이 담김.
            e.CanExecute = DBManager.Instance.GetPlayListPropertyRows( EContentsType.MUSIC, PlayListProperty.EPlayListType.ALL_MUSIC ).Length > 0 && IsWorkingScan == false && IsMusicUpdateRunning == false;
        }

        void OpenFilePath_CanExecuted( object sender, CanExecuteRoutedEventArgs e )
        {
            // Exactly one selected row; none or several disable opening the folder.
            e.CanExecute = _MusicManagerEx.ui_lsvMusicList.SelectedItems.Count == 1 ? true : false;
        }
        #endregion

        void OpenPlayListCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            OpenPlayList();
        }

        void RenamePlayListNameCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            RenamePlayListName();
        }

        public void DeletePlayListCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Repeats the conditions of DeletePlayListCmd_CanExecute, so a direct call of this
            // public handler is also refused during a scan or delete.
            if( IsWorkingScan || IsWorkingDelete )
                return;
            else
                ui_ucLibraryArea.DeletePlayList();
        }

        void DeletePlayListCmd_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            e.CanExecute = !IsWorkingScan && !IsWorkingDelete;
        }

        void OpenAlbumPageCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            _MusicManagerEx.OpenViewTypePage();
        }

        void OpenAlbumPageCmd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only when both manager checks pass. The next line also shows or hides the
            // list box menu item whose header is the command's Text, as VisibleOpenViewMenu
            // decides.
            e.CanExecute = _MusicManagerEx.CanOpenViewTypePage() && _MusicManagerEx.IsCanOpenMenu();
            _MusicManagerEx.ToggleListBoxContextMenu(( (RoutedUICommand)e.Command ).Text, _MusicManagerEx.VisibleOpenViewMenu());
        }
        #endregion

        #region PlayListMethods
        void OpenPlayList()
        {
            MessageBox.Show( "오픈" );
        }

        void RenamePlayListName()
        {
            ui_ucLibraryArea.RenamePlayList();
        }
        #endregion

        #region PhotoManagerEx Execute, CanExecute functions

        #region Execute Functions
        void photoNewPlayList_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            ui_ucLibraryArea.CreateNewPlayList();
        }

        void photoAddPhoto_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _PhotoManagerEx.AddPhoto();
        }

        void photoCheckItem_Executed( object sender, ExecutedRoutedEventArgs e )
        {            
            _PhotoManagerEx.SelectedFilesToCheck( true );
        }

        void photoUncheckItem_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _PhotoManagerEx.SelectedFilesToCheck( false );
        }

        /// <summary>
        /// Toggles the tag manager: opens it when closed and closes it when open. HideTagManager
        /// below always closes it.
        /// </summary>
        void photoRegisterTag_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _PhotoManagerEx.ShowTagManager( !_PhotoManagerEx.IsTagManagerOpened() );
        }

        void photoCloseTagManager_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _PhotoManagerEx.ShowTagManager( false );
        }

        void photoLibraryTextView_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            ui_ucLibraryArea.ChangeMode( true );
        }

        void photoLibraryImageView_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            ui_ucLibraryArea.ChangeMode( false );
        }

        void photoPlayListExposureSettings_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // 음악과 동일하게 처리
            ui_ucLibraryArea.PlayListExposureSettings();
        }

        /// <summary>
        /// The four basic edits share Do_BasicImageEdit and differ only in the BasicImageEdit value
        /// passed.
        /// </summary>
        void photoRotateClockwise_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _PhotoManagerEx.Do_BasicImageEdit( PhotoManagerEx.BasicImageEdit.RotateClockWise );
        }

        void photoRotateCounterClockwise_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _PhotoManagerEx.Do_BasicImageEdit( PhotoManagerEx.BasicImageEdit.RotateCounterClockWise );
        }

        void photoAutoLevel_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _PhotoManagerEx.Do_BasicImageEdit( PhotoManagerEx.BasicImageEdit.AutoLevel );
        }

        void photoRevertToOriginalImage_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _PhotoManagerEx.Do_BasicImageEdit( PhotoManagerEx.BasicImageEdit.Revert );
        }

        void photoViewPhotoCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Opens the photo viewer; album view and slide show below pass true to their manager
            // calls.
            _PhotoManagerEx.PhotoViewer();
        }

        void photoViewPhotoAlbumCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _PhotoManagerEx.ViewPhoto( true );
        }

        void photoSlideShowExCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _PhotoManagerEx.SlideShow( true );
        }

        /// <summary>
        /// Image editor, video editor, print, CD burning and device transfer all act through the
        /// photo manager on its own selection.
        /// </summary>
        void photoImageEditor_Executed( object sender, ExecutedRoutedEventArgs e )
        {            
            _PhotoManagerEx.EditImage();
        }
                
        void photoVideoEditor_Executed( object sender, ExecutedRoutedEventArgs e )
        {            
            _PhotoManagerEx.SendToVideoEditor();
        }

        void photoPrintPhoto_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _PhotoManagerEx.Printing();
        }

        void photoCDBurning_Executed( object sender, ExecutedRoutedEventArgs e )
        {            
            _PhotoManagerEx.CDBurning();
        }

        void photoToWeb_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // The site is read from the clicked MenuItem, so only items built by GetWebMenuItems
            // start an upload; any other source does nothing.
            MenuItem menuItem = e.Source as MenuItem;
            if (menuItem != null)
            {
                // The web target is the site that GetWebMenuItems put on the item; its header,
                // SettingToWebType.ToString(), may be an alias name, so the values are compared.
                RegistryManager.SettingToWebType? site = (menuItem.DataContext as ContentsMgrFileToWebEvent)?.SiteType;
                if (site == RegistryManager.SettingToWebType.Daum)
                {
                    _PhotoManagerEx.ToWeb(RegistryManager.SettingToWebType.Daum);
                }
                else if (site == RegistryManager.SettingToWebType.YouTube)
                {
                    _PhotoManagerEx.ToWeb(RegistryManager.SettingToWebType.Youtube);
                }
                else if (site == RegistryManager.SettingToWebType.Flickr)
                {
                    _PhotoManagerEx.ToWeb(RegistryManager.SettingToWebType.Flickr);
                }
            }
        }

        void photoToDevice_Executed( object sender, ExecutedRoutedEventArgs e )
        {            
            _PhotoManagerEx.TransferToDevice();
        }
        #endregion

        #region CanExecute Functions
        void photoAdd_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // Enabled exactly when the photo Add button is.
            e.CanExecute = _PhotoManagerEx.ui_btnAdd.IsEnabled;
        }

        void Check_PhotoCanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // Starts disabled; any command not named below stays disabled.
            e.CanExecute = false;

            RoutedUICommand cmd = e.Command as RoutedUICommand;
            if( cmd == null )
            {
                return;
            }

            // One handler serves several commands and tells them apart by the command Name string.
            if( cmd.Name.Equals( "SlideShowEx" ) || cmd.Name.Equals( "PhotoAlbumView" ) )
            {
                // Slide show and album view need at least one photo in the grid.
                if( _PhotoManagerEx.PhotoGrid.Items.Count > 0 )
                {
                    e.CanExecute = true;
                }
            }
            else if( cmd.Name.Equals( "ImageEditor" ) )
            {
                // The image editor needs exactly one selected photo; none or several disable it.
                if( _PhotoManagerEx.PhotoGrid.SelectedItems.Count == 1 )
                {
                    e.CanExecute = true;
                }
            }
        }
        #endregion
        #endregion

        #region VideoManagerEx Execute, CanExecute Functions

        #region Execute
        #region CanExecute Functions
        void videoAdd_CanExcute( object sender, CanExecuteRoutedEventArgs e )
        {
            // Enabled exactly when the video Add button is.
            e.CanExecute = _VideoManagerEx.ui_btnAdd.IsEnabled;
        }

        void Check_VideoCanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            e.CanExecute = false;
            RoutedUICommand cmd = e.Command as RoutedUICommand;
            if( cmd == null )
            {
                return;
            }

            // Only VideoAlbumPlay can become enabled, and only with at least one video in the
            // grid. Other commands routed here, such as CheckItem and UncheckItem, stay disabled.
            if( cmd.Name.Equals( "VideoAlbumPlay" ) )
            {
                if( _VideoManagerEx.VideoGrid.Items.Count > 0 )
                {
                    e.CanExecute = true;
                }
            }
        }
        #endregion

        void videoNewPlayList_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Same library call as the music and photo new-playlist handlers.
            ui_ucLibraryArea.CreateNewPlayList();
        }

        void videoAddVideo_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _VideoManagerEx.AddVideo();
        }     

        void videoCheckItem_Executed( object sender, ExecutedRoutedEventArgs e )
        {            
            // true checks the selected videos; the uncheck handler passes false.
            _VideoManagerEx.SelectedFilesToCheck( true );
        }

        void videoUncheckItem_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _VideoManagerEx.SelectedFilesToCheck( false );
        }

        void videoRegisterTag_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Toggles the tag manager like the photo handler does; HideTagManager always closes
            // it.
            _VideoManagerEx.ShowTagManager( !_VideoManagerEx.IsTagManagerOpened() );
        }

        void videoCloseTagManager_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _VideoManagerEx.ShowTagManager( false );
        }

        void videoLibraryTextView_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            ui_ucLibraryArea.ChangeMode( true );
        }

        void videoLibraryImageView_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            ui_ucLibraryArea.ChangeMode( false );
        }

        void videoPlayListExposureSettings_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            ui_ucLibraryArea.PlayListExposureSettings();
        }
        
        void videoVideoPlayer_Executed( object sender, ExecutedRoutedEventArgs e )
        {            
            // Player, editor, CD burning and device transfer act through the video manager.
            _VideoManagerEx.VideoPlayer();
        }

        void videoVideoEditor_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            _VideoManagerEx.EditVideo();
        }

        void videoCDBurning_Executed( object sender, ExecutedRoutedEventArgs e )
        {            
            _VideoManagerEx.CDBurning();
        }

        void videoToDevice_Executed( object sender, ExecutedRoutedEventArgs e )
        {            
            _VideoManagerEx.TransferToDevice();
        }

        void videoToWeb_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Same site mapping as photoToWeb_Executed, sent to the video manager.
            MenuItem menuItem = e.Source as MenuItem;
            if (menuItem != null)
            {
                RegistryManager.SettingToWebType? site = (menuItem.DataContext as ContentsMgrFileToWebEvent)?.SiteType;
                if (site == RegistryManager.SettingToWebType.Daum)
                {
                    _VideoManagerEx.ToWeb(RegistryManager.SettingToWebType.Daum);
                }
                else if (site == RegistryManager.SettingToWebType.YouTube)
                {
                    _VideoManagerEx.ToWeb(RegistryManager.SettingToWebType.Youtube);
                }
                else if (site == RegistryManager.SettingToWebType.Flickr)
                {
                    _VideoManagerEx.ToWeb(RegistryManager.SettingToWebType.Flickr);
                }
            }
        }

        void videoPlayAlbumCmd_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Plays the album through the video manager, passing true.
            _VideoManagerEx.PlayVideo( true );
        }
        #endregion
        #endregion

        #region ShowManagerEx
        /// <summary>
        /// Switches the main panel to one manager. First the library area moves its current entry
        /// to that media type, requeries it and reselects its playlist. Then the manager control
        /// replaces the panel content and refreshes. Last, the player and the library area are told
        /// of the switch. Tab z-order and button checks are left to the callers.
        /// </summary>
        private void ShowManagerEx(EMediaType mediaType)
        {
            // First() throws if LibraryDataColl has no entry for mediaType, so every shown type
            // needs a library info entry.
            OneManagerLibraryInfo libraryInfo =
                this.ui_ucLibraryArea.LibraryDataColl.First(
                mgrInfo => mgrInfo.CurrentMediaType == mediaType);
            // Makes this media type's entry the current item of the library view, so the requery
            // and playlist selection below work on it.
            ui_ucLibraryArea.LibraryDataView.MoveCurrentTo(libraryInfo);
            ui_ucLibraryArea.ReQueryUserPlayListTableInCurrentManager();

            this.ui_ucLibraryArea.UISelectCurrentPlayList();

            // Scan, Add, Delete 등 Work Process 중 매니져를 전환 했을 시
            // Work Process가 Player의 playlist에 영향을 주어서 현재 재생중인 song 이 Pause됨.
            // Work Process 중에서도 Player의 playlist 변경이 끝난 후에 전환하면
            // Work Process의 mediaType 변경 이 일어나지 않아 바로 음악 전환된다.
            if (mediaType != EMediaType.Virtual)
            {
                CurrentMediaType = mediaType;

                // The player area is added only once and stays across manager switches.
                if (ui_spnMusicPlayerArea.Children.Count == 0)
                {
                    ui_spnMusicPlayerArea.Children.Add(_PlayerArea);
                }
            }

            // Each manager's library frame is emptied before one manager is shown, so the shared
            // library area is not parented by two frames.
            _MusicManagerEx.ui_frmLibraryArea.Content = null;
            _PhotoManagerEx.ui_frmLibraryArea.Content = null;
            _VideoManagerEx.ui_frmLibraryArea.Content = null;
            
            this.ui_dpnMainDataContent.Children.Clear();
            // The selection status text is cleared on every switch.
            this.ui_txtSelectedItemsStatus.Text = string.Empty;
            switch (mediaType)
            {
                case EMediaType.Music:
                    this.ui_dpnMainDataContent.Children.Add(_MusicManagerEx);
                    _MusicManagerEx.RefreshView();
                    break;

                case EMediaType.Video:
                    this.ui_dpnMainDataContent.Children.Add(_VideoManagerEx);
                    _VideoManagerEx.RefreshView();
                    break;

                case EMediaType.Photo:
                    this.ui_dpnMainDataContent.Children.Add(_PhotoManagerEx);
                    _PhotoManagerEx.RefreshView();
                    break;
                // Virtual, or any other type, shows the music manager without a refresh.
                default:
                    this.ui_dpnMainDataContent.Children.Add(_MusicManagerEx);
                    break;
            }

            // Both are told only after the new manager is in the panel.
            _PlayerArea.OnChangeShowManager(mediaType);
            this.ui_ucLibraryArea.OnChangeShowManager();
        }
        #endregion

        #endregion

        #region Event Process
        /// <summary>
        /// The auto scan runs only on the first Loaded. The flag also starts true when the registry
        /// says auto scan is already done, so later loads never repeat it.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_isAutoScanCompleted == false)
            {
                _isAutoScanCompleted = true;
                // The background thread only dispatches back to the UI thread, so the scan prompt
                // runs after this Loaded handler has returned.
                ThreadStart autoScanThread = new ThreadStart(AutoScanThread);
                _autoScanThread = new Thread(autoScanThread);
                // A background thread does not keep the process alive on exit.
                _autoScanThread.IsBackground = true;
                _autoScanThread.Start();
            }
        }

        /// <summary>
        /// 자동 스캔을 완료했는지 확인
        /// </summary>
        private void CheckAutoScanCompleted()
        {
            // Read once by the constructor; UserControl_Loaded and SetFolderWatcherPath then use
            // the field.
            _isAutoScanCompleted = RegistryManager.IsAutoScanCompleted();
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Windows API that reports whether the system sees an internet connection; the flags
        /// argument receives the connection kinds.
        /// </summary>
        [DllImport("WININET", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);

        /// <summary>
        /// Flag bits for the API's first argument. IsNetworkAvailable passes them in but reads only
        /// the return value.
        /// </summary>
        [Flags]
        private enum InternetConnectionState
        {
            INTERNET_CONNECTION_MODEM = 0x01,
            INTERNET_CONNECTION_LAN = 0x02,
            INTERNET_CONNECTION_PROXY = 0x04,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40,
        }

        public bool IsNetworkAvailable()
        {
            // Only the boolean result is used. ShowScanCompleteMessage calls this to cancel a
            // requested online update.
            InternetConnectionState flags = 0;
            return InternetGetConnectedState(ref flags, 0);
        }

        public ContentsManagerMainWindow()
        {
            // Creates the XAML controls, including the menu buttons that CreateCommandBindings
            // reads, so it must run first.
            InitializeComponent();

            CreateCommandBindings();

            // The auto-scan flag is read before the folder watcher is set up, because
            // SetFolderWatcherPath resyncs only after auto scan is complete.
            CheckAutoScanCompleted();
            _FileManager = ContentsManagerData.FileInfoManager;
            // Starts the asynchronous store check; its callback writes the result to the registry
            // later.
            SetMusicStoreInfo();

            // The library area is created in code and must exist before ShowManagerEx, which reads
            // it.
            ui_ucLibraryArea = new LibraryArea(this);
            ui_ucLibraryArea.InitLibraryData();
            // Selection changes update the drop targets and Add buttons (see
            // ui_ucLibraryArea_PlayListSelectionChanged).
            ui_ucLibraryArea.PlayListSelectionChanged += ui_ucLibraryArea_PlayListSelectionChanged;

            GetAllManagers();
            // The managers must exist (GetAllManagers) before the first ShowManagerEx call.
            ShowManagerEx(EMediaType.Music);

            _MusicManagerEx.ResetMusicTablePlayStatus(false);
            
            InitFolderWatcher();
            // OnLoaded hooks the hosting frame's close events, and the Unloaded handler unhooks
            // them.
            this.Loaded += OnLoaded;
            this.Unloaded += new RoutedEventHandler(ContentsManagerMainWindow_Unloaded);
            
            _widgetEventHandler = new WidgetEventHandler(OnWidgetEventCalled);
            // Subscribes to a static event; Close removes this same delegate instance.
            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
            
            // Handlers are kept in fields so the same delegate instances are attached and
            // detached.
            _sendToDeviceMenuItemClick = SendToDeviceMenuItem_Click;
            _sendPlayListToDeviceMenuItems = SendPlayListToDeviceMenuItem_Click;
            AMGCommunicatorEx.Initialize();
        }

        /// <summary>
        /// 지역 코드로 뮤직 스토어 사용 가능 여부를 확인
        /// </summary>
        private void SetMusicStoreInfo()
        {
            int regionCode = GetMusicStoreRegionCode();
            // Regions not in the table disable the music store without any network request.
            if (regionCode < 0)
            {
                RegistryManager.SetMusicStoreAvailable(false);
                return;
            }

            // The region number goes into the query string of the store request, which is also
            // kept in ContentsManagerData.
            ContentsManagerData.MusicStoreURL = "http://musicstore.example/http_client/find_url.jsp?pver=1.0&ptype=T&imsi=" + regionCode.ToString() + "etc";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ContentsManagerData.MusicStoreURL);
            request.UserAgent = "MEDIA_CLIENT";
            // BeginGetResponse returns at once. The answer arrives on a thread-pool thread in
            // GetMusicStoreAvailableCallback, so the constructor does not wait for the network.
            request.BeginGetResponse(new AsyncCallback(GetMusicStoreAvailableCallback), request);
        }

        /// <summary>
        /// Static and free of UI access, since it runs on a thread-pool thread; it only writes the
        /// registry and the log.
        /// </summary>
        private static void GetMusicStoreAvailableCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)asynchronousResult.AsyncState;
                // HTTP error statuses raise a WebException here and end in the catch.
                HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(asynchronousResult);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // The buffer is one byte larger than ContentLength. A single Read may return
                    // fewer bytes, and the unused tail stays zero.
                    byte[] buffer = new byte[response.ContentLength + 1];
                    response.GetResponseStream().Read(buffer, 0, (int)response.ContentLength);
                    string result = Encoding.GetEncoding("utf-8").GetString(buffer);
                    // The store is marked available only when the body starts with RESULT=SUCCESS,
                    // compared case-insensitively. Failures are only logged, so the previous
                    // registry value remains.
                    RegistryManager.SetMusicStoreAvailable(result.ToUpper().StartsWith("RESULT=SUCCESS"));
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[CTM]Error in checking MusicStore available:" + ex.ToString());
            }
        }

        /// <summary>
        /// 설정된 지역에 해당하는 국가 코드, 없으면 -1
        /// </summary>
        private int GetMusicStoreRegionCode()
        {
            int regionCode;
            // The lookup upper-cases the registry region, so the table keys must be upper case.
            if (_musicStoreRegionCodes.TryGetValue(RegistryManager.Region.ToUpper(), out regionCode))
            {
                return regionCode;
            }

            return -1;
        }

        void ContentsManagerMainWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // OnLoaded is detached too, so after the first unload the frame events are not hooked
            // again.
            Loaded -= OnLoaded;
            // The hosting SubFrame comes from an attached property that may be unset.
            SubFrame frame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if (frame != null)
            {
                frame.Closed -= OnSubFrameClosed;
                frame.PreviewClose -= OnSubFramePreviewClose;
            }            
        }

        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            // Hooks both close steps of the hosting frame: PreviewClose stops the workers, and
            // Closed runs Close.
            SubFrame frame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if (frame != null)
            {
                frame.Closed += OnSubFrameClosed;
                frame.PreviewClose += OnSubFramePreviewClose;
            }
        }

        private void MusicMangerContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.MenuItem item;

            // Runs each time the music menu loads. Only the item named ui_MenuMusicUpdate is
            // touched, and it is enabled only on an authenticated device.
            foreach (object _item in ui_btnMusicMainMenu.ContextMenu.Items)
            {
                if (_item is MenuItem)
                {
                    item = _item as MenuItem;

                    if(item.Name.Equals("ui_MenuMusicUpdate"))
                    {
                        if (RegistryManager.IsDeviceAuthenticated())
                        {
                            item.IsEnabled = true;
                        }
                        else
                        {
                            item.IsEnabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 플레이어와 음악, 사진, 동영상 매니저 생성
        /// </summary>
        private void GetAllManagers()
        {
            // The player and managers each receive this window and are reached elsewhere through
            // these public fields.
            _PlayerArea = new PlayerArea(this);
            // Sizes are copied once from the host panels' set Width and Height; later panel
            // resizes are not followed.
            _PlayerArea.Width = ui_spnMusicPlayerArea.Width;
            _PlayerArea.Height = ui_spnMusicPlayerArea.Height;

            _MusicManagerEx = new MusicManagerEx(this);
            _MusicManagerEx.Width = ui_dpnMainDataContent.Width;
            _MusicManagerEx.Height = ui_dpnMainDataContent.Height;

            _PhotoManagerEx = new PhotoManagerEx(this);
            _PhotoManagerEx.Width = ui_dpnMainDataContent.Width;
            _PhotoManagerEx.Height = ui_dpnMainDataContent.Height;

            _VideoManagerEx = new VideoManagerEx(this);
            _VideoManagerEx.Width = ui_dpnMainDataContent.Width;
            _VideoManagerEx.Height = ui_dpnMainDataContent.Height;
        }

        void ui_ucLibraryArea_PlayListSelectionChanged( object sender, RoutedEventArgs e )
        {            
            // Ignored while a music update runs, so the drop targets keep the playlist they had.
            if( IsMusicUpdateRunning )
                return;

            switch ( CurrentMediaType )
            {
                case EMediaType.Music:
                    // Only the shown manager's drop target gets the new playlist; the library
                    // bar's target below always does.
                    _MusicManagerEx.ListDragTargetAdvisor.PlayListInfo = ui_ucLibraryArea.CurrentSelectedPlayList;

                    break;

                case EMediaType.Photo:
                    _PhotoManagerEx.ListDragTargetAdvisor.PlayListInfo = ui_ucLibraryArea.CurrentSelectedPlayList;

                    break;

                case EMediaType.Video:
                    _VideoManagerEx.ListDragTargetAdvisor.PlayListInfo = ui_ucLibraryArea.CurrentSelectedPlayList;

                    break;
            }
            ui_ucLibraryArea.ListBarTargetAdvisor.PlayListInfo = ui_ucLibraryArea.CurrentSelectedPlayList;

            // Add is allowed only for user, All and Smart playlists, and the scan command follows
            // it through AutoScanMenuCmd_CanExecuted.
            if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.UserPlayList ||
                ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.All ||
                ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Smart)
            {
                switch (CurrentMediaType)
                {
                    case EMediaType.Music:
                        _MusicManagerEx.ui_btnAdd.IsEnabled = true;
                        break;
                    case EMediaType.Photo:
                        _PhotoManagerEx.ui_btnAdd.IsEnabled = true;
                        break;
                    case EMediaType.Video:
                        _VideoManagerEx.ui_btnAdd.IsEnabled = true;
                        break;
                }
                
            }
            else
            {
                switch (CurrentMediaType)
                {
                    case EMediaType.Music:
                        _MusicManagerEx.ui_btnAdd.IsEnabled = false;
                        break;
                    case EMediaType.Photo:
                        _PhotoManagerEx.ui_btnAdd.IsEnabled = false;
                        break;
                    case EMediaType.Video:
                        _VideoManagerEx.ui_btnAdd.IsEnabled = false;
                        break;
                }
            }
        }

        private void ui_btnMusicMainMenu_PreviewMouseLeftButtonUp( object sender, MouseButtonEventArgs e )
        {
            // Rebuilds the dynamic items of the music menu each time its button is released.
            _MusicManagerEx.AddDynamicListViewContextMenuItem(ui_btnMusicMainMenu.ContextMenu, ContextMenuType.MainMenuType);
        }

        public void OpenFilePath(DataRowView selectedRow)
        {
            if (selectedRow == null)
            {
                return;
            }

            // FilePath must hold a Windows path; the text after the last '\' is taken as the file
            // name.
            string filePath = selectedRow["FilePath"].ToString();
            string[] splitString = filePath.Split('\\');

            MyComputerEventArgs myComputerEvent = new MyComputerEventArgs();
            myComputerEvent.EventName = WidgetEventName.GoTo;
            myComputerEvent.Destination = WidgetEventDestination.SWM;
            // Replace removes every occurrence of the file name, not just the last segment.
            // Example: C:\a\x.mp3 gives C:\a\.
            filePath = filePath.Replace(splitString[splitString.Length - 1], "");
            myComputerEvent.InitPath = filePath;

            // Sends a GoTo widget event to the SWM destination with the folder as InitPath.
            WidgetEventAgent.CallEvent(this, myComputerEvent);
        }
        #endregion

        
        #region 검색 기능
        public void GoToNowPlaying(SelectedCoverViewType viewType, PlayListProperty playListProp)
        {
            // When another manager is on screen, the music tab is checked and shown first.
            if ( CurrentMediaType != EMediaType.Music )
            {
                this.ui_btnMusicContent.IsChecked = true;
                this.ShowManagerEx( EMediaType.Music );
            }
            // Set before the music manager's GoToNowPlaying call.
            _isLoadedByGo2NowPlaying = true;
            _MusicManagerEx.GoToNowPlaying(viewType, playListProp);
        }

        /// <summary>
        /// Public flag written by GoToNowPlaying.
        /// </summary>
        public bool _isLoadedByGo2NowPlaying = false;
        #endregion

        #region Main Scan Process 처리

        private void ui_ucScanProgressArea_CancelRequested( object sender, RoutedEventArgs e )
        {
            if (_scanWorkerThread == null)
            {
                return;
            }

            // The worker is paused while the confirmation is shown. "Yes" clears the pending queue
            // and aborts it; "No" resumes it.
            _scanWorkerThread.Suspend();

            var msg = string.Empty;
            var title = string.Empty;

            // The question's wording depends on whether the running setting is a scan or an add.
            // With no running setting, both texts stay empty.
            if (_currentUserSetting != null)
            {
                if (_currentUserSetting.IsScan)
                {
                    msg = Res.CTM_ScanCancelQ;
                    title = Res.CTM_Scan;
                }
                else
                {
                    msg = Res.CTM_AddCancelQ;
                    title = Res.CMN_Add_File;
                }
            }

            if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question, msg, title, MessageBoxOption.YesNo)
                == MessageBoxResult.Yes)
            {
                // The queue is cleared before Abort so the completion path does not chain into
                // another queued scan.
                if (_userScanList != null)
                {
                    _userScanList.Clear();
                }
                _scanWorkerThread.Abort();
            }
            else
            {
                _scanWorkerThread.Resume();
            }
        }

        /// <summary>
        /// 자동 스캔을 시작하는 함수
        /// </summary>
        private void AutoScanThread()
        {
            //음악, 사진, 동영상
            int scanMenu = (int)ScanType.Music | (int)ScanType.Photo | (int)ScanType.Video;

            // The background thread only marshals to the UI thread, because AutoScanStart shows a
            // dialog and touches controls.
            Application.Current.Dispatcher.Invoke( DispatcherPriority.Normal, (Action)delegate() 
            {
                // Invoke waits, so this thread lives until AutoScanStart returns, scan dialog
                // included.
                this.AutoScanStart( scanMenu );
            } );
        }

        public void AutoScanStart( int scanMenu )
        {
            ScanSetting scaninfo = null;
            // scaninfo is used only after OK; any other result returns before it is read.
            var ret = DialogHelper.ShowScanCheckDialog( this, out scaninfo, scanMenu );
            // Auto scan is marked complete as soon as the dialog closes, even on cancel, so the
            // prompt is not shown again.
            RegistryManager.SetAutoScanCompleted( true );

            if( ret != MessageBoxResult.OK )
            {
                return;
            }

            // When a user playlist is selected, scanned files also go into that playlist.
            // Otherwise AlbumID -1 means "library only" (see AddMediaFileEx).
            OneManagerLibraryInfo AllAlbumInfo = ui_ucLibraryArea.LibraryDataColl.First(
                mgrInfo => mgrInfo.CurrentMediaType == CurrentMediaType);

            // With a user playlist selected, its DBLinkID becomes AlbumID, so AddMediaFileEx also
            // adds each file to that playlist.
            if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.UserPlayList)
            {
                scaninfo.AlbumID = ui_ucLibraryArea.CurrentSelectedPlayList.DBLinkID;
                scaninfo.AlbumEMediaType = this.CurrentMediaType;
                scaninfo.PlayList = this.ui_ucLibraryArea.CurrentSelectedPlayList;
            }
            else
            {
                // First() throws if the "all" playlist (DBLinkID -1) is missing for the current
                // media type.
                PlayListProperty allMusicProp = AllAlbumInfo.PlayList.First(pl => pl.DBLinkID == -1);

                scaninfo.AlbumID = -1;
                scaninfo.AlbumEMediaType = this.CurrentMediaType;
                scaninfo.PlayList = this.ui_ucLibraryArea.CurrentSelectedPlayList;                
            }
                
            // IsScan makes the cancel prompt use the scan wording. For library-only adds it is
            // also passed as isAutoScanning, which filters out small photos.
            scaninfo.IsScan = true;
            ScanStart(scaninfo);
        }

        /// <summary>
        /// 별표기가 되어있는 항목 중에서, m_userScanList 과, 중복되는걸 삭제한다.
        /// </summary>
        private void ExceptDuplicateData(ref ScanSetting scanInfo)
        {
            // Any exception while de-duplicating is swallowed, and scanInfo is then used with
            // whatever paths remain.
            try
            {
                //별표기가 되어있는
                if (_currentUserSetting != null)
                {
                    DeleteDuplicateScanInfo(_currentUserSetting, ref scanInfo);
                }

                foreach (ScanSetting listItem in _userScanList)
                {
                    DeleteDuplicateScanInfo(listItem, ref scanInfo);
                }
            }
            catch (System.Exception)
            {
            }
        }

        ///// <summary>
        ///// 중복된 항목을 삭제하자.
        ///// 최상위 Path만 넘어오는 경우에는 오류가 안남. 
        ///// destINfo의 path가 srcInfo에 있는거와 똑같다면 항목을 삭제하자.
        ///// </summary>
        private void DeleteDuplicateScanInfo(ScanSetting srcInfo, ref ScanSetting destInfo)
        {
            // Paths are compared by exact string equality only, so a subfolder of a queued path is
            // not treated as a duplicate.
            if (srcInfo == null || destInfo == null)
            {
                return;
            }
            try
            { 
                if (destInfo.MusicScanPaths != null && srcInfo.MusicScanPaths != null)
                {
                    // A type is stripped only when both settings have it checked; otherwise dest
                    // keeps every path of that type.
                    if (srcInfo.IsCheckedMusic && destInfo.IsCheckedMusic)
                    {
                        // Iterates backwards so that RemoveAt does not shift the indexes still to
                        // be visited.
                        for (int i = destInfo.MusicScanPaths.Count; i > 0; i--)
                        {
                            // Example: src music [C:\A] and dest music [C:\A, C:\B] leave dest
                            // with [C:\B].
                            if (srcInfo.MusicScanPaths.Contains(destInfo.MusicScanPaths[i - 1]))
                            {
                                destInfo.MusicScanPaths.RemoveAt(i - 1);
                            }
                        }
                    }
                }

                if (destInfo.PhotoScanPaths != null && srcInfo.PhotoScanPaths != null)
                {
                    if (srcInfo.IsCheckedPhoto && destInfo.IsCheckedPhoto)
                    {
                        for (int i = destInfo.PhotoScanPaths.Count; i > 0; i--)
                        {
                            if (srcInfo.PhotoScanPaths.Contains(destInfo.PhotoScanPaths[i - 1]))
                            {
                                destInfo.PhotoScanPaths.RemoveAt(i - 1);
                            }
                        }
                    }
                }

                if (destInfo.VideoScanPaths != null && srcInfo.VideoScanPaths != null)
                {
                    if (srcInfo.IsCheckedVideo && destInfo.IsCheckedVideo)
                    {
                        for (int i = destInfo.VideoScanPaths.Count; i > 0; i--)
                        {
                            if (srcInfo.VideoScanPaths.Contains(destInfo.VideoScanPaths[i - 1]))
                            {
                                destInfo.VideoScanPaths.RemoveAt(i - 1);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Single entry point for running or queueing scans. AutoScanStart and AddFiles pass a new
        /// setting, and ScanWorkerThreadCompleteEvent passes null to start the next queued one.
        /// Only one ScanThread runs at a time: _currentUserSetting is the running setting,
        /// _userScanList is the queue, and _scanResultBuffer is the summary shared by the whole
        /// chain.
        /// </summary>
        private void ScanStart(ScanSetting scanInfo)
        {
            // A null setting means "start the next queued scan". With an empty queue there is
            // nothing to do.
            if (scanInfo == null)
            {
                if (_userScanList != null && _userScanList.Count > 0)
                {
                    // Clearing the current setting lets the branch below take the head of the
                    // queue. The null scanInfo passes through ExceptDuplicateData, which returns
                    // on null.
                    _currentUserSetting = null;
                }
                else
                {
                    return;
                }
            }

            // Paths already covered by the running scan or by any queued scan are stripped from
            // scanInfo before it is queued or run, so the same folder is not scanned twice.
            ExceptDuplicateData(ref scanInfo);

            // A scan is already running, so this setting is queued in _userScanList and started
            // when ScanWorkerThreadCompleteEvent calls ScanStart(null).
            if (_currentUserSetting != null)
            {
                this._userScanList.Add(scanInfo);
                return;
            }
            else
            {
                // Queued settings run first in arrival order. The passed scanInfo is used only
                // when the queue is empty.
                if (_userScanList.Count > 0)
                {
                    _currentUserSetting = (ScanSetting)_userScanList[0];
                    _userScanList.RemoveAt(0);
                }
                else
                {
                    _currentUserSetting = scanInfo;
                }
                
            }
            
            //공통 셋팅
            _currentUserSetting.MainWnd = this;
            // A null UpdateStatus keeps the on-screen update status from running during this scan.
            _currentUserSetting.UpdateStatus = null; //화면의 업데이트 status가 동작하지 않도록

            // The handler is attached on every start and detached in the complete event, so each
            // scan adds exactly one subscription.
            ui_ucScanProgressArea.CancelRequested += new RoutedEventHandler(ui_ucScanProgressArea_CancelRequested);
            // Each run starts with the cancel flag cleared.
            _currentUserSetting.ScanCancelRequested = false;            
            
            if (_currentUserSetting.MusicScanPaths != null && _currentUserSetting.MusicScanPaths.Count > 0)
            {
                // When this run has music paths, the music info area stops loading until the final
                // completion sets it back.
                _MusicManagerEx.IsInfoAreaLoadPossible = false;
            }

            // The update button stays off for the whole chain of queued scans and comes back at
            // the final completion.
            _MusicManagerEx.ui_btnMusicUpdate.IsEnabled = false;
            // The result buffer carries over across chained scans and is only reset to null after
            // the final completion, so results from queued scans accumulate into one summary.
            if (_scanResultBuffer == null)
            {
                _scanResultBuffer = new ScanResult();
            }
            _currentUserSetting.scanResult = _scanResultBuffer;
            
            if (_scanWorkerThread != null)
                _scanWorkerThread = null;

            // A new ScanThread is made for each run. Its progress and completion events arrive on
            // the worker thread, and the handlers marshal them.
            _scanWorkerThread = new ScanThread();
            _scanWorkerThread._progressEvent += new ProgressChangeEventHandler(ScanWorkerThreadProgressEvent);
            _scanWorkerThread._scanCompleteEvent += new ScanCompleteEventHandler(ScanWorkerThreadCompleteEvent);

            // Drag sources of all managers are told a scan is running; only the final completion
            // clears the flags.
            if (_MusicManagerEx.ListDragSourceAdvisor != null)
            {
                _MusicManagerEx.ListDragSourceAdvisor.IsWorkingScan = true;
            }

            if (_PhotoManagerEx.ListDragSourceAdvisor != null)
            {
                _PhotoManagerEx.ListDragSourceAdvisor.IsWorkingScan = true;
            }

            if (_VideoManagerEx.ListDragSourceAdvisor != null)
            {
                _VideoManagerEx.ListDragSourceAdvisor.IsWorkingScan = true;
            }

            // The progress display is resumed before the worker starts.
            ui_ucScanProgressArea.ui_progress.Resume();
            _scanWorkerThread.ScanStart(_currentUserSetting);
        }

        private void ScanWorkerThreadProgressEvent(int current, int total, string fileName, string msg, EMediaType mediaType)
        {
            // Invoke is synchronous, so the worker waits for each UI update.
            this.Dispatcher.Invoke( DispatcherPriority.Normal, (Action)delegate() 
            {
                ScanUpdateState state = new ScanUpdateState();
                state.CurNumber = current;
                state.TotalCount = total;
                state.FileName = fileName;
                state.Message = msg;
                this.ui_ucScanProgressArea.UpdateState( state );

                // Views refresh only when the progress belongs to the manager on screen. Photo and
                // video album views refresh only when the library's all entry is not selected.
                if ( this.CurrentMediaType == mediaType )
                {
                    switch ( mediaType )
                    {
                        case EMediaType.Music:
                            _MusicManagerEx.ShowInfoGuideWhenNoMusicExist();
                            break;

                        case EMediaType.Photo:
                            if( !this.ui_ucLibraryArea.CurrentLibraryInfo.IsAllSelected )
                            {
                                this.ui_ucLibraryArea.RefreshPhotoAlbumView(true);
                            }
                            _PhotoManagerEx.ShowInfoGuideWhenNoPhotoExist();

                            break;

                        case EMediaType.Video:
                            if( !this.ui_ucLibraryArea.CurrentLibraryInfo.IsAllSelected )
                            {
                                this.ui_ucLibraryArea.RefreshVideoAlbumView(true);
                            }
                            _VideoManagerEx.ShowInfoGuideWhenNoVideoExist();
                            break;
                    }
                }
            } );
        }

        private void ScanWorkerThreadCompleteEvent(ScanResult scanResult)
        {
            this.Dispatcher.Invoke( DispatcherPriority.Normal, (Action)delegate() 
            {
                // Detached on every completion; ScanStart attaches it again if a queued scan
                // follows.
                ui_ucScanProgressArea.CancelRequested -= ui_ucScanProgressArea_CancelRequested;
            } );
            // This runs on the worker thread. The buffer and _currentUserSetting are changed here
            // before the dispatcher calls, and the CallAdd_X_Function flag is read first because
            // the setting is nulled next.
            _scanResultBuffer = scanResult;
            bool call_x = _currentUserSetting.CallAdd_X_Function;
            _currentUserSetting = null;

            if (_userScanList != null && _userScanList.Count > 0)
            {
                // Starts the next queued scan on the UI thread. The summary message and the UI
                // unlocking wait until the queue is empty.
                this.Dispatcher.Invoke( DispatcherPriority.Normal, (Action)delegate() { ScanStart(null); } );
            }
            else
            {
                this.Dispatcher.Invoke( DispatcherPriority.Normal, (Action)delegate()
                {
                    if (_scanResultBuffer != null)
                    {
                        ShowScanCompleteMessage(_scanResultBuffer, call_x);
                    }
                    else
                    {
                        this.ui_ucScanProgressArea.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    // Scan Complete 시 Music Update enable 처리
                    _MusicManagerEx.ui_btnMusicUpdate.IsEnabled = true;
                    
                    #region Scan 완료시 Focus 처리

                    // Each scanned media type gets focus on its view. A music scan also refreshes
                    // the player's playlist when an item is loaded.
                    if (_scanResultBuffer.IsScanMusic == true)
                    {
                        if (_MusicManagerEx.CurrentCoverViewLayoutType == ToggleCoverViewType.Either)
                        {
                            _MusicManagerEx.ui_lbxCoverWrapView.Focus();
                        }
                        else
                        {
                            _MusicManagerEx.ui_lsvMusicList.Focus();
                        }

                        if (this._PlayerArea.CurrentPlayItem != null)
                        {
                            this._PlayerArea.RefreshPlayList();
                        }
                    }

                    if (_scanResultBuffer.IsScanPhoto == true)
                    {
                        _PhotoManagerEx.ui_dtgPhoto.Focus();
                    }

                    if (_scanResultBuffer.IsScanVideo == true)
                    {
                        _VideoManagerEx.ui_dtgVideo.Focus();
                    }

                    // Cleared after use so the next user-started scan begins with a fresh
                    // ScanResult.
                    _scanResultBuffer = null;

                    #endregion

                    _MusicManagerEx.IsInfoAreaLoadPossible = true;
                    // Uses the handler's scanResult argument, which stays valid after the buffer
                    // field was cleared.
                    this.ui_ucLibraryArea.SelectAddedItemsInItemsControl(scanResult);

                    // Drag sources are released only here, at the end of the chain.
                    if (_MusicManagerEx.ListDragSourceAdvisor != null)
                    {
                        _MusicManagerEx.ListDragSourceAdvisor.IsWorkingScan = false;
                    }
                    if (_PhotoManagerEx.ListDragSourceAdvisor != null)
                    {
                        _PhotoManagerEx.ListDragSourceAdvisor.IsWorkingScan = false;
                    }
                    if (_VideoManagerEx.ListDragSourceAdvisor != null)
                    {
                        _VideoManagerEx.ListDragSourceAdvisor.IsWorkingScan = false;
                    }
                } );
            }
        }
        #endregion

        #region Folder Watcher
        /// <summary>
        /// 폴더 감시자 초기화
        /// </summary>
        private void InitFolderWatcher()
        {
            // Created once. SetFolderWatcherPath gives it its folders right away, and later
            // registry changes call SetFolderWatcherPath again.
            _folderWatcher = new FolderWatcher(this);

            SetFolderWatcherPath();
            // Removed again in Close.
            RegistryManager.RegistryChanged += RegistryManager_RegistryChanged;
        }

        void RegistryManager_RegistryChanged()
        {
            SetFolderWatcherPath();
        }

        /// <summary>
        /// 폴더 감시자가 감시할 폴더를 설정
        /// </summary>
        private void SetFolderWatcherPath()
        {
            bool doResynch = false;

            // The values at indexes 3 and 4 of the general key names are read as the monitored
            // folder and the download root.
            string monitorFolder = RegistryManager.GetData(
            INIFileManager.SettingGeneralSectionName,
            INIFileManager.SettingGeneralKeyNames[3]);

            string downFolder = RegistryManager.GetData(
            INIFileManager.SettingGeneralSectionName,
            INIFileManager.SettingGeneralKeyNames[4]);

            // Paths start as "", so the first call always registers both folders and requests a
            // resync.
            if (monitorFolder.Equals(_monitoringFolderPath) == false)
            {
                if (_monitoringFolderPath.Equals("") == false)
                {
                    // The old monitored folder is removed before the new one is added, so one such
                    // folder is watched at a time.
                    _folderWatcher.DeleteFolderWatcher(_monitoringFolderPath);
                }

                _monitoringFolderPath = monitorFolder;
                _folderWatcher.AddFolderNameToWatch(_monitoringFolderPath, false);
                doResynch = true;
            }

            if (downFolder.Equals(_downloadFolderPath) == false)
            {
                if (_downloadFolderPath.Equals("") == false)
                {
                    string path = RegistryManager.GetDownloadAudioFolderPath();
                    // Each old download subfolder is rebuilt as the old root plus the last
                    // segment, starting at "\", of the current path. Example: root D:\Down and
                    // audio path E:\New\Music give D:\Down\Music.
                    path = path.Substring(path.LastIndexOf('\\'));

                    _folderWatcher.DeleteFolderWatcher(_downloadFolderPath + path);

                    path = RegistryManager.GetDownloadPhotoFolderPath();
                    path = path.Substring(path.LastIndexOf('\\'));

                    _folderWatcher.DeleteFolderWatcher(_downloadFolderPath + path);

                    path = RegistryManager.GetDownloadVideoFolderPath();
                    path = path.Substring(path.LastIndexOf('\\'));

                    _folderWatcher.DeleteFolderWatcher(_downloadFolderPath + path);
                }

                // The three download subfolders come from their own registry getters, not from
                // downFolder itself.
                _downloadFolderPath = downFolder;
                _folderWatcher.AddFolderNameToWatch(RegistryManager.GetDownloadAudioFolderPath(), false);
                _folderWatcher.AddFolderNameToWatch(RegistryManager.GetDownloadPhotoFolderPath(), false);
                _folderWatcher.AddFolderNameToWatch(RegistryManager.GetDownloadVideoFolderPath(), false);
                doResynch = true;
            }


            // While downloading, watching stops and no resync runs, even if a path changed.
            if (RegistryManager.IsDownloading)
            {
                _folderWatcher.StopWatching();
            }
            else
            {
                // A resync runs only after a path change and only once auto scan is complete.
                if (doResynch && _isAutoScanCompleted)
                {
                    _folderWatcher.RunSyncDBFoldersThread();
                }
            }
        }
        #endregion

        #region BtnEvents
        private void BtnMusic_Click(object sender, RoutedEventArgs e)
        {
            if ( CurrentMediaType == EMediaType.Music )
                return;

            // Each click raises the chosen tab above the others through a growing counter.
            // Example: with ZIndex 10, music gets 10, photo 9 and video 8, and the counter becomes
            // 11.
            Panel.SetZIndex( this.ui_grdMusicPanelSelector, this.ZIndex++ );
            Panel.SetZIndex( this.ui_grdPhotoPanelSelector, this.ZIndex - 2 );
            Panel.SetZIndex( this.ui_grdVideoPanelSelector, this.ZIndex - 3 );

            this.ShowManagerEx( EMediaType.Music );
        }

        private void BtnPhoto_Click(object sender, RoutedEventArgs e)
        {
            if ( CurrentMediaType == EMediaType.Photo )
                return;

            // Only the photo tab is raised; the other tabs keep earlier values, which stay below
            // the growing counter. Example: if a music click left the counter at 11, photo gets 11
            // and the counter becomes 12.
            Panel.SetZIndex( this.ui_grdPhotoPanelSelector, this.ZIndex++ );
            ShowManagerEx( EMediaType.Photo );

            // Leaving music clears its search condition.
            _MusicManagerEx.ClearSearchCondition( true );
        }

        private void BtnVideo_Click(object sender, RoutedEventArgs e)
        {
            if ( CurrentMediaType == EMediaType.Video )
                return;

            Panel.SetZIndex( this.ui_grdVideoPanelSelector, this.ZIndex++ );
            this.ShowManagerEx( EMediaType.Video );

            _MusicManagerEx.ClearSearchCondition( true );
        }
        #endregion

        /// <summary>
        /// 컨텐츠매니저 창닫기 이벤트.
        /// </summary>
        /// <param name="sender">이벤트 발생자</param>
        /// <param name="args">이벤트 매개변수</param>
        public void OnSubFrameClosed(object sender, EventArgs args)
        {
            // Second close step, after PreviewClose asked the workers to stop.
            Close();
        }

        /// <summary>
        /// 창 닫기
        /// </summary>
        public void Close()
        {
            AMGCommunicatorEx.Instance.UnLoaded();

            // 블록 걸려있는 다른 Thread들 종료시키기...
            if (_scanWorkerThread != null)
            {
                // Close blocks until the worker threads end. OnSubFramePreviewClose asks them to
                // stop first.
                _scanWorkerThread.Join();
            }

            if (_delWorkerThread != null)
            {
                _delWorkerThread.Join();
            }

            if (ui_ucScanProgressArea != null)
            {
                // The progress area closes before the managers.
                ui_ucScanProgressArea.Close();
            }

            // Menu bindings are cleared before the managers are closed and nulled.
            MusicManagerMainMenu.CommandBindings.Clear();
            PhotoManagerMainMenu.CommandBindings.Clear();
            VideoManagerMainMenu.CommandBindings.Clear();
            this.CommandBindings.Clear();

            if (_MusicManagerEx != null)
            {
                // Each manager is closed, then its field is nulled, in the order music, video,
                // photo.
                _MusicManagerEx.Close();
                _MusicManagerEx = null;
            }

            if (_VideoManagerEx != null)
            {
                _VideoManagerEx.Close();
                _VideoManagerEx = null;
            }

            if (_PhotoManagerEx != null)
            {
                _PhotoManagerEx.Close();
                _PhotoManagerEx = null;
            }

            if (ui_ucLibraryArea != null)
            {
                // Detached before closing, because the handler dereferences the managers nulled
                // above.
                ui_ucLibraryArea.PlayListSelectionChanged -= ui_ucLibraryArea_PlayListSelectionChanged;
                ui_ucLibraryArea.Close();
                ui_ucLibraryArea = null;
            }
            if (_folderWatcher != null)
            {
                _folderWatcher.Close();
                _folderWatcher = null;
            }

            if (_PlayerArea != null)
            {
                this._PlayerArea = null;
                // Removes the player control from its panel.
                this.ui_spnMusicPlayerArea.Children.Clear();
            }
            
            ui_ucScanProgressArea = null;
            if (ui_dpnMainDataContent != null)
            {
                ui_dpnMainDataContent.Children.Clear();
                ui_dpnMainDataContent = null;
            }

            RegistryManager.RegistryChanged -= RegistryManager_RegistryChanged;

            // A static event would keep this control reachable, so the stored delegate is removed.
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
            _widgetEventHandler = null;
        }
    
        public void OnSubFramePreviewClose(object obj, FeedbackEventArgs args)
        {
            // First close step: the workers are asked to stop here and joined later in Close.
            if (_scanWorkerThread != null)
            {
                this._scanWorkerThread.Stop();
            }

            if (_delWorkerThread != null)
            {
                this._delWorkerThread.Stop();
            }

            if (_PhotoManagerEx != null)
            {
                _PhotoManagerEx.PreviewClose();
            }

            if (_PlayerArea != null)
            {
                _PlayerArea.PreviewClose();
            }
        }

        /// <summary>
        /// Locks or unlocks the UI for a delete from one flag, doing in one call the steps that
        /// DeleteFileStart and DelWorkerThreadCompleteEvent do separately.
        /// </summary>
        public void DisableControlsWhileDelete( EMediaType mediaType, bool isDeleteProgress )
        {
            // The UI work runs synchronously on the dispatcher, so it can be called from worker
            // threads.
            this.Dispatcher.Invoke( DispatcherPriority.Normal, (Action)delegate() 
            {
                this._MusicManagerEx.IsInfoAreaLoadPossible = !isDeleteProgress;
                
                if( isDeleteProgress )
                {
                    // Starting a delete stops the music info panel and shows its guide.
                    this._MusicManagerEx.MusicInfoStopNShowGuide();
                }

                // The scan and Add buttons, and with them the Add and scan commands, follow the
                // inverse of the flag.
                this.EnableAllScan( !isDeleteProgress );

                this._MusicManagerEx.ui_btnMusicUpdate.IsEnabled = !isDeleteProgress;

                if( mediaType == EMediaType.Music )
                {
                    this._MusicManagerEx.SetControlStatusWhileDelete( !isDeleteProgress );
                }
                else if( mediaType == EMediaType.Photo )
                {
                    this._PhotoManagerEx.SetControlStatusWhileDelete( !isDeleteProgress );
                }
                else if( mediaType == EMediaType.Video )
                {
                    this._VideoManagerEx.SetControlStatusWhileDelete( !isDeleteProgress );
                }

                ui_ucLibraryArea.SetControlStatusWhileDelete( !isDeleteProgress );
                ui_ucLibraryArea.ListBarTargetAdvisor.IsWorkingDelete = isDeleteProgress;

                this._PlayerArea.SetControlStatusWhileDelete( !isDeleteProgress );

                ui_ucScanProgressArea.IsCounterProgress = isDeleteProgress;
                if( isDeleteProgress )
                {
                    // The cancel handler is added or removed with the progress state. Calling
                    // twice with the same value adds or removes it twice.
                    ui_ucScanProgressArea.CancelRequested += this.ui_ucScanProgressArea_DeleteCancelRequested;
                }
                else
                {
                    ui_ucScanProgressArea.CancelRequested -= this.ui_ucScanProgressArea_DeleteCancelRequested;
                }

                if( _MusicManagerEx.ListDragTargetAdvisor != null )
                {
                    this._MusicManagerEx.ListDragTargetAdvisor.IsWorkingDelete = isDeleteProgress;
                }

                if (_PhotoManagerEx.ListDragTargetAdvisor != null)
                {
                    this._PhotoManagerEx.ListDragTargetAdvisor.IsWorkingDelete = isDeleteProgress;
                }

                if (_VideoManagerEx.ListDragTargetAdvisor != null)
                {
                    this._VideoManagerEx.ListDragTargetAdvisor.IsWorkingDelete = isDeleteProgress;
                }

                // On unlock, the affected manager refreshes its empty-state guide and takes focus,
                // as at delete completion.
                if( isDeleteProgress == false )
                { 
                    switch ( mediaType )
                    {
                        case EMediaType.Music:
                            this._MusicManagerEx.ShowInfoGuideWhenNoMusicExist();
                            if (this._MusicManagerEx.CurrentCoverViewLayoutType == ToggleCoverViewType.Either)
                            {
                                this._MusicManagerEx.RenewCoverWrapView();
                                _MusicManagerEx.ui_lbxCoverWrapView.Focus();
                            }
                            else
                            {
                                _MusicManagerEx.RenewCoverHorizontalView();
                                _MusicManagerEx.Focus_ui_lsvMusicList();
                            }
                            break;

                        case EMediaType.Photo:
                            this._PhotoManagerEx.ShowInfoGuideWhenNoPhotoExist();

                            this._PhotoManagerEx.ui_dtgPhoto.Focus();
                            break;

                        case EMediaType.Video:
                            this._VideoManagerEx.ShowInfoGuideWhenNoVideoExist();

                            this._VideoManagerEx.ui_dtgVideo.Focus();
                            break;
                    }
                }
            } );
        }
        #region Delete File
        /// <summary>
        /// Errors, including dialog failures, are only traced, and no delete is queued.
        /// </summary>
        public void RunDeleteFilesThread(string[] fileList, bool isUserPlaylist, EMediaType contentsType, int AlbumID, PlayListProperty playListInfo)
        {
            try
            {
                DeleteFlagType flagType = DeleteFlagType.None;
                // Nothing is queued unless the dialog returns OK; flagType carries the choice made
                // there.
                if (System.Windows.MessageBoxResult.OK == DialogHelper.DeleteMusicShowDialog(this, true, !isUserPlaylist, false, out flagType, contentsType))
                {
                    if (contentsType == EMediaType.Music)
                    {
                        _MusicManagerEx.CheckPalyingMusinInDeleteedList(fileList);
                    }

                    DeleteParam delParam = new DeleteParam();
                    delParam.DeleteFileList = fileList;
                    delParam.AlbumID = AlbumID;
                    delParam.PlayList = playListInfo;

                    // Removal from all playlists happens for the two all-playlist flags and the
                    // two content-manager flags. The physical file is deleted only by the two
                    // WithFile flags.
                    if (flagType == DeleteFlagType.DeleteInAllPlayList || 
                        flagType == DeleteFlagType.DeleteAllPlayListWithFile ||
                        flagType == DeleteFlagType.DeleteFromContentsManager ||
                        flagType == DeleteFlagType.DeleteFromContentsManagerWithFile )
                    {
                        delParam.IsDeleteAllPlaylist = true;
                    }
                    else
                    {
                        delParam.IsDeleteAllPlaylist = false;
                    }


                    if (flagType == DeleteFlagType.DeleteAllPlayListWithFile ||
                        flagType == DeleteFlagType.DeleteFromContentsManagerWithFile)
                    {
                        delParam.IsDeleteActually = true;
                    }
                    else
                    {
                        delParam.IsDeleteActually = false;
                    }

                    delParam.MediaType = contentsType;
                    
                    // The delete callback comes from the manager of contentsType; any other type
                    // leaves deleteMediaFileFunc unset.
                    switch (contentsType)
                    {
                        case EMediaType.Music:
                            delParam.deleteMediaFileFunc = new DeleteMediaFile(_MusicManagerEx.DeleteMusicFile);
                            break;
                        case EMediaType.Photo:
                            delParam.deleteMediaFileFunc = new DeleteMediaFile(_PhotoManagerEx.DeletePhotoFile);
                            break;
                        case EMediaType.Video:
                            delParam.deleteMediaFileFunc = new DeleteMediaFile(_VideoManagerEx.DeleteVideoFile);
                            break;
                    }

                    
                    // Runs now, or waits behind the current delete.
                    DeleteFileStart(delParam);
                }
            }
            catch( Exception e )
            {
                Trace.WriteLine( e.Message + "\r\n" + e.StackTrace );
            }
        }

        #region Worker Thread
        private void DeleteFileStart(DeleteParam delParam)
        {
            // The queue is drained from the front when called with null (after a job finishes) or
            // when nothing is running. Otherwise a new request is appended while a job is active,
            // so only one DeleteThread runs at a time and requests keep their order.
            if ((delParam == null || _currentDelParam == null) && _DeleteList.Count > 0)
            {
                // Example: A is running with B and C queued. When A completes, _currentDelParam is
                // cleared and DeleteFileStart(null) takes B, leaving [C].
                _currentDelParam = (DeleteParam)_DeleteList[0];
                _DeleteList.RemoveAt(0);
            }
            else
            {
                if (_currentDelParam != null)
                {
                    // A delete is already running, so this request waits in _DeleteList and is
                    // started later from DelWorkerThreadCompleteEvent.
                    this._DeleteList.Add(delParam);
                    return;
                }
                _currentDelParam = delParam;
            }


            if (_delWorkerThread != null)
                _delWorkerThread = null;

            // A new DeleteThread is made for each job; its events arrive on the worker thread.
            _delWorkerThread = new DeleteThread();
            _delWorkerThread._delCompleteEvent += new DelCompleteEventHandler( DelWorkerThreadCompleteEvent );
            _delWorkerThread._progressEvent += new ProgressChangeEventHandler( DelWorkerThreadProgressEvent );

            // The progress area switches to counter mode and its cancel goes to the delete
            // handler; the completion handler detaches that handler after each job.
            ui_ucScanProgressArea.IsCounterProgress = true;
            ui_ucScanProgressArea.CancelRequested += new RoutedEventHandler( ui_ucScanProgressArea_DeleteCancelRequested );
            _MusicManagerEx.IsInfoAreaLoadPossible = false;
            _MusicManagerEx.MusicInfoStopNShowGuide();
            // Scans and adds are blocked while a delete runs.
            EnableAllScan( false );
            _MusicManagerEx.ui_btnMusicUpdate.IsEnabled = false;

            // The worker is started before the controls are locked, so the UI state below always
            // follows the job that actually began.
            _delWorkerThread.DeleteStart(_currentDelParam);

            // Only the manager of this job's type has its controls locked.
            if (_currentDelParam.MediaType == EMediaType.Music)
            {
                _MusicManagerEx.SetControlStatusWhileDelete(false);
            }
            else if (_currentDelParam.MediaType == EMediaType.Photo)
            {
                _PhotoManagerEx.SetControlStatusWhileDelete(false);
            }
            else if (_currentDelParam.MediaType == EMediaType.Video)
            {
                _VideoManagerEx.SetControlStatusWhileDelete(false);
            }

            ui_ucLibraryArea.SetControlStatusWhileDelete(false);

            this._PlayerArea.SetControlStatusWhileDelete(false);

            // Drop targets refuse drops until the last queued delete completes.
            ui_ucLibraryArea.ListBarTargetAdvisor.IsWorkingDelete = true;

            if( _MusicManagerEx.ListDragTargetAdvisor != null )
            {
                this._MusicManagerEx.ListDragTargetAdvisor.IsWorkingDelete = true;
            }

            if (_PhotoManagerEx.ListDragTargetAdvisor != null)
            {
                this._PhotoManagerEx.ListDragTargetAdvisor.IsWorkingDelete = true;
            }

            if (_VideoManagerEx.ListDragTargetAdvisor != null)
            {
                this._VideoManagerEx.ListDragTargetAdvisor.IsWorkingDelete = true;
            }
        }

        private void DelWorkerThreadProgressEvent(int current, int total, string fileName, string msg, EMediaType mediaType)
        {
            // Synchronous marshalling as for scan progress, so the worker waits for each update.
            this.Dispatcher.Invoke( DispatcherPriority.Normal, (Action)delegate() 
            {
                ScanUpdateState state = new ScanUpdateState();
                state.CurNumber = current;
                state.TotalCount = total;
                state.FileName = fileName;
                state.Message = msg;
                this.ui_ucScanProgressArea.UpdateState( state );

                Trace.WriteLine("del Progress change :" + current.ToString());
            } );
        }

        private void DelWorkerThreadCompleteEvent(DeleteCompletedArg delResult)
        {
            try
            {
                // All UI work runs in one synchronous Invoke; exceptions thrown in it are
                // swallowed by the outer catch.
                this.Dispatcher.Invoke( DispatcherPriority.Normal, (Action)delegate() 
                {
                    // The finished job's manager is unlocked even when more jobs follow;
                    // DeleteFileStart then locks the next job's manager.
                    if (delResult.MediaType == EMediaType.Music)
                    {
                        this._MusicManagerEx.SetControlStatusWhileDelete(true);
                    }
                    else if (delResult.MediaType == EMediaType.Photo)
                    {
                        this._PhotoManagerEx.SetControlStatusWhileDelete(true);
                    }
                    else if (delResult.MediaType == EMediaType.Video)
                    {
                        this._VideoManagerEx.SetControlStatusWhileDelete(true);
                    }

                    this.ui_ucLibraryArea.SetControlStatusWhileDelete(true);
                    this._PlayerArea.SetControlStatusWhileDelete(true);

                    this.ui_ucScanProgressArea.CancelRequested -= ui_ucScanProgressArea_DeleteCancelRequested;
                    // This must be cleared before the queue check: DeleteFileStart(null) then
                    // takes the next queued job instead of re-queuing behind a finished one.
                    _currentDelParam = null; //다 삭제된 녀석

                    // When more deletes are queued, controls stay locked and the completion
                    // message, focus and flags are left to the last job in the chain.
                    if (_DeleteList.Count > 0)
                    {
                        DeleteFileStart(null);
                    }
                    else
                    {
                        // The last job's message is shown and allowed to close by itself.
                        this.ShowProgressCompleteMessage(delResult.Message, true);
                        this.EnableAllScan( true );
                        this._MusicManagerEx.ui_btnMusicUpdate.IsEnabled = true;
                        this._MusicManagerEx.IsInfoAreaLoadPossible = true;

                        switch (delResult.MediaType)
                        {
                            case EMediaType.Music:
                                this._MusicManagerEx.ShowInfoGuideWhenNoMusicExist();
                                if (this._MusicManagerEx.CurrentCoverViewLayoutType == ToggleCoverViewType.Either)
                                {
                                    this._MusicManagerEx.RenewCoverWrapView();
                                    _MusicManagerEx.ui_lbxCoverWrapView.Focus();
                                }
                                else
                                {
                                    _MusicManagerEx.RenewCoverHorizontalView();
                                    _MusicManagerEx.Focus_ui_lsvMusicList();
                                }

                                // After a music delete, the first remaining row is selected in the
                                // list, or else in the cover wrap view.
                                if (_MusicManagerEx.ui_lsvMusicList.Items.Count > 0)
                                {
                                    _MusicManagerEx.ui_lsvMusicList.SelectedIndex = 0;
                                }
                                else if (_MusicManagerEx.ui_lbxCoverWrapView.Items.Count > 0)
                                {
                                    _MusicManagerEx.ui_lbxCoverWrapView.SelectedIndex = 0;
                                }
                                break;

                            case EMediaType.Photo:
                                this._PhotoManagerEx.ShowInfoGuideWhenNoPhotoExist();

                                this._PhotoManagerEx.ui_dtgPhoto.Focus();

                                break;

                            case EMediaType.Video:
                                this._VideoManagerEx.ShowInfoGuideWhenNoVideoExist();

                                this._VideoManagerEx.ui_dtgVideo.Focus();
                                break;
                        }

                        // Counter mode and every drop-target delete flag are cleared only at the
                        // end of the chain.
                        this.ui_ucScanProgressArea.IsCounterProgress = false;
                        this.ui_ucLibraryArea.ListBarTargetAdvisor.IsWorkingDelete =false;

                        if( this._MusicManagerEx.ListDragTargetAdvisor != null )
                        {
                            this._MusicManagerEx.ListDragTargetAdvisor.IsWorkingDelete = false;
                        }

                        if( this._PhotoManagerEx.ListDragTargetAdvisor != null )
                        {
                            this._PhotoManagerEx.ListDragTargetAdvisor.IsWorkingDelete = false;
                        }

                        if( this._VideoManagerEx.ListDragTargetAdvisor != null )
                        {
                            this._VideoManagerEx.ListDragTargetAdvisor.IsWorkingDelete = false;
                        }
                    }
                } );
            }
            catch( Exception )
            {
            }
        }

        private void ui_ucScanProgressArea_DeleteCancelRequested( object sender, RoutedEventArgs e )
        {
            if (this._delWorkerThread == null)
            {
                return;
            }

            // Same pause/confirm pattern as the scan cancel. Clearing _DeleteList first stops the
            // completion handler from starting the next queued delete.
            this._delWorkerThread.Suspend();

            if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Question, Res.CTM_DoCancelDel, Res.CMN_Delete, MessageBoxOption.YesNo)
                == MessageBoxResult.Yes)
            {
                if (_DeleteList != null)
                {
                    _DeleteList.Clear();
                }
                this._delWorkerThread.Abort();
            }
            else
            {
                _delWorkerThread.Resume();
            }
        }

        #endregion
        #endregion

        #region Add File
        public bool AddMediaFileEx(string filePath, EMediaType contentsType, ScanSetting scanInfo, ref bool isNew)
        {
            // A negative AlbumID means a plain library add. Any other value adds the file to that
            // playlist too.
            int AlbumID = scanInfo.AlbumID;

            if (AlbumID < 0)
            {
                return AddMediaFile(filePath, scanInfo.IsScan, ref isNew);
            }
            else
            {
                PlayListProperty playListInfo = scanInfo.PlayList;
                // Playlist adds always pass isManaged true, together with the setting's playlist.
                return AddMediaFileToAlbum(filePath, true, contentsType, AlbumID, playListInfo, ref isNew);
            }
        }

        public bool AddMediaFile(string filePath)
        {
            bool isNew = false;
            // An add outside any scan: isAutoScanning is false, so small photos are kept, and
            // isNew is dropped.
            return AddMediaFile(filePath, false, ref isNew);
        }

        /// <summary>
        /// 파일 패스를 받아 미디어 타입에 맞게 적절한 자료구조 최초 수집후 DB에 저장한다.
        /// </summary>
        /// <param name="filePath">미디어 파일 패스</param>
        /// <returns>성공 여부</returns>
        public bool AddMediaFile( string filePath, bool isAutoScanning, ref bool isNew )
        {
            OBRARENLogger.Log("[CTM] File Drag Drop from Windows Explorer : AddMediaFile");


            // Missing files are refused before any type lookup.
            if (!File.Exists(filePath))
            {
                return false;
            }

            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(filePath);
            // Masking with MainMask drops the sub-format bits and leaves the top-level media type.
            EMediaType topLevelMediaType = (EMediaType)(mediaType & (EMediaType)EMediaType.MainMask);

            switch (topLevelMediaType)
            {                    
                case EMediaType.Music:
                        // Starts true, so if the DB check throws inside the dispatched block the
                        // file is still reported as new.
                        bool isNewRecord = true;
                        MusicInfo musicInfo = new MusicInfo( filePath );
                        if( _FileManager.GetMusicInfo( ref musicInfo ) )
                        {
                            // The music DB write is marshalled to the UI thread, while photo and
                            // video writes below run on the calling thread.
                            Dispatcher.Invoke( DispatcherPriority.Normal, (Action)delegate()
                            {
                                try
                                {
                                    isNewRecord = !DBManager.Instance.CheckFileExistAsManaged(musicInfo.FilePath, DBManager._tableEnum.MUSIC);
                                    DBManager.Instance.AddMusic(musicInfo, true);
                                }
                                catch (Exception ex)
                                {
                                    OBRARENLogger.Log("[CTM] AddMediaFile Exception" + ex.ToString());
                                }
                            } );

                            // Invoke is synchronous, so isNewRecord already holds the dispatched
                            // result here.
                            isNew = isNewRecord;
                        }
                        else
                        {
                            return false;
                        }

                    break;
                case EMediaType.Photo:
                        PhotoInfo photoInfo = new PhotoInfo( filePath );
                        if( _FileManager.GetPhotoInfo( ref photoInfo ) )
                        {                           
                            // Only automatic scanning drops small images; explicit adds keep them.
                            if (isAutoScanning && IsExcludePhoto_AutoScanning(photoInfo))
                            {
                                return false;
                            }
                            _PhotoManagerEx.SetBtnMarkingFilter( false );

                            // Checked before AddPhoto writes, so a file that is already managed
                            // reports false.
                            isNew = !DBManager.Instance.CheckFileExistAsManaged(photoInfo.FilePath, DBManager._tableEnum.PHOTO);
                            DBManager.Instance.AddPhoto( photoInfo, true );
                        }
                        else
                        {
                            return false;
                        }
                    break;
                case EMediaType.Video:
                        VideoInfo videoInfo = new VideoInfo( filePath );
                        if( _FileManager.GetVideoInfo( ref videoInfo, true ) )
                        {
                            _VideoManagerEx.SetBtnMarkingFilter( false );
                            // Same order for videos: the existence check comes before the write.
                            isNew = !DBManager.Instance.CheckFileExistAsManaged(videoInfo.FilePath, DBManager._tableEnum.VIDEO);
                            DBManager.Instance.AddVideo( videoInfo, true );
                        }
                        else
                        {
                            return false;
                        }
                    break;
                default: 
                    // Files whose top-level type is not music, photo or video are refused.
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 자동 스캔시에 사진이 불필요한 것은 제외.
        /// 긴 변이 200 이하이거나 짧은 변이 50 이하인 사진은 스캔에서 제외.
        /// </summary>
        private bool IsExcludePhoto_AutoScanning(PhotoInfo photoInfo)
        {
            int maxSize = 0;
            int minSize = 0;

            // 세로 이미지와 가로 이미지
            if (photoInfo.Width >= photoInfo.Height)
            {
                maxSize = photoInfo.Width;
                minSize = photoInfo.Height;
            }
            else
            {
                maxSize = photoInfo.Height;
                minSize = photoInfo.Width;
            }

            // Worked example: 640x40 is excluded (short side 40 <= 50). 200x180 is excluded (long
            // side 200 <= 200). 201x51 is kept.
            if ((maxSize <= 200) || (minSize <= 50))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 앨범에 추가 기능이 있는 경우
        /// </summary>
        /// <param name="filePath">파일 패스</param>
        /// <param name="contentsType">컨텐츠의 타입</param>
        /// <param name="albumID">앨범의 ID</param>
        public bool AddMediaFileToAlbum(string filePath, bool isManaged, EMediaType contentsType, int albumID)
        {
            // Pairs albumID with the playlist currently selected in the library; isNew is dropped.
            PlayListProperty playListInfo = ui_ucLibraryArea.CurrentSelectedPlayList;
            bool isNew = false;
            return AddMediaFileToAlbum(filePath, isManaged, contentsType, albumID, playListInfo, ref isNew);
        }

        /// <summary>
        /// 앨범에 추가 기능이 있는 경우
        /// </summary>
        /// <param name="filePath">파일 패스</param>
        /// <param name="contentsType">컨텐츠의 타입</param>
        /// <param name="albumID">앨범의 ID</param>
        public bool AddMediaFileToAlbum(string filePath, bool isManaged, EMediaType contentsType, int albumID, PlayListProperty playListInfo, ref bool isNew)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return false;
            }

            // Files are added to a playlist only when albumID >= 0 and the file is managed.
            // Otherwise this returns false with nothing written.
            if (albumID < 0 || !isManaged)
            {
                return false;
            }

            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(filePath);
            EMediaType topLevelMediaType = (EMediaType)(mediaType & (EMediaType)EMediaType.MainMask);

            //드래그 했던 파일들의 종류와 리스트 앨범의 종류가 같지 않다면 리턴시키자.
            if (topLevelMediaType != contentsType)
            {
                return false;
            }

            MusicInfo musicInfo = null;
            VideoInfo videoInfo = null;
            PhotoInfo photoInfo = null;

            // Stays -1 when the info lookup fails, which skips the playlist step.
            long itemID = -1;

            switch (topLevelMediaType)
            {
                case EMediaType.Music:
                        musicInfo = new MusicInfo( filePath );
                        if (_FileManager.GetMusicInfo(ref musicInfo))
                        {
                            // _currentUserSetting must be non-null here. This path is meant to run
                            // during a scan started by ScanStart.
                            if ( _currentUserSetting.CallAdd_X_Function)
                            {
                                DBManager.Instance.AddMusic(musicInfo, true);
                            }

                            //전체에 칼럼 추가후 isAll인 경우 ui Add하게끔
                            itemID = DBManager.Instance.GetNID(musicInfo.FilePath, DBManager._tableEnum.MUSIC);
                        }                  
                    break;
                case EMediaType.Photo:
                        photoInfo = new PhotoInfo( filePath );
                        if (_FileManager.GetPhotoInfo(ref photoInfo))
                        {
                            
                            if ( _currentUserSetting.CallAdd_X_Function)
                            {
                                _PhotoManagerEx.SetBtnMarkingFilter(false);
                                DBManager.Instance.AddPhoto(photoInfo, true);
                            }

                            //전체에 칼럼 추가후 isAll인 경우 ui Add하게끔
                            itemID = DBManager.Instance.GetNID(photoInfo.FilePath, DBManager._tableEnum.PHOTO);

                        }                    
                    break;
                case EMediaType.Video:
                        videoInfo = new VideoInfo( filePath );
                        if (_FileManager.GetVideoInfo(ref videoInfo, true))
                        {
                            
                            if (_currentUserSetting.CallAdd_X_Function)
                            {
                                _VideoManagerEx.SetBtnMarkingFilter(false);
                                DBManager.Instance.AddVideo(videoInfo, true);
                            }

                            //전체에 칼럼 추가후 isAll인 경우 ui Add하게끔
                            itemID = DBManager.Instance.GetNID(videoInfo.FilePath, DBManager._tableEnum.VIDEO);
                        }                    
                    break;
            }

            // GetNID values <= 0 are treated as "not in the DB", and the playlist is left
            // untouched.
            if (itemID > 0)
            {
                if (DBManager.Instance.AddPlayListItem((long)albumID, itemID, false, ref isNew))
                {
                    // The playlist item table is refreshed after each successful add.
                    DBManager.Instance.UpdateTable(DBManager._tableEnum.PLAYLISTITEM);

                    if (topLevelMediaType == EMediaType.Music)
                    {
                        // Playlist requery and cover views are UI work, so they run through the
                        // dispatcher; photo and video adds skip this step.
                        this.Dispatcher.Invoke(DispatcherPriority.Normal,
                            (Action)(() =>
                            {
                                playListInfo.RequeryTable();

                                // NID is numeric, so the filter is built by concatenation: itemID
                                // 42 gives "NID=42".
                                DataRow[] rows = _MusicManagerEx.AllMusic.Select("NID=" + itemID);
                                // Cover views are updated only when the playlist is still the one
                                // on screen. Track rows are handled elsewhere.
                                if (rows.Length == 1 &&
                                    object.ReferenceEquals(playListInfo, this.ui_ucLibraryArea.CurrentSelectedPlayList) &&
                                    playListInfo.DBLinkID == this.ui_ucLibraryArea.CurrentSelectedPlayList.DBLinkID)
                                {
                                    // Track 항목은 이미 핸들러에서 처리하고 있음.
                                    _MusicManagerEx.InsertOrUpdateCoverviewItem(MusicCoverViewType.Album, rows[0], playListInfo, false);
                                    _MusicManagerEx.InsertOrUpdateCoverviewItem(MusicCoverViewType.Artist, rows[0], playListInfo, false);
                                    _MusicManagerEx.InsertOrUpdateCoverviewItem(MusicCoverViewType.Genre, rows[0], playListInfo, false);          
                                }
                            }));
                    }

                    return true;
                }
                else
                {
                    // A failed AddPlayListItem with isNew false means the item was already in the
                    // playlist, which counts as success.
                    if (isNew == false)  // 플레이리스트에 동일한 이름이 이미 있는 경우
                    {
                        return true; // 성공처리
                    }
                }
            }

            return false;
        }

        public bool CheckMyFreeCodec(string[] filePath, EMediaType checkMediaType)
        {
            // The per-file scan runs only when the codec is missing and not the latest version.
            // Any listed video container format then fails the check.
            if( MyFreeCheck.HaveMyfreeCodec() == false )
            {
                if( MyFreeCheck.IsMyfreeCodecLastVersion() == false )
                {
                    List<string> fileList = new List<string>();
                    // GetFileList expands folders and keeps files whose top-level type is
                    // checkMediaType; its device-drive warning can also appear here.
                    GetFileList( filePath, checkMediaType, ref fileList );
                    string[] files = fileList.ToArray();
                    foreach( string file in files )
                    {
                        // The unmasked type is compared, so the values listed are sub-format
                        // types.
                        EMediaType fileType = FileFormat.Instance.RetrieveFileMediaType( file );
                        if( fileType == EMediaType.Flv ||
                            fileType == EMediaType.Mp4 ||
                            fileType == EMediaType.Avi ||
                            fileType == EMediaType.Ogg ||
                            fileType == EMediaType.Asf ||
                            fileType == EMediaType.Wmv ||
                            fileType == EMediaType.Mkv ||
                            fileType == EMediaType.M2TS ||
                            fileType == EMediaType.Mpg ||
                            fileType == EMediaType.Rmvb ||
                            fileType == EMediaType.Rv )
                        {
                            return false;
                        }
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// 해당 미디어타입으로 전체파일을 추가 하게끔
        /// </summary>
        /// <param name="fileList">전체파일 목록</param>
        /// <param name="type">미디어 타입</param>
        public void AddFiles( string[] fileList, EMediaType type, bool callAdd_X_Function )
        {
            OneManagerLibraryInfo AllAlbumInfo = ui_ucLibraryArea.LibraryDataColl.First(
                    mgrInfo => mgrInfo.CurrentMediaType == type);
            // Targets the all entry (DBLinkID -1) with AlbumID -1, which AddMediaFileEx treats as
            // a library-only add. First throws when either entry is missing.
            PlayListProperty AllAlbumProp = AllAlbumInfo.PlayList.First(pl => pl.DBLinkID == -1);

            this.AddFiles(fileList, type, -1, AllAlbumProp, callAdd_X_Function);
        }

        /// <summary>
        /// 해당 미디어타입으로 하나의 앨범 레코드의 item 추가
        /// </summary>
        /// <param name="fileList">전체파일 목록</param>
        /// <param name="type">미디어 타입</param>
        /// <param name="albumID">앨범 ID</param>
        public void AddFiles(string[] fileList, EMediaType type, int albumID, PlayListProperty playListInfo, bool callAdd_X_Function)
        {
            int i;

            // An empty list returns before any ScanSetting is built or queued.
            if (fileList.Length == 0)
            {
                return;
            }

            // One setting per call. Only this type's check flag and path list are filled, so the
            // scan skips the other types.
            ScanSetting scaninfo = new ScanSetting();
            scaninfo.AlbumID = albumID;
            scaninfo.AlbumEMediaType = type;
            scaninfo.PlayList = playListInfo;
            scaninfo.CallAdd_X_Function = callAdd_X_Function;

            switch (type)
            {
                case EMediaType.Music:
                    scaninfo.IsCheckedMusic = true;
                    if (scaninfo.MusicScanPaths == null)
                    {
                        scaninfo.MusicScanPaths = new ArrayList();
                    }

                    // The codec prompt appears only when CheckMyFreeCodec finds a listed container
                    // format. Refusing it drops the whole request before anything is queued.
                    if (!CheckMyFreeCodec(fileList, EMediaType.Music))
                    {
                        var msg = Res.CTM_Codec_Required;

                        if (!MyFreeCheck.CheckMyfreeCodec(this, msg))
                        {
                            return;
                        }
                    }

                    for (i = 0; i < fileList.Length; i++)
                        scaninfo.MusicScanPaths.Add(fileList[i]);

                    break;
                case EMediaType.Photo:
                    scaninfo.IsCheckedPhoto = true;
                    if (scaninfo.PhotoScanPaths == null)
                    {
                        scaninfo.PhotoScanPaths = new ArrayList();
                    }
                    for (i = 0; i < fileList.Length; i++)
                        scaninfo.PhotoScanPaths.Add(fileList[i]);
                    break;
                case EMediaType.Video:
                    scaninfo.IsCheckedVideo = true;
                    if (scaninfo.VideoScanPaths == null)
                    {
                        scaninfo.VideoScanPaths = new ArrayList();
                    }

                    // Same codec gate as for music; photos skip it.
                    if (!CheckMyFreeCodec(fileList, EMediaType.Video))
                    {
                        var msg = Res.CTM_Codec_Required;

                        if (!MyFreeCheck.CheckMyfreeCodec(this, msg))
                        {
                            return;
                        }
                    }

                    for (i = 0; i < fileList.Length; i++)
                        scaninfo.VideoScanPaths.Add(fileList[i]);
                    break;
            }
                       
            
            // IsScan is not set here, unlike in AutoScanStart, so the cancel prompt uses the add
            // wording.
            ScanStart(scaninfo);
        }

        /// <summary>
        /// FileListOrFolderList 을 통해 들어온 파일과 폴더중에 폴더는 제외하고 파일만 highview의 미디어 타입별로 나뉘어서 리스트에 넣는다.
        /// </summary>
        /// <param name="fileList">전체파일 목록</param>
        /// <param name="type">미디어 타입</param>
        public void GetFileList(string[] fileList, EMediaType type, ref List<string> subFileList)
        {
            int i;
            bool isCntConnect = false;
            // Device drives are checked only when the device service resolves and lists at least
            // one device.
            IDeviceManagement deviceManager = CalleVex.Common.ServiceManager.Resolve<IDeviceManagement>();
            if (deviceManager != null && deviceManager.DeviceList.Count > 0)
            {
                isCntConnect = true;
            }
            bool isCntInBrowse = false; // 입력한 폴더가 기기 폴더 구조에 포함돼 있는지 알려주는 값

            string activeDrive = "";
            bool isActiveFolder = false;
            
            for (i = 0; i < fileList.Length; i++)
            {
                isActiveFolder = false;
                // Plain files must match the requested top-level type. Folders further down are
                // expanded without any type filter.
                if (File.Exists(fileList[i]))
                {
                    activeDrive = "";
                    if (isCntConnect == true)
                    {
                        foreach (IDevice deviceInfo in deviceManager.DeviceList)
                        {
                            foreach (IDeviceConnection devicecntInfo in deviceInfo.DeviceConnectionList)
                            {
                                string sectionName = String.Format( @"\DeviceDB\{0}", devicecntInfo.DeviceConnectionID );
                                // Example: activeDrive "EF" marks "F:\Music\a.mp3" as on a device,
                                // while "G:\a.mp3" is kept.
                                activeDrive = RegistryManager.GetData(sectionName, INIFileManager.DeviceDBActiveDrive );

                                // activeDrive is a string of drive letters. A path is treated as
                                // on a device when its first character matches one of them, and
                                // the match is case-sensitive.
                                for (int j = 0; j < activeDrive.Length; j++)
                                {
                                    string targetDrive = activeDrive.Substring(j, 1);
                                    if (targetDrive.Equals(fileList[i].Substring(0, 1)))
                                    {
                                        isActiveFolder = true;
                                        break;
                                    }
                                }
                                if (isActiveFolder == true)
                                {
                                    break;
                                }
                            }
                        }
                        
                    }
                    // Device-drive entries are skipped, and the user is told once after the loop.
                    isCntInBrowse |= isActiveFolder;
                    if (isActiveFolder == false)
                    {
                        EMediaType formatType = FileFormat.Instance.RetrieveFileMediaType(fileList[i]);
                        EMediaType topLevelMediaType = (EMediaType)(formatType & (EMediaType)EMediaType.MainMask);
                        if (topLevelMediaType == type)
                        {
                            subFileList.Add(fileList[i]);
                        }
                    }
                }
                else if (Directory.Exists(fileList[i]))
                {
                    if (isCntConnect == true)
                    {
                        foreach (IDevice deviceInfo in deviceManager.DeviceList)
                        {
                            foreach (IDeviceConnection devicecntInfo in deviceInfo.DeviceConnectionList)
                            {
                                string sectionName = String.Format( @"\DeviceDB\{0}", devicecntInfo.DeviceConnectionID );
                                activeDrive = RegistryManager.GetData(sectionName, INIFileManager.DeviceDBActiveDrive);

                                for (int j = 0; j < activeDrive.Length; j++)
                                {
                                    string targetDrive = activeDrive.Substring(j, 1);
                                    if (targetDrive.Equals(fileList[i].Substring(0, 1)))
                                    {
                                        isActiveFolder = true;
                                        break;
                                    }
                                }
                                if (isActiveFolder == true)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    isCntInBrowse |= isActiveFolder;
                    if (isActiveFolder == false)
                    {
                        // A folder off the device drives contributes every file below it, of any
                        // type.
                        subFileList.AddRange(GetSubFileList(fileList[i]));
                    }
                }
            }

            if (isCntInBrowse == true)
            {
                // One warning after all entries, when any entry was on a device drive.
                WidgetEventAgent.MessageBoxPopup(this, Res.CTM_FileInDevice);
            }
        }


        /// <summary>
        /// 폴더 경로를 받아 하위 폴더까지 포함한 파일 패스의 목록을 반환.
        /// </summary>
        /// <param name="folderName"></param>
        public string[] GetSubFileList(string folderName)
        {
            List<string> fileListTemp = new List<string>();
            DirectoryInfo directoryInfo = new DirectoryInfo(folderName);

            FileInfo[] subFiles = null;
            try
            {
                // An unreadable folder yields no files. Exceptions from GetDirectories or from
                // deeper levels still propagate.
                subFiles = directoryInfo.GetFiles();
            }
            catch (System.UnauthorizedAccessException)
            {
                return fileListTemp.ToArray();
            }

            foreach (FileInfo subFile in subFiles)
            {
                //파일이 존재할때만 추가
                if (subFile.Exists)
                {
                    fileListTemp.Add(subFile.FullName);
                }
            }

            DirectoryInfo[] childDirectoryList = directoryInfo.GetDirectories();
            foreach (DirectoryInfo childDirectory in childDirectoryList)
            {
                // Recursion depth follows the folder nesting.
                fileListTemp.AddRange(GetSubFileList(childDirectory.FullName));
            }

            return fileListTemp.ToArray();
        }
        #endregion

        /// <summary>
        /// setTaskButton
        /// </summary>
        public void SetTaskButton(bool bVisible)
        {
        }

        #region Transfer To Deivce
        /// <summary>
        /// 장비로 파일 전송하기.
        /// </summary>
        public void TransferToDevice(object listContainer, FocusArea _focusArea)
        {
            IDeviceManagement deviceManager = CalleVex.Common.ServiceManager.Resolve<IDeviceManagement>();
            // Without the device service or any device, only a warning is shown.
            if (deviceManager == null || deviceManager.DeviceList.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.CMN_Connect_Device, Res.CMN_Warning, MessageBoxOption.None);
                return;
            }

            // 디바이스 선택창에 보일 대상 파일 선별.
            string[] deviceDownloadFileList = null;
            int count = 0;

            // Only exact DataGridControl or List<string> types are recognised. Anything else
            // leaves the list null.
            if (listContainer.GetType() == typeof(DataGridControl))
            {
                DataGridControl dataGridControl = listContainer as DataGridControl;

                if (dataGridControl.SelectedItems.Count > 0)
                {
                    deviceDownloadFileList = new String[dataGridControl.SelectedItems.Count];
                    // The foreach casts each selected item to DataRow, and each row must have a
                    // FilePath column.
                    foreach (DataRow dataRow in dataGridControl.SelectedItems)
                    {
                        deviceDownloadFileList[count] = dataRow["FilePath"].ToString();
                        count++;
                    }
                }
            }
            else if (listContainer.GetType() == typeof(List<string>))
            {
                List<string> selectedItems = listContainer as List<string>;

                if (selectedItems.Count > 0)
                {
                    deviceDownloadFileList = new String[selectedItems.Count];
                    foreach (string path in selectedItems)
                    {
                        deviceDownloadFileList[count] = path;
                        count++;
                    }
                }
            }

            // With nothing selected, AlbumView still opens the popup with a null list. Other areas
            // warn and stop.
            if (deviceDownloadFileList == null || deviceDownloadFileList.Length == 0)
            {
                if (_focusArea != FocusArea.AlbumView)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.MEM_MainWnd_SelectItem, Res.CMN_Warning, MessageBoxOption.None);
                    return;
                }
            }


            // The popup receives the list, which is null for an empty AlbumView selection.
            SendToDevicePopup popup = new SendToDevicePopup(deviceDownloadFileList);
            SubFrame frame = new MessageBoxFrame(popup, Res.MMW_SelectDevice);
            popup.SubFrameInstance = frame;
            
            WidgetEventAgent.PopupSubFrame(this, frame, true);
        }

        /// <summary>
        /// 위젯 이벤트 처리
        /// </summary>
        public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
        {
            // WidgetClosed is ignored; only events addressed to ContentsManager are acted on.
            if (args.EventName == WidgetEventName.WidgetClosed)
            {
                return;
            }

            if (args.Destination == WidgetEventDestination.ContentsManager)
            {
                if (args.EventName == WidgetEventName.RefreshCoverView)
                {
                    // Rebinds the music cover views.
                    _MusicManagerEx.BindCoverViewData(true);
                }
                else if (args.EventName == WidgetEventName.PlayMusic)
                {
                    FileWidgetEventArgs fileArgs = args as FileWidgetEventArgs;
                    if (fileArgs == null || fileArgs.FilePaths == null || fileArgs.FilePaths.Length < 1)
                    {
                        OBRARENLogger.Log("[MPW] OnWidgetEventCalled[PlayMusic] : if (fileargs == null || fileargs.FilePaths == null || fileargs.FilePaths.Length < 1)");
                        return;
                    }

                    // Each path is added to the library in turn, and the manager then switches to
                    // the type of the last file added. Example: when [a.mp3, b.jpg] are both
                    // added, the photo manager is shown.
                    string lastAddedPath = "";
                    for (int i = 0; i < fileArgs.FilePaths.Length; i++)
                    {
                        if (AddMediaFile(fileArgs.FilePaths[i]))
                        {
                            lastAddedPath = fileArgs.FilePaths[i];
                        }
                    }

                    if (!string.IsNullOrEmpty(lastAddedPath))
                    {
                        EMediaType formatType = FileFormat.Instance.RetrieveFileMediaType(lastAddedPath);
                        EMediaType topLevelMediaType = (EMediaType)(formatType & (EMediaType)EMediaType.MainMask);
                        ShowManagerEx(topLevelMediaType);
                    }
                }
                else if (args.EventName == WidgetEventName.CTMMonitoringFolder)
                {
                    CTMMonitoringFolderEventArgs monitorArgs = args as CTMMonitoringFolderEventArgs;
                    // Pause only stops watching. Resume restarts watching, runs a database resync
                    // and refreshes the shown manager's empty-state guide.
                    if (monitorArgs.IsPause)
                    {
                        ContentsManagerFolderWatcher.StopWatching();
                        return;
                    }

                    ContentsManagerFolderWatcher.ResumeWatching();
                    _folderWatcher.RunSyncDBFoldersThread();

                    switch (CurrentMediaType)
                    {
                        case EMediaType.Music:
                            _MusicManagerEx.ShowInfoGuideWhenNoMusicExist();
                            break;
                        case EMediaType.Photo:
                            _PhotoManagerEx.ShowInfoGuideWhenNoPhotoExist();
                            break;
                        case EMediaType.Video:
                            _VideoManagerEx.ShowInfoGuideWhenNoVideoExist();
                            break;
                    }
                }
            }
        }

        #region SendToDeviceMenu 설정
      
        public bool GetWebMenuItems(ItemCollection items, string[] filePaths, CalleVex.Common.Data.EContentsType contentsType, Style itemStyle)
        {
            List<CalleVex.Common.Data.EContentsType> availableContent = new List<CalleVex.Common.Data.EContentsType>();
            availableContent.Add(contentsType);
            // The sites come from ToWebDialog for this one content type.
            List<CalleVex.Common.Util.RegistryManager.SettingToWebType> availableWebSite = ToWebDialog.GetAvailableWebSite(availableContent);

            items.Clear();
            
            foreach (CalleVex.Common.Util.RegistryManager.SettingToWebType site in availableWebSite)
            {
                MenuItem menuItem = new MenuItem();
                // The header shows the enum name; the site itself travels in the DataContext.
                menuItem.Header = site.ToString();
                if (itemStyle != null)
                {
                    menuItem.Style = itemStyle;
                }
                ContentsMgrFileToWebEvent caller = new ContentsMgrFileToWebEvent();
                caller.EventName = WidgetEventName.FilesToWeb;
                caller.Destination = WidgetEventDestination.Main_StageManager;
                caller.SiteType = site;
                caller.fileList = filePaths;

                menuItem.DataContext = caller;
                // SendToWebMenuItem_Click raises the stored event, and the photo and video web
                // commands read its SiteType.
                menuItem.Click += SendToWebMenuItem_Click;

                items.Add(menuItem);
            }

            // Returns true even when no site is available, so callers enable the menu with no
            // children.
            return true;
        }

        public bool GetDeviceMenuItems(ItemCollection items, string[] filePaths, RoutedEventHandler send2DeviceEventHandler, Style style)
        {
            IDeviceManagement deviceManager = CalleVex.Common.ServiceManager.Resolve<IDeviceManagement>();
            if (deviceManager == null || deviceManager.DeviceList.Count == 0)
            {
                return false;
            }

            // Items are cleared only once a device exists; on the first false return, the old
            // items remain.
            items.Clear();
            List<DeviceItemMgr> availableDevices =
                 DeviceDownloadHelper.GetDeviceList() as List<DeviceItemMgr>;

            if (availableDevices.Count == 0)
            {
                return false;
            }

            foreach (DeviceItemMgr deviceItem in availableDevices)
            {
                MenuItem deviceMenuItem = new MenuItem();
                deviceMenuItem.Header = deviceItem.DisplayName;
                // A connection with IsDisableAllFiles gets a disabled item.
                deviceMenuItem.IsEnabled = ! deviceItem.DeviceConnection.IsDisableAllFiles;
                if (style != null)
                {
                    deviceMenuItem.Style = style;
                }
                DeviceTransferItem contextData = new DeviceTransferItem();
                contextData.deviceConnection = deviceItem.DeviceConnection;
                // Each item pairs its connection with the same file array in a DeviceTransferItem.
                contextData.filePaths = filePaths;
                
                deviceMenuItem.DataContext = contextData;
                deviceMenuItem.Click += send2DeviceEventHandler.Invoke;

                items.Add(deviceMenuItem);
            }

            return true;
        }

        public bool GetDeviceMenuItems(ItemCollection items, string[] filePaths, Style itemStyle)
        {
            // Uses the plain device send, without a playlist title.
            return GetDeviceMenuItems(items, filePaths, SendToDeviceMenuItem_Click,itemStyle);
        }

        public void CreateSendToDeviceMenu(ContextMenu contextMenu, string[] filePaths)
        {
            // The photo manager's menu item style is used for every menu built here.
            Style style = this._PhotoManagerEx.MenuItemStyle;
            CreateSendToDeviceMenu(contextMenu, filePaths, _sendToDeviceMenuItemClick, style);
        }

        public void CreateSendPlayListToDeviceMenu(ContextMenu contextMenu, string[] filePaths)
        {
            Style style = _PhotoManagerEx.MenuItemStyle;
            CreateSendToDeviceMenu(contextMenu, filePaths, _sendPlayListToDeviceMenuItems, style);
        }

        private void CreateSendToDeviceMenu(ContextMenu contextMenu, string[] filePaths, RoutedEventHandler send2DeviceEventHandler, Style itemStyle)
        {
            MenuItem sendToDeviceMenu = GetSendToDeviceMenuItem(contextMenu);
            if (sendToDeviceMenu == null)
            {
                return;
            }

            sendToDeviceMenu.Items.Clear();

            // A null list, which GetSelectedFilePaths returns for an empty selection, disables the
            // item.
            if (filePaths == null)
            {
                sendToDeviceMenu.IsEnabled = false;
                return;
            }

            if (!GetDeviceMenuItems(sendToDeviceMenu.Items, filePaths, send2DeviceEventHandler, itemStyle))
            {
                sendToDeviceMenu.IsEnabled = false;
                return;
            }

            sendToDeviceMenu.IsEnabled = true;

            // The handler is removed first so repeated menu builds do not stack duplicate click
            // subscriptions.
            sendToDeviceMenu.Click -= send2DeviceEventHandler;

            // With one device, the submenu collapses into the "send to device" item itself, which
            // carries that device's data and click handler.
            if (sendToDeviceMenu.Items.Count == 1)
            {
                if (((MenuItem)sendToDeviceMenu.Items[0]).IsEnabled)
                {
                    sendToDeviceMenu.DataContext = ((MenuItem)sendToDeviceMenu.Items[0]).DataContext;
                    sendToDeviceMenu.Click += send2DeviceEventHandler;

                    sendToDeviceMenu.Items.Clear();
                }
                else
                {
                    // A single disabled device disables the parent item too.
                    sendToDeviceMenu.Items.Clear();
                    sendToDeviceMenu.IsEnabled = false;
                    return;
                }
            }
            sendToDeviceMenu.IsEnabled = true;
        }

        public void SendToDeviceMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Works the same for a device subitem and for the collapsed parent, since both carry a
            // DeviceTransferItem.
            MenuItem clickedItem = sender as MenuItem;
            if (clickedItem == null || clickedItem.DataContext == null)
            {
                return;
            }

            DeviceTransferItem deviceTransfer = (DeviceTransferItem)clickedItem.DataContext;
            DeviceDownloadHelper.RequestDownload(deviceTransfer.deviceConnection, deviceTransfer.filePaths);
        }

        public void SendPlayListToDeviceMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // sender is a MenuItem, so this cast yields null and the removal below has no effect
            // on the menu.
            RoutedEventHandler eventHandler = sender as RoutedEventHandler;
            eventHandler -= this.SendPlayListToDeviceMenuItem_Click;

            MenuItem clickedItem = sender as MenuItem;
            if (clickedItem == null || clickedItem.DataContext == null)
            {
                return;
            }

            string playListName = string.Empty;
            // The selected playlist's title goes with the request; it is empty when no playlist is
            // selected.
            if (this.ui_ucLibraryArea.CurrentSelectedPlayList != null)
                playListName = this.ui_ucLibraryArea.CurrentSelectedPlayList.Title;

            DeviceTransferItem deviceTransfer = (DeviceTransferItem)clickedItem.DataContext;

            DeviceDownloadHelper.RequestDownload(deviceTransfer.deviceConnection, deviceTransfer.filePaths, playListName);
        }

        #region SendToWeb
        private void CreateSendToWebMenu(ContextMenu contextMenu, string[] filePaths, EContentsType contentsType)
        {
            MenuItem sendToWebMenu = GetSendToWebMenuItem(contextMenu);
            if (sendToWebMenu == null)
            {
                return;
            }

            sendToWebMenu.Items.Clear();

            Style normalItemStyle = this._PhotoManagerEx.MenuItemStyle;

            // A null list, or no web items, disables the item.
            if (filePaths == null || !GetWebMenuItems(sendToWebMenu.Items, filePaths, contentsType, normalItemStyle))
            {
                sendToWebMenu.IsEnabled = false;
                return;
            }

            sendToWebMenu.IsEnabled = true;
        }

        #region IsAllCheckedFiles
        /// <summary>
        /// True when every selected row's IsChecked equals checkStatus. An empty selection gives
        /// true, and a null grid or selection gives false. The column must hold bools, since the
        /// value is unboxed directly.
        /// </summary>
        public bool IsSelectedItemAllCheckeStatus(bool checkStatus, DataGridControl dataGridCotnrol)
        {
            if (dataGridCotnrol == null || dataGridCotnrol.SelectedItems == null)
            {
                return false;
            }

            foreach (DataRow dataRow in dataGridCotnrol.SelectedItems)
            {
                if ((bool)dataRow["IsChecked"] != checkStatus)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        private void SendToWebMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem clickedItem = sender as MenuItem;
            // Raises the ContentsMgrFileToWebEvent stored on the item.
            WidgetEventAgent.CallEvent(this, clickedItem.DataContext as ContentsMgrFileToWebEvent);
        }
        #endregion


        /// <summary>
        /// SendToDevice 컨텍스트 메뉴 아이템 획득
        /// </summary>
        public MenuItem GetSendToDeviceMenuItem(ContextMenu contextMenu)
        {
            // Two levels: the Send item at the top of the menu, then the device item under it.
            MenuItem sendMenu = FindMenuItemByHeader(
                contextMenu.Items,
                Res.CTM_Send );

            if (sendMenu == null)
            {
                return null;
            }

            return FindMenuItemByHeader(sendMenu.Items, Res.CTM_SendToDevice);
        }

        /// <summary>
        /// SendToWeb 컨텍스트 메뉴 아이템 획득
        /// </summary>
        public MenuItem GetSendToWebMenuItem(ContextMenu contextMenu)
        {
            MenuItem sendMenu = FindMenuItemByHeader(
                contextMenu.Items,
                Res.CTM_Send);

            if (sendMenu == null)
            {
                return null;
            }

            // Same two-level lookup, ending at the web transfer item.
            return FindMenuItemByHeader(sendMenu.Items, Res.CTM_ToWebTransfer);
        }

        /// <summary>
        /// header에 주어진 문자열을 가진 컨텍스트 메뉴 아이템을 조회해서 반환함.
        /// 일단 1 depth만 검색해보자.
        /// </summary>
        public MenuItem FindMenuItemByHeader(
            ItemCollection sourceMenuItemCollection, string header)
        {
            foreach (var item in sourceMenuItemCollection)
            {
                // Matching uses the exact type and the header text, one level deep only. Headers
                // come from localised resources, so lookups follow the current language.
                if (item.GetType() == typeof(MenuItem) &&
                    ((MenuItem)item).Header.ToString() == header)
                {
                    return item as MenuItem;
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        /// 디바이스로 파일 전송 시에 해당 파일 패스를 획득하도록 한다.
        /// </summary>
        /// <param name="selectedItemList">컨테이너에 선택되어진 아이템</param>
        public string[] GetSelectedFilePaths(System.Collections.IList selectedItemList)
        {
            // Returns null for an empty selection, which the send menus treat as a signal to
            // disable.
            string[] filePaths = null;
            int count = 0;

            if (selectedItemList.Count > 0)
            {
                // The array is sized to the selection. Items that are neither DataRow nor
                // DataRowView leave a null entry at their index.
                filePaths = new String[selectedItemList.Count];

                foreach (var item in selectedItemList)
                {
                    DataRow dr = item as DataRow;
                    DataRowView drv = item as DataRowView;

                    if (dr != null)
                    {
                        filePaths[count] = dr["FilePath"].ToString();
                    }
                    else if (drv != null)
                    {
                        filePaths[count] = drv["FilePath"].ToString();
                    }
                    count++;
                }
            }
            return filePaths;
        }
        #endregion

        #region bottom Menu
        private void ui_btnMusicMainMenu_Click( object sender, RoutedEventArgs e )
        {
            // Opens without rebuilding anything; the music menu's dynamic items are rebuilt on the
            // button's mouse-up.
            this.MusicManagerMainMenu.IsOpen = true;
        }

        private void ui_btnPhotoMainMenu_Click( object sender, RoutedEventArgs e )
        {
            // Send items are rebuilt from the current selection each time the photo menu opens.
            string[] filePaths = GetSelectedFilePaths( this._PhotoManagerEx.PhotoGrid.SelectedItems );

            CreateSendToDeviceMenu(PhotoManagerMainMenu, filePaths);
            CreateSendToWebMenu(PhotoManagerMainMenu, filePaths, EContentsType.PHOTO);
    
            MenuItem modifyItem = FindMenuItemByHeader(PhotoManagerMainMenu.Items, Res.CTM_PhotoModify);
            // Photo edit items are disabled in the "view all" filter or when nothing is selected.
            if (_PhotoManagerEx.CurrentFilterType == PhotoInfoFilterType.ViewAll || _PhotoManagerEx.PhotoGrid.SelectedItems.Count == 0)
            {
                modifyItem.IsEnabled = false;
            }
            else
            {
                modifyItem.IsEnabled = true;
            }
                
            var showTagManagerItem = FindMenuItemByHeader(PhotoManagerMainMenu.Items, Res.CTM_ShowTagManager);
            // The tag manager item's check mark follows the photo manager's tag button.
            showTagManagerItem.IsChecked = _PhotoManagerEx.ui_btnShowTag.IsChecked.Value;

            PhotoManagerMainMenu.IsOpen = true;
        }

        private void ui_btnVideoMainMenu_Click( object sender, RoutedEventArgs e )
        {
            // Same rebuild for the video menu, which has no modify item.
            string[] filePaths = GetSelectedFilePaths( this._VideoManagerEx.VideoGrid.SelectedItems );

            CreateSendToDeviceMenu(VideoManagerMainMenu, filePaths);
            CreateSendToWebMenu(VideoManagerMainMenu, filePaths, EContentsType.VIDEO);

            var showTagManagerItem = FindMenuItemByHeader(VideoManagerMainMenu.Items, Res.CTM_ShowTagManager);
            showTagManagerItem.IsChecked = _VideoManagerEx.ui_btnShowTag.IsChecked.Value;
            
            VideoManagerMainMenu.IsOpen = true;
        }
        #endregion

        #region Scan Result Message

        private void ShowScanCompleteMessage(ScanResult scanResult, bool callAdd_X_Function)
        {
            string msg = "";
            bool isUpdateInfo = false;
            bool isFileUpdate = false;

            // The progress area is shown with its close timer stopped before the summary is built.
            ui_ucScanProgressArea.StopCloseTimer();
            ui_ucScanProgressArea.Visibility = System.Windows.Visibility.Visible;

            // 메시지를 생성해 주는 곳과, "Device"를 나타내는 메시지들이 나와야함.
            //현재 파일 파일은 음악파일 + 사진파일 + 동영상 입니다.
            try
            {
                // Example: when music and photo were scanned, the text is the music part, ", ",
                // the photo part, then CTM_FileLoadComplete. With no type scanned, only that last
                // text remains.
                if (scanResult.IsScanMusic)
                {
                    msg = string.Format(Res.CTM_FileCount, scanResult.MusicScanPaths.Count,
                                                    Res.CMN_Music, this.ConvertSizeToString(scanResult.MusicScanSize));
                }

                if (scanResult.IsScanPhoto)
                {
                    if (msg.Length > 0)
                    {
                        msg = msg + ", ";
                    }

                    msg = msg + string.Format(Res.CTM_FileCount, scanResult.PhotoScanPaths.Count,
                                                    Res.CMN_Photo, this.ConvertSizeToString(scanResult.PhotoScanSize));
                }

                if (scanResult.IsScanVideo)
                {
                    if (msg.Length > 0)
                    {
                        msg = msg + ", ";
                    }

                    msg = msg + string.Format(Res.CTM_FileCount, scanResult.VideoScanPaths.Count,
                                                    Res.CMN_Video, this.ConvertSizeToString(scanResult.VideoScanSize));
                }

                msg = msg + Res.CTM_FileLoadComplete;

                //add action에 의해서만
                if (callAdd_X_Function)
                {
                    // The update question is asked only for add actions that found music, and only
                    // on an authenticated device.
                    if (scanResult.IsScanMusic && scanResult.MusicScanPaths.Count > 0 &&
                        this._MusicManagerEx.CheckIsDeviceAuthenticated())
                    {
                        // 자동 업데이트 설정에 따라 업데이트 수행
                        isUpdateInfo = RegistryManager.IsMusicUpdateAuto();
                        isFileUpdate = RegistryManager.IsMusicUpdateFileSave();
                        bool? isUpdateAskPopup = RegistryManager.IsMusicUpdateAskPopup();

                        // 팝업창 보이기 체크 안함일 경우
                        if (isUpdateAskPopup == true || isUpdateAskPopup == null)
                        {
                            // The popup is shown modally. Its choices override the registry
                            // settings.
                            var popup = new MusicUpdateAskPopup(isUpdateAskPopup == null);
                            var sub = new MessageBoxFrame(popup, Res.CTM_MusicInfoUpdate);
                            WidgetEventAgent.PopupSubFrame(this, sub, true);

                            isUpdateInfo = popup.IsUpdate;
                            isFileUpdate = popup.IsFileUpdate;
                        }
                    }
                }

                // With no network, the requested update is cancelled with a warning, and the
                // progress message is then allowed to auto-close.
                if (isUpdateInfo == true && IsNetworkAvailable() == false)
                {
                    isUpdateInfo = false;
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.CTM_DisconnectNetErr, Res.CTM_DisconnectNet, MessageBoxOption.None);
                }

                ShowProgressCompleteMessage(msg, !isUpdateInfo);

                // music 파일이면서 스캔된 파일이 있으면 업데이트 수행
                // auto update설정일 때 자동으로 업데이트 하도록 변경..
                if (isUpdateInfo)
                {
                    // Starts the update on the scanned music paths, with the file-save choice.
                    _MusicManagerEx.MusicUpdateThreadStartPath(scanResult.MusicScanPaths, true, isFileUpdate);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged.
                OBRARENLogger.Log("ShowScanCompleteMessage() error = " + ex.Message);
            }            
        }

        public int ConvertStringToInt(string strNum)
        {
            // Null, empty, non-numeric or overflowing text gives 0. Example: "12" gives 12, while
            // "x" and "99999999999" give 0.
            if (!String.IsNullOrEmpty(strNum))
            {
                int tmp = 0;
                {
                    if (int.TryParse(strNum, out tmp))
                    {
                        return tmp;
                    }
                }
            }
            return 0;
        }

        public string ConvertSizeToString(ulong byteSize)
        {
            // Integer division chooses the unit and float division formats it. Example: 1536 gives
            // "1.5 KB", and 1073741824 gives "1 GB".
            if (byteSize / 1073741824 >= 1) //GB 보다 클때
            {
                return string.Format("{0:0.##} GB", byteSize / 1073741824f);
            }
            else if (byteSize / 1048576 >= 1) //MB
            {
                return string.Format("{0:0.##} MB", byteSize / 1048576f);
            }
            else if (byteSize / 1024 >= 1) //KB
            {
                return string.Format("{0:0.##} KB", byteSize / 1024f);
            }
            else
            {
                // Below 1024 the count prints as a whole number: 512 gives "512 B".
                return string.Format("{0:0.##} B", byteSize);
            }
        }

        public void ShowProgressCompleteMessage(string message, bool isAutoClose)
        {
            ui_ucScanProgressArea.ShowProgressCompleteMessage(message, isAutoClose);
        }
        #endregion

        #region DataGrid / ListView Table Util 함수
        /// <summary>
        /// UI 요소가 속한 그리드 행을 찾아 기준 테이블의 행을 반환
        /// </summary>
        public DataRow PickUpTheRow(object uiObejct, DataTable baseTable)
        {
            // Walks up the visual tree from the element to its grid row; an element outside a row
            // gives null.
            GridDataRow gridRow = VisualTreeSearch.FindParentControlOfType(uiObejct, typeof(GridDataRow)) as GridDataRow;
            if (gridRow == null)
            {
                return null;
            }

            // The DataRow is taken from the FilePath cell, and the matching row is looked up by
            // FilePath in baseTable. That table's primary key must therefore be FilePath.
            DataRow row = (DataRow)gridRow.Cells["FilePath"].DataContext;
            if (row == null)
            {
                return null;
            }

            // Rows.Find returns null when no row has that key.
            return baseTable.Rows.Find(row["FilePath"]);
        }

        /// <summary>
        /// 그리드에 바인딩된 원본 테이블을 반환
        /// </summary>
        public DataTable GetCurrentTable(DataGridControl dtgControl)
        {
            // Only a grid bound through a DataGridCollectionView over a DataView yields a table;
            // any other binding gives null.
            DataGridCollectionView collectionView = dtgControl.ItemsSource as DataGridCollectionView;
            if (collectionView == null)
            {
                return null;
            }

            DataView dataView = collectionView.SourceCollection as DataView;
            if (dataView == null)
            {
                return null;
            }

            return dataView.Table;
        }

        /// <summary>
        /// 리스트뷰에 바인딩된 원본 테이블을 반환
        /// </summary>
        public DataTable GetCurrentTable(ListView listView)
        {
            // For a DataView source, the WPF default view is a BindingListCollectionView, and the
            // view's table is returned from it.
            BindingListCollectionView collectionView = CollectionViewSource.GetDefaultView(listView.ItemsSource) as BindingListCollectionView;
            if (collectionView == null)
            {
                return null;
            }

            DataView dataView = collectionView.SourceCollection as DataView;
            if (dataView == null)
            {
                return null;
            }

            return dataView.Table;
        }
        #endregion

        #region 뮤직 플레이리스트 Table Util 함수
        /// <summary>
        /// 테이블에 칼럼을 추가 시키는 함수
        /// </summary>
        /// <param name="musicTable">테이블</param>
        public void SetDataTableToFileDir(DataTable musicTable)
        {
            // Fills FileDir with the folder part of each FilePath; for example, "C:\Music\a.mp3"
            // gives "C:\Music". The column must already exist.
            int nMusicCount = musicTable.Rows.Count;
            string tmpDirPath = string.Empty;
            int findIndex = -1;
            if (nMusicCount > 0)
            {
                foreach (DataRow rowData in musicTable.Rows)
                {
                    // Every FilePath must contain '\'. With none, LastIndexOf returns -1 and
                    // Substring throws.
                    findIndex = rowData["FilePath"].ToString().LastIndexOf('\\');
                    tmpDirPath = rowData["FilePath"].ToString().Substring(0, findIndex);

                    rowData["FileDir"] = tmpDirPath;
                }

                // AcceptChanges marks these edits as unchanged, so they do not show as pending
                // changes.
                musicTable.AcceptChanges();
            }
        }

        /// <summary>
        /// 테이블에 칼럼을 추가 시키는 함수
        /// </summary>
        /// <param name="musicTable">테이블</param>
        public void SetDataTableToRandomNumber(DataTable musicTable)
        {
            int nMusicCount = musicTable.Rows.Count;
            List<int> NumList = new List<int>(nMusicCount);
            for (int i = 0; i < nMusicCount; i++)
            {
                NumList.Add(i);
            }

            Random random = new Random((int)DateTime.Now.Ticks);
            int shuffleIndex = -1;
            int shuffledItem = -1;
            for (int i = 0; i < nMusicCount; i++)
            {
                shuffleIndex = random.Next(0, nMusicCount - 1 - i);
                shuffledItem = NumList[shuffleIndex];
                NumList.RemoveAt(shuffleIndex);
            }
            
        }
        #endregion

        #region Build Filter Theme
        // Auto playlist Filter
        /// <summary>
        /// 자동 플레이리스트의 필터문과 정렬문을 만들도록 한다.
        /// </summary>
        /// <param name="playList">플레이 리트스 정보</param>
        public void BuildAutoPlayListFilterString(PlayListProperty playList, out string filterString, out string sortString)
        {
            // Every playlist starts from managed rows only; only AutoPlayList types add a date
            // window and a sort.
            string filter = "IsManaged = true";
            string sort = string.Empty;

            if (playList.PlayListType == (int)PlayListProperty.EPlayListType.AutoPlayList)
            {
                AutoPlayListType autoType = (AutoPlayListType)playList.AutoPlayListType;
                double dayCntGap = (double)0;

                LibraryArea.AutoAlbumSettings asetting = ui_ucLibraryArea.GetAutoPlaylistSetting(ContentsManagerData.EContentsType2EMediaType((EContentsType)playList.ContentsType));              

                switch (autoType)
                {
                    case AutoPlayListType.RecentlyImported:
                        // The period is subtracted from zero, giving a negative day offset from
                        // today.
                        dayCntGap -= asetting.recentlyImportPeriod;
                        // Example: a period of 7 on 2-digit-day settings sets the filter to
                        // DateAdded on or after today minus 7 days, newest first.
                        filter += " and DateAdded >= '" + DateTime.Today.AddDays(dayCntGap).ToString("yyyy-MM-dd") + "'";
                        sort = "DateAdded DESC";
                        
                        break;

                    case AutoPlayListType.RecentlyModified:
                        dayCntGap -= asetting.recentlyModifiedPeriod;
                        // Modified playlists filter on the date column instead, newest first.
                        // Other auto types keep only the managed filter and no sort.
                        filter += " and date >= '" + DateTime.Today.AddDays(dayCntGap).ToString("yyyy-MM-dd") + "'";
                        sort = "Date DESC";
  
                        break;
                }  
            }

            filterString = filter;
            sortString = sort;
        }
        #endregion

        #region OpenDeviceBrowser
            public List<string> GetDraggedFilePathList(System.Collections.IList draggedFileList)
            {
                // Virtual as the filter means device entries are not filtered by media type.
                return this.GetDraggedFilePathList(draggedFileList, EMediaType.Virtual);
            }

            /// <summary>
            /// LocalFile, LocalFolder는 filePath 그대로 반환하고
            /// DeviceFile, DeviceFolder는 로컬로 전송 후 filePath를 반환
            /// </summary>
            /// <param name="draggedFileList"></param>
            public List<string> GetDraggedFilePathList(System.Collections.IList draggedFileList, EMediaType deviceFileFilterMediaType)
            {
                List<IFileSystemObject_> _transferTargetList = new List<IFileSystemObject_>();
                List<string> _topLevelFilePath = new List<string>();

                foreach (IFileSystemObject_ obj in draggedFileList)
                {
                    if (obj is DeviceFile_ || obj is DeviceFolder_)
                    {
                        CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode mode = CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.ExternalStorage;

                        if (obj is DeviceFile_) mode = ((obj as DeviceFile_).Connection as IDeviceConnection).ConnectionMode;
                        else mode = ((obj as DeviceFolder_).Connection as IDeviceConnection).ConnectionMode;
                        // Device entries in AllFile or View mode are used by path directly. Other
                        // device entries are copied locally first, filtered by media type unless
                        // the filter is Virtual.
                        if (mode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.AllFile || mode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.View)
                        {
                            _topLevelFilePath.Add(obj.FullPath);

                            continue;
                        }

                        if (deviceFileFilterMediaType == EMediaType.Virtual)
                        {
                            _transferTargetList.Add(obj);
                        }
                        else
                        {
                            EMediaType formatType = FileFormat.Instance.RetrieveFileMediaType(obj.FullPath);
                            EMediaType topLevelMediaType = (EMediaType)(formatType & (EMediaType)EMediaType.MainMask);
                            if (topLevelMediaType == deviceFileFilterMediaType)
                            {
                                _transferTargetList.Add(obj);
                            }
                        }
                    }
                    else if (obj is LocalFile_ || obj is LocalFolder_)
                    {
                        // Local files and folders pass through unchanged; other object kinds are
                        // dropped.
                        _topLevelFilePath.Add(obj.FullPath);
                    }
                }

                //디바이스의 file과 Folder만 모아서 전송하자.
                if (_transferTargetList.Count > 0)
                {
                    DeviceTransferProgressDlg deviceFilesTransfer = new DeviceTransferProgressDlg(_transferTargetList);
                    SubFrame frame = new MessageBoxFrame(deviceFilesTransfer,
                        Res.DTR_FILE_TRANSFERING);
                    deviceFilesTransfer.SubFrameInstance = frame;

                    // The popup is modal, so the transferred paths are complete when they are read
                    // next.
                    WidgetEventAgent.PopupSubFrame(this, frame, true);

                    // Transferred copies are appended after the direct paths, so the result is not
                    // in drag order.
                    _topLevelFilePath.AddRange(deviceFilesTransfer.TransferedFilePathList);

                    deviceFilesTransfer.TransferedFilePathList.Clear();
                }

                return _topLevelFilePath;
            }

            public void GetOpenDeviceMenuItems(ContextMenu contextMenu)
            {
                List<DeviceItemMgr> availableDevices =
                    DeviceDownloadHelper.GetDeviceList() as List<DeviceItemMgr>;

                // No device: a warning is shown and no items are added.
                if (availableDevices.Count <= 0)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.FWU_NoConnectedDevice, Res.CMN_Warning, MessageBoxOption.None);
                    return;
                }
                else if (availableDevices.Count == 1)
                {
                    // With one device, the browser opens directly without adding menu items.
                    OpenDeviceBrowser((IDeviceConnection)availableDevices[0].DeviceConnection);
                    return;
                }

                foreach (DeviceItemMgr deviceItem in availableDevices)
                {
                    MenuItem menuItem = new MenuItem();
                    menuItem.Header = deviceItem.DisplayName;
                    // Each item keeps its connection in Tag for the click handler.
                    menuItem.Click += ui_ctxtMenuOpenDeviceBrowser_Click;
                    menuItem.Tag = deviceItem.DeviceConnection;
                    contextMenu.Items.Add(menuItem);
                }
            }

            public void ui_ctxtMenuOpenDeviceBrowser_Click(object sender, RoutedEventArgs e)
            {
                MenuItem clickedItem = sender as MenuItem;

                if (clickedItem == null)
                {
                    return;
                }

                // A Tag that is not an IDeviceConnection becomes null, and OpenDeviceBrowser then
                // returns.
                OpenDeviceBrowser(clickedItem.Tag as IDeviceConnection);
            }

            public void OpenDeviceBrowser(IDeviceConnection deviceConnection)
            {
                if (deviceConnection == null)
                {
                    return;
                }

                // Asks the SWM destination to show the device browser widget for this connection,
                // titled with its model name.
                DeviceBrowserEventArgs newdevResMngEvent = new DeviceBrowserEventArgs();
                newdevResMngEvent.Destination = WidgetEventDestination.SWM;
                newdevResMngEvent.EventName = WidgetEventName.ShowWidget;
                newdevResMngEvent.WidgetNamespace = "CalleVex.MainStage.DeviceBrowser";
                newdevResMngEvent.WidgetArgument = "";

                newdevResMngEvent.DeviceConnection = deviceConnection;
                newdevResMngEvent.DisplayName = deviceConnection.ModelName;

                if (newdevResMngEvent.DeviceConnection != null)
                {
                    WidgetEventAgent.CallEvent(this, newdevResMngEvent);
                }
            }            
        #endregion

        #region Easy Guide
                
            private void ui_btnPopupGuide_Click(object sender, RoutedEventArgs e)
            {
                this.OnOpenEasyGuide();
            }
           
            public void OnOpenEasyGuide()
            {
                // Marshals through the application dispatcher, so it can be called from any
                // thread. The event names this assembly as the widget namespace.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate()
                {
                    PopupEasyGuideArgs widgetArgument = new PopupEasyGuideArgs();
                    widgetArgument.WidgetNamespace = Assembly.GetAssembly(this.GetType()).GetName().Name;
                    widgetArgument.EventName = WidgetEventName.E_OpenEasyGuide;
                    widgetArgument.Destination = WidgetEventDestination.SWM;

                    WidgetEventAgent.CallEvent(this, widgetArgument);
                });
            }
        #endregion        
    }
}
