/*
 * Drives photo, audio and video playback for a DLNA widget through one shared instance, for local
 * files, items browsed on a media server (DMP) and content a controller sends to this renderer
 * (DMR). PlayMedia picks PlayLocalMedia or PlayExternMedia by PlayMode; these classify the media
 * and build a temporary file path, then SetSource and PlayMediaByPlayer or StartPlayMedia start
 * the engine, with remote video streamed from its URL on a background thread. SetPlayState records
 * state, reports it to the renderer stack and updates buttons, and StopMedia tears playback down
 * and deletes downloaded files. dlnaPlayer and the timers from InitializeTimer must exist first,
 * and UI work goes through the application dispatcher.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CalleVex.UAC;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.Widget.DLNA.ViewModels;
using System.Net;

namespace CalleVex.Widget.DLNA
{
    /// <summary>
    /// Singleton: the constructor is private and the only instance comes from Instance. Almost
    /// every method dereferences dlnaPlayer and its timers without a null check, so the view must
    /// be assigned and InitializeTimer run before playback methods are called.
    /// </summary>
    class PlayerManager
    {
        #region Member Variables

        #region PlayerManager
        /// <summary>
        /// Backing field for Instance; created on first access and kept for the life of the
        /// process.
        /// </summary>
        private static PlayerManager instance = null;
        #endregion

        #region PlayerValues

        #region Player Properties
        /// <summary>
        /// Current source mode. RefreshPlaylist puts it back to LOCAL_PLAYER, and SetSelectedMedia
        /// sets it together with the selected item.
        /// </summary>
        private PlayerMode _playMode = PlayerMode.LOCAL_PLAYER;
        /// <summary>
        /// View model the UI binds to; titles, durations, positions, volume, repeat mode,
        /// full-screen flag and caption settings are all read and written through it.
        /// </summary>
        private PlayerInformation _playerInfo = new PlayerInformation();
        /// <summary>
        /// Player view that owns the image and video elements, the audio engine (_bassManager) and
        /// all timers. It stays null until assigned from outside.
        /// </summary>
        private Player.DLNAPlayer _dlnaPlayer = null;
        /// <summary>
        /// While true, TimerPlay skips its position updates so a slider being dragged is not
        /// overwritten every 100 ms.
        /// </summary>
        private bool _isSeeking = false;
        /// <summary>
        /// Item currently chosen in the content list. PlayingMedia is the item actually being
        /// played; in DMR mode there is no list item, so PlayingMedia is not taken from this field.
        /// </summary>
        private MediaElement _selectedMedia = null;
        private MediaElement _playingMedia = null;         
        /// <summary>
        /// Folder for downloaded media and subtitles; the constructor sets it to the application
        /// path plus "\AllShare\", and SetClose empties it.
        /// </summary>
        private string _downloadPath = "";
        #endregion
        #region Play State
        /// <summary>
        /// Starts in StateStop. Many branches compare the current value before SetPlayState
        /// overwrites it, so the write order in SetPlayState matters.
        /// </summary>
        private Global._enumPlayState _playState = Global._enumPlayState.StateStop;
        private string _playFilePath = "";
        private Global._enumMediaType _mediaType = Global._enumMediaType.MediaEtc;
        /// <summary>
        /// PlayMediaByPlayer sets VideoPlayReq unless the video is already VideoOpened, and
        /// StopMedia sets VideoCloseReq when a video is closed.
        /// </summary>
        private Global._enVideoState _videoState = Global._enVideoState.VideoIdle;
        #endregion
        #region Comparison locker
        /// <summary>
        /// Exposes playerLock so other code can synchronize on one shared object.
        /// </summary>
        public System.Object PlayerLock { get { return playerLock; } }
        private System.Object playerLock = new System.Object();
        #endregion
        #region Timer
        /// <summary>
        /// Mirrors the last value passed to SetEnableControl.
        /// </summary>
        private bool _btnEnable = true;
        #endregion

        /// <summary>
        /// Local path of the file to play. It is emptied for streamed video in DownloadThread and
        /// at the end of StopMedia, and PlayMediaByPlayer refuses to start most media while it is
        /// empty.
        /// </summary>
        private string _filePath = "";
        /// <summary>
        /// Remote URL of the current item; empty for local playback, and used by SetSource when
        /// _filePath is empty.
        /// </summary>
        private string _fileUrl = "";
        /// <summary>
        /// Source of the last started item (URL or local path). Comparing it with a new request
        /// lets a repeated Play on the same item resume instead of reloading.
        /// </summary>
        private string _oldPlaySource = "";
        /// <summary>
        /// Created in the constructor and bound to ChangedBufferState, which turns buffered time
        /// into a 0..1 buffering fraction.
        /// </summary>
        public Player.FunFileStreamFilterFunction.FUN_DURATION_CALLBACK2 BufferStateCallback = null;

        /// <summary>
        /// Handles remote downloads: media files, subtitles, position requests and play-state
        /// notifications, and raises ProgressChangedDownloadStream while downloading.
        /// </summary>
        private Player.DLNAReceiver _dlnaReciever = null;
        /// <summary>
        /// Background thread that starts streamed video playback; any previous one is aborted
        /// before a new item starts.
        /// </summary>
        private Thread _downloadThread = null;

        /// <summary>
        /// Parameters for DMR playback; PlayExternMedia and PlayMedia read uri, title, mime and
        /// meta from it.
        /// </summary>
        private DmrAvtsParam _avtParam;
        /// <summary>
        /// Mode of the last started item, or ETC_PLAYER when nothing is considered active.
        /// SetPlayState(StateStop) and StopMediaByPlayer reset it, so a later request is never
        /// taken for the same media, and StopMedia uses it to decide whether a downloaded file is
        /// deleted.
        /// </summary>
        private PlayerMode _oldMode = PlayerMode.ETC_PLAYER;

        /// <summary>
        /// Screen ratio saved by CalcVideoSize so TimerRatio can put it back; -1 means nothing is
        /// pending.
        /// </summary>
        private int _oldScreenRatio = -1;

        #endregion
        #region Commands
        /// <summary>
        /// Public so the views can register these bindings; their Executed handlers are attached in
        /// the constructor.
        /// </summary>
        public CommandBinding cb_DLNA_PLAYER_PAUSE = new CommandBinding(DLNACommands.CMD_DLNA_PLAYER_PAUSE);
        public CommandBinding cb_DLNA_PLAYER_STOP = new CommandBinding(DLNACommands.CMD_DLNA_PLAYER_STOP);
        public CommandBinding cb_DLNA_PLAYER_MUTE = new CommandBinding(DLNACommands.CMD_DLNA_PLAYER_MUTE);

        public CommandBinding cb_DLNA_PLAYER_PLAY_PAUSE = new CommandBinding(DLNACommands.CMD_DLNA_PLAYER_PLAY_PAUSE);
        public CommandBinding cb_DLNA_PLAYER_NEXT = new CommandBinding(DLNACommands.CMD_DLNA_PLAYER_NEXT);
        public CommandBinding cb_DLNA_PLAYER_PREV = new CommandBinding(DLNACommands.CMD_DLNA_PLAYER_PREV);
        public CommandBinding cb_CMD_DLNA_PLAYER_TEXT = new CommandBinding(DLNACommands.CMD_DLNA_PLAYER_TEXT);
        public CommandBinding cb_CMD_DLNA_PLAYER_EQUALIZER = new CommandBinding(DLNACommands.CMD_DLNA_PLAYER_EQUALIZER);
        public CommandBinding cb_DLNA_PLAYER_EXIT = new CommandBinding(DLNACommands.CMD_DLNA_PLAYER_EXIT);
        public CommandBinding cb_CMD_DLNA_PLAYER_FULLSCREEN = new CommandBinding(DLNACommands.CMD_DLNA_PLAYER_FULLSCREEN);
        public CommandBinding cb_CMD_DLNA_PLAYER_REPEAT = new CommandBinding(DLNACommands.CMD_DLNA_PLAYER_REPEAT);

        #endregion

        #region Video View
        /// <summary>
        /// Created in the constructor with this instance; supplies the caption renderer and the
        /// SubtitleSync offset used for seeking and sync changes.
        /// </summary>
        private VideoPlayerManager videoPlayerManager;
        /// <summary>
        /// Kept as fields because their check marks are changed later by click handlers,
        /// DLNAPlayerContextMenuOpening and SetScreenRatio.
        /// </summary>
        private MenuItem menuItem_Subtitle_BoldFont;
        private MenuItem menuItem_Subtitle_ViewSubTitle;

        private MenuItem menuItem_ScreenRatio_Default;
        private MenuItem menuItem_ScreenRatio_Normal;
        private MenuItem menuItem_ScreenRatio_Wide;
        #endregion
        #region Context Menu
        /// <summary>
        /// Built by InitContextMenu. DLNAPlayerContextMenuOpening addresses their items by index,
        /// so the item order there must not change without updating those indices.
        /// </summary>
        private ContextMenu _imageContextMenu;
        private ContextMenu _videoContextMenu;
        #endregion

        #endregion
        #region PlayerManager Methods
        #region Constructors and Destructors
        /// <summary>
        /// Wires the receiver's download progress to BufferingProgressChanged, binds every command
        /// to its handler, makes sure the download folder exists and creates the video helper. It
        /// does not touch dlnaPlayer, which is assigned later.
        /// </summary>
        private PlayerManager()
        {
            _dlnaReciever = new Player.DLNAReceiver();
            _dlnaReciever.ProgressChangedDownloadStream += new Player.DLNAReceiver.ProgressEvent(BufferingProgressChanged);
			BufferStateCallback = new Player.FunFileStreamFilterFunction.FUN_DURATION_CALLBACK2(ChangedBufferState);

            cb_DLNA_PLAYER_PAUSE.Executed += new ExecutedRoutedEventHandler(DLNA_PLAYER_PAUSE);
            cb_DLNA_PLAYER_STOP.Executed += new ExecutedRoutedEventHandler(DLNA_PLAYER_STOP);
            cb_DLNA_PLAYER_MUTE.Executed += new ExecutedRoutedEventHandler(DLNA_PLAYER_MUTE);

            cb_DLNA_PLAYER_PLAY_PAUSE.Executed += new ExecutedRoutedEventHandler(DLNA_PLAYER_PLAY_PAUSE);
            cb_DLNA_PLAYER_NEXT.Executed += new ExecutedRoutedEventHandler(DLNA_PLAYER_NEXT);
            cb_DLNA_PLAYER_PREV.Executed += new ExecutedRoutedEventHandler(DLNA_PLAYER_PREV);
            cb_CMD_DLNA_PLAYER_TEXT.Executed += new ExecutedRoutedEventHandler(DLNA_PLAYER_TEXT);
            cb_CMD_DLNA_PLAYER_EQUALIZER.Executed += new ExecutedRoutedEventHandler(DLNA_PLAYER_EQUALIZER);
            cb_DLNA_PLAYER_EXIT.Executed += new ExecutedRoutedEventHandler(DLNA_PLAYER_EXIT);
            cb_CMD_DLNA_PLAYER_FULLSCREEN.Executed += new ExecutedRoutedEventHandler(DLNA_PLAYER_FULLSCREEN);
            cb_CMD_DLNA_PLAYER_REPEAT.Executed += new ExecutedRoutedEventHandler(DLNA_PLAYER_REPEAT);

            // The folder path is built before the existence check so the first run creates it;
            // later deletes and downloads assume it exists.
            DownloadPath = Global.GetAppPath();
            DownloadPath += (@"\AllShare\");
            if (!Directory.Exists(DownloadPath))
                Directory.CreateDirectory(DownloadPath);

            videoPlayerManager = new VideoPlayerManager(this);
        }

        /// <summary>
        /// Runs on the finalizer thread at a time the GC chooses; if a download thread is still
        /// alive it is aborted and the receiver closed.
        /// </summary>
        ~PlayerManager()
        {
            if (_downloadThread != null)
            {
                if (_downloadThread.IsAlive)
                {
                    _downloadThread.Abort();
                    _dlnaReciever.SetClose();
                }
            }
        }

        /// <summary>
        /// Shutdown path: RefreshPlaylist stops playback and the receiver with bClose set to true,
        /// then every file left in the download folder is deleted.
        /// </summary>
        public void SetClose()
        {
            Global.DebugLog("SetClose(ENTER)");

            // 재생중이면 멈추고, 스레드 종료 및 삭제 시킨다.
            Global.DebugLog("[1] DownloadThread Abort");

            // Stops playback, resets selection and mode, and closes the receiver before any file
            // is deleted, so no player still holds the files open.
            RefreshPlaylist();

            // 임시폴더 파일을 지운다.
            Global.DebugLog("[3] File Delete");
            if (Directory.Exists(DownloadPath))
            {
                string strPath = DownloadPath;

                try
                {
                    // Only files directly in the folder are removed; subfolders stay. An exception
                    // on one file ends the loop, leaving the remaining files in place.
                    string[] strDeleteFileArray = Directory.GetFiles(strPath);
                    foreach (string strDelete in strDeleteFileArray)
                    {
                        // File.Delete throws on read-only files, so attributes are reset to Normal
                        // first.
                        File.SetAttributes(strDelete, FileAttributes.Normal);
                        File.Delete(strDelete);
                    }
                }
                catch (Exception ex)
                {
                    Global.DebugLog(ex.ToString());
                }
            }

            Global.DebugLog("SetClose(EXIT)");
        }

        /// <summary>
        /// Returns the manager to an idle local state. When playback is active StopMedia runs with
        /// bClose; with bClose true StopMedia only writes PlayState, and the following
        /// SetPlayState(StateStop) then does the UI and renderer updates.
        /// </summary>
        public void RefreshPlaylist(bool bClose)
        {
            // 재생중이면 멈춘다.
            if (PlayState != Global._enumPlayState.StateStop)
            {
                StopMedia(bClose);
                SetPlayState(Global._enumPlayState.StateStop);
            }
            // Stops the close timer so a pending 5-second hide from a DMR stop does not fire after
            // the reset.
            dlnaPlayer._timerClose.Stop();
            
            _filePath = "";
            _fileUrl = "";

            SelectedMedia = null;
            PlayingMedia = null;
            
            // Any later play request is treated as local until SetSelectedMedia or other code sets
            // a different mode.
            PlayMode = PlayerMode.LOCAL_PLAYER;

            if (_downloadThread != null)
            {
                if (_downloadThread.IsAlive)
                {
                    _downloadThread.Abort();
                }
            }
            _dlnaReciever.SetClose();
            Global.DebugLog("[2] Receiver SetClose");
            _dlnaReciever.SetClose();
        }

        /// <summary>
        /// Parameterless form used by SetClose; it always closes with bClose true.
        /// </summary>
        public void RefreshPlaylist()
        {            
            RefreshPlaylist(true);   
        }
        #endregion

        #region PlayerManager Properties

        /// <summary>
        /// Lazily creates the single instance. Every read takes a lock on the type object, so
        /// concurrent first calls cannot build two instances.
        /// </summary>
        public static PlayerManager Instance
        {
            get
            {
                lock (typeof(PlayerManager))
                {
                    if (instance == null)
                    {
                        instance = new PlayerManager();
                    }
                    return instance;
                }
            }
        }

        public PlayerMode PlayMode
        {
            get
            {
                return _playMode;
            }

            set
            {
                _playMode = value;
            }
        }

        /// <summary>
        /// Setter replaces the whole view model; bindings that hold the old object keep showing it.
        /// </summary>
        public PlayerInformation PlayerInfo
        {
            get
            {
                return _playerInfo;
            }

            set
            {
                _playerInfo = value;
            }
        }

        public Player.DLNAPlayer dlnaPlayer
        {
            get
            {
                return _dlnaPlayer;
            }

            set
            {
                _dlnaPlayer = value;
            }
        }

        public bool IsSeeking
        {
            get
            {
                return _isSeeking;
            }

            set
            {
                _isSeeking = value;
            }
        }

        /// <summary>
        /// Set from outside before DMR playback; PlayExternMedia assumes it is non-null in DMR
        /// mode.
        /// </summary>
        public DmrAvtsParam AVTransportParam
        {
            get
            {
                return _avtParam;
            }

            set
            {
                _avtParam = value;
            }
        }

        public MediaElement SelectedMedia
        {
            get
            {                
                return _selectedMedia;
            }
            set
            {                
                _selectedMedia = value;
            }
        }

        public MediaElement PlayingMedia
        {
            get
            {
                return _playingMedia;
            }
            set
            {
                _playingMedia = value;
            }
        }

        public string DownloadPath
        {
            get
            {
                return _downloadPath;
            }

            set
            {
                _downloadPath = value;
            }
        }

        /// <summary>
        /// Changed through SetPlayState in most places; StopMedia with bClose true writes it
        /// directly to skip UI and renderer updates.
        /// </summary>
        public CalleVex.Widget.DLNA.Global._enumPlayState PlayState
        {
            get { return _playState; }
            set { _playState = value; }
        }
        public string PlayFilePath
        {
            get { return _playFilePath; }
            set { _playFilePath = value; }
        }
        public CalleVex.Widget.DLNA.Global._enumMediaType MediaType
        {
            get { return _mediaType; }
            set { _mediaType = value; }
        }
        public CalleVex.Widget.DLNA.Global._enVideoState VideoState
        {
            get { return _videoState; }
            set { _videoState = value; }
        }

        public bool BtnEnable
        {
            get
            {
                return _btnEnable;
            }

            set
            {
                _btnEnable = value;
            }
        }

        #region VideoPlayerManager
        /// <summary>
        /// Read-only access to the video helper created in the constructor.
        /// </summary>
        public VideoPlayerManager VideoPlayerManager { get { return videoPlayerManager; } }
        #endregion

        #endregion

        #region Player Functions

        /// <summary>
        /// Plays an item from a server or a DMR controller. It repeats or resumes the same item,
        /// otherwise stops the old one, builds a safe temporary file name, rejects unsupported
        /// items, classifies the media, checks size and disk space for video, then streams video on
        /// a thread or hands other media to the receiver.
        /// </summary>
        private void PlayExternMedia(string strUrl, string strTitle)
        {
            try
            {
                // The close timer hides the player window 5 s after a DMR photo or video stop;
                // stopping it keeps the window visible for the new item.
                dlnaPlayer._timerClose.Stop();
                // 재생중길 검사
                if (PlayState != Global._enumPlayState.StateStop)
                {
                    // Same-media shortcut: active state, same mode as the last start and identical
                    // URL. Paused media resumes, and playing audio restarts from 0, instead of
                    // being downloaded again.
                    if (this.PlayMode == PlayerManager.Instance._oldMode)
                    {
                        if (strUrl.Equals(_oldPlaySource))
                        {
                            PlaySameMedia();
                            return;
                        }
                    }
                }

                // The previous item's thread and receiver are shut down before any new download
                // starts.
                if (_downloadThread != null)
                {
                    if (_downloadThread.IsAlive)
                        _downloadThread.Abort();
                }

                _dlnaReciever.SetClose();

                // 임시 파일명 설정
                string strText = strTitle;
                string strTitleTemp = strTitle;
                string strExtTemp = "";
                string strExtName = "";
                // Server items carry a MIME type, so the extension comes from it; for example
                // "audio/x-ms-wma" becomes "wma" and "video/mp4" becomes "mp4".
                if (PlayMode == PlayerMode.DMP_PLAYER)
                {
                    // Android에서 보낼때 확장자가 없으므로 이리의 최초 URL Request 할때 얻어오는 MIME값을 이용하여 확장자를 만든다.
                    // "video/App_Delayed_AdaptivePlayer" 이런식의 값은 쓰지 않는다.
                    strExtName = GetExtentionByMime(SelectedMedia.Mime);
                }
                else if (PlayMode == PlayerMode.DMR_PLAYER)
                {                    
                    if (AVTransportParam.mime == null || AVTransportParam.mime.Length <= 0)
                    {                        
                        string strTempUri = AVTransportParam.uri;
                        int nExtPos = strTempUri.LastIndexOf(".");
                        strExtName = strTempUri.Substring(nExtPos + 1);
                        Global.DebugLog("EXTNSION:" + strExtName);
                    }
                    else
                    {
                        // Android에서 보낼때 확장자가 없으므로 최초 URL Request 할때 얻어오는 MIME값을 이용하여 확장자를 만든다.
                        // "video/App_Delayed_AdaptivePlayer" 이런식의 값은 쓰지 않는다.
                        strExtName = GetExtentionByMime(AVTransportParam.mime);
                    }
                }

                // Removes every character not allowed in file names; the dot is added only when
                // something is left, so an empty result gives a file name with no extension.
                strExtName = string.Concat(strExtName.Split(Path.GetInvalidFileNameChars()));
                if (strExtName.Length > 0)
                    strExtTemp = "." + strExtName;

                if (strTitle == null || strTitle.Length <= 0)
                {
                    string strTempUriString = GetTitleFromUri(strUrl);
                    strTitleTemp = GetValidFileName(strTempUriString);
                }
                else
                {
                    strTitleTemp = GetValidFileName(strTitle);
                }
                // The file name is sanitized title plus extension, e.g. "My Song" and ".mpeg" give
                // "My Song.mpeg"; strText keeps the raw title for display.
                strTitle = strTitleTemp + strExtTemp;

                _filePath = DownloadPath + strTitle;
                Global.DebugLog("SetPlayMedia() - Title : " + strTitle);
                Global.DebugLog("SetPlayMedia() - Path : " + _filePath);

                // 재생중이면 멈추고 보낸 파일을 재생                
                if (PlayState != Global._enumPlayState.StateStop)
                {                    
                    // Passing false lets StopMedia run SetPlayState(StateStop), which refreshes
                    // the UI and clears _oldMode before the new item is recorded below.
                    StopMedia(false);
                }

                if (this.PlayMode != PlayerMode.DMR_PLAYER)
                {
                    // For server items the selected list item becomes the playing item; DMR
                    // playback has no list item.
                    PlayingMedia = SelectedMedia;
                }

                // Case 1 : Android, DMC에서 선택된 임시 파일명이 MKV 포맷
                if (!string.IsNullOrEmpty(strTitle))
                {
                    // Extension test on the built name: ".mkv" and ".x-mkv" are refused through
                    // PlayFailed before anything is downloaded.
                    if (Path.GetExtension(strTitle).ToLower().Equals(".mkv") || Path.GetExtension(strTitle).ToLower().Equals(".x-mkv"))
                    {
                        PlayFailed();
                        return;
                    }
                }

                // Case 2 : Android, DMC에서 선택된 임시 파일명의 사이즈가 0 경우 (파일 미 호환 목록에 추가)
                if (!(this.PlayMode == PlayerMode.DMR_PLAYER))
                {
                    // A server item that reports size 0 or less is refused and marked unplayable
                    // by PlayFailed.
                    if (SelectedMedia.FileSizeValue <= 0)
                    {
                        PlayFailed();
                        return;
                    }
                }
                
                // 재생할 파일명으로 경로를 설정한다.
                _filePath = DownloadPath + strTitle;
                // Records mode, URL and source only after the checks pass, so a refused item never
                // counts as the same media later.
                _oldMode = this.PlayMode;
                _fileUrl = strUrl;
                _oldPlaySource = _fileUrl;

                #region Select type of media                
                // The MIME type is split on '/' and the first part that equals audio, video or
                // image decides the type, e.g. "video/mp4" gives MediaVideo; otherwise the URL is
                // checked.
                if (PlayMode == PlayerMode.DMP_PLAYER)
                {
                    MediaType = Global._enumMediaType.MediaEtc;
                    string[] mime = SelectedMedia.Mime.Split('/');
                    foreach (string str in mime)
                    {
                        if (str == "audio")
                        {
                            MediaType = Global._enumMediaType.MediaSound;                            
                            break;
                        }
                        else if (str == "video")
                        {
                            MediaType = Global._enumMediaType.MediaVideo;                            
                            break;                            
                        }
                        else if (str == "image")
                        {
                            MediaType = Global._enumMediaType.MediaPhoto;                            
                            break;                            
                        }
                    }

                    // MIME 타입이 이상한 기종을 위하여 확장자로 2중체크
                    if (MediaType == Global._enumMediaType.MediaEtc)
                    {
                        MediaType = Global.GetMediaType(strUrl);
                    }

                    // Shows the play indicator on the list item.
                    SelectedMedia.PlayVisibility = Visibility.Visible;
                }
                else if (PlayMode == PlayerMode.DMR_PLAYER)
                {
                    // Same MIME test for DMR content; without a MIME type, or with an unknown one,
                    // the URL decides.
                    MediaType = Global._enumMediaType.MediaEtc;
                    if (AVTransportParam.mime != null && AVTransportParam.mime.Length > 0)
                    {
                        string[] mime = AVTransportParam.mime.Split('/');
                        foreach (string str in mime)
                        {
                            if (str == "audio")
                            {
                                MediaType = Global._enumMediaType.MediaSound;                                
                                break;
                            }
                            else if (str == "video")
                            {
                                MediaType = Global._enumMediaType.MediaVideo;                                
                                break;                                
                            }
                            else if (str == "image")
                            {
                                MediaType = Global._enumMediaType.MediaPhoto;                                
                                break;                                
                            }
                        }
                    }
                    else
                    {
                        MediaType = Global.GetMediaType(strUrl);
                    }

                    if (MediaType == Global._enumMediaType.MediaEtc)
                    {
                        MediaType = Global.GetMediaType(strUrl);
                    }
                }
                else
                    MediaType = Global.GetLocalMediaType(_filePath);


                Global.DebugLog("MEDIA TYPE = " + MediaType);
                // Unknown media stops here with an error popup and nothing is downloaded.
                if (MediaType == Global._enumMediaType.MediaEtc)
                {
                    //INFO : 재생이 불가능한 파일인 경우 재생 하지 않도록 수정.                        
                    PlayFailed();
                    return;
                }                
                #endregion

                // Non-audio media turns off the spectrum view and clears its image, on the UI
                // thread because these are bound UI values.
                if (MediaType != Global._enumMediaType.MediaSound)
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        dlnaPlayer.setPlayerControlVisualization(false);
                        PlayerInfo.SpecSource = null;
                    }));
                    
                }
                
                
                // The display title uses the original text, falling back to the unknown-title
                // resource when none was sent.
                if (!string.IsNullOrEmpty(strText))
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => { PlayerInfo.ItemTitle = strText; }));
                }
                else
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => { PlayerInfo.ItemTitle = Res.CMN_UnknownTitle; }));

                // 긴급 - RefreshDownload 를 재생 중일때 날리면 재생 경로가 없기 때문에 캡쳐하지 못한다.
                if (!Directory.Exists(DownloadPath))
                    Directory.CreateDirectory(DownloadPath);

                // Switches the visible view (image, video or none) before downloading, so the
                // loading view is shown in the right place.
                SetMediaType(MediaType);

                if (MediaType == Global._enumMediaType.MediaVideo)
                {
                    // The size check chooses its source in turn: the list item's size for server
                    // items, the DIDL metadata size, then an HTTP request when the metadata has no
                    // size.
                    Int64 nContentsSize = 0;
                    #region Check Contents
                    if (PlayMode == PlayerMode.DMP_PLAYER && SelectedMedia != null)
                    {
                        nContentsSize = SelectedMedia.FileSizeValue;
                    }
                    else
                    {
                        Util.DIDL didl = new Util.DIDL(AVTransportParam.meta);
                        if (didl.SIZE == 0)
                            nContentsSize = GetContentSize(_fileUrl);
                        else
                            nContentsSize = didl.SIZE;
                    }

                    // Size 0 means the size could not be learned; FailedMovieDownload(1) shows a
                    // disconnect error and stops.
                    if (nContentsSize == 0)
                    {
                        FailedMovieDownload(1);
                        return;
                    }
                    Int64 nFreeByte = Global.GetFreeSpace(DownloadPath);
                    // Blocks video larger than or equal to the free space on the download drive,
                    // e.g. 2 GB content with 1.5 GB free gives FailedMovieDownload(2).
                    if (nContentsSize >= nFreeByte)
                    {
                        FailedMovieDownload(2);
                        return;
                    }
                    #endregion

                    // Copy SubTitle and SetCaption
                    PlayerInfo.SubTitlePath = _dlnaReciever.DownloadSubtitle(_fileUrl, strTitleTemp);
                }
                else
                {
                    PlayerInfo.SubTitlePath = "";
                }

                // Controls are disabled (showing the loading view for video) and the state goes to
                // Transitioning before playback starts.
                SetEnableControl(false);
                SetPlayState(Global._enumPlayState.StateTransitioning);

                // 동영상인경우 쓰레드로 재생
                if (MediaType == Global._enumMediaType.MediaVideo)
                {                    
                    // Video starts on a background thread so this method returns while the source
                    // is opened; the thread is a background thread so it does not keep the process
                    // alive.
                    _downloadThread = new Thread(DownloadThread);
                    _downloadThread.IsBackground = true;                    
                    _downloadThread.Start();
                }    
                else
                {
                    // Non-video media is handed to the receiver to download from _fileUrl into
                    // _filePath; this method does not itself start playback in that case.
                    _dlnaReciever.DownMediaFile(_fileUrl, _filePath);
                }
            }
            catch (Exception ex)
            {
                // Any exception re-enables the controls so the UI is not left in the loading
                // state.
                Global.DebugLog(ex.ToString());
                SetEnableControl(true);
            }
        }

        /// <summary>
        /// Handles a repeated play request for the current item: paused media resumes through
        /// PlayMediaByPlayer, playing audio jumps back to position 0, and a playing photo or video
        /// is left as it is.
        /// </summary>
        private void PlaySameMedia()
        {
            if (PlayState == Global._enumPlayState.StatePause)
            {
                PlayMediaByPlayer();
            }
            else if (PlayState == Global._enumPlayState.StatePlay)
            {
                if (MediaType == Global._enumMediaType.MediaSound)
                {
                    SetPosition(0);
                }
            }
        }

        /// <summary>
        /// Common failure path: marks the list item unplayable (local and server modes, which
        /// expect PlayingMedia to be set), stops playback, re-enables controls, leaves full screen,
        /// then shows a modal error on the UI thread.
        /// </summary>
        public void PlayFailed()
        {
            try
            {   
                if (PlayMode != PlayerMode.DMR_PLAYER && PlayMode != PlayerMode.ETC_PLAYER)
                    PlayingMedia.IsPlayable = false;

                StopMedia(false);
                SetEnableControl(true);

                // 전체화면 상태일 경우 팝업에러가 나오지 않아 전체화면 해재처리
                if (PlayerInfo.FullScreen)
                {
                    FullScreenPlayer();
                }

                // Invoke blocks until the message box call has run; errors while showing it are
                // only logged.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        try
                        {
                            String strErrMsg = Res.VCW_NOT_SUPPORT_FILES;                            
                            String strErrTitle = Res.CMN_Fail_play;
                            WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), 
                                UI.Dialogs.TypedMessagePanel.MessageType.Error, strErrMsg, strErrTitle, UI.Dialogs.MessageBoxOption.OkOption);
                        }
                        catch (Exception ex)
                        {
                            Global.DebugLog(ex.ToString());
                        }

                    }));
                
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Asks the server for the content length with a 3-second timeout and default credentials.
        /// It returns response.ContentLength (HttpWebResponse reports -1 when the header is
        /// absent), or 0 when any exception occurs.
        /// </summary>
        private Int64 GetContentSize(string strUri)
        {
            Global.DebugLog("GetContentSize(ENTER)");
            Int64 uSize = 0;
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(strUri);

                req.Credentials = CredentialCache.DefaultCredentials;
                req.Timeout = 3000;

                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                uSize = response.ContentLength;

                // The body is never read; closing the response releases the connection right away.
                response.Close();
                Global.DebugLog("Media Content size=" + uSize);
            }
            catch (WebException ex)
            {
                Global.DebugLog(ex.Message);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
            Global.DebugLog("GetContentSize(EXIT)");
            return uSize;
        }

        /// <summary>
        /// Shows the error for a failed video start and stops playback. Code 1 reports a lost
        /// connection (unknown size), code 2 a full disk; any other code only stops.
        /// </summary>
        private void FailedMovieDownload(int nCode)
        {
            try
            {
                DLNA.View.DLNAMainWindow window = DLNA.DLNAWidget.GetMainView();
                if (nCode == 1)
                {
                    WidgetEventAgent.MessageBoxPopup(window, 
                        UI.Dialogs.TypedMessagePanel.MessageType.Error, Res.CHW_Msg_disconnect, 
                        Res.FWD_MSG_ERROR_DL, UI.Dialogs.MessageBoxOption.OkOption);
                }
                else if (nCode == 2)
                {
                    WidgetEventAgent.MessageBoxPopup(window, 
                        UI.Dialogs.TypedMessagePanel.MessageType.Error, Res.CMN_Toast_Transfer_Failed_FullDisk, 
                        Res.FWD_MSG_ERROR_DL, UI.Dialogs.MessageBoxOption.OkOption);
                }
                StopMedia(false);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Entry of the video thread. Emptying _filePath makes SetSource use _fileUrl, so the video
        /// streams from the URL instead of a downloaded file, and PlayMediaByPlayer skips its path
        /// check for non-local video.
        /// </summary>
        private void DownloadThread()
        {
            Global.DebugLog("DownloadThread(ENTER)");

            if (MediaType == Global._enumMediaType.MediaVideo)
            {
                _filePath = "";
                SetSource(_filePath, _fileUrl);
                PlayMediaByPlayer();
            }
            Global.DebugLog("DownloadThread(EXIT)\n");
        }
        #endregion

        #region Player Set
        /// <summary>
        /// Shows the view that matches the media type on the UI thread and stores the type name in
        /// PlayerInfo. MediaEtc leaves the views unchanged.
        /// </summary>
        public void SetMediaType(Global._enumMediaType nType)
        {
            if (nType != Global._enumMediaType.MediaEtc)
            {
                PlayerInfo.MediaType = nType.ToString ();
                switch (nType)
                {
                    case Global._enumMediaType.MediaPhoto :                        
                        {
                            // Photo: image view visible, title tab checked, equalizer off and the
                            // spectrum tab disabled, since there is no audio to analyse.
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                            {
                                PlayerInfo.PlayerWindowVisibility = Visibility.Visible;

                                dlnaPlayer.ui_ImageView.Visibility = Visibility.Visible;
                                dlnaPlayer.ui_VideoView.Visibility = Visibility.Hidden;
                                dlnaPlayer.ui_spnMainImgNavi.Visibility = Visibility.Hidden;

                                dlnaPlayer.playerControl.ui_rdbTitle.IsChecked = true;
                                PlayerInfo.IsEqualizer = false;
                                dlnaPlayer.playerControl.ui_rdbSpectrum.IsChecked = false;
                                dlnaPlayer.playerControl.ui_rdbSpectrum.IsEnabled = false;                        
                            }));
                            break;
                        }
                    case Global._enumMediaType.MediaSound:
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                            {
                                // Audio: full screen is left first because the player window is
                                // collapsed for audio.
                                if (PlayerInfo.FullScreen)
                                    FullScreenPlayer();
                                PlayerInfo.PlayerWindowVisibility = Visibility.Collapsed;

                                dlnaPlayer.ui_ImageView.Visibility = Visibility.Hidden;
                                dlnaPlayer.ui_VideoView.Visibility = Visibility.Hidden;
                                dlnaPlayer.ui_spnMainImgNavi.Visibility = Visibility.Hidden;
                            }));
                            break;
                        }
                    case Global._enumMediaType.MediaVideo:
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                            {
                                PlayerInfo.PlayerWindowVisibility = Visibility.Visible;

                                dlnaPlayer.ui_VideoView.Visibility = Visibility.Visible;
                                dlnaPlayer.ui_ImageView.Visibility = Visibility.Hidden;
                                dlnaPlayer.ui_spnMainImgNavi.Visibility = Visibility.Hidden;

                                dlnaPlayer.playerControl.ui_rdbTitle.IsChecked = true;
                                PlayerInfo.IsEqualizer = false;
                                dlnaPlayer.playerControl.ui_rdbSpectrum.IsChecked = false;
                                dlnaPlayer.playerControl.ui_rdbSpectrum.IsEnabled = false;
                            }));
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Replaces the selection and mode together. A placeholder element is created when nothing
        /// is selected so there is an object to lock on; the lock is taken on the item held before
        /// the swap.
        /// </summary>
        public void SetSelectedMedia(MediaElement me, PlayerMode playerMode)
        {
            if (SelectedMedia == null)
                SelectedMedia = new MediaElement();

            lock (SelectedMedia)
            {
                SelectedMedia = me;
                PlayMode = playerMode;
            }

            // Only logs when the selection differs right after the swap, i.e. another thread
            // changed it in between.
            if (me != SelectedMedia)
                Debug.WriteLine("Error selected item for Lock");
        }       
        #endregion

        #region Player SETTING

        /// <summary>
        /// Loads the current source into the engine for its media type. Returns early when both
        /// path and URL are empty; photos are loaded later by LoadImage, and unknown types switch
        /// the state to Stop.
        /// </summary>
        public void SetSource(string filePath, string fileUrl)
        {
            Global.DebugLog("PlayerManager.SetSource(ENTER)");

            try
            {       
                _filePath = filePath;
                _fileUrl = fileUrl;

                if (string.IsNullOrEmpty(_filePath) && string.IsNullOrEmpty(_fileUrl))
                {
                    Global.DebugLog("File path is empty");
                    return;
                }

                Global.DebugLog("SetSource() - path : " + _filePath);

                switch (MediaType)
                {
                    case Global._enumMediaType.MediaPhoto:
                        {
                            break;
                        }

                    case Global._enumMediaType.MediaSound:
                        {
                            try
                            {                                

                                // A length of 0 or less means the engine cannot read the file, so
                                // playback fails before the source is set.
                                if (dlnaPlayer._bassManager.GetMusicLength(_filePath) <= 0)
                                {
                                    PlayFailed();
                                    return;
                                }

                                if (dlnaPlayer._bassManager.SetSource(_filePath))
                                {
                                    // The engine's duration is scaled by 1000 into MediaDuration,
                                    // e.g. 215.4 gives 215400; the text form comes straight from
                                    // the engine.
                                    double totalTime = dlnaPlayer._bassManager.GetDuration();
                                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                    {
                                        PlayerInfo.MediaDuration = (long)(totalTime * 1000);
                                        PlayerInfo.StringDuration = dlnaPlayer._bassManager.GetDurationString();
                                    }));
                                }
                            }
                            catch (Exception ex)
                            {
                                Global.DebugLog(ex.ToString());
                                PlayFailed();
                                return;
                            }

                            break;
                        }

                    case Global._enumMediaType.MediaVideo:
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                            {

                                // A local path wins over the URL; DownloadThread empties the path
                                // so remote video streams from the URL.
                                if (_filePath.Length > 0)
                                {
                                    dlnaPlayer._videoView.Source = new Uri(_filePath);
                                }
                                else
                                {
                                    dlnaPlayer._videoView.Source = new Uri(_fileUrl);
                                }
                                // Screen ratio 0 is the default ratio; the menu and SetScreenRatio
                                // use 1 and 2 for the other settings.
                                dlnaPlayer._videoView.ScreenRatio = 0;
                            }));
                            break;
                        }

                    default:
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                            {
                                SetPlayState(Global._enumPlayState.StateStop);
                            }));
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }  
            
            Global.DebugLog("PlayerManager.SetSource(EXIT)");

        }

        /// <summary>
        /// Clears duration, buffering and the time labels; the writes are bracketed by
        /// IsChangedInPlay true and false, the same pattern used wherever this class changes
        /// position values in code.
        /// </summary>
        void ResetPositionOfPlayInfo()
        {
            PlayerInfo.IsChangedInPlay = true;
            PlayerInfo.MediaDuration = 0;
            PlayerInfo.BufferingPosition = 0;
            PlayerInfo.IsChangedInPlay = false;
            PlayerInfo.StringDuration = "00:00";
            PlayerInfo.StringPosition = "00:00";
        }

        /// <summary>
        /// Central state change. In DMR mode it reports every state to the renderer stack; in other
        /// modes only Stop is reported and the play indicator and slideshow follow the state. Stop
        /// also resets the UI, clears _oldMode and re-enables controls, and in every case the new
        /// state is stored and sent to the receiver and the play button.
        /// </summary>
        public void SetPlayState(Global._enumPlayState nState)
        {
            try
            {
                if (PlayMode == PlayerMode.DMR_PLAYER)
                {
                    if (nState == Global._enumPlayState.StatePlay)
                    {
                        // Maps the player state to the renderer transport state: Play to PLAYING,
                        // Pause to PAUSED_PLAYBACK, Transitioning to TRANSITIONING, anything else
                        // to STOPPED.
                        DRAPICallBacks.g_ts = dmr_avts_tstate_t.TS_PLAYING;
                    }
                    else if (nState == Global._enumPlayState.StatePause)
                    {
                        DRAPICallBacks.g_ts = dmr_avts_tstate_t.TS_PAUSED_PLAYBACK;
                    }
                    else if (nState == Global._enumPlayState.StateTransitioning)
                    {
                        DRAPICallBacks.g_ts = dmr_avts_tstate_t.TS_TRANSITIONING;
                    }
                    else
                    {
                        DRAPICallBacks.g_ts = dmr_avts_tstate_t.TS_STOPPED;
                    }

                    DmrManager.Instance.DMRHelper.DMR_UPDATE_AVTS_TSTATE(0, DRAPICallBacks.g_ts);

                    // DMR playback has no list item to track, so the playing item is cleared for
                    // every state.
                    if (PlayingMedia != null)
                        PlayingMedia.PlayVisibility = Visibility.Collapsed;
                    PlayingMedia = null;
                }
                else
                {
                    if (nState == Global._enumPlayState.StateStop)
                    {
                        DRAPICallBacks.g_ts = dmr_avts_tstate_t.TS_STOPPED;

                        DmrManager.Instance.DMRHelper.DMR_UPDATE_AVTS_TSTATE(0, DRAPICallBacks.g_ts);

                        if (PlayingMedia != null)
                            PlayingMedia.PlayVisibility = Visibility.Collapsed;
                        // With RepeatOne the playing item is kept after a stop so
                        // StopMediaByPlayer can play it again.
                        if (PlayerInfo.RepeatMode != Global._enumRepeatMode.RepeatOne)
                        {
                            PlayingMedia = null;
                        }
                    }
                    else if (nState == Global._enumPlayState.StatePlay)
                    {
                        // PlayState still holds the old value here, so this detects a photo
                        // resuming from pause; the slideshow restarts only in RepeatAll.
                        if (MediaType == Global._enumMediaType.MediaPhoto)
                        {
                            if (PlayState == Global._enumPlayState.StatePause)
                            {
                                if (PlayerInfo.RepeatMode == Global._enumRepeatMode.RepeatAll)
                                    dlnaPlayer._timerSlideShow.Start();
                            }
                        }

                        // In local and server modes a playing item must be set before Play; a null
                        // item throws and skips the rest, which the catch only logs.
                        PlayingMedia.PlayVisibility = Visibility.Visible;
                    }
                    else if (nState == Global._enumPlayState.StatePause)
                    {
                        dlnaPlayer._timerSlideShow.Stop();
                        if (PlayingMedia != null)
                            PlayingMedia.PlayVisibility = Visibility.Collapsed;
                    }
                }

                if (nState == Global._enumPlayState.StateStop)
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        ResetPositionOfPlayInfo();
                        PlayerInfo.ItemTitle = "";                       
                        
                        // Clearing _oldMode after a stop means the next play request never takes
                        // the same-media shortcut.
                        PlayerManager.Instance._oldMode = PlayerMode.ETC_PLAYER;
                    }));

                    Instance.SetEnableControl(true);
                    dlnaPlayer._timerSlideShow.Stop();
                }

                // The state is written after the mode-specific checks above, which need the old
                // value.
                PlayState = nState;
                _dlnaReciever.MediaPlayState(nState);

                SetPlayButtonState(nState);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Play shows the button as playing; Pause, Transitioning and Stop show it as not playing,
        /// and Stop also moves the slider back to 0.
        /// </summary>
        public void SetPlayButtonState(Global._enumPlayState nState)
        {
            if (nState == CalleVex.Widget.DLNA.Global._enumPlayState.StatePlay)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => { PlayerInfo.PlayButtonState = true; }));
            }
            else if (nState == CalleVex.Widget.DLNA.Global._enumPlayState.StatePause)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    PlayerInfo.PlayButtonState = false;
                }));
            }
            else if (nState == Global._enumPlayState.StateTransitioning)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    PlayerInfo.PlayButtonState = false;
                }));
            }
            else if (nState == Global._enumPlayState.StateStop)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    PlayerInfo.PlayButtonState = false;
                    PlayerInfo.IsChangedInPlay = true;
                    PlayerInfo.MediaPosition = 0;
                    PlayerInfo.IsChangedInPlay = false;
                }));            
            }
        }

        /// <summary>
        /// Starts or resumes the engine for the current media type. It returns when already playing
        /// or when no local path is available (remote video may run without one), then reports
        /// success through SetPlayState or failure through PlayFailed.
        /// </summary>
        public void PlayMediaByPlayer()
        {
            Global._enumMediaType TypeTemp = MediaType;
            PlayerInfo.MediaType = MediaType.ToString();
            
            // 이미 재생중이면 return
            if (PlayState == Global._enumPlayState.StatePlay)
                return;
            if (PlayMode == PlayerMode.LOCAL_PLAYER)
            {
                if (!(_filePath.Length > 0))
                {
                    return;
                }
            }
            else
            {
                // Remote video may stream from _fileUrl with an empty path; every other remote
                // type needs the downloaded file.
                if (TypeTemp != Global._enumMediaType.MediaVideo)
                {
                    if (!(_filePath.Length > 0))
                    {
                        return;
                    }
                }
            }

            bool bTimer = false;
            bool bSuccess = true;

            try
            {
                switch (MediaType)
                {
                    case Global._enumMediaType.MediaPhoto:
                        {
                            // A photo is loaded only when starting; resuming from pause keeps the
                            // picture already shown.
                            if (PlayState == Global._enumPlayState.StateStop ||
                                 PlayState == Global._enumPlayState.StateTransitioning)
                            {
                                dlnaPlayer._NavigationClosed = false;
                                if (!LoadImage(_filePath))
                                {
                                    bSuccess = false;
                                    Global.DebugLog("Failed image load.");
                                }
                            }
                            break;
                        }

                    case Global._enumMediaType.MediaSound:
                        {
                            bTimer = true;
                            // Volume is applied before Play so a muted player starts silent.
                            if (!PlayerInfo.IsMute)
                                dlnaPlayer._bassManager.SetVolume(PlayerInfo.MediaVolume);
                            else
                                dlnaPlayer._bassManager.SetVolume(0);

                            if (!dlnaPlayer._bassManager.Play())
                                bSuccess = false;

                            break;
                        }

                    case Global._enumMediaType.MediaVideo:
                        {
                            // Invoke runs the lambda synchronously on the UI thread, so bTimer is
                            // set before it is read below.
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                {
                                    MediaType = Global._enumMediaType.MediaVideo;

                                    // When resuming from pause, captions continue from where they
                                    // were paused.
                                    if (PlayState == Global._enumPlayState.StatePause)
                                    {
                                        if (videoPlayerManager.Caption != null && videoPlayerManager.Caption.IsSubtitleFile())
                                            videoPlayerManager.Caption.CaptionPlay();
                                    }

                                    bTimer = true;
                                    if (!PlayerInfo.IsMute)
                                        dlnaPlayer._videoView.Volume = PlayerInfo.MediaVolume;
                                    else
                                        dlnaPlayer._videoView.Volume = 0;

                                    dlnaPlayer._videoView.Play();
                                    if (VideoState != Global._enVideoState.VideoOpened)
                                    {
                                        VideoState = Global._enVideoState.VideoPlayReq;                                    
                                    }

                                }));
                            break;
                        }
                }

                // 플레이에 성공하면 
                if (bSuccess)
                {
                    if (PlayState == Global._enumPlayState.StateTransitioning ||
                        PlayState == Global._enumPlayState.StateStop)
                    {
                        // From Stop or Transitioning only photo and audio are switched to Play
                        // here; a video's state is left unchanged by this method. From Pause every
                        // type goes to Play.
                        if (MediaType != Global._enumMediaType.MediaVideo)
                            SetPlayState(Global._enumPlayState.StatePlay);
                    }
                    else
                    {
                        SetPlayState(Global._enumPlayState.StatePlay);
                    }

                    // The 100 ms position timer runs only for audio and video.
                    if (bTimer)
                    {
                        dlnaPlayer._timerHandler.Start();
                    }
                }
                // 플레이가 실패하면 정지시켜서 초기화 하고 UI에 알린다.
                else
                {                    
                    PlayFailed();
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Dispatches a play request by mode: local items by path, server items by URI, DMR content
        /// by the transport parameters; a missing source fails (or, locally, just resets the play
        /// button), and ETC_PLAYER does nothing.
        /// </summary>
        public void PlayMedia()
        {
            try
            {
                switch (PlayMode)
                {
                    case PlayerMode.LOCAL_PLAYER:
                        {
                            _fileUrl = "";

                            if (SelectedMedia != null && !String.IsNullOrEmpty(SelectedMedia.ItemPath))
                            {
                                _filePath = SelectedMedia.ItemPath;
                                PlayLocalMedia(_filePath);
                            }
                            else
                                PlayerInfo.PlayButtonState = false;
                            
                            break;
                        }
                    case PlayerMode.DMP_PLAYER:
                        {
                            if (!string.IsNullOrEmpty(SelectedMedia.ItemUri))
                            {
                                PlayExternMedia(SelectedMedia.ItemUri, SelectedMedia.Title);
                            }
                            else
                                PlayFailed();
                            break;
                        }
                    case PlayerMode.DMR_PLAYER:
                        {
                            string strUrl = Instance.AVTransportParam.uri;
                            string strTitle = Instance.AVTransportParam.title;
                            if (!string.IsNullOrEmpty(strUrl))
                            {
                                PlayExternMedia(strUrl, strTitle);
                            }
                            else
                                PlayFailed();
                            break;
                        }
                    case PlayerMode.ETC_PLAYER:
                        {
                            // do nothing
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog("Fail to Play Media.\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Plays a file on disk. It stops any remote download, resumes or restarts the same file,
        /// stops a different one, refuses .mkv and empty files, sets title and type, finds a
        /// subtitle for video, then loads and starts it.
        /// </summary>
        private void PlayLocalMedia(string strPath)
        {
            dlnaPlayer._timerClose.Stop();

            // The existence check only logs; a missing file shows up later as a load or play
            // failure.
            if (!ContentListViewModel.Instance.CheckFileExist(SelectedMedia))
            {
                Global.DebugLog("File이 존재하지 않습니다.");
            }

            // A remote download from the previous item is stopped, since a local file needs none.
            if (_downloadThread != null)
            {
                if (_downloadThread.IsAlive)
                {
                    _downloadThread.Abort();
                }
            }

            _dlnaReciever.SetClose();

            // 재생중이면 같은 파일 체크 원도우 파일인경우
            if (PlayState != Global._enumPlayState.StateStop)
            {
                // The same path while active takes the resume or restart shortcut instead of
                // reloading.
                if (strPath.Equals(_oldPlaySource))
                {
                    PlaySameMedia();
                    return;
                }

                // 재생중이지만 다른 파일이면 진행중인것 삭제
                if (PlayState != Global._enumPlayState.StateStop)
                {
                    PlayerManager.Instance.StopMedia(false);
                }
            }

            PlayingMedia = SelectedMedia;

            #region MKV 예외처리
            // Extension check on the real file path; ".mkv" and ".x-mkv" are refused with an error
            // popup.
            if (Path.GetExtension(strPath).ToLower().Equals(".mkv") || Path.GetExtension(strPath).ToLower().Equals(".x-mkv"))
            {
                PlayFailed();
                return;
            }
            #endregion

            // Case 2 : 선택된 파일명의 사이즈가 0 경우
            if (SelectedMedia.FileSizeValue <= 0)
            {
                PlayFailed();
                return;
            }

            #region Check Content length
            // 파일명이 없을 경우 파일 Path에서 제목을 만든다.
            if (String.IsNullOrEmpty(PlayingMedia.title))
            {
                    // Without an item title the file name without extension is shown, e.g.
                    // "C:\Music\song.mp3" gives "song".
                    PlayerInfo.ItemTitle = Path.GetFileNameWithoutExtension(strPath);
            }
            else
            {
                    PlayerInfo.ItemTitle = PlayingMedia.title;
            }

            #endregion

            // Recorded only after the checks pass, so a refused file never counts as the same
            // media.
            _oldMode = PlayMode;

            _fileUrl = "";
            _filePath = strPath;

            _oldPlaySource = strPath;

            #region Select type of media
            

            #region MIME 타입 확인 : DLNA

            // The list item's own type information decides first; the file extension is used only
            // when that gives MediaEtc.
            MediaType = Global._enumMediaType.MediaEtc;
            if (PlayingMedia != null)
            {
                MediaType = Global.GetDLNAMediaType(PlayingMedia);
            }
            #endregion

            // MIME 타입이 이상한 기종을 위하여 확장자로 2중체크
            if (MediaType == Global._enumMediaType.MediaEtc)
            {
                MediaType = Global.GetLocalMediaType(strPath);
            }
            
            if (MediaType == Global._enumMediaType.MediaVideo)
            {
                // Only video looks for a subtitle next to the file; other types clear the path so
                // no stale subtitle is shown.
                PlayerInfo.SubTitlePath = FindSubtitle(strPath);
            }
            else
            {
                PlayerInfo.SubTitlePath = "";
            }
            #endregion

            // set to view mode
            SetMediaType(MediaType); 
            if (MediaType != Global._enumMediaType.MediaSound)
            {
                dlnaPlayer.setPlayerControlVisualization(false);
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    PlayerInfo.SpecSource = null;
                }));
            }

            // Controls are disabled during loading; photo and audio re-enable them right after
            // starting.
            SetEnableControl(false);
            SetSource(strPath, _fileUrl);
            PlayMediaByPlayer();
            if (MediaType == Global._enumMediaType.MediaPhoto|| MediaType == Global._enumMediaType.MediaSound)
                SetEnableControl(true);

            // Remembers the played file; DeletePlayFile and replay under RepeatOne use this path.
            _playFilePath = strPath;

                
        }

        /// <summary>
        /// Looks for a subtitle with the same base name, trying the listed extensions in order and
        /// returning the first file that exists, or "" when none does. For "D:\v\movie.avi" it
        /// checks "D:\v\movie.srt", then "D:\v\movie.sub", and so on.
        /// </summary>
        private string FindSubtitle(string strPath)
        {
            string strresult = "";
            string strFile = strPath.Substring(0, strPath.LastIndexOf(@".") + 1);
            foreach (string strExt in new string[] { "srt", "sub", "smi", "psb", "ssa", "ass", "idx", "usf", "xss", "txt", "ssf" })
            {
                string strSubFileName = strFile + strExt;
                if (File.Exists(strSubFileName))
                {
                    strresult = strSubFileName;
                    break;
                }
            }
            return strresult;
        }

        /// <summary>
        /// Pauses the engine of the current media type and stops the position timer, then sets
        /// Pause through SetPlayState. Photos have no engine to pause, but the state change still
        /// stops the slideshow.
        /// </summary>
        public void PauseMedia()
        {
            try
            {
                Global._enumPlayState oldPlayState = PlayState;
                Global._enumMediaType MediaTypeTemp = MediaType;
                switch (MediaType)
                {
                    case Global._enumMediaType.MediaPhoto:
                        {
                            break;
                        }

                    case Global._enumMediaType.MediaSound:
                        {
                            dlnaPlayer._bassManager.Pause();
                            dlnaPlayer._timerHandler.Stop();
                            break;
                        }

                    case Global._enumMediaType.MediaVideo:
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                            {
                                dlnaPlayer._videoView.Pause();

                                if (videoPlayerManager.Caption != null && videoPlayerManager.Caption.IsSubtitleFile())
                                    videoPlayerManager.Caption.CaptionPause();
                            }));
                        
                            dlnaPlayer._timerHandler.Stop();
                            break;
                        }
                }

                SetPlayState(Global._enumPlayState.StatePause);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }

        }

        /// <summary>
        /// Reports a broken download: playback stops and a disconnect message is shown. BeginInvoke
        /// queues the work, so the caller returns without waiting for the UI thread.
        /// </summary>
        public void FailedDownload()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {

                try
                {   
                    StopMedia(false);

                    String strErrMsg = Res.CHW_Msg_disconnect;
                    String strErrTitle = Res.CMN_Fail_play;
                    
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), 
                        UI.Dialogs.TypedMessagePanel.MessageType.Error, strErrMsg, strErrTitle, UI.Dialogs.MessageBoxOption.OkOption);
                }
                catch (Exception ex)
                {
                    Global.DebugLog(ex.ToString());
                }
            }));

        }

        /// <summary>
        /// Stops the current media and resets the views. With bClose false the stop goes through
        /// SetPlayState; with true only PlayState is written. Downloaded files of server or DMR
        /// items are deleted, and position, slider and _filePath are reset at the end.
        /// </summary>
        public void StopMedia(bool bClose)
        {
            // 플레이어 종료
            try
            {
                bool bFree = false;
                // _oldMode is captured first because SetPlayState(StateStop) inside the cases
                // resets it to ETC_PLAYER, which would change the delete decision.
                PlayerMode oldMode = this._oldMode;

                switch (MediaType)
                {
                    case Global._enumMediaType.MediaPhoto:
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(()=>                                                                
                            {
                                // Outside DMR the player window is hidden at once; after DMR
                                // content it stays visible and the close timer hides it 5 s later.
                                if (oldMode != PlayerMode.DMR_PLAYER)
                                {
                                    if (PlayerInfo.PlayerWindowVisibility == Visibility.Visible)
                                        PlayerInfo.PlayerWindowVisibility = Visibility.Collapsed;
                                }
                                else
                                {
                                    dlnaPlayer._timerClose.Start();
                                }

                                // Clears the picture and resets pan offsets, size and margins so
                                // the next image starts centred with no leftover drag.
                                dlnaPlayer._imageView.Source = null;

                                dlnaPlayer.ui_imgCurrViewNavigator.Source = null;
                                dlnaPlayer._ptImageMoving.X = 0;
                                dlnaPlayer._ptImageMoving.Y = 0;
                                dlnaPlayer._ptNaviDragStart.X = 0;
                                dlnaPlayer._ptNaviDragStart.Y = 0;

                                dlnaPlayer._imageView.Width = 0;
                                dlnaPlayer._imageView.Height = 0;
                                dlnaPlayer._imageView.Margin = new Thickness(0, 0, 0, 0);

                                dlnaPlayer.ui_spnMainImgNavi.Margin = new Thickness(0, 0, 0, 0);

                                if (PlayerInfo.FullScreen)
                                {
                                    FullScreenPlayer();
                                }

                                if (!bClose)
                                    SetPlayState(Global._enumPlayState.StateStop);
                                else
                                    PlayState = Global._enumPlayState.StateStop;

                                //삭제 처리   
                                if (
                                    oldMode == PlayerMode.DMR_PLAYER ||
                                    oldMode == PlayerMode.DMP_PLAYER
                                    )
                                {
                                    DeletePlayFile();
                                }
                                
                                bFree = true;
                            }));
                            break;
                        }

                    case Global._enumMediaType.MediaSound:
                        {                            
                            // The engine's Stop result decides whether the downloaded audio file
                            // may be deleted.
                            bFree = dlnaPlayer._bassManager.Stop();

                            if (!bClose)
                                SetPlayState(Global._enumPlayState.StateStop);
                            else
                                PlayState = Global._enumPlayState.StateStop;                            
                            
                            //삭제 처리      
                            if (
                                oldMode == PlayerMode.DMR_PLAYER ||
                                oldMode == PlayerMode.DMP_PLAYER
                                )
                            {
                                if (bFree)
                                {                                                                       
                                    DeletePlayFile();
                                }
                            }
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(()=>                                                                     
                            {
                                PlayerInfo.SpecSource = null;
                            }));
                            break;
                        }
                    
                    case Global._enumMediaType.MediaVideo:
                        {
                            // Video teardown runs on the UI thread; the element is rewound, closed
                            // and cleared before the file is deleted.
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                            {
                                if (dlnaPlayer != null)
                                {
                                    try
                                    {
                                        if (oldMode != PlayerMode.DMR_PLAYER)
                                        {
                                            if (PlayerInfo.PlayerWindowVisibility == Visibility.Visible)
                                                PlayerInfo.PlayerWindowVisibility = Visibility.Collapsed;
                                        }

                                        else
                                        {
                                            dlnaPlayer._timerClose.Start();
                                        }


                                        // [반복 테스트] Video 재생의 경우에 이 코드를 실행하지 않으면 Close가 되지 않아서 DeletePlayFile이 실패 하였다.
                                        dlnaPlayer._videoView.MediaPosition = 0;
                                        dlnaPlayer._videoView.Close();
                                        dlnaPlayer._videoView.ClearSurface();

                                        VideoState = Global._enVideoState.VideoCloseReq;


                                        if (PlayerInfo.FullScreen)
                                        {
                                            FullScreenPlayer();
                                        }

                                        // Captions are stopped and both caption text layers
                                        // emptied only when a subtitle file is loaded.
                                        if (videoPlayerManager.Caption != null && videoPlayerManager.Caption.IsSubtitleFile())
                                        {
                                            videoPlayerManager.Caption.CaptionStop();
                                            dlnaPlayer.ui_txtSmiView.Text = "";
                                            dlnaPlayer.ui_txtShadeSmiView.Text = "";
                                        }

                                        if (!bClose)
                                            SetPlayState(Global._enumPlayState.StateStop);
                                        else
                                            PlayState = Global._enumPlayState.StateStop;

                                        // Delay 주지 않으면 다운로드 파일을 삭제시 에러 발생
                                        System.Threading.Thread.Sleep(500);
                                        bFree = true;

                                        //삭제 처리   
                                        if (
                                            oldMode == PlayerMode.DMR_PLAYER ||
                                            oldMode == PlayerMode.DMP_PLAYER
                                            )
                                        {
                                            DeletePlayFile();
                                        }                                        
                                    }
                                    catch (Exception ex)
                                    {
                                        Global.DebugLog(ex.ToString());    
                                    }
                                }
                            }));
                            break;
                        }
                    default:
                        {
                            SetPlayState(Global._enumPlayState.StateStop);
                            break;
                        }
                }

                // Common reset for every type: position timer off, slider at 0, no current path
                // and no buffering shown.
                dlnaPlayer._timerHandler.Stop();
                dlnaPlayer._sliderPos = 0;
                _filePath = "";
                PlayerInfo.BufferingPosition = 0;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Handles the end of playback. _oldMode is cleared so a replay is not taken for the same
        /// media; outside DMR, RepeatOne plays the item again, RepeatAll moves to the next list
        /// item, and otherwise non-audio media leaves full screen.
        /// </summary>
        public void StopMediaByPlayer()
        {
            try
            {   
                _oldMode = PlayerMode.ETC_PLAYER;

                // 반복보기
                if (!(PlayMode == PlayerMode.DMR_PLAYER))
                {
                    if (PlayerInfo.RepeatMode == Global._enumRepeatMode.RepeatOne)
                    {
                        // Server items are replayed from their URI, which downloads again; local
                        // items replay from _playFilePath.
                        if (PlayMode == PlayerMode.DMP_PLAYER)
                        {
                            PlayExternMedia(PlayingMedia.ItemUri, PlayingMedia.Title);
                        }
                        else if (PlayMode == PlayerMode.LOCAL_PLAYER)
                        {
                            PlayLocalMedia(_playFilePath);
                        }
                    }
                    // 슬라이드쇼
                    else if (PlayerInfo.RepeatMode == Global._enumRepeatMode.RepeatAll)
                    {
                        ContentListViewModel.Instance.SetNext();
                    }
                    else
                    {
                        if (MediaType != Global._enumMediaType.MediaSound)
                        {
                            if (PlayerInfo.FullScreen)
                                FullScreenPlayer();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Applies mute to both engines whatever the media type: volume 0 when muted, otherwise the
        /// stored MediaVolume.
        /// </summary>
        public void MuteMedia()
        {
            try
            {
                double volume = PlayerInfo.MediaVolume;
                if (PlayerInfo.IsMute)//여기서 mute상태는 다음 상태
                {
                    volume = 0;
                }
                dlnaPlayer._bassManager.SetVolume(volume);

                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    dlnaPlayer._videoView.Volume = volume; 
                }));
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Deletes the last played file (and, outside local mode, its subtitle). RepeatOne keeps
        /// the file for the replay, and the file is also kept while it is still the active, playing
        /// one. On a failed delete the error is logged and _playFilePath keeps its value.
        /// </summary>
        public void DeletePlayFile()
        {
            Global.DebugLog("DeletePlayFile(START)");
            dlnaPlayer._timerDelete.Stop();

            if (PlayerInfo.RepeatMode == Global._enumRepeatMode.RepeatOne)
            {
                
                return;
            }

            // Skips when _playFilePath is the current _filePath and playback is active, or when
            // the file no longer exists.
            if ((_playFilePath.Length > 0 && _filePath.Equals(_playFilePath)
                && PlayState != Global._enumPlayState.StateStop) || !File.Exists(_playFilePath))
            {
                return;
            }
            Thread.Sleep(1);
            try
            {
                // Read-only files cannot be deleted, so attributes are reset first.
                File.SetAttributes(_playFilePath, FileAttributes.Normal);
                File.Delete(_playFilePath);
                _playFilePath = "";

                if (!(PlayMode == PlayerMode.LOCAL_PLAYER))
                {
                    // SMI 지운다
                    if (!string.IsNullOrEmpty(PlayerInfo.SubTitlePath) && File.Exists(PlayerInfo.SubTitlePath))
                        File.Delete(PlayerInfo.SubTitlePath);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Loads a picture into the image view. FileShare.ReadWrite allows opening a file another
        /// process still writes; OnLoad caching reads the pixels during EndInit so the stream can
        /// be closed at once, and freezing lets the bitmap built here be used on the UI thread. An
        /// empty path or any exception returns false.
        /// </summary>
        public bool LoadImage(string filePath)
        {
            Global.DebugLog("LoadImage(Start)");
            bool bResult = true;
            FileStream fileStream = null;
            try
            {   
                if (!(filePath.Length > 0))
                    return false; 

                fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                BitmapImage bImg = new BitmapImage();

                bImg.BeginInit();
                bImg.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bImg.CacheOption = BitmapCacheOption.OnLoad;
                bImg.StreamSource = fileStream;
                bImg.EndInit();

                if (bImg.CanFreeze) bImg.Freeze();

                fileStream.Close();
                fileStream.Dispose();
                

                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        dlnaPlayer._imageView.Source = bImg;
                        dlnaPlayer._imageView.DataContext = bImg;
                        dlnaPlayer._imageView.Stretch = Stretch.Fill;
                    }));
                // After the picture is set it is sized for the current fit mode, and outside DMR a
                // RepeatAll slideshow is started.
                if (bResult)
                {
                    CalcImageRect();

                    if (!(PlayMode == PlayerMode.DMR_PLAYER))
                    {
                        if (PlayerInfo.RepeatMode == Global._enumRepeatMode.RepeatAll)
                            dlnaPlayer._timerSlideShow.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                if (fileStream != null)
                {
                    Global.DebugLog("Close stream");
                    fileStream.Close();
                    fileStream.Dispose();
                }
                return false;
            }

            Global.DebugLog("LoadImage(END)");
            return bResult;
        }

        /// <summary>
        /// Sizes the image for dlnaPlayer._imageFit. Fit scales into the border minus twice the
        /// margin, keeping proportions; Half and Actual use 0.5 or 1 times the pixel size centred
        /// by margins. Example: 4000x3000 into 800x500 gives 800x600 first, then clamped to
        /// 666.7x500.
        /// </summary>
        public void CalcImageRect()
        {
            if (MediaType != Global._enumMediaType.MediaPhoto)
                return;

            dlnaPlayer._ptImageMoving.X = 0;
            dlnaPlayer._ptImageMoving.Y = 0;

            if (dlnaPlayer._imageFit == Global._enumFitMode.Fit)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                {
                                    if (dlnaPlayer._imageView.Source != null)
                                    {
                                        // Width and Height are reset to automatic first so the
                                        // previous explicit size does not carry into the
                                        // calculation.
                                        dlnaPlayer._imageView.Width = double.NaN;
                                        dlnaPlayer._imageView.Height = double.NaN;
                                        if (((BitmapSource)dlnaPlayer._imageView.Source).PixelWidth > ((BitmapSource)dlnaPlayer._imageView.Source).PixelHeight)
                                        {
                                            dlnaPlayer._imageView.Stretch = Stretch.Fill;
                                            dlnaPlayer._imageView.Height = ((BitmapSource)dlnaPlayer._imageView.Source).PixelHeight * ((dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin) / (double)((BitmapSource)dlnaPlayer._imageView.Source).PixelWidth);
                                            dlnaPlayer._imageView.Width = dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin;
                                        }
                                        else
                                        {
                                            dlnaPlayer._imageView.Stretch = Stretch.Fill;
                                            dlnaPlayer._imageView.Width = ((BitmapSource)dlnaPlayer._imageView.Source).PixelWidth * ((dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin) / (double)((BitmapSource)dlnaPlayer._imageView.Source).PixelHeight);
                                            dlnaPlayer._imageView.Height = dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin;
                                        }
                                        // A second pass clamps whichever side still overflows,
                                        // scaling the other side by the same ratio.
                                        if (dlnaPlayer._imageView.Width > dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin)
                                        {
                                            dlnaPlayer._imageView.Height *= (dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin) / dlnaPlayer._imageView.Width;
                                            dlnaPlayer._imageView.Width = dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin;
                                        }
                                        if (dlnaPlayer._imageView.Height > dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin)
                                        {
                                            dlnaPlayer._imageView.Width *= (dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin) / dlnaPlayer._imageView.Height;
                                            dlnaPlayer._imageView.Height = dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin;
                                        }
                                        dlnaPlayer._imageView.Margin = new Thickness(0, 0, 0, 0);
                                    }

                                }));
            }
            else
            {
                // Any fit mode other than Fit and Half uses factor 1 (actual pixels).
                double zoomFactor = 1.0;
                if (dlnaPlayer._imageFit == Global._enumFitMode.Half) zoomFactor = 0.5;

                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    if (dlnaPlayer._imageView.Source != null)
                    {
                        dlnaPlayer._imageView.Width = double.NaN;
                        dlnaPlayer._imageView.Height = double.NaN;
                        dlnaPlayer._imageView.Stretch = Stretch.Fill;
                        dlnaPlayer._imageView.Width = ((BitmapSource)dlnaPlayer._imageView.Source).PixelWidth * zoomFactor;
                        dlnaPlayer._imageView.Height = ((BitmapSource)dlnaPlayer._imageView.Source).PixelHeight * zoomFactor;
                        dlnaPlayer._imageView.Margin = new Thickness(0, 0, 0, 0);
                        // Equal margins centre the image, e.g. 500x400 in 800x500 gives 150 left
                        // and right, 50 top and bottom; a larger image gets negative margins and
                        // overflows both sides equally.
                        dlnaPlayer._imageView.Margin =
                            new Thickness(
                                (dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin - dlnaPlayer._imageView.Width) / 2,
                                (dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin - dlnaPlayer._imageView.Height) / 2,
                                (dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin - dlnaPlayer._imageView.Width) / 2,
                                (dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin - dlnaPlayer._imageView.Height) / 2
                                );
                        dlnaPlayer._imageView.UpdateLayout();
                    }
                }));    
            }
        }

        /// <summary>
        /// Same sizing as the parameterless form but with an explicit fit mode, so FullScreenPlayer
        /// can size for Fit before storing it in _imageFit.
        /// </summary>
        public void CalcImageRect(Global._enumFitMode fitMode)
        {
            if (MediaType != Global._enumMediaType.MediaPhoto)
                return;

            dlnaPlayer._ptImageMoving.X = 0;
            dlnaPlayer._ptImageMoving.Y = 0;

            if (fitMode == Global._enumFitMode.Fit)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                {
                                    if (dlnaPlayer._imageView.Source != null)
                                    {
                                        dlnaPlayer._imageView.Width = double.NaN;
                                        dlnaPlayer._imageView.Height = double.NaN;

                                        if (((BitmapSource)dlnaPlayer._imageView.Source).PixelWidth > ((BitmapSource)dlnaPlayer._imageView.Source).PixelHeight)
                                        {
                                            dlnaPlayer._imageView.Stretch = Stretch.Fill;
                                            dlnaPlayer._imageView.Height = ((BitmapSource)dlnaPlayer._imageView.Source).PixelHeight * ((dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin) / (double)((BitmapSource)dlnaPlayer._imageView.Source).PixelWidth);
                                            dlnaPlayer._imageView.Width = dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin;
                                        }
                                        else
                                        {
                                            dlnaPlayer._imageView.Stretch = Stretch.Fill;
                                            dlnaPlayer._imageView.Width = ((BitmapSource)dlnaPlayer._imageView.Source).PixelWidth * ((dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin) / (double)((BitmapSource)dlnaPlayer._imageView.Source).PixelHeight);
                                            dlnaPlayer._imageView.Height = dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin;
                                        }
                                        if (dlnaPlayer._imageView.Width > dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin)
                                        {
                                            dlnaPlayer._imageView.Height *= (dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin) / dlnaPlayer._imageView.Width;
                                            dlnaPlayer._imageView.Width = dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin;
                                        }
                                        if (dlnaPlayer._imageView.Height > dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin)
                                        {
                                            dlnaPlayer._imageView.Width *= (dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin) / dlnaPlayer._imageView.Height;
                                            dlnaPlayer._imageView.Height = dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin;
                                        }
                                        dlnaPlayer._imageView.Margin = new Thickness(0, 0, 0, 0);
                                    }
                                }));
            }
            else
            {
                double zoomFactor = 1.0;
                if (fitMode == Global._enumFitMode.Half) zoomFactor = 0.5;

                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                {
                                    if (dlnaPlayer._imageView.Source != null)
                                    {
                                        dlnaPlayer._imageView.Width = double.NaN;
                                        dlnaPlayer._imageView.Height = double.NaN;
                                        dlnaPlayer._imageView.Stretch = Stretch.Fill;
                                        dlnaPlayer._imageView.Width = ((BitmapSource)dlnaPlayer._imageView.Source).PixelWidth * zoomFactor;
                                        dlnaPlayer._imageView.Height = ((BitmapSource)dlnaPlayer._imageView.Source).PixelHeight * zoomFactor;
                                        dlnaPlayer._imageView.Margin = new Thickness(0, 0, 0, 0);
                                        dlnaPlayer._imageView.Margin =
                                            new Thickness(
                                                (dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin - dlnaPlayer._imageView.Width) / 2,
                                                (dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin - dlnaPlayer._imageView.Height) / 2,
                                                (dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin - dlnaPlayer._imageView.Width) / 2,
                                                (dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin - dlnaPlayer._imageView.Height) / 2

                                            );
                                        dlnaPlayer._imageView.UpdateLayout();
                                    }
                                }));
            }
        }

        /// <summary>
        /// Sizes the video element from its natural size times _videoZoomFactor. A size that fits
        /// the border is used as is, e.g. 640x360 at 0.5 gives 320x180; otherwise the video is
        /// scaled into the border minus margins. Returns when the view or natural size is not yet
        /// known.
        /// </summary>
        public void CalcVideoSize()
        {
            if (dlnaPlayer == null || dlnaPlayer._videoView == null) return;

            if (dlnaPlayer._videoView.NaturalVideoWidth <= 0 ||
                dlnaPlayer._videoView.NaturalVideoHeight <= 0)
            {
                return;
            }

            double boderWidth = dlnaPlayer.ui_PlayerBorder.ActualWidth;
            double boderHeight = dlnaPlayer.ui_PlayerBorder.ActualHeight;

            double videoWidth = dlnaPlayer._videoView.NaturalVideoWidth * dlnaPlayer._videoZoomFactor;
            double videoHeight = dlnaPlayer._videoView.NaturalVideoHeight * dlnaPlayer._videoZoomFactor;

            // Fit mode uses zoom 0, which makes the scaled size 0 and always takes this branch.
            if (videoWidth > boderWidth || videoHeight > boderHeight || videoWidth <= 0 || videoHeight <= 0)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    dlnaPlayer._videoView.Width = double.NaN;
                    dlnaPlayer._videoView.Height = double.NaN;

                    // When both sides overflow, the size is treated as 0 like fit mode; in the
                    // else branch below 0 times (height / 0) is NaN, which leaves Width automatic
                    // and sets Height to the full available height.
                    if (videoWidth > boderWidth && videoHeight > boderHeight)
                    {
                        videoWidth = 0;
                        videoHeight = 0;
                    }

                    // One side overflowing: a wider video fills the available width, e.g. 1920x600
                    // into 1260x700 gives 1260x393.75; otherwise it fills the height.
                    if (videoWidth > videoHeight)
                    {
                        dlnaPlayer._videoView.Height = videoHeight * ((dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin) / videoWidth);
                        dlnaPlayer._videoView.Width = dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin;
                    }
                    else
                    {
                        dlnaPlayer._videoView.Width = videoWidth * ((dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin) / videoHeight);
                        dlnaPlayer._videoView.Height = dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin;
                    }

                    if (dlnaPlayer._videoView.Width > dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin)
                    {
                        dlnaPlayer._videoView.Height *= (dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin) / dlnaPlayer._videoView.Width;
                        dlnaPlayer._videoView.Width = dlnaPlayer.ui_PlayerBorder.ActualWidth - 2 * dlnaPlayer._playerMargin;
                    }

                    if (dlnaPlayer._videoView.Height > dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin)
                    {
                        dlnaPlayer._videoView.Width *= (dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin) / dlnaPlayer._videoView.Height;
                        dlnaPlayer._videoView.Height = dlnaPlayer.ui_PlayerBorder.ActualHeight - 2 * dlnaPlayer._playerMargin;
                    }
                }));
            }
            else
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    dlnaPlayer._videoView.Width = videoWidth;
                    dlnaPlayer._videoView.Height = videoHeight;
                }));
            }

            // The screen ratio is forced to 0 for the resize; a non-zero ratio is saved and
            // _timerRatio puts it back about 10 ms later in TimerRatio.
            if (dlnaPlayer._videoView.ScreenRatio != 0)
            {
                _oldScreenRatio = dlnaPlayer._videoView.ScreenRatio;
                dlnaPlayer._timerRatio.Start();
            }
            dlnaPlayer._videoView.ScreenRatio = 0;
        }

        /// <summary>
        /// Moves playback to a fraction 0..1 of the duration. Photos are ignored; local audio seeks
        /// the engine and stops when the seek fails; video sets MediaPosition to duration times the
        /// fraction, e.g. 6,000,000,000 ticks (10 min) at 0.25 gives 1,500,000,000.
        /// </summary>
        public void SetPositionToPlayer(double position)
        {
            try
            {
                if (MediaType == Global._enumMediaType.MediaPhoto)
                    return;

                dlnaPlayer._sliderPos = position;

                // Only local audio is positioned in the engine here; remote audio is sent to the
                // receiver by SetPosition.
                if (PlayMode == PlayerMode.LOCAL_PLAYER)
                {
                    if (MediaType == Global._enumMediaType.MediaSound)
                    {
                        bool bSetPosition = dlnaPlayer._bassManager.SetPosition(dlnaPlayer._sliderPos);

                        if (bSetPosition)
                        {
                            dlnaPlayer._timerHandler.Start();
                        }
                        else
                        {
                            dlnaPlayer._bassManager.Stop();
                            SetPlayState(Global._enumPlayState.StateStop);
                        }
                    }
                }

                if (MediaType == Global._enumMediaType.MediaVideo)
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        TimeSpan duration = new TimeSpan(dlnaPlayer._videoView.MediaDuration);
                        double dCurrentMsTime = dlnaPlayer._videoView.MediaDuration * dlnaPlayer._sliderPos;
                        dlnaPlayer._videoView.MediaPosition = (long)dCurrentMsTime;
                        TimeSpan currentTime = new TimeSpan(dlnaPlayer._videoView.MediaPosition);
                    }));
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }           
        }

        /// <summary>
        /// User seek entry point. While stopped or transitioning it only resets the slider and
        /// buffering to 0; audio seeks locally or through the receiver, video also moves the
        /// captions, and a photo keeps its slider at 0.
        /// </summary>
        public void SetPosition(double position)
        {    
            try
            {   
                if (PlayState == Global._enumPlayState.StateStop ||
                    PlayState == Global._enumPlayState.StateTransitioning)
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        PlayerInfo.IsChangedInPlay = true;
                        PlayerInfo.MediaPosition = 0;
                        PlayerInfo.BufferingPosition = 0;
                        PlayerInfo.IsChangedInPlay = false;
                    }));
                    return;
                }

                if (MediaType == Global._enumMediaType.MediaSound)
                {
                    dmr_avts_tstate_t avtTState = DRAPICallBacks.g_ts;                                        
                    
                    SetPositionToPlayer(position);

                    if (PlayMode != PlayerMode.LOCAL_PLAYER)
                        _dlnaReciever.SetPosition(position);
                }
                else if (MediaType == Global._enumMediaType.MediaVideo)
                {
                    SetPositionToPlayer(position);
                    setCaptionPosition(position);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        PlayerInfo.IsChangedInPlay = true;
                        PlayerInfo.MediaPosition = 0;
                        PlayerInfo.IsChangedInPlay = false;
                    }));
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Setting a volume also unmutes. The audio engine changes at once; the video element and
        /// PlayerInfo.MediaVolume are updated asynchronously through BeginInvoke, so MediaVolume
        /// may still hold the old value when this returns.
        /// </summary>
        public void SetVolume(double volume)
        {
            try
            {
                if (PlayerInfo.IsMute) //mute 상태에서는 해제
                {
                    PlayerInfo.IsMute = false;
                }
                dlnaPlayer._bassManager.SetVolume(volume);

                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    dlnaPlayer._videoView.Volume = volume;
                    PlayerInfo.MediaVolume = volume;
                }));
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Starts photo or audio playback from the current path and returns true when the state
        /// ends as Play; video always returns false. Success also records _playFilePath and clears
        /// an earlier unplayable mark on the item.
        /// </summary>
        public bool StartPlayMedia()
        {
            Global.DebugLog("StartPlayMedia(ENTER)");

            bool result = false;
            try
            {
                
                if (MediaType == Global._enumMediaType.MediaVideo)
                {
                    return false;
                }
                
                // 최초 플레이 상태는 ctlPlayerManager.StateTransitioning 일 때
                // 최초 정지 상태는 ctlPlayerManager.StateStop 일 때                    
                // => 이 경우 처음 로직을 타게 된다. PlayFileName이 없을 경우는 비정상상태로 리턴값이 false 가 된다.
                if (PlayState != Global._enumPlayState.StateStop &&
                    PlayState != Global._enumPlayState.StatePause)
                {
                    // In Play or Transitioning the source is loaded again before starting.
                    SetSource(_filePath, _fileUrl);
                }
                Global._enumPlayState oldPlayState = PlayState;
                
                // PHOTO 타입의 영상인 경우
                if (MediaType == Global._enumMediaType.MediaPhoto)
                {   
                    if (PlayState == Global._enumPlayState.StateStop ||
                        PlayState == Global._enumPlayState.StateTransitioning)
                    {   
                        if (LoadImage(_filePath))
                        {
                            SetPlayState(Global._enumPlayState.StatePlay);
                        }
                        else
                            SetPlayState(Global._enumPlayState.StateStop);
                    }
                    SetEnableControl(true);
                }
                // SOUND 타입의 영상인 경우
                else if (MediaType == Global._enumMediaType.MediaSound)
                {
                    // Audio already playing is only re-seeked to the slider position; otherwise
                    // the engine starts with the current volume or silence when muted.
                    if (PlayState == Global._enumPlayState.StatePlay)
                    {
                        bool bSetPosition = dlnaPlayer._bassManager.SetPosition(dlnaPlayer._sliderPos);

                        if (bSetPosition)
                        {
                            dlnaPlayer._timerHandler.Start();
                        }
                        else
                        {
                            dlnaPlayer._bassManager.Stop();
                            SetPlayState(Global._enumPlayState.StateStop);
                        }
                    }
                    else
                    {
                        if (!PlayerInfo.IsMute)
                            dlnaPlayer._bassManager.SetVolume(PlayerInfo.MediaVolume);
                        else
                            dlnaPlayer._bassManager.SetVolume(0);

                        if (dlnaPlayer._bassManager.Play())
                        {
                            dlnaPlayer._timerHandler.Start();
                            SetPlayState(Global._enumPlayState.StatePlay);
                        }
                        else
                        {
                            // On a failed start the stream is freed and the engine stopped before
                            // the state returns to Stop.
                            dlnaPlayer._bassManager.FreeCurrentStream();
                            dlnaPlayer._bassManager.Stop();
                            System.Threading.Thread.Sleep(1);
                            SetPlayState(Global._enumPlayState.StateStop);
                        }
                    }

                    SetEnableControl(true);
                }

                // Only an existing file is remembered, so DeletePlayFile never targets a path that
                // was not written.
                if (File.Exists(_filePath))
                    _playFilePath = _filePath;
                // 재생에 성공한경우

                if (PlayState == CalleVex.Widget.DLNA.Global._enumPlayState.StatePlay)
                {
                    result = true;

                    if (PlayerManager.Instance.PlayingMedia != null)
                    {
                        // Reverses the unplayable mark PlayFailed may have set, except for DMR and
                        // ETC modes which have no list item to mark.
                        if (!PlayerManager.Instance.PlayingMedia.IsPlayable)
                            if(PlayerManager.Instance.PlayMode != PlayerMode.DMR_PLAYER && PlayerManager.Instance.PlayMode != PlayerMode.ETC_PLAYER)
                            {
                                PlayingMedia.IsPlayable = true;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }

            Global.DebugLog("StartPlayMedia(EXIT)");
            return result;
        }

        /// <summary>
        /// Toggles full screen. Entering saves fit mode or zoom, window state, resize mode and
        /// margins, maximizes the window topmost and stretches the player border over it with
        /// negative margins; leaving restores all saved values and resizes the media.
        /// PlayerInfo.FullScreen is written last, after the switch.
        /// </summary>
        public void FullScreenPlayer() 
        {
            try
            {
                bool bFullScreen = PlayerInfo.FullScreen;
                bFullScreen = !bFullScreen;
                if (bFullScreen)
                {
                    if (MediaType == Global._enumMediaType.MediaPhoto)
                    {
                        // Photos are sized for Fit before the saved fit mode is replaced, so the
                        // saved value is the user's choice; video saves its zoom and uses 0 (fit).
                        CalcImageRect(Global._enumFitMode.Fit);
                        dlnaPlayer._OrgimageFit = dlnaPlayer._imageFit;
                        dlnaPlayer._imageFit = Global._enumFitMode.Fit;
                    }
                    else
                    {
                        dlnaPlayer._OrgvideoZoomFactor = dlnaPlayer._videoZoomFactor;
                        dlnaPlayer._videoZoomFactor = 0;
                    }

                    dlnaPlayer.ui_PlayerBorder.ClipToBounds = false;
                    dlnaPlayer._preMargins = dlnaPlayer.ui_PlayerBorder.Margin;
                    Window _MainWindow = Application.Current.MainWindow;
                    dlnaPlayer._preWindowState = _MainWindow.WindowState;
                    dlnaPlayer._preResizeMode = _MainWindow.ResizeMode;
                    Application.Current.MainWindow.SetValue(UI.Common.DependencyProperties.IsFullScreenProperty, true);
                    DLNAWidget.GetMainView().DlnaSubFrame.IsResizable = false;
                    _MainWindow.Topmost = true;
                    // A maximized window goes through Normal first so the Maximized assignment
                    // below is a real state change.
                    if (dlnaPlayer._preWindowState == WindowState.Maximized)
                    {
                        _MainWindow.WindowState = WindowState.Normal;
                    }

                    _MainWindow.WindowState = WindowState.Maximized;
                    _MainWindow.ResizeMode = ResizeMode.NoResize;
                    
                    dlnaPlayer.ui_PlayerBorder.Margin = new Thickness(0);
                    // Border position relative to the window root. Example: border at (200,100),
                    // 600x400, in a 1000x700 window gives margins -200, -100, -200, -200, so it
                    // covers the whole window; under the "ar-AE" culture a mirrored formula is
                    // used for left and right.
                    Point pPosition = dlnaPlayer.ui_PlayerBorder.TranslatePoint(new Point(0, 0), null);

                    if(Common.Util.RegistryManager.LanguageCulture =="ar-AE")
                        dlnaPlayer.ui_PlayerBorder.Margin = new Thickness(
                        -1 * (_MainWindow.ActualWidth - pPosition.X),
                        -1 * (pPosition.Y),
                        -1 * pPosition.X + dlnaPlayer.ui_PlayerBorder.ActualWidth,
                        -1 * (_MainWindow.ActualHeight - (pPosition.Y + dlnaPlayer.ui_PlayerBorder.ActualHeight)));
                    else
                        dlnaPlayer.ui_PlayerBorder.Margin = new Thickness(
                            -1 * pPosition.X,
                            -1 * pPosition.Y,
                            -1 * (_MainWindow.ActualWidth - (pPosition.X + dlnaPlayer.ui_PlayerBorder.ActualWidth)),
                            -1 * (_MainWindow.ActualHeight - (pPosition.Y + dlnaPlayer.ui_PlayerBorder.ActualHeight)));
                    
                    PlayerInfo.FullscreenControlVisibility = Visibility.Visible;
                    dlnaPlayer.setPlayerControlVisibility(Visibility.Collapsed);
                    dlnaPlayer.ui_grdInformation.Visibility = PlayerInfo.FullscreenControlVisibility;
                }
                else
                {
                    Window _MainWindow = Application.Current.MainWindow;
                    _MainWindow.Topmost = false;
                    Application.Current.MainWindow.SetValue(UI.Common.DependencyProperties.IsFullScreenProperty, false);
                    if (dlnaPlayer._preWindowState == WindowState.Maximized)
                    {
                        _MainWindow.WindowState = WindowState.Normal;
                    }

                    _MainWindow.WindowState = dlnaPlayer._preWindowState;
                    _MainWindow.ResizeMode = dlnaPlayer._preResizeMode;

                    dlnaPlayer.ui_PlayerBorder.Margin = dlnaPlayer._preMargins;

                    // The sub frame gets resizing and moving back only when it is not maximized.
                    if (!DLNAWidget.GetMainView().DlnaSubFrame.IsMaximized)
                    {                        
                        DLNAWidget.GetMainView().DlnaSubFrame.IsResizable = true;                        
                        DLNAWidget.GetMainView().DlnaSubFrame.IsMovable = true;
                    }
                    else
                        DLNAWidget.GetMainView().DlnaSubFrame.IsMovable = false;

                    dlnaPlayer.ui_PlayerBorder.ClipToBounds = true;
                    dlnaPlayer.setPlayerControlVisibility(Visibility.Visible);
                    dlnaPlayer.setFullScreenPlayerControlVisibility(Visibility.Collapsed);
                    dlnaPlayer.ui_grdInformation.Visibility = PlayerInfo.FullscreenControlVisibility;

                    // The saved fit mode or zoom is restored and the media resized to the smaller
                    // area.
                    if (MediaType == Global._enumMediaType.MediaPhoto)
                    {
                        dlnaPlayer._imageFit = dlnaPlayer._OrgimageFit;
                        CalcImageRect();
                    }
                    else
                    {                        
                        dlnaPlayer._videoZoomFactor = dlnaPlayer._OrgvideoZoomFactor;
                        CalcVideoSize();
                    }
                }

                // Full screen hides the window buttons and shows the information panel and the
                // full-screen control bar; leaving does the reverse.
                if (bFullScreen)
                {
                    dlnaPlayer.ui_btnFullScreen.Visibility = Visibility.Collapsed;
                    dlnaPlayer.ui_btnExit.Visibility = Visibility.Collapsed;
                    dlnaPlayer.ui_grdInformation.Visibility = Visibility.Visible;
                    dlnaPlayer.setFullScreenPlayerControlVisibility(Visibility.Visible);
                }
                else
                {
                    dlnaPlayer.ui_btnFullScreen.Visibility = Visibility.Visible;  
                    dlnaPlayer.ui_btnExit.Visibility = Visibility.Visible;
                    dlnaPlayer.ui_grdInformation.Visibility = Visibility.Collapsed;
                    dlnaPlayer.setFullScreenPlayerControlVisibility(Visibility.Collapsed);
                }
                PlayerInfo.FullScreen = bFullScreen;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }  
        }
        #endregion

        #region Timers

        /// <summary>
        /// Runs every 100 ms on the player dispatcher while audio or video plays. It keeps slider
        /// and time label in step, draws the spectrum when the equalizer is on, and finishes audio
        /// whose state is already Stop. Nothing updates while the user seeks.
        /// </summary>
        public void TimerPlay(object sender, EventArgs args)
        {
            // 슬라이더를 조작중이 아닐때에만 처리한다.
            if (!IsSeeking)
            {
                // 사운드일경우

                if (MediaType == Global._enumMediaType.MediaSound)
                {
                    double nTempPosition = dlnaPlayer._bassManager.GetPosition();
                    // When the state is already Stop the audio is finished: resources freed, the
                    // download removed when the last mode was remote, then the repeat logic runs.
                    if (PlayState == Global._enumPlayState.StateStop)
                    {
                        try
                        {
                            StopMedia(false);

                            dlnaPlayer._bassManager.FreeCurrentStreamSync();
                            if (PlayerManager.Instance._oldMode == PlayerMode.DMR_PLAYER || PlayerManager.Instance._oldMode == PlayerMode.DMP_PLAYER)
                                DeletePlayFile();
                            PlayerManager.Instance.StopMediaByPlayer();
                        }
                        catch (Exception ex)
                        {
                            Global.DebugLog(ex.ToString());
                        }
                        return;
                    }

                    // Positions above 1 are not used for the slider or label.
                    if (nTempPosition <= 1)
                    {
                        dlnaPlayer._sliderPos = nTempPosition;

                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            string strPosition =
                                dlnaPlayer._bassManager.GetPositionString();

                            PlayerInfo.StringPosition = strPosition;
                        }));
                        //equalizer
                        if (PlayerInfo.IsEqualizer)
                        {
                            try
                            {
                                int[] nSpectrumData = dlnaPlayer._bassManager.GetSpectrumBuffer(dlnaPlayer._spectrumBands, dlnaPlayer._spectrumHeight);
                                PlayerInfo.SpecSource = dlnaPlayer._spectrumAnalizer.GetSpectrumImage(dlnaPlayer._spectrumBands, nSpectrumData);
                            }
                            catch (Exception ex)
                            {
                                Global.DebugLog(ex.ToString());
                            }
                        }
                    }
                }

                else if (MediaType == Global._enumMediaType.MediaVideo)
                {
                            if (dlnaPlayer._videoView.MediaDuration > 0)
                            {
                                TimeSpan timelineProgress = new TimeSpan(dlnaPlayer._videoView.MediaPosition);
                                TimeSpan timelineDuration = new TimeSpan(dlnaPlayer._videoView.MediaDuration);

                                // Video position as a fraction of the duration, e.g. 90 s of 360 s
                                // gives 0.25; a duration of 0 or less leaves the slider unchanged.
                                dlnaPlayer._sliderPos = timelineProgress.TotalMilliseconds / timelineDuration.TotalMilliseconds;

                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                {
                                    string strPosition = GetTimeString(dlnaPlayer._videoView.MediaPosition);
                                    PlayerInfo.StringPosition = strPosition;
                                }));
                            }
                }

                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    PlayerInfo.IsChangedInPlay = true;
                    // Seeking is checked again at the moment of the write.
                    if (!Instance.IsSeeking)
                    {
                        PlayerInfo.MediaPosition = dlnaPlayer._sliderPos;
                    }
                    PlayerInfo.IsChangedInPlay = false;
                }));
            }
        }

        /// <summary>
        /// Hides the full-screen controls once the mouse leaves the player border (or is above and
        /// left of the player) and stops itself otherwise, or when not in full screen or with the
        /// controls already hidden.
        /// </summary>
        public void TimerCheckCursor(object sender, EventArgs args)
        {
            if (PlayerInfo.FullScreen)
            {
                if (PlayerInfo.FullscreenControlVisibility == Visibility.Visible &&
                    dlnaPlayer._checkObj != null)
                {
                    Point MousePosition1 = Mouse.GetPosition(null); //winform
                    Point MousePosition2 = Mouse.GetPosition(dlnaPlayer.ui_PlayerBorder);    // ui_playerBorder
                    Point MousePosition3 = Mouse.GetPosition(dlnaPlayer); // playerWindow(2)
                    if (MousePosition2.X < 0 ||
                        MousePosition2.X > dlnaPlayer.ui_PlayerBorder.ActualWidth ||
                        MousePosition2.Y < 0 ||
                        MousePosition2.Y > dlnaPlayer.ui_PlayerBorder.ActualHeight
                        || (MousePosition3.X < 0 && MousePosition3.Y < 0) )
                    {
                        dlnaPlayer._IsMouseOver = false;
                        PlayerInfo.FullscreenControlVisibility = Visibility.Collapsed;
                        dlnaPlayer.ui_grdInformation.Visibility = PlayerInfo.FullscreenControlVisibility;
                    }
                    else
                        dlnaPlayer._timerCheck.Stop();
                }
                else
                    dlnaPlayer._timerCheck.Stop();
            }
            else
            {
                dlnaPlayer._timerCheck.Stop();
            }
        }

        /// <summary>
        /// Deletes the played file while it still exists and stops itself once the file is gone.
        /// </summary>
        public void TimerDelete(object sender, EventArgs args)
        {
            try
            {
                if (File.Exists(_playFilePath))
                {
                    DeletePlayFile();
                }
                else
                    dlnaPlayer._timerDelete.Stop();
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Puts back the screen ratio saved by CalcVideoSize, marks nothing pending with -1 and
        /// stops, so it fires once per resize.
        /// </summary>
        public void TimerRatio(object sender, EventArgs args)
        {
            try
            {
                if (dlnaPlayer._videoView.ScreenRatio != _oldScreenRatio)
                    dlnaPlayer._videoView.ScreenRatio = _oldScreenRatio;
                _oldScreenRatio = -1;
                dlnaPlayer._timerRatio.Stop();
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Every 4 s moves to the next list item; DMR content has no list to advance.
        /// </summary>
        public void TimerSlideShow(object sender, EventArgs args)
        {
            try
            {
                if (PlayMode != PlayerMode.DMR_PLAYER)
                {
                    ContentListViewModel.Instance.SetNext();
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Collapses the player window. It does not stop itself, so it keeps firing every 5 s until
        /// a new play request or RefreshPlaylist stops it.
        /// </summary>
        public void TimerClosePlayer(Object sender, EventArgs args)
        {
            try
            {
                PlayerInfo.PlayerWindowVisibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());  
            }
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Creates the six player timers on dlnaPlayer's dispatcher with Background priority:
        /// position 100 ms, cursor 100 ms, delete 100 ms, ratio 10 ms, slideshow 4000 ms, close
        /// 5000 ms. It needs the audio engine and returns false if that is missing or if any timer
        /// other than the position timer already exists, so a second call creates nothing and
        /// returns false.
        /// </summary>
        public bool InitializeTimer()
        {
            //0.1초마다 재생 현재위치 갱신		
            if (dlnaPlayer._bassManager != null)
            {
                if (dlnaPlayer._timerHandler == null)
                {
                    dlnaPlayer._timerHandler = new System.Windows.Threading.DispatcherTimer(TimeSpan.FromMilliseconds(100), DispatcherPriority.Background, new EventHandler(TimerPlay), dlnaPlayer.Dispatcher);
                    // This DispatcherTimer constructor starts the timer, so each one is stopped at
                    // once and started only when needed.
                    dlnaPlayer._timerHandler.Stop();
                    if (dlnaPlayer._timerHandler == null)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            //마우스커서 숨김
            if (dlnaPlayer._timerCheck == null)
            {
                dlnaPlayer._timerCheck = new System.Windows.Threading.DispatcherTimer(TimeSpan.FromMilliseconds(100), DispatcherPriority.Background, new EventHandler(TimerCheckCursor), dlnaPlayer.Dispatcher);
                dlnaPlayer._timerCheck.Stop();
                if (dlnaPlayer._timerCheck == null)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            //0.1초마다 재생 파일 삭제 시도
            if (dlnaPlayer._timerDelete == null)
            {
                dlnaPlayer._timerDelete = new System.Windows.Threading.DispatcherTimer(TimeSpan.FromMilliseconds(100), DispatcherPriority.Background, new EventHandler(TimerDelete), dlnaPlayer.Dispatcher);
                dlnaPlayer._timerDelete.Stop();
                if (dlnaPlayer._timerDelete == null)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            //930에 일시 버퍼를 데이타를 읽은 후 때문에 Screen Ratio가 변경되버리는 버그 잡기 위해 붙임
            if (dlnaPlayer._timerRatio == null)
            {
                dlnaPlayer._timerRatio = new System.Windows.Threading.DispatcherTimer(TimeSpan.FromMilliseconds(10), DispatcherPriority.Background, new EventHandler(TimerRatio), dlnaPlayer.Dispatcher);
                dlnaPlayer._timerRatio.Stop();
                if (dlnaPlayer._timerRatio == null)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            //SlideShow Timer
            if (dlnaPlayer._timerSlideShow == null)
            {
                dlnaPlayer._timerSlideShow = new System.Windows.Threading.DispatcherTimer(TimeSpan.FromMilliseconds(4000), DispatcherPriority.Background, new EventHandler(TimerSlideShow), dlnaPlayer.Dispatcher);
                dlnaPlayer._timerSlideShow.Stop();
                if (dlnaPlayer._timerSlideShow == null)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            //ClosePlayer Timer
            if (dlnaPlayer._timerClose == null)
            {
                dlnaPlayer._timerClose = new System.Windows.Threading.DispatcherTimer(TimeSpan.FromMilliseconds(5000), DispatcherPriority.Background, new EventHandler(TimerClosePlayer), dlnaPlayer.Dispatcher);
                dlnaPlayer._timerClose.Stop();
                if (dlnaPlayer._timerClose == null)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Builds both context menus. Image menu order: 50%, 100%, Fit, separator, full screen,
        /// separator, exit. Video menu: 50%, 100%, Fit, separator, full screen, separator, subtitle
        /// submenu (index 6), separator, exit, screen ratio (index 9). The opening handler relies
        /// on these indices.
        /// </summary>
        public void InitContextMenu()
        {
            _imageContextMenu = new ContextMenu();

            MenuItem imageSizeHalf = new MenuItem();
            imageSizeHalf.Header = Res.CMN_View50; //"50%";
            _imageContextMenu.Items.Add(imageSizeHalf);
            imageSizeHalf.Click += new RoutedEventHandler(BtnImageSizeHalf_Click);

            MenuItem imageSizeActual = new MenuItem();
            imageSizeActual.Header = Res.CMN_View100; // "100%";
            _imageContextMenu.Items.Add(imageSizeActual);
            imageSizeActual.Click += new RoutedEventHandler(BtnImageSizeActual_Click);

            MenuItem imageSizeFit = new MenuItem();
            imageSizeFit.Header = Res.IVW_FitImage2; // "Fit Image";
            _imageContextMenu.Items.Add(imageSizeFit);
            imageSizeFit.Click += new RoutedEventHandler(BtnImageSizeFit_Click);

            _imageContextMenu.Items.Add(new Separator());

            MenuItem fullScreen = new MenuItem();
            fullScreen.Header = Res.CMN_Full_Screen; // "Full Screen";
            fullScreen.InputGestureText = "    Enter";
            _imageContextMenu.Items.Add(fullScreen);
            fullScreen.Click += new RoutedEventHandler(BtnFullScreen_Click);

            _imageContextMenu.Items.Add(new Separator());

            MenuItem ExitMenu = new MenuItem();
            ExitMenu.Header = Res.CMN_Exit; // "Exit";
            _imageContextMenu.Items.Add(ExitMenu);
            ExitMenu.Click += new RoutedEventHandler(MenuItem_Exit_Click);

            _videoContextMenu = new ContextMenu();

            MenuItem videoSizeHalf = new MenuItem();
            videoSizeHalf.Header = Res.CMN_View50;// "50%";
            _videoContextMenu.Items.Add(videoSizeHalf);
            videoSizeHalf.Click += new RoutedEventHandler(BtnVideoSizeHalf_Click);

            MenuItem videoSizeNormal = new MenuItem();
            videoSizeNormal.Header = Res.CMN_View100; // "100%";
            _videoContextMenu.Items.Add(videoSizeNormal);
            videoSizeNormal.Click += new RoutedEventHandler(BtnVideoSizeNormal_Click);


            MenuItem videoSizeFit = new MenuItem();
            videoSizeFit.Header = Res.IVW_FitImage2; // "Fit Video";
            _videoContextMenu.Items.Add(videoSizeFit);
            videoSizeFit.Click += new RoutedEventHandler(BtnVideoSizeFit_Click);

            _videoContextMenu.Items.Add(new Separator());

            MenuItem fullScreen2 = new MenuItem();
            fullScreen2.Header = Res.CMN_Full_Screen;// "Full Screen";
            fullScreen2.InputGestureText = "    Enter";
            _videoContextMenu.Items.Add(fullScreen2);
            fullScreen2.Click += new RoutedEventHandler(BtnFullScreen_Click);

            _videoContextMenu.Items.Add(new Separator());

            
            MenuItem SubTitleMenu = new MenuItem();
            SubTitleMenu.Header = Res.VCW_SET_SubTitle;
            
            // Subtitle submenu order: view, separator, bold, separator, larger, smaller,
            // separator, faster, slower, default; items 4 and 5 are enabled or disabled by the
            // opening handler.
            menuItem_Subtitle_ViewSubTitle = new MenuItem();
            menuItem_Subtitle_ViewSubTitle.Header = Res.VPW_View_SubTitle;
            menuItem_Subtitle_ViewSubTitle.IsChecked = true;
            SubTitleMenu.Items.Add(menuItem_Subtitle_ViewSubTitle);
            menuItem_Subtitle_ViewSubTitle.Click += new RoutedEventHandler(BtnCaption_Click);

            SubTitleMenu.Items.Add(new Separator());

            menuItem_Subtitle_BoldFont = new MenuItem();
            menuItem_Subtitle_BoldFont.Header = Res.VPW_SubTitle_BoldFont;
            menuItem_Subtitle_BoldFont.InputGestureText = "   Ctrl + B";
            menuItem_Subtitle_BoldFont.IsChecked = true;
            SubTitleMenu.Items.Add(menuItem_Subtitle_BoldFont);
            menuItem_Subtitle_BoldFont.Click += new RoutedEventHandler(MenuItem_Subtitle_BoldFont_Click);

            SubTitleMenu.Items.Add(new Separator());

            MenuItem Subtitle_Larger_Font = new MenuItem();
            Subtitle_Larger_Font.Header = Res.VPW_SubTitle_Larger_Font;
            Subtitle_Larger_Font.InputGestureText = "   Alt + PageUp";
            SubTitleMenu.Items.Add(Subtitle_Larger_Font);
            Subtitle_Larger_Font.Click += new RoutedEventHandler(MenuItem_Subtitle_FontLarger_Click);

            MenuItem Subtitle_Smaller_Font = new MenuItem();
            Subtitle_Smaller_Font.Header = Res.VPW_SubTitle_Smaller_Font;
            Subtitle_Smaller_Font.InputGestureText = "   Alt + PageDown";
            SubTitleMenu.Items.Add(Subtitle_Smaller_Font);
            Subtitle_Smaller_Font.Click += new RoutedEventHandler(MenuItem_Subtitle_FontSmaller_Click);

            SubTitleMenu.Items.Add(new Separator());

            MenuItem Subtitle_Sync_Faster = new MenuItem();
            // One sync step is 5 units of SubtitleSync, shown as 5 / 10 = 0.5 seconds, matching
            // the "0.5" in these headers.
            Subtitle_Sync_Faster.Header = string.Format(Res.VPW_SubTitle_SyncFaster, "0.5");
            Subtitle_Sync_Faster.InputGestureText = "   >";
            SubTitleMenu.Items.Add(Subtitle_Sync_Faster);
            Subtitle_Sync_Faster.Click += new RoutedEventHandler(MenuItem_Subtitle_SyncFaster_Click);

            MenuItem Subtitle_Sync_Slower = new MenuItem();
            Subtitle_Sync_Slower.Header = string.Format(Res.VPW_SubTitle_SyncSlower, "0.5");
            Subtitle_Sync_Slower.InputGestureText = "   <";
            SubTitleMenu.Items.Add(Subtitle_Sync_Slower);
            Subtitle_Sync_Slower.Click += new RoutedEventHandler(MenuItem_Subtitle_SyncSlower_Click);

            MenuItem Subtitle_Sync_Default = new MenuItem();
            Subtitle_Sync_Default.Header = Res.VPW_SubTitle_SyncDefault;
            Subtitle_Sync_Default.InputGestureText = "   /";
            SubTitleMenu.Items.Add(Subtitle_Sync_Default);
            Subtitle_Sync_Default.Click += new RoutedEventHandler(MenuItem_Subtitle_SyncDefault_Click);

            _videoContextMenu.Items.Add(SubTitleMenu);
            
            MenuItem ScreenRatioMenu = new MenuItem();
            ScreenRatioMenu.Header = Res.VCW_TITLE_RATIO;
            
            menuItem_ScreenRatio_Default = new MenuItem();
            menuItem_ScreenRatio_Default.Header = Res.VPW_ScreenRatio_Default;
            menuItem_ScreenRatio_Default.IsChecked = true;
            ScreenRatioMenu.Items.Add(menuItem_ScreenRatio_Default);
            menuItem_ScreenRatio_Default.Click += new RoutedEventHandler(MenuItem_ScreenRatio_Default_Click);


            menuItem_ScreenRatio_Normal = new MenuItem();
            menuItem_ScreenRatio_Normal.Header = Res.VPW_ScreenRatio_Normal;
            menuItem_ScreenRatio_Normal.IsChecked = false;
            ScreenRatioMenu.Items.Add(menuItem_ScreenRatio_Normal);
            menuItem_ScreenRatio_Normal.Click += new RoutedEventHandler(MenuItem_ScreenRatio_Normal_Click);

            
            menuItem_ScreenRatio_Wide = new MenuItem();
            menuItem_ScreenRatio_Wide.Header = Res.VPW_ScreenRatio_Wide;
            menuItem_ScreenRatio_Wide.IsChecked = false;
            ScreenRatioMenu.Items.Add(menuItem_ScreenRatio_Wide);
            menuItem_ScreenRatio_Wide.Click += new RoutedEventHandler(MenuItem_ScreenRatio_Wide_Click);
            
            
            _videoContextMenu.Items.Add(new Separator());

            MenuItem Menuexit2 = new MenuItem();
            Menuexit2.Header = Res.CMN_Exit; // "Exit";
            _videoContextMenu.Items.Add(Menuexit2);
            Menuexit2.Click += new RoutedEventHandler(MenuItem_Exit_Click);
            
            _videoContextMenu.Items.Add(ScreenRatioMenu);

        }

        /// <summary>
        /// Keyboard shortcuts for the player. Repeats and events whose key state is only Toggled or
        /// None are ignored. Escape leaves full screen or stops, Return enters full screen (both
        /// only for photo and video), Ctrl+B toggles bold captions, Alt+PageUp and Alt+PageDown
        /// change caption size, and the remaining keys shift or reset caption sync.
        /// </summary>
        public void SetKeyDown(object sender, KeyEventArgs e)
        {
            if (e.IsRepeat) return;
            if (e.KeyStates == KeyStates.Toggled || e.KeyStates == KeyStates.None) return;
            switch (e.Key)
            {
                case Key.Escape:
                    {
                        if (MediaType != Global._enumMediaType.MediaSound &&
                            MediaType != Global._enumMediaType.MediaEtc)
                        {
                            // Escape leaves full screen when the player is visible in full screen;
                            // otherwise it stops any active playback.
                            if (PlayerInfo.FullScreen &&
                                PlayerInfo.PlayerWindowVisibility == Visibility.Visible)
                            {
                                PlayerManager.Instance.FullScreenPlayer();
                            }
                            else
                            {
                                if (PlayState != Global._enumPlayState.StateStop)
                                    PlayerManager.Instance.StopMedia(false);
                            }
                        }
                        break;
                    }

                case Key.Return:
                    {
                        if (MediaType != Global._enumMediaType.MediaSound &&
                            MediaType != Global._enumMediaType.MediaEtc)
                        {
                            if (!PlayerInfo.FullScreen &&
                                PlayerInfo.PlayerWindowVisibility == Visibility.Visible)
                                PlayerManager.Instance.FullScreenPlayer();
                        }
                        break;
                    }
                case Key.B:
                    {
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            MenuItem_Subtitle_BoldFont_Click(this, null);
                        }
                        break;
                    }
                // With Alt held, WPF reports Key.System and puts the real key in SystemKey; Prior
                // is PageUp and Next is PageDown.
                case Key.System:
                    {
                        if (e.SystemKey == Key.Prior)
                        {
                            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
                            {
                                MenuItem_Subtitle_FontLarger_Click(this, null);
                            }
                        }
                        else if (e.SystemKey == Key.Next)
                        {
                            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
                            {
                                MenuItem_Subtitle_FontSmaller_Click(this, null);
                            }
                        }
                        break;
                    }

                // Period or Oem4 (the '[' key on a US layout) moves captions 0.5 s faster; comma
                // or Oem6 (']') moves them slower.
                case Key.OemPeriod://.
                case Key.Oem4:
                    {
                        MenuItem_Subtitle_SyncFaster_Click(this, null);
                        break;
                    }
                case Key.OemComma://,
                case Key.Oem6:
                    {
                        MenuItem_Subtitle_SyncSlower_Click(this, null);
                        break;
                    }
                case Key.Oem2:   // /
                case Key.Divide:   // /
                    {
                        MenuItem_Subtitle_SyncDefault_Click(this, null);
                        break;
                    }
            }
        }

        /// <summary>
        /// Formats a TimeSpan built from the value as ticks: "HH:mm:ss" when hours are present,
        /// otherwise "mm:ss". For example 36,000,000,000 gives "01:00:00" and 900,000,000 gives
        /// "01:30"; whole days are not shown.
        /// </summary>
        public static string GetTimeString(long msTime)
        {
            TimeSpan time = new TimeSpan(msTime);
            if ( time.Hours > 0)
            {
                return string.Format("{0:00}", time.Hours) + ":" + string.Format("{0:00}", time.Minutes) + ":" + string.Format("{0:00}", time.Seconds);
            }
            else
            {
                return string.Format("{0:00}", time.Minutes) + ":" + string.Format("{0:00}", time.Seconds);
            }
        }

        
        #endregion
        #region For External

        private string GetTitleFromUri(string strUrl)
        {
            string strTitle = Res.CMN_UnknownTitle;
            if (!(strUrl.Length > 0))
                return strTitle;

            string strDecodeUrl = Uri.UnescapeDataString(strUrl);
            int nPath = strDecodeUrl.LastIndexOf("/");
            string strTemp = "";
            if (nPath > 0)
            {
                string strPath = strDecodeUrl.Substring(nPath, strDecodeUrl.Length - nPath);
                nPath = strPath.LastIndexOf(".");
                if (nPath > 0)
                    strTemp = strPath.Substring(1, nPath - 1);
                else
                    strTemp = strPath.Substring(1);
            }
            if (strTemp.Length > 0)
            {
                strTitle = strTemp;
            }
            return strTitle;
        }

        /// <summary>
        /// Returns the MIME subtype, the text after the last '/', e.g. "video/mp4" gives "mp4";
        /// "x-ms-wma" is mapped to "wma". An empty MIME type or one with no '/' after the first
        /// character gives "".
        /// </summary>
        private string GetExtentionByMime(string strMime)
        {
            string strExt = "";
            if (strMime == null || strMime.Length <= 0)
                return strExt;

            int nPos = strMime.LastIndexOf("/");
            int nSlashPos = nPos;
            if (nPos > 0)
            {
                nPos++;
                strExt = strMime.Substring(nPos, strMime.Length - nPos);
            }

            if (strExt != null )
            {
                if (strExt.Equals("x-ms-wma"))
                {
                    strExt = "wma";
                }
            };
            return strExt;
        }

        /// <summary>
        /// Removes every character not allowed in file names, one at a time, e.g. "a:b?c" gives
        /// "abc". An empty title, or one made only of invalid characters, gives the unknown-title
        /// text.
        /// </summary>
        private string GetValidFileName(string strTitle)
        {
            string strTemp = Res.CMN_UnknownTitle;
            string strTitleTemp = strTitle;

            if (!(strTitle.Length > 0))
                return strTemp;

            /* 파일 명으로 사용할수 없는 문자를 제거한다. */
            do
            {
                int nInvalidPos = strTitleTemp.IndexOfAny(Path.GetInvalidFileNameChars());

                if (nInvalidPos != -1)
                    strTitleTemp = strTitleTemp.Remove(nInvalidPos, 1);
                else
                    break;
            } while (true);

            if (strTitleTemp.Length > 0)
            {
                strTemp = strTitleTemp;
            }

            return strTemp;
        }

        #endregion
        #region Context Menu
        /// <summary>
        /// Updates check marks and labels to match the current state, then opens the menu for the
        /// media type; audio and unknown media open no menu. The image items follow _imageFit (any
        /// mode other than Fit and Actual checks 50%), and item 4 toggles between full screen with
        /// Enter and restore with Esc.
        /// </summary>
        public void DLNAPlayerContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (MediaType == Global._enumMediaType.MediaPhoto)
            {
                //Image Menu
                if (this.dlnaPlayer._imageFit == Global._enumFitMode.Fit)
                {
                    ((MenuItem)this._imageContextMenu.Items[0]).IsChecked = false;
                    ((MenuItem)this._imageContextMenu.Items[1]).IsChecked = false;
                    ((MenuItem)this._imageContextMenu.Items[2]).IsChecked = true;
                }
                else if (this.dlnaPlayer._imageFit == Global._enumFitMode.Actual)
                {
                    ((MenuItem)this._imageContextMenu.Items[0]).IsChecked = false;
                    ((MenuItem)this._imageContextMenu.Items[1]).IsChecked = true;
                    ((MenuItem)this._imageContextMenu.Items[2]).IsChecked = false;
                }
                else
                {
                    ((MenuItem)this._imageContextMenu.Items[0]).IsChecked = true;
                    ((MenuItem)this._imageContextMenu.Items[1]).IsChecked = false;
                    ((MenuItem)this._imageContextMenu.Items[2]).IsChecked = false;
                }


                if (PlayerInfo.FullScreen == false)
                {
                    ((MenuItem)this._imageContextMenu.Items[4]).Header = Res.CMN_Full_Screen;
                    ((MenuItem)this._imageContextMenu.Items[4]).InputGestureText = "    Enter";
                }
                else
                {
                    ((MenuItem)this._imageContextMenu.Items[4]).Header = Res.CMN_Restore;
                    ((MenuItem)this._imageContextMenu.Items[4]).InputGestureText = "    Esc";
                }

                _imageContextMenu.IsOpen = true;
            }
            else if (MediaType == Global._enumMediaType.MediaVideo)
            {
                // Video zoom 1.0 checks 100%, 0.5 checks 50%, anything else checks Fit. The
                // subtitle submenu is enabled only when a subtitle file exists.
                if (this.dlnaPlayer._videoZoomFactor == 1.0)
                {
                    ((MenuItem)this._videoContextMenu.Items[0]).IsChecked = false;
                    ((MenuItem)this._videoContextMenu.Items[1]).IsChecked = true;
                    ((MenuItem)this._videoContextMenu.Items[2]).IsChecked = false;
                }
                else if (this.dlnaPlayer._videoZoomFactor == 0.5)
                {
                    ((MenuItem)this._videoContextMenu.Items[0]).IsChecked = true;
                    ((MenuItem)this._videoContextMenu.Items[1]).IsChecked = false;
                    ((MenuItem)this._videoContextMenu.Items[2]).IsChecked = false;
                }
                else
                {
                    ((MenuItem)this._videoContextMenu.Items[0]).IsChecked = false;
                    ((MenuItem)this._videoContextMenu.Items[1]).IsChecked = false;
                    ((MenuItem)this._videoContextMenu.Items[2]).IsChecked = true;
                }

                if (PlayerInfo.FullScreen == false)
                {
                    ((MenuItem)this._videoContextMenu.Items[4]).Header = Res.CMN_Full_Screen;
                    ((MenuItem)this._videoContextMenu.Items[4]).InputGestureText = "    Enter";
                }
                else
                {
                    ((MenuItem)this._videoContextMenu.Items[4]).Header = Res.CMN_Restore;
                    ((MenuItem)this._videoContextMenu.Items[4]).InputGestureText = "    Esc";
                }

                //  Subtitle
                if (!string.IsNullOrEmpty(PlayerInfo.SubTitlePath) && File.Exists(PlayerInfo.SubTitlePath))
                {
                    ((MenuItem)this._videoContextMenu.Items[6]).IsEnabled = true;

                    // SubTitle Size Menu
                    if (PlayerInfo.CaptionFontSize < 50)
                    {
                        ((MenuItem)((MenuItem)this._videoContextMenu.Items[6]).Items[4]).IsEnabled = true;

                        // Font size limits match the click handlers: larger is enabled below 50
                        // and smaller above 10, so at 50 only smaller is available.
                        if (PlayerInfo.CaptionFontSize > 10)
                            ((MenuItem)((MenuItem)this._videoContextMenu.Items[6]).Items[5]).IsEnabled = true;
                        else
                            ((MenuItem)((MenuItem)this._videoContextMenu.Items[6]).Items[5]).IsEnabled = false;
                    }
                    else
                    {
                        ((MenuItem)((MenuItem)this._videoContextMenu.Items[6]).Items[4]).IsEnabled = false;
                        ((MenuItem)((MenuItem)this._videoContextMenu.Items[6]).Items[5]).IsEnabled = true;
                    }
                }
                else
                {
                    ((MenuItem)this._videoContextMenu.Items[6]).IsEnabled = false;
                }

                if (PlayerManager.Instance.PlayerInfo.IsCaptionOn)
                {
                    menuItem_Subtitle_ViewSubTitle.IsChecked = true;
                }
                else
                {
                    menuItem_Subtitle_ViewSubTitle.IsChecked = false;
                }

                
                // Screen ratio 1 checks Normal, 2 checks Wide and anything else Default.
                if (dlnaPlayer._videoView.ScreenRatio == 1)
                {
                    menuItem_ScreenRatio_Default.IsChecked = false;
                    menuItem_ScreenRatio_Normal.IsChecked = true;
                    menuItem_ScreenRatio_Wide.IsChecked = false;
                }
                else if (dlnaPlayer._videoView.ScreenRatio == 2)
                {
                    menuItem_ScreenRatio_Default.IsChecked = false;
                    menuItem_ScreenRatio_Normal.IsChecked = false;
                    menuItem_ScreenRatio_Wide.IsChecked = true;
                }
                else
                {
                    menuItem_ScreenRatio_Default.IsChecked = true;
                    menuItem_ScreenRatio_Normal.IsChecked = false;
                    menuItem_ScreenRatio_Wide.IsChecked = false;
                }

                _videoContextMenu.IsOpen = true;
            }        
        }
        #endregion

        #region Context Menu Event Handler
        /// <summary>
        /// Each size handler returns when the mode is already chosen; otherwise it stores it and
        /// resizes the image.
        /// </summary>
        private void BtnImageSizeHalf_Click(object sender, RoutedEventArgs e)
        {
            if (this.dlnaPlayer._imageFit == Global._enumFitMode.Half)
                return;
            this.dlnaPlayer._imageFit = Global._enumFitMode.Half;
            CalcImageRect();
        }

        private void BtnImageSizeActual_Click(object sender, RoutedEventArgs e)
        {
            if (this.dlnaPlayer._imageFit == Global._enumFitMode.Actual)
                return;
            this.dlnaPlayer._imageFit = Global._enumFitMode.Actual;
            CalcImageRect();
        }

        private void BtnImageSizeFit_Click(object sender, RoutedEventArgs e)
        {
            if (this.dlnaPlayer._imageFit == Global._enumFitMode.Fit)
                return;

            this.dlnaPlayer._imageFit = Global._enumFitMode.Fit;
            CalcImageRect();
        }

        /// <summary>
        /// Video zoom values: 0.5 for 50%, 1 for 100%, 0.0 for fit, read by CalcVideoSize and the
        /// opening handler.
        /// </summary>
        private void BtnVideoSizeHalf_Click(object sender, RoutedEventArgs e)
        {
            if (this.dlnaPlayer._videoZoomFactor == 0.5)
                return;
            this.dlnaPlayer._videoZoomFactor = 0.5;
            CalcVideoSize();
        }

        private void BtnVideoSizeNormal_Click(object sender, RoutedEventArgs e)
        {
            if (this.dlnaPlayer._videoZoomFactor == 1)
                return;
            this.dlnaPlayer._videoZoomFactor = 1;
            CalcVideoSize();
        }

        private void BtnVideoSizeFit_Click(object sender, RoutedEventArgs e)
        {
            if (this.dlnaPlayer._videoZoomFactor == 0.0)
                return;
            this.dlnaPlayer._videoZoomFactor = 0.0;
            CalcVideoSize();
        }

        private void BtnFullScreen_Click(object sender, RoutedEventArgs e)
        {
            FullScreenPlayer();
        }


        /// <summary>
        /// Screen ratio values are 0 default, 1 normal and 2 wide; these handlers set only the
        /// view, and the check marks are refreshed when the menu opens.
        /// </summary>
        private void MenuItem_ScreenRatio_Default_Click(object sender, RoutedEventArgs e)
        {
            dlnaPlayer._videoView.ScreenRatio = 0;
        }

        private void MenuItem_ScreenRatio_Normal_Click(object sender, RoutedEventArgs e)
        {
            dlnaPlayer._videoView.ScreenRatio = 1;
        }

        private void MenuItem_ScreenRatio_Wide_Click(object sender, RoutedEventArgs e)
        {
            dlnaPlayer._videoView.ScreenRatio = 2;
        }

        /// <summary>
        /// Sets the ratio from code and updates the check marks at once, since the menu may not be
        /// opened again soon.
        /// </summary>
        public void SetScreenRatio(int playMode)
        {
            dlnaPlayer._videoView.ScreenRatio = playMode;
            if (playMode == 1)
            {
                menuItem_ScreenRatio_Default.IsChecked = false;
                menuItem_ScreenRatio_Normal.IsChecked = true;
                menuItem_ScreenRatio_Wide.IsChecked = false;
            }
            else if (playMode == 2)
            {
                menuItem_ScreenRatio_Default.IsChecked = false;
                menuItem_ScreenRatio_Normal.IsChecked = false;
                menuItem_ScreenRatio_Wide.IsChecked = true;
            }
            else
            {
                menuItem_ScreenRatio_Default.IsChecked = true;
                menuItem_ScreenRatio_Normal.IsChecked = false;
                menuItem_ScreenRatio_Wide.IsChecked = false;
            }            
        }

        private void MenuItem_Exit_Click(object sender, RoutedEventArgs e)
        {
            StopMedia(false);
        }

        /// <summary>
        /// Toggles caption display; the menu check follows PlayerInfo.IsCaptionOn when the menu
        /// opens.
        /// </summary>
        private void BtnCaption_Click(object sender, RoutedEventArgs e)
        {
            if (PlayerInfo.IsCaptionOn)
            {
                PlayerInfo.IsCaptionOn = false;
            }
            else
            {
                PlayerInfo.IsCaptionOn = true;
            }
        }

        /// <summary>
        /// Toggles bold and normal caption weight and keeps the menu check in step; also reached
        /// through Ctrl+B.
        /// </summary>
        private void MenuItem_Subtitle_BoldFont_Click(object sender, RoutedEventArgs e)
        {
            if (PlayerInfo.CaptionFontWeight == FontWeights.Bold)
            {
                PlayerInfo.CaptionFontWeight = FontWeights.Normal;
                menuItem_Subtitle_BoldFont.IsChecked = false;
            }
            else
            {
                PlayerInfo.CaptionFontWeight = FontWeights.Bold;
                menuItem_Subtitle_BoldFont.IsChecked = true;
            }
        }

        /// <summary>
        /// Grows caption text by 2 points up to 50, e.g. 49 becomes 50; the property is written
        /// only when the value changes.
        /// </summary>
        private void MenuItem_Subtitle_FontLarger_Click(object sender, RoutedEventArgs e)
        {
            int oldFontSize = PlayerInfo.CaptionFontSize;
            oldFontSize += 2;

            if (oldFontSize > 50) oldFontSize = 50;
            if (oldFontSize != PlayerInfo.CaptionFontSize) PlayerInfo.CaptionFontSize = oldFontSize;
        }

        /// <summary>
        /// Shrinks caption text by 2 points down to 10, e.g. 11 becomes 10; no write when already
        /// at 10.
        /// </summary>
        private void MenuItem_Subtitle_FontSmaller_Click(object sender, RoutedEventArgs e)
        {
            int oldFontSize = PlayerInfo.CaptionFontSize;
            oldFontSize -= 2;

            if (oldFontSize < 10) oldFontSize = 10;
            if (oldFontSize != PlayerInfo.CaptionFontSize) PlayerInfo.CaptionFontSize = oldFontSize;
        }

        /// <summary>
        /// Sync steps are +5 and -5 units; 0 resets the offset.
        /// </summary>
        private void MenuItem_Subtitle_SyncFaster_Click(object sender, RoutedEventArgs e)
        {
            Int64 subtitleSync = 5;
            ChangeSubtitleSync(subtitleSync);
        }

        private void MenuItem_Subtitle_SyncSlower_Click(object sender, RoutedEventArgs e)
        {
            Int64 subtitleSync = -5;
            ChangeSubtitleSync(subtitleSync);
        }
        private void MenuItem_Subtitle_SyncDefault_Click(object sender, RoutedEventArgs e)
        {
            Int64 subtitleSync = 0;
            ChangeSubtitleSync(subtitleSync);
        }

        /// <summary>
        /// Shifts captions against the video when a subtitle file is loaded. A non-zero step adds
        /// to SubtitleSync and 0 resets it; each unit is 1,000,000 ticks (0.1 s), so a step of 5
        /// moves captions by 0.5 s. It then shows the offset in a label for 2 seconds.
        /// </summary>
        public void ChangeSubtitleSync(Int64 subtitleSync)
        {   
            if (videoPlayerManager.Caption != null && videoPlayerManager.Caption.IsSubtitleFile())
            {
                if (subtitleSync == 0)
                {
                    videoPlayerManager.SubtitleSync = 0;
                }
                else
                {
                    videoPlayerManager.SubtitleSync += subtitleSync;
                }

                videoPlayerManager.Caption.SetPosition(Convert.ToInt64((Instance.dlnaPlayer._videoView.MediaPosition + videoPlayerManager.SubtitleSync * 1000000))); //100 nanosecond unit  

                // The label timer is created only when none exists, so the label hides 2 s after
                // the first change of a series.
                if (videoPlayerManager.SubtitleSyncLableViewTiemr == null)
                {
                    videoPlayerManager.SubtitleSyncLableViewTiemr = new System.Windows.Threading.DispatcherTimer();
                    
                    videoPlayerManager.SubtitleSyncLableViewTiemr.Interval = new TimeSpan(0, 0, 2);
                    videoPlayerManager.SubtitleSyncLableViewTiemr.IsEnabled = true;
                    videoPlayerManager.SubtitleSyncLableViewTiemr.Tick += new EventHandler(SubtitleSyncTimeView);
                    videoPlayerManager.SubtitleSyncLableViewTiemr.Start();
                }
                
                // Label font scales with the video width: 15 at 640 px wide, 30 at 1280 px.
                dlnaPlayer.ui_lblSubtitleSync.FontSize = (dlnaPlayer.ui_VideoView.ActualWidth / 640d) * 15;

                // Label text shows the offset in seconds, e.g. SubtitleSync 15 gives "1.5".
                if (videoPlayerManager.SubtitleSync > 0)
                    dlnaPlayer.ui_lblSubtitleSync.Content = string.Format(Res.VPW_SubTitle_SyncFaster, (videoPlayerManager.SubtitleSync / 10.0).ToString()); //SubtitleSync / 10.0 + " sec";
                else if (videoPlayerManager.SubtitleSync < 0)
                    dlnaPlayer.ui_lblSubtitleSync.Content = string.Format(Res.VPW_SubTitle_SyncSlower, (videoPlayerManager.SubtitleSync / 10.0).ToString()); //SubtitleSync / 10.0 + " sec";
                else if (videoPlayerManager.SubtitleSync == 0)
                    dlnaPlayer.ui_lblSubtitleSync.Content = Res.VPW_SubTitle_SyncDefault;

                dlnaPlayer.ui_lblSubtitleSync.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides the sync label and discards the timer so the next sync change creates a new one.
        /// </summary>
        private void SubtitleSyncTimeView(object sender, EventArgs e)
        {
            dlnaPlayer.ui_lblSubtitleSync.Visibility = Visibility.Hidden;
            videoPlayerManager.SubtitleSyncLableViewTiemr.Tick -= new EventHandler(SubtitleSyncTimeView);
            videoPlayerManager.SubtitleSyncLableViewTiemr.Stop();
            videoPlayerManager.SubtitleSyncLableViewTiemr = null;
        }

        #endregion 

        /// <summary>
        /// Reacts to buffering of streamed video only. While buffering, the position timer and
        /// captions pause and the loading view is shown; when buffering ends they resume and the
        /// controls are enabled again.
        /// </summary>
        public void SetBufferData(bool bBuffer)
        {
            if (MediaType != Global._enumMediaType.MediaVideo)
                return;

            if (bBuffer)
            {
                dlnaPlayer._timerHandler.Stop();
                if (videoPlayerManager.Caption != null && videoPlayerManager.Caption.IsSubtitleFile())
                    videoPlayerManager.Caption.CaptionPause();
                SetEnableControl(false);
            }
            else
            {
                dlnaPlayer._timerHandler.Start();
                if (videoPlayerManager.Caption != null && videoPlayerManager.Caption.IsSubtitleFile())
                    videoPlayerManager.Caption.CaptionPlay();
                SetEnableControl(true);
            }
        }

        /// <summary>
        /// Enables or disables next, previous and play on the player, full-screen and main-view
        /// controls, on the UI thread. The loading view is always hidden first and shown again only
        /// when disabling for video or unknown media.
        /// </summary>
        public void SetEnableControl(bool bEnable)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                     {
                         try
                         {
                             PlayerManager.Instance.BtnEnable = bEnable;
                             if (dlnaPlayer.LoadingView.Visibility == Visibility.Visible)
                             {
                                 dlnaPlayer.LoadingView.Visibility = Visibility.Hidden;
                                 dlnaPlayer.LoadingView.IsBeginStroyBoard = false;
                             }

                            if (PlayerManager.Instance.MediaType == Global._enumMediaType.MediaEtc ||
                                PlayerManager.Instance.MediaType == Global._enumMediaType.MediaVideo)
                            {
                                if (!bEnable)
                                {
                                    dlnaPlayer.LoadingView.Visibility = Visibility.Visible;
                                    dlnaPlayer.LoadingView.IsBeginStroyBoard = true;
                                }
                            }
                            dlnaPlayer.playerControl.ui_btnNext.IsEnabled = bEnable;
                             dlnaPlayer.playerControl.ui_btnPrev.IsEnabled = bEnable;
                             dlnaPlayer.playerControl.ui_btnPlay.IsEnabled = bEnable;

                             dlnaPlayer.fullScreenPlayerControl.ui_btnPlayPause.IsEnabled = bEnable;
                             dlnaPlayer.fullScreenPlayerControl.ui_btnFf.IsEnabled = bEnable;
                             dlnaPlayer.fullScreenPlayerControl.ui_btnRew.IsEnabled = bEnable;

                             DLNA.DLNAWidget.GetMainView().playerControl.ui_btnNext.IsEnabled = bEnable;
                             DLNA.DLNAWidget.GetMainView().playerControl.ui_btnPrev.IsEnabled = bEnable;
                             DLNA.DLNAWidget.GetMainView().playerControl.ui_btnPlay.IsEnabled = bEnable;
                         }
                         catch(Exception ex)
                         {
                             Global.DebugLog(ex.ToString());
                         }
                     }));
        }

        #region Commands
        private void DLNA_PLAYER_PAUSE(object sender, ExecutedRoutedEventArgs e)
        {
            PauseMedia();
        }

        private void DLNA_PLAYER_STOP(object sender, ExecutedRoutedEventArgs e)
        {
            StopMedia(false);
        }

        private void DLNA_PLAYER_MUTE(object sender, ExecutedRoutedEventArgs e)
        {
            MuteMedia();
        }
 
        /// <summary>
        /// Toggles: Play pauses, any other state goes through PlayMedia, which resumes a paused
        /// item through the same-media shortcut.
        /// </summary>
        private void DLNA_PLAYER_PLAY_PAUSE(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {   
                if (PlayState == Global._enumPlayState.StatePlay)
                {
                    PauseMedia();
                }
                else 
                    PlayMedia();                
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            } 
        }

        /// <summary>
        /// Next and previous move through the content list only outside DMR mode and with an item
        /// selected.
        /// </summary>
        private void DLNA_PLAYER_NEXT(object sender, ExecutedRoutedEventArgs e)
        {
            if (PlayMode != PlayerMode.DMR_PLAYER)
            {
                if (SelectedMedia != null)
                    ContentListViewModel.Instance.SetNext();
            }
        }

        private void DLNA_PLAYER_PREV(object sender, ExecutedRoutedEventArgs e)
        {
            if (PlayMode != PlayerMode.DMR_PLAYER)
            {
                if (SelectedMedia != null)
                    ContentListViewModel.Instance.SetPrev();
            }
        }

        /// <summary>
        /// Text and equalizer commands switch the player between title text and spectrum view.
        /// </summary>
        private void DLNA_PLAYER_TEXT(object sender, ExecutedRoutedEventArgs e)
        {
            dlnaPlayer.setPlayerControlVisualization(false);
        }

        private void DLNA_PLAYER_EQUALIZER(object sender, ExecutedRoutedEventArgs e)
        {
            dlnaPlayer.setPlayerControlVisualization(true);
        }

        /// <summary>
        /// Leaves full screen before stopping so the window is restored.
        /// </summary>
        private void DLNA_PLAYER_EXIT(object sender, ExecutedRoutedEventArgs e)
        {
            if (PlayerInfo.FullScreen)           
                FullScreenPlayer();            
            
            StopMedia(false);
        }

        private void DLNA_PLAYER_FULLSCREEN(object sender, ExecutedRoutedEventArgs e)
        {
            FullScreenPlayer();
        }

        /// <summary>
        /// Cycles the repeat mode None, One, All, None. A photo playing outside DMR starts the
        /// slideshow in RepeatAll, other media stop it, and all three player controls show the new
        /// mode.
        /// </summary>
        private void DLNA_PLAYER_REPEAT(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (PlayerInfo.RepeatMode == Global._enumRepeatMode.RepeatNone)
                {
                    PlayerInfo.RepeatMode = Global._enumRepeatMode.RepeatOne;
                }
                else if (PlayerInfo.RepeatMode == Global._enumRepeatMode.RepeatOne)
                {
                    PlayerInfo.RepeatMode = Global._enumRepeatMode.RepeatAll;
                }
                else if (PlayerInfo.RepeatMode == Global._enumRepeatMode.RepeatAll)
                {
                    PlayerInfo.RepeatMode = Global._enumRepeatMode.RepeatNone;
                }

                if (MediaType == Global._enumMediaType.MediaPhoto)
                {
                    if (!(PlayMode == PlayerMode.DMR_PLAYER))
                    {
                        if (PlayerInfo.RepeatMode == Global._enumRepeatMode.RepeatAll)
                        {
                            if (PlayState == Global._enumPlayState.StatePlay)
                                dlnaPlayer._timerSlideShow.Start();
                        }
                    }
                }
                else
                    dlnaPlayer._timerSlideShow.Stop();

                dlnaPlayer.playerControl.SetRepeatMode(PlayerInfo.RepeatMode);
                dlnaPlayer.fullScreenPlayerControl.SetRepeatMode(PlayerInfo.RepeatMode);
                DLNAWidget.GetMainView().playerControl.SetRepeatMode(PlayerInfo.RepeatMode);
            }
            catch(Exception ex)
            {
                Global.DebugLog(ex.ToString());                
            }
        }
        #endregion

        /// <summary>
        /// Smi Caption Position 설정
        /// </summary>
        /// <param name="position"></param>
        public void setCaptionPosition(double position)
        {
            // Moves captions to the video's current MediaPosition plus SubtitleSync times
            // 1,000,000 ticks, and only for video with a caption renderer loaded.
            if (MediaType == Global._enumMediaType.MediaVideo)
            {
                if (videoPlayerManager != null)
                {
                    if (videoPlayerManager.Caption != null)
                        videoPlayerManager.Caption.SetPosition(Convert.ToInt64((Instance.dlnaPlayer._videoView.MediaPosition + videoPlayerManager.SubtitleSync * 1000000)));
                                        
                }
            }
        }

        /// <summary>
        /// Updates buffering only when it changes by more than 0.01, e.g. 0.503 after 0.5 is
        /// skipped while 0.52 is applied, which limits bound UI updates.
        /// </summary>
        private void BufferingProgressChanged(double value)
        {
            if (Math.Abs(value - PlayerInfo.BufferingPosition) > 0.01)
            {
                PlayerInfo.BufferingPosition = value;
            }
        }
        
        /// <summary>
        /// Converts buffered time to a fraction: MediaDuration times 10000 turns the duration into
        /// ticks, e.g. 600,000,000 available of 120000 gives 0.5. It always returns 0.
        /// </summary>
        public int ChangedBufferState(Int64 AvailableTime1, Int64 AvailableTime2, IntPtr ptr)
        {
            BufferingProgressChanged(AvailableTime2 / (PlayerInfo.MediaDuration * 10000d));
            return 0;
        }

        /// <summary>
        /// LOCAL_PLAYER plays files on disk, DMP_PLAYER plays items browsed on a server, DMR_PLAYER
        /// plays content set through AVTransportParam, and ETC_PLAYER means no active mode, which
        /// _oldMode uses as its reset value.
        /// </summary>
        public enum PlayerMode : int
        {
            LOCAL_PLAYER = 0,
            DMP_PLAYER = 1,
            DMR_PLAYER = 2,
            ETC_PLAYER = 3,
        }
    }
}


#endregion
