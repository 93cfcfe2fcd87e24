/*
 * Device music list view model that keeps the device's item table, an optional playlist table and
 * the host's shared media player in step. Rows carry PlayState and LinkError cells, keyed by
 * FilePath and Position, and player events rewrite them through SetDataRowValue and
 * ResetPlayState. In the Both and Camera connection modes the player is fed DeviceMusicPlayList
 * providers built over these tables. In every other mode the chosen file is first copied to a
 * temporary PC folder and played alone once Player_CallBack reports the copy finished.
 * _firstLoadplugin marks that the next play request starts from the list selection instead of
 * continuing the running list.
 */
using GongSolutions.Wpf.DragDrop;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.DRM;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.Multimedia.Metadata;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.DeviceCommonLib;
using Kies.Plugin.DeviceMusic.List;
using Kies.Plugin.DeviceMusic.Popup;
using Kies.Plugin.DeviceMusic.Properties;
using Kies.UI.Controls;
using Kies.UI.Dialogs;
using Kies.UI.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Kies.Plugin.DeviceMusic
{
    public partial class DeviceMusicVM : DeviceCommBaseVM
    {
        #region External Method
        /************************/
        //Recent Save Directory
        /************************/
        public override string RecentSaveDirecotry
        {
            get
            {
                return Kies.Plugin.DeviceMusic.Properties.Settings.Default.RecentSaveDirectoryMusic;
            }
            set
            {
                // The folder is written to the plug-in's user settings and saved at once, so it is
                // kept across runs. If saving fails, the exception is logged and swallowed, so the
                // caller never sees it. The getter then returns whatever the settings object holds
                // in memory.
                try
                {
                    Kies.Plugin.DeviceMusic.Properties.Settings.Default.RecentSaveDirectoryMusic = value;
                    Kies.Plugin.DeviceMusic.Properties.Settings.Default.Save();
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log(ex.Message);
                }
            }
        }
        #endregion
        #region Media Play
        /// <summary>
        /// One-row copy of the item table that MTPShowAlbumArt reuses to give the player a provider
        /// carrying album art. It is cloned from ItemsTable on first use and cleared before each
        /// import.
        /// </summary>
        private DataTable _dtForMTP;
        private DataTable _playItemsTable = null;
        private DataTable PlayItemsTable
        {
            get
            {
                // A null or empty cached table is rebuilt from GetDataTableByMemoryType for
                // _playItemsMemory. An empty result is therefore recomputed on every read until
                // rows appear.
                if ((_playItemsTable == null) || (_playItemsTable.Rows.Count <= 0))
                {
                    _playItemsTable = GetDataTableByMemoryType(_playItemsMemory);
                }

                return _playItemsTable;
            }
            set
            {
                _playItemsTable = value;
            }
        }

        /// <summary>
        /// Memory filter of the table behind the all-items provider. The MemoryType setter changes
        /// it only while this plug-in owns the player, so another plug-in's playback leaves it as
        /// it was.
        /// </summary>
        private EMemoryType _playItemsMemory = EMemoryType.ALL;
        /// <summary>
        /// Created by LoadGridViewCommand_Execute when playlists are supported but none are listed
        /// yet. It fires after 1 s and then every 5 s until tmPlaylist disposes it.
        /// </summary>
        private Timer _timerListLoad = null;
        /// <summary>
        /// Both sizes are filled by reference in tmPlaylist, and only the total decides whether the
        /// polling stops.
        /// </summary>
        private long _inFreeSzie = 0;
        private long _inTotalSize = 0;
        /// <summary>
        /// Raised by MovePlayingItemCommand_Execute and consumed by the next
        /// LoadGridViewCommand_Execute, which then selects the playing row once the view has
        /// loaded.
        /// </summary>
        private bool _IsMovePlayingMusicFlag = false;
        /// <summary>
        /// Outside Both/Camera this is the row whose file is being copied to, or played from, the
        /// temporary folder. Several paths check it for Deleted or Detached before use, because
        /// table rebuilds can leave it stale.
        /// </summary>
        private DataRow _tempDRForMTP;
        /// <summary>
        /// Path and Position of the row last marked Playing. DisplayTitleNArtist and Player_Played
        /// write them, stop paths clear them, and IsItemPlayed and the TempDRForMTP lookup read
        /// them.
        /// </summary>
        private string _playedItemRealPath = string.Empty;
        private string _playedItemRealMemPos = string.Empty;
        private DataRow TempDRForMTP
        {
            get
            {
                // When the cached row was cleared (by ReflashData or PlayStop), it is searched for
                // again in ItemsTable using the remembered path and position, so it follows a
                // rebuilt table. Without both values it stays null.
                if (_tempDRForMTP == null && (!string.IsNullOrEmpty(_playedItemRealPath) && !string.IsNullOrEmpty(_playedItemRealMemPos)))
                {
                    _tempDRForMTP = GetDataRowBySourcePath(_playedItemRealPath, _playedItemRealMemPos);
                }
                return _tempDRForMTP;
            }
            set
            {
                _tempDRForMTP = value;
            }
        }
        private bool _isShowPlayList = false;
        /// <summary>
        /// Latch set by the first row change seen while this plug-in owns the player. After that,
        /// ItemsTable_RowChanged skips its source update, and OnPluginLoaded reads it to know rows
        /// have arrived.
        /// </summary>
        private bool firstListRow = false;
        /// <summary>
        /// Set while MusicPlayForFENLEVEL runs its checks and messages, so a call arriving during
        /// an open message box returns instead of stacking a second one.
        /// </summary>
        private bool MessagPopup = false;
        /// <summary>
        /// Auto-reset event that BATMusicPlay waits on until BATPlayerCallback calls Set. Each Set
        /// releases exactly one wait.
        /// </summary>
        private AutoResetEvent BATWaitHandle = new AutoResetEvent(false);
        /// <summary>
        /// Raised by BATPlayerCallback on any error report, then read and cleared by BATMusicPlay
        /// after its wait.
        /// </summary>
        private bool BATIsTransferFailOrCancel;

        /// <summary>
        /// Temporary folder taken from the base in Initialization. File names are appended to it by
        /// plain string concatenation, so it has to end with a directory separator.
        /// </summary>
        private string TempPath { get; set; }

        public bool IsShowPlayList
        {
            get { return _isShowPlayList; }
            set
            {
                // Only a true value on a device that supports MUSIC_PLAY is kept; false, or true
                // without that support, stores false. With no DeviceHelper the field keeps its old
                // value, yet PropertyChanged is still raised because the requested value differed.
                if (_isShowPlayList != value)
                {
                    if (Plugin.DeviceHelper != null)
                    {
                        if (Plugin.DeviceHelper.CheckSupportApp(DeviceServiceEnum.MUSIC_PLAY) == true && value == true)
                        {
                            _isShowPlayList = value;
                        }
                        else
                        {
                            _isShowPlayList = false;
                        }
                    }
                    OnPropertyChanged("IsShowPlayList");
                }
            }
        }

        #region  Player LocalRef
        /// <summary>
        /// Cached reference to the host's shared player, filled on the first read of Player.
        /// </summary>
        private IPlayerControl _player;

        public IPlayerControl Player
        {
            get
            {
                // The host's player is fetched and cached once, and later reads skip this block.
                // On that first fetch in Both/Camera mode, with a load pending, the player is
                // pointed at this plug-in's all-items provider. In other modes an idle player's
                // existing provider is detached.
                if (_player == null && Plugin != null && Plugin is IPlayerControlFramework)
                {
                    this._player = (Plugin as IPlayerControlFramework).Player;
                    if (PlayListProvider != null)
                    {
                        if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
                        {
                            if (_firstLoadplugin == true)
                            {
                                _player.PlayListProvider = AllListProvider;
                            }
                        }
                        else if (_player.PlayListProvider != null && _player.IsPlaying == false)
                        {
                            _player.PlayListProvider = null;
                        }
                    }
                    else if (_player.PlayListProvider != null && _player.IsPlaying == false)
                    {
                        _player.PlayListProvider = null;
                    }
                }
                return _player;
            }
        }
        /// <summary>
        /// Pending-load flag: true means the next play request starts from the list selection in
        /// MusicPlayForFENLEVEL2 or MusicPlayForEtc. The play paths clear it. PlayStop,
        /// NotSupportMessage, failed or cancelled copies, Player_Ended outside Both/Camera and
        /// OnPluginLoaded raise it.
        /// </summary>
        private bool _firstLoadplugin = false;
        #endregion
        #region Play List Provider And MP4 Thumbnail Inform

        private DeviceMusicPlayList _playListProvider;

        private DeviceMusicPlayList PlayListProvider
        {
            get
            {
                // Built on demand over the playlist table's default view. Callers set
                // _playListProvider to null so the next read wraps the playlist that is now
                // selected.
                if (_playListProvider == null)
                {
                    _playListProvider = new DeviceMusicPlayList(_PlayListItemsTable.DefaultView, true);
                }
                return _playListProvider;
            }
        }

        private DeviceMusicPlayList _allListProvider;

        private DeviceMusicPlayList AllListProvider
        {
            get
            {
                // Rebuilt from PlayItemsTable when it is missing or its Current is null or empty.
                // ResetPlayItemTable nulls it, so the next read wraps a table rebuilt with the
                // current filter and sort.
                if (_allListProvider == null || String.IsNullOrEmpty(_allListProvider.Current))
                {
                    _allListProvider = new DeviceMusicPlayList(PlayItemsTable);
                }
                return _allListProvider;
            }
        }

        #endregion
        #region Get Old Register

        private Visibility _TitleCheckBoxVisibility = Visibility.Collapsed;
        private Visibility _pouseVisibility = Visibility.Collapsed;
        private Visibility _SeparatorVisibility = Visibility.Collapsed;
        private Visibility _playVisibility;
        private Visibility _MTPColumeVisibility;

        public Visibility TitleCheckBoxVisibility
        {
            get { return _TitleCheckBoxVisibility; }
            set
            {
                _TitleCheckBoxVisibility = value;
                OnPropertyChanged("TitleCheckBoxVisibility");
            }
        }

        public Visibility PouseVisibility
        {
            get { return _pouseVisibility; }
            set
            {
                _pouseVisibility = value;
                OnPropertyChanged("PouseVisibility");
            }
        }

        public Visibility SeparatorVisibility
        {
            get { return _SeparatorVisibility; }
            set
            {
                _SeparatorVisibility = value;
                OnPropertyChanged("SeparatorVisibility");
            }
        }

        public Visibility PlayVisibility
        {
            get { return _playVisibility; }
            set
            {
                _playVisibility = value;
                OnPropertyChanged("PlayVisibility");
            }
        }

        public Visibility MTPColumeVisibility
        {
            get
            {
                // The value comes from ConMode alone: Collapsed in Both and Camera, Visible in
                // every other mode. The setter mainly raises PropertyChanged so bindings read it
                // again.
                if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
            set
            {
                _MTPColumeVisibility = value;
                OnPropertyChanged("MTPColumeVisibility");
            }
        }

        public int PlayListNameMaxLength
        {
            get { return 100; }
        }

        protected override string[] MakeDataColumns
        {
            get
            {
                // Seventeen columns for the playlist table. InitDataListColumn makes FileSize and
                // PlayState Int64, makes LinkError and IsListing Boolean, and leaves the rest as
                // strings. FilePath plus Position is the primary key that each Rows.Find here
                // relies on.
                return new string[]{"IsListing", "LinkError", "PlayState", "FileName", "FileSize", "Title", 
                                    "Artist", "Album", "Genre", "PlayTime", "Position", "FilePath", "OriPlayTime",                                    
                                    "VolumeInfo", "PUOID", "MusicThumbnail", "ObjectID" };
            }
        }

        #endregion

        #region [M/S] Message Dialog
        /// <summary>
        /// Set when a playlist is selected before the list view exists. LoadGridViewCommand_Execute
        /// then replays that selection with PreGetPlaylist and OnPlaylistSelected clears the flag.
        /// </summary>
        bool IsViewLoadBeforePlayListSelected = false;

        public override void ViewPropertiesCommand_Execute(object sender)
        {
            // Exactly one selected item opens the single-file property popup over the main window.
            // Two or more selected items are passed to the multi-selection view model instead.
            if (SelectedItems.Count == 1)
            {
                MusicPropertyPopup popup = new MusicPropertyPopup();
                popup.DataContext = new MusicPropertyPopupVM(DeviceMusicPlugin, SelectedItems, ConMode);
                KiesPopupFrame.Show(Application.Current.MainWindow, popup, Res.MNU_FileInfo, true);
            }
            else if (SelectedItems.Count > 1)
            {
                MultiSelectedRegistrationInfoVM viewpropertyvm = new MultiSelectedRegistrationInfoVM(
                    DeviceMusicPlugin, SelectedItems, ConMode);
            }
        }
        #endregion
        #endregion
        #region Constructor

        private RelayCommand _movePlayingItemCommand;

        public DeviceMusicPlugin DeviceMusicPlugin { get; set; }

        /// <summary>
        /// Whether a playlist of this plug-in is being renamed in the main frame's tree (set by
        /// the tree's playlist item).
        /// </summary>
        public bool IsInEditMode { get; set; }

        /// <summary>
        /// The main frame hands on a playlist name edited in its tree; the rename goes to the
        /// plug-in unless it was cancelled or left unchanged.
        /// </summary>
        public void RenamePlaylistCommand_Execute(object sender)
        {
            EditableTextChangedEventArgs e = sender as EditableTextChangedEventArgs;
            if (e == null || e.Reason == TextChangedResultReason.ESC || string.IsNullOrEmpty(e.NewValue) || e.NewValue == e.OldValue)
                return;

            // Playlists are matched by their old name. The first match is renamed through the
            // plug-in and the loop ends; with no match nothing happens.
            foreach (IPluginPlaylist playlist in PlaylistItemMgr)
            {
                if (playlist.Name == e.OldValue)
                {
                    DeviceMusicPlugin.OnRenamePlaylist(playlist, e.NewValue);
                    return;
                }
            }
        }
        private RelayCommand _wholeMemoryCheckCommand;
        /// <summary>
        /// Memory filter of the list view. It is set through MemoryType or directly by
        /// WholeMemoryCheckCommand_Execute, and SetStatusBarInfo reads it to pick rows.
        /// </summary>
        private EMemoryType _type;
        private RelayCommand _LoadGridViewCommand;

        public DeviceMusicVM(DeviceMusicPlugin deviceMusicPlugin)
            : base(deviceMusicPlugin, EContentsType.MUSIC)
        {
            // When UpgradeRequired is set, Upgrade pulls in user values saved by a previous
            // version of the settings. The flag is then cleared and saved, so later constructions
            // skip this step.
            if (global::Kies.Plugin.DeviceMusic.Properties.Settings.Default.UpgradeRequired == true)
            {
                OBRARENLogger.Log("[jdoe]<CommBase> [Music] Update User information");
                global::Kies.Plugin.DeviceMusic.Properties.Settings.Default.Upgrade();
                global::Kies.Plugin.DeviceMusic.Properties.Settings.Default.UpgradeRequired = false;
                global::Kies.Plugin.DeviceMusic.Properties.Settings.Default.Save();
            }
            // This must be assigned before InitPluginContextMenu below, which adds entries to this
            // plug-in's context menu.
            this.DeviceMusicPlugin = deviceMusicPlugin;
            // Builds the playlist table schema, takes the temporary folder and subscribes to the
            // player's events.
            Initialization();
            TitleCheckBoxVisibility = Visibility.Collapsed;
            // Row changes in the base item table drive ItemsTable_RowChanged. Dispose removes the
            // handler again.
            base.ItemsTable.RowChanged += new DataRowChangeEventHandler(ItemsTable_RowChanged);
            base.Type = ManagerType.MUSIC_PLAY;

            #region [M/S] Additional feature for EAS detectability
            // The base class handlers for playlist creation and item insertion on the device are
            // attached here and detached again in Dispose.
            Plugin.DeviceHelper.CreatePlayListEvent += base.DeviceHelper_CreatePlayListEvent;
            Plugin.DeviceHelper.InsertPlayListItemEvent += base.DeviceHelper_InsertPlayListItemEvent;

            #endregion
            // Must run before InitPluginContextMenu, which adds the new-playlist entry only when
            // IsShowPlayList is true. That in turn needs the device to support MUSIC_PLAY.
            IsShowPlayList = true;
            InitPluginContextMenu();
        }

        void ItemsTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            try
            {
                // While another plug-in, or no plug-in, owns the player, the only action is to
                // point an idle player at this plug-in's all-items provider when a load is
                // pending.
                if (Player.OwnerPlugin != Plugin)
                {
                    if (_firstLoadplugin == true && Player.IsPlaying == false)
                    {
                        Player.PlayListProvider = AllListProvider;
                    }
                    return;
                }
                // Only the first change is acted on. If it is an added or deleted row and the host
                // player does not hold video, that row's path becomes an idle player's source, or
                // a playing list is relocated.
                if (firstListRow == false)
                {
                    firstListRow = true;
                    if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Delete)
                    {
                        EMediaType eMediaType = Plugin.PluginHost.Player.MediaType;
                        if ((eMediaType & EMediaType.VIDEO) != EMediaType.VIDEO)
                        {
                            if (Player.IsPlaying == false)
                            {
                                Player.Source = e.Row["FilePath"].ToString();
                            }
                            else if (Player.IsPlaying == true)
                            {
                                PlayerRelocate();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.OutputDebugString(string.Format("[jdoe]<DeviceMusicVM> RowChanged : Error => {0}", ex.Message));
            }
        }

        public void Initialization()
        {
            // Order matters here. The playlist table must exist first, because the Player getter
            // used by InitializePlayer can build PlayListProvider over that table's view.
            InitDataListColumn();
            TempPath = base.TempFolderPath;
            InitializePlayer();
            InitConnectionInfo();
        }

        public bool SetViewMenuCommand()
        {
            // Returns false once the plug-in is disposed or detached from its host. Callers such
            // as DealWithMusicPlayException and MusicPlayOnlyOne stop their play flow on false.
            if (Plugin.IsDispose || Plugin.PluginHost == null)
            {
                return false;
            }
            Plugin.PluginHost.MainMenu.SetMenuCommand(Res.MNU_View, Res.MNU_MoveToPlayingMusic, MovePlayingItemCommand);
            return true;
        }
        public void UnSetViewMenuCommand()
        {
            Plugin.PluginHost.MainMenu.UnSetMenuCommand(Res.MNU_View, Res.MNU_MoveToPlayingMusic);
        }
        #endregion

        #region PlayListProvider

        public ConnectionMode getConMode()
        {
            return ConMode;
        }

        #endregion

        #region Player

        public override void SetContentsInfo()
        {
            // With no selection, the status bar shows totals for the current memory filter via
            // SetStatusBarInfo. With a selection, it shows the selected rows' totals.
            if ((SelectedItems == null) || (SelectedItems.Count == 0))
            {
                SetStatusBarInfo();
            }
            else
            {
                RefreshedContentInfo();
            }
        }

        public string AddPlaylistToolTip
        {
            get
            {
                string addPlaylistToolTip = "";
                // The tooltip follows the content type this view model was built for. Any type
                // other than the three listed gets an empty string.
                switch (MyContentsType)
                {
                    case EContentsType.MUSIC:
                        addPlaylistToolTip = Res.MNU_AddToMusicPlaylist;
                        break;
                    case EContentsType.AV_OPEN:
                        addPlaylistToolTip = Res.MSG_AddToYourList;
                        break;
                    case EContentsType.AV_RED:
                        addPlaylistToolTip = Res.MSG_AddAlbum;
                        break;
                }
                return addPlaylistToolTip;
            }
        }

        public override void InitPluginContextMenu()
        {
            // The new-playlist entry is added to the plug-in's context menu only when playlists
            // are shown. The delete, rename and save entries always go into the user-playlist
            // menu, and each passes its own MenuItem as the command parameter.
            if (IsShowPlayList == true)
            {
                //Context menu
                DeviceMusicPlugin.ContextMenu.Visibility = Visibility.Visible;
                MenuItem addplaylist = new MenuItem();
                addplaylist.Header = Res.MNU_NewMusicPlaylist;
                addplaylist.Command = AddPlaylistCommand;
                DeviceMusicPlugin.ContextMenu.Items.Add(addplaylist);
            }

            MenuItem delmenu = new MenuItem();
            delmenu.Header = Res.MNU_Delete;
            delmenu.Command = DeletePlaylistCommand;
            delmenu.CommandParameter = delmenu;
            MenuItem renamemenu = new MenuItem();
            renamemenu.Header = Res.MNU_EditName;
            renamemenu.Command = RenamePlaylistCommand;
            renamemenu.CommandParameter = renamemenu;

            MenuItem SaveToPC = new MenuItem();
            SaveToPC.Header = Res.MNU_Save;
            SaveToPC.Command = SaveToPCPlayListCommand;
            SaveToPC.CommandParameter = SaveToPC;

            UserPlaylistContextMenu.Items.Add(delmenu);
            UserPlaylistContextMenu.Items.Add(renamemenu);
            UserPlaylistContextMenu.Items.Add(SaveToPC);

        }

        public override void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
        {
            // Selecting a playlist rebinds the list view to the playlist table. If the view is not
            // loaded yet, the selection is parked in PreGetPlaylist and the method returns early,
            // skipping the status update and the base call until LoadGridViewCommand_Execute
            // replays it.
            if (isSelected == true)
            {
                if (_mdListView != null)
                {
                    _mdListView.ItemsSource = _PlayListItemsTable.DefaultView;
                    IsViewLoadBeforePlayListSelected = false;
                }
                else
                {
                    IsViewLoadBeforePlayListSelected = true;
                    PreGetPlaylist = playlist;
                    return;
                }

                // Dropping the cached provider makes the next PlayListProvider read wrap the newly
                // selected playlist. OnPluginLoaded then rebinds an idle player and raises the
                // pending-load flag.
                _firstLoadplugin = true;
                _playListProvider = null;
                OnPluginLoaded();
            }
            else
            {
                if (SelectedPlaylist != null)
                {
                    SelectedPlaylist = null;
                }

                // When leaving a playlist while music plays, that playlist is kept as
                // PlayedPlaylist so MovePlayingItemCommand_Execute can return to it; otherwise it
                // is forgotten. The list view then goes back to the full item table.
                if (playlist != null && Player.CurrentPlayState == PlayStates.Playing)
                {
                    PlayedPlaylist = playlist;
                }
                else
                {
                    PlayedPlaylist = null;
                }

                if (_mdListView != null)
                {
                    _mdListView.ItemsSource = _itemsTable.DefaultView;
                }
            }

            SetContentsInfo();
            base.OnPlaylistSelected(playlist, isSelected);
        }

        public ICommand MovePlayingItemCommand
        {
            get
            {
                if (_movePlayingItemCommand == null)
                {
                    _movePlayingItemCommand = new RelayCommand(param =>
                        MovePlayingItemCommand_Execute(param),
                        canexecute => MovePlayingItemCommand_CanExecute(canexecute)
                    );
                }
                return _movePlayingItemCommand;
            }
        }

        public bool MovePlayingItemCommand_CanExecute(object sender)
        {
            // Enabled only while the player is playing and owned by this plug-in.
            if (Player.CurrentPlayState == PlayStates.Playing && Player.OwnerPlugin == Plugin)
            {
                return true;
            }
            return false;
        }

        public void MovePlayingItemCommand_Execute(object sender)
        {
            // With no remembered playlist, the playing list is the plug-in's full list, so the
            // tree goes to the plug-in itself. The flag makes the next view load select the
            // playing row.
            if (PlayedPlaylist == null)
            {
                Plugin.PluginHost.PluginTree.GotoPlugin(Plugin);
            }
            else
            {
                Plugin.PluginHost.PluginTree.SelectPlaylist(Plugin, PlayedPlaylist.Name);
            }
            _IsMovePlayingMusicFlag = true;
        }

        public ICommand WholeMemoryCheckCommand
        {
            get
            {
                if (_wholeMemoryCheckCommand == null)
                {
                    _wholeMemoryCheckCommand = new RelayCommand
                    (
                        (param) => WholeMemoryCheckCommand_Execute(param),
                        (canexecute) => { return true; }
                    );
                }
                return _wholeMemoryCheckCommand;
            }
        }

        public EMemoryType MemoryType
        {
            get { return _type; }
            set
            {
                // Assigning the same value does nothing. A real change recomputes the status bar
                // and refilters ItemsTable. Only while this plug-in owns the player is the play
                // table rebuilt for the new memory. The selection is then cleared and the player
                // relocated.
                if (_type == value)
                {
                    return;
                }

                _type = value;
                SetStatusBarInfo();
                ItemsTable = ReflashData_MemType(_type);

                if (Player.OwnerPlugin == Plugin)
                {
                    _playItemsMemory = _type;
                    _playItemsTable = GetDataTableByMemoryType(_type);
                }

                if (SelectedItems != null && SelectedItems.Count > 0)
                {
                    SelectedItems.Clear();
                }
                if (base.SelectedItem != null)
                {
                    base.SelectedItem = null;
                }
                OnPropertyChanged("MemoryType");
                UseViewEMemoryType = _type;
                PlayerRelocate();
            }
        }

        public void WholeMemoryCheckCommand_Execute(object sender)
        {
            // The sender must be a RadioButton whose Name picks the memory; any unrecognised name
            // means ALL. _type is written directly, so unlike the MemoryType setter there is no
            // equality check, no change notification and no rebuild of the play table.
            RadioButton b = sender as RadioButton;
            if (b == null) return;
            switch (b.Name)
            {
                case "ui_rdb_Internal":
                    _type = EMemoryType.INTERNAL;
                    break;
                case "ui_rdb_Internal_2":
                    _type = EMemoryType.INTERNAL2;
                    break;
                case "ui_rdb_Internal_3":
                    _type = EMemoryType.INTERNAL3;
                    break;
                case "ui_rdb_external_1":
                    _type = EMemoryType.EXTERNAL_1;
                    break;
                case "ui_rdb_external_2":
                    _type = EMemoryType.EXTERNAL_2;
                    break;
                default:
                    _type = EMemoryType.ALL;
                    break;
            }
            SetStatusBarInfo();
            ItemsTable = ReflashData_MemType(_type);
            if (SelectedItems != null && SelectedItems.Count > 0)
            {
                SelectedItems.Clear();
            }
            if (base.SelectedItem != null)
            {
                base.SelectedItem = null;
            }
            PlayerRelocate();
        }
        #endregion

        #region [M/S] Device View LoadingCommand
        public ICommand LoadGridViewCommand
        {
            get
            {
                if (_LoadGridViewCommand == null)
                {
                    _LoadGridViewCommand = new RelayCommand
                    (
                        (param) => LoadGridViewCommand_Execute(param),
                        (canexecute) => { return true; }
                    );
                }
                return _LoadGridViewCommand;
            }
        }
        #region [M/S] Device View LoadingCommand -Parameter
        public void LoadGridViewCommand_Execute(object sender)
        {
            // The first call whose sender is a MultiDragListView captures it, hooks sort changes
            // and sets the main-menu commands with true. A non-list sender before that returns at
            // once. Later calls only refresh the menu commands, passing false.
            if (_mdListView == null)
            {
                _mdListView = sender as MultiDragListView;
                if (_mdListView == null)
                {
                    return;
                }

                _mdListView.SortChangedEvent += new SortableListView.SortChanged(_mdListView_SortChangedEvent);
                UnloadMainMenuCommand();
                SetMainMenuCommand(true);
            }
            else
            {
                UnloadMainMenuCommand();
                SetMainMenuCommand(false);
            }

            // Data is loaded when nothing has been listed yet or a privacy lock was cancelled. The
            // connection info is reinitialised first if it is missing, or if it is Unknown while
            // the device reports MTP or UMS.
            if (IsListed == false || Plugin.DeviceHost.IsPrivacyLockCanceled == true)
            {
                if (DevInfo_Internal != null)
                {
                    if (DevInfo_Internal.ConnectionMode == ConnectionMode.Unknown)
                    {
                        // Reset Connect Mode
                        if (DevInfo_Internal.Parent.DeviceConnectionMode == DeviceConnectMode.MTP ||
                            DevInfo_Internal.Parent.DeviceConnectionMode == DeviceConnectMode.UMS)
                        {
                            InitConnectionInfo();
                        }
                    }
                }
                if (DevInfo_Current == null)
                {
                    InitConnectionInfo();
                }

                if (Plugin != null && Plugin.DeviceHelper != null)
                {
                    DeviceMusicLodingMessage = string.Format(Res.MSG_LoadMusicFromDevice, Plugin.DeviceHelper.DeviceName);
                }
                DataLoading(false);
            }
            // Playlists are listed once. If the manager is still empty, the timer waits for the
            // device to report a memory size before listing them.
            if (IsSupportMusicPlayList == true && IsPlaylistLoaded == false)
            {
                IsPlaylistLoaded = true;
                if (PlaylistItemMgr.Count == 0)
                {
                    _timerListLoad = new Timer(new TimerCallback(tmPlaylist), null, 1000, 5000);
                }
            }
            // Replays a playlist selection that arrived before the view existed.
            // OnPlaylistSelected clears the flag now that _mdListView is set.
            if (IsViewLoadBeforePlayListSelected == true)
            {
                OnPlaylistSelected(PreGetPlaylist, true);
            }
            // The playing row is found by the host player's source in Both/Camera mode, or is the
            // live temp row otherwise. The view then switches to that row's memory and selects
            // only that row.
            if (_IsMovePlayingMusicFlag == true)
            {
                _IsMovePlayingMusicFlag = false;
                DataRow row = null;
                if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
                {
                    row = GetDataRowBySourcePath(Plugin.PluginHost.Player.Source);
                }
                else if (TempDRForMTP != null && TempDRForMTP.RowState != DataRowState.Detached && TempDRForMTP.RowState != DataRowState.Deleted)
                {
                    row = TempDRForMTP;
                }
                if (row != null)
                {
                    this.UseViewEMemoryType = GetMemoryType(row["Position"].ToString());
                    DataRowView view = GetDataRowViewByDataRow(row);
                    if (view != null)
                    {
                        _mdListView.UnselectAll();
                        _mdListView.SelectedItems.Add(view);
                    }
                }
            }
        }
        #endregion
        #endregion
        private void tmPlaylist(Object obj)
        {
            // Runs on a System.Threading.Timer thread. While the reported total stays 0 each tick
            // returns and the next tries again five seconds later. A positive total disposes the
            // timer and queues ListPlayList on the UI dispatcher instead of running it on the
            // timer thread.
            try
            {
                if (DevInfo_Internal != null && Plugin.DeviceHelper != null)
                {
                    // Update Size Info
                    Plugin.DeviceHelper.GetMemorySize(DevInfo_Internal, ref _inFreeSzie, ref _inTotalSize);
                    if (_inTotalSize > 0)
                    {
                        _timerListLoad.Dispose();
                    }
                    else
                    {
                        return;
                    }

                    Application.Current.Dispatcher.BeginInvoke(new NoParamTimerDelegete(ListPlayList));
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.Message);
            }
        }
        #region [M/S] Device View LoadingCommand -Parameter
        private void _mdListView_SortChangedEvent(object sender, SortableListView.SortMember e)
        {
            #region [M/S] Bug modification
            //Player Relocate
            if (Player.OwnerPlugin == Plugin)
            {
                // A rebuilt provider copies the view's sort in GetDataTableByMemoryType, so a
                // player that is not stopped forces a relocation to pick up the new order.
                // PlayerRelocate only rebinds in Both/Camera mode.
                bool forceReset = false;
                if (Player.CurrentPlayState != PlayStates.Stopped)
                {
                    forceReset = true;
                }

                PlayerRelocate(forceReset);
            }
            #endregion
        }
        #endregion
        #region [S/W] Modification Devcie Music View
        private void ResetPlayItemTable()
        {
            // Dropping both caches makes the next AllListProvider read rebuild the table from the
            // current memory filter, search and sort, and wrap it in a new provider.
            _playItemsTable = null;
            _allListProvider = null;
        }

        protected override void DelToTable(string _curMemType, string strFilePos, IDeviceConnectionInfo _connMode)
        {
            base.DelToTable(_curMemType, strFilePos, _connMode);

            #region [M/S] OCR Request - PC on
            try
            {
                // After the base removes the row, a Both/Camera player that is owned and not
                // stopped gets a rebuilt all-items provider, so its list no longer holds the
                // deleted file. Any exception here is swallowed, and the deletion by the base
                // stands.
                if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
                {
                    if (Player.OwnerPlugin == Plugin && Player.CurrentPlayState != PlayStates.Stopped)
                    {
                        ResetPlayItemTable();
                        Player.PlayListProvider = AllListProvider;
                    }
                }
            }
            catch (Exception) { }
            #endregion
        }

        protected override void DelToTable(string _curMemType, string strPUOID)
        {
            base.DelToTable(_curMemType, strPUOID);

            #region [M/S] OCR Request - PC on
            try
            {
                // Same refresh as the overload taking a file position, for deletions identified by
                // PUOID.
                if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
                {
                    if (Player.OwnerPlugin == Plugin && Player.CurrentPlayState != PlayStates.Stopped)
                    {
                        ResetPlayItemTable();
                        Player.PlayListProvider = AllListProvider;
                    }
                }
            }
            catch (Exception) { }
            #endregion
        }

        private void PlayerRelocate()
        {
            PlayerRelocate(false);
        }

        protected override void PlayerRelocate(bool forceReset)
        {
            try
            {
                // Nothing happens unless this plug-in owns the player and the mode is Both or
                // Camera. A playing or paused player is left alone unless forceReset is set.
                // Otherwise the player is rebound to a fresh playlist provider when a playlist is
                // selected, or to a rebuilt all-items provider.
                if (Player.OwnerPlugin != Plugin || AllListProvider == null)
                {
                    return;
                }
                if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
                {
                    if ((Player.CurrentPlayState != PlayStates.Stopped) && (!forceReset))
                    {
                        return;
                    }

                    if (SelectedPlaylist != null)
                    {
                        _playListProvider = null;
                        Player.PlayListProvider = this.PlayListProvider;
                        string path = this.PlayListProvider.Source;
                    }
                    else
                    {
                        ResetPlayItemTable();
                        Player.PlayListProvider = this.AllListProvider;
                        string path = this.AllListProvider.Source;
                    }
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.Message);
            }
        }
        #endregion
        #region ContentsInfo
        protected void RefreshedContentInfo()
        {
            // Sums FileSize and OriPlayTime over the selected rows, treating empty cells as 0. For
            // example, sizes 1000 and 2000 with play times "" and 30 give totalSize 3000 and
            // totalPlayTime 30. A total play time of 0 is left out of the message.
            int count = SelectedItems.Count;
            long totalPlayTime = 0;
            long totalSize = 0;

            if (count == 0)
            {
                StatusBarMessage = string.Format(Res.MSG_ContentsInfoMusic_Multi, count.ToString());
                return;
            }

            foreach (DataRowView row in SelectedItems)
            {
                totalSize += long.Parse(row["FileSize"].ToString() == "" ? "0" : row["FileSize"].ToString());
                totalPlayTime += long.Parse(row["OriPlayTime"].ToString() == "" ? "0" : row["OriPlayTime"].ToString());
            }

            if (count == 1)
            {
                if (totalPlayTime == 0)
                {
                    StatusBarMessage = string.Format(Res.MSG_ContentsInfoMusic + ", {0}",
                        Plugin.PluginHost.MetadataManager.GetFileSizeString(totalSize));
                }
                else
                {
                    StatusBarMessage = string.Format(Res.MSG_ContentsInfoMusic + ", {0}, {1}",
                        Plugin.PluginHost.MetadataManager.GetPlayLengthString(totalPlayTime),
                        Plugin.PluginHost.MetadataManager.GetFileSizeString(totalSize));
                }
            }
            else
            {
                // The count is formatted with group separators in the current culture; for
                // example, 1234 becomes "1,234" where the culture uses commas.
                string strCount = string.Format("{0:N0}", long.Parse(count.ToString()));
                if (totalPlayTime == 0)
                {
                    StatusBarMessage = string.Format(Res.MSG_ContentsInfoMusic_Multi, strCount) +
                         string.Format(", {0}", Plugin.PluginHost.MetadataManager.GetFileSizeString(totalSize));
                }
                else
                {
                    StatusBarMessage = string.Format(Res.MSG_ContentsInfoMusic_Multi, strCount) +
                        string.Format(", {0}, {1}", Plugin.PluginHost.MetadataManager.GetPlayLengthString(totalPlayTime),
                            Plugin.PluginHost.MetadataManager.GetFileSizeString(totalSize));
                }
            }
        }
        #endregion

        #region Player Event

        private void InitializePlayer()
        {
            // Each handler attached here is removed in EventUnregister. Without removal, the
            // shared player would keep this view model reachable and keep calling it.
            Player.Played += new Action<IMediaPlayControl>(Player_Played);
            Player.Paused += new Action<IMediaPlayControl>(Player_Paused);
            Player.Stopped += new Action<IMediaPlayControl>(Player_Stopped);
            Player.Failed += new Action<IMediaPlayControl, Exception>(Player_Failed);
            Player.NextItemPlayed += new Action<IPlayListControl, string>(Player_NextItemPlayed);
            Player.PrevItemPlayed += new Action<IPlayListControl, string>(Player_PrevItemPlayed);
            Player.PlayButtonClicked += new Action(Player_PlayButtonClicked);
            Player.Ended += new Action<IMediaPlayControl>(Player_Ended);
        }

        void Player_Played(IMediaPlayControl obj)
        {
            // Ignored once the plug-in is disposed or detached from its host. The first Played
            // with no owner hands ownership to whichever plug-in is current in the tree, which
            // need not be this one.
            if (Plugin.PluginHost == null || Plugin.IsDispose)
            {
                return;
            }
            if (Player.OwnerPlugin == null)
            {
                // first played
                Player.OwnerPlugin = Plugin.PluginHost.PluginTree.CurrentPlugin;
            }

            #region [M/S] Bug Fixed
            if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
            {
                if (AllListProvider != null && obj != null)
                {
                    if (_firstLoadplugin == true)
                    {
                        // With a load pending, nothing selected and a previous item remembered,
                        // the Playing mark moves from the remembered row to the row of the
                        // player's new source. An empty source re-marks the remembered row
                        // instead.
                        if (SelectedItem == null && !string.IsNullOrEmpty(_playedItemRealPath))
                        {
                            string strPlayedItmeRealPath = obj.Source.ToString();
                            if (!string.IsNullOrEmpty(strPlayedItmeRealPath))
                            {
                                DataRow playedRow = GetDataRowBySourcePath(strPlayedItmeRealPath);

                                if (!strPlayedItmeRealPath.Equals(_playedItemRealPath))
                                {
                                    DataRow lastPlayedRow = GetDataRowBySourcePath(_playedItemRealPath);
                                    if (lastPlayedRow != null)
                                    {
                                        SetPlayState(lastPlayedRow, PlayStates.Stopped);
                                    }
                                }

                                if (playedRow != null)
                                {
                                    // mark new played item
                                    SetPlayState(playedRow, PlayStates.Playing);
                                    _playedItemRealPath = strPlayedItmeRealPath;
                                    _playedItemRealMemPos = playedRow["Position"].ToString();

                                    return;
                                }
                            }
                            else // When source is invalid
                            {
                                // DL may be completed.
                                // Check playState.
                                if (!string.IsNullOrEmpty(_playedItemRealPath))
                                {
                                    SetPlayState(GetDataRowBySourcePath(_playedItemRealPath), PlayStates.Playing);
                                    return;
                                }

                                // Find the item.
                                DataRowView rowView = AllListProvider.GetDataView(AllListProvider.Current);
                                if (rowView != null)
                                {
                                    // mark new played item
                                    SetDataRowValue(rowView.Row["FilePath"].ToString(), rowView.Row["Position"].ToString(), "PlayState", (int)PlayStates.Playing);
                                    _playedItemRealPath = rowView.Row["FilePath"].ToString();
                                    _playedItemRealMemPos = rowView.Row["Position"].ToString();
                                    return;
                                }
                            }
                        }
                        else
                        {
                            #region [M/S] BugFix: PC on+ Not play music.
                            // A Played event for another plug-in's playback only clears this
                            // list's marks.
                            if (Player.OwnerPlugin != Plugin)
                            {
                                ResetPlayState();
                                return;
                            }
                            #endregion
                            MusicPlayForFENLEVEL();
                        }
                    }
                    else
                    {
                        MusicPlayForFENLEVEL();
                    }
                }
            }
            else
            {
                MusicPlayForEtc(obj);
            }
            #endregion
        }

        void Player_PlayButtonClicked()
        {
            if (Plugin.PluginHost == null || Plugin.IsDispose)
            {
                return;
            }
            // Same ownership rule as Player_Played, then the mode's start path. MusicPlayForEtc
            // gets null because this event carries no player control.
            if (Player.OwnerPlugin == null)
            {
                // first played
                Player.OwnerPlugin = Plugin.PluginHost.PluginTree.CurrentPlugin;
            }
            if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
            {
                this.MusicPlayForFENLEVEL();
            }
            else
            {
                this.MusicPlayForEtc(null);
            }
        }

        private void MusicPlayForFENLEVEL2(bool forceSelected)
        {
            try
            {
                // With a load pending and this plug-in shown, the row comes from the view.
                // forceSelected false uses the row at SelectedIndex; true uses SelectedItem.
                // Either one falls back to the first row. An empty table or view stops the player
                // and clears its source.
                if (_firstLoadplugin)
                {
                    if (Plugin.PluginHost.PluginTree.CurrentPlugin == Plugin)
                    {
                        // no item
                        if ((ItemsTable.Rows.Count < 1) || (_mdListView.Items == null) || (_mdListView.Items.Count < 1))
                        {
                            Player.Stop();
                            Player.Source = null;
                            return;
                        }

                        // find selected row
                        DataRowView rowView = null;
                        if (!forceSelected)
                        {
                            if (SelectedIndex > -1)
                            {
                                rowView = _mdListView.Items.GetItemAt(SelectedIndex) as DataRowView;
                            }
                            else
                            {
                                rowView = _mdListView.Items.GetItemAt(0) as DataRowView;
                            }
                        }
                        else
                        {
                            if (SelectedItem == null)
                            {
                                rowView = _mdListView.Items.GetItemAt(0) as DataRowView;
                            }
                            else
                            {
                                rowView = SelectedItem as DataRowView;
                            }
                        }

                        if (rowView == null)
                        {
                            return; // no items
                        }

                        // File not available
                        if (rowView.Row["FileSize"].ToString() == "0")
                        {
                            // The notice names the file and the device. The pending-load flag
                            // stays set, so the next request tries the selection again.
                            DeleteFailDialog popup = new DeleteFailDialog();
                            popup.DataContext = new DeleteFailDialogVM(string.Format(Res.MSG_NotSupportedFilePormat2, rowView.Row["FileName"].ToString(), CheckedDeviceName));
                            KiesPopupFrame.Show(Application.Current.MainWindow, popup, Res.MNU_Notice);
                            return;
                        }

                        // From here the pending load is consumed. The provider's CurrentIndex
                        // follows the view: no selection or the first row selects and plays index
                        // 0; otherwise the provider moves to SelectedIndex when it differs.
                        _firstLoadplugin = false;
                        DataRowView playrow = null;
                        if (SelectedPlaylist == null)
                        {
                            // Playlist Provider check.
                            if (AllListProvider == null)
                                return;

                            PlayerRelocate();
                            Player.PlayListProvider = AllListProvider;
                            if ((SelectedIndex == -1) || (SelectedIndex == 0))
                            {
                                _mdListView.SelectedIndex = 0;
                                Player.PlayListProvider.CurrentIndex = 0;
                                playrow = _mdListView.Items.GetItemAt(0) as DataRowView;
                            }
                            else if (Player.PlayListProvider.CurrentIndex != SelectedIndex)
                            {
                                Player.PlayListProvider.CurrentIndex = SelectedIndex;
                                playrow = _mdListView.Items.GetItemAt(SelectedIndex) as DataRowView;
                            }
                            else
                            {
                                playrow = _mdListView.Items.GetItemAt(SelectedIndex) as DataRowView;
                            }
                        }
                        else
                        {
                            // Playlist Provider check.
                            if (PlayListProvider == null)
                                return;

                            Player.PlayListProvider = PlayListProvider;
                            if ((SelectedIndex == -1) || (SelectedIndex == 0))
                            {
                                _mdListView.SelectedIndex = 0;
                                Player.PlayListProvider.CurrentIndex = 0;
                                playrow = _mdListView.Items.GetItemAt(0) as DataRowView;
                            }
                            else if (Player.PlayListProvider.CurrentIndex != SelectedIndex)
                            {
                                Player.PlayListProvider.CurrentIndex = SelectedIndex;
                                playrow = _mdListView.Items.GetItemAt(SelectedIndex) as DataRowView;
                            }
                            else
                            {
                                playrow = _mdListView.Items.GetItemAt(SelectedIndex) as DataRowView;
                            }
                        }

                        if (playrow == null)
                        {
                            return; // no items
                        }

                        // The row's memory must be ready. If the unready memory's Position is
                        // "out_add1", it is ejected, PopUpErrorMsgBox is shown and RefreshList
                        // runs when that returns true. An unready memory with any other Position
                        // still goes on to play.
                        IDeviceConnectionInfo connInfo = GetConnectionInfo(playrow.Row["Position"].ToString());
                        if ((connInfo == null) || (Plugin.DeviceHelper.IsDriveReady(connInfo) == false))
                        {
                            if (playrow.Row["Position"].ToString().Equals("out_add1"))
                            {
                                ExternalMemoryEject();
                                if (PopUpErrorMsgBox(this.DeviceMusicPlugin.DeviceHelper.Device.DisplayName))
                                {
                                    RefreshList();
                                }
                                return;
                            }
                        }

                        // Playlist Provider check.
                        if (AllListProvider == null)
                            return;

                        // Play receives the row at the all-items provider's Current and looks it
                        // up in the provider chosen by SelectedPlaylist.
                        Play(AllListProvider.GetDataView(AllListProvider.Current));
                        Plugin.PluginHost.CRMManager.AddAction(Interface.Util.CRM_Category.MEDIA, Interface.Util.DMusicAction.PLAY, true);
                    }
                }
                else
                {
                    // Without a pending load the player is already running. The marks move to the
                    // row matching the player's source, else the provider's Current, or to the
                    // forced selection, and the title is shown again. If another plug-in owns the
                    // player, the marks and the remembered path are cleared.
                    if (Player.OwnerPlugin == Plugin && Player.PlayListProvider != null)
                    {
                        if (Player.CurrentPlayState == PlayStates.Playing)
                        {
                            ResetPlayState();
                            DataRowView rowView = null;
                            if (!forceSelected)
                            {
                                if (!Player.Source.ToString().Equals(Player.PlayListProvider.Current))
                                {
                                    // search by real path.
                                    rowView = AllListProvider.GetDataView(Player.Source.ToString());
                                }
                                else
                                {
                                    rowView = AllListProvider.GetDataView(Player.PlayListProvider.Current);
                                }
                            }
                            else
                            {
                                if (SelectedItem == null)
                                    return;
                                rowView = SelectedItem as DataRowView;
                            }

                            if (rowView != null)
                            {
                                // mark new played item
                                SetDataRowValue(rowView.Row["FilePath"].ToString(), rowView.Row["Position"].ToString(), "PlayState", (int)PlayStates.Playing);
                                DisplayTitleNArtist(rowView);
                            }
                        }
                    }
                    else if (Player.OwnerPlugin != Plugin)
                    {
                        ResetPlayState();
                        _playedItemRealPath = string.Empty;
                        _playedItemRealMemPos = string.Empty;
                    }
                }
            }
            catch (NullReferenceException e)
            {
                OBRARENLogger.OutputDebugString(string.Format("[jdoe]-[DeivceMusicVM] : at MusicPlayForFENLEVEL2 - {0}", e.ToString()));
            }
        }

        /// <summary>
        /// Entry for direct-access modes. Browser-playable media goes through MusicPlayForFENLEVEL2;
        /// other media is checked and reported with a DRM, unsupported or link-error message.
        /// </summary>
        private void MusicPlayForFENLEVEL()
        {
            try
            {
                EMediaType eMediaType = Player.MediaType;
                if ((eMediaType & EMediaType.CONTENTS_BROWSER_MEDIA) == EMediaType.CONTENTS_BROWSER_MEDIA)
                {
                    MusicPlayForFENLEVEL2(false);
                }
                else
                {
                    eMediaType = Player.MediaType;
                    if (Player.OwnerPlugin == Plugin || Plugin.PluginHost.PluginTree.CurrentPlugin == Plugin)
                    {
                        #region [M/S] Play Not Support Media
                        if (Player.Source != null)
                        {
                            // MessagPopup blocks re-entry while the message boxes below are open.
                            // A call arriving meanwhile returns at once, and the flag is cleared
                            // after the checks.
                            if (MessagPopup == true)
                            {
                                return;
                            }
                            MessagPopup = true;
                            DataRowView temp = this.AllListProvider.GetDataView(this.AllListProvider.Current);
                            if (temp != null)
                            {
                                // For a playable format, a DRM type other than UN_NONE and -2 gets
                                // the DRM notice. Otherwise the current row and its playlist twin
                                // are marked LinkError, PopUpErrorMsgBox is shown and the list may
                                // be refreshed. An unplayable format gets the not-supported
                                // notice.
                                if (IsCanPlayMedia(temp.Row["FilePath"].ToString()))
                                {
                                    IDRMManager drmManager = this.Plugin.PluginHost.DRMManager.GetDRMManager();
                                    eDRMType type = (eDRMType)drmManager.GetDRMType(temp.Row["FilePath"].ToString());
                                    if ((type != eDRMType.UN_NONE) && ((int)type != -2))
                                    {
                                        KiesMessageBox.Show(Res.MSG_DRMPlay, Res.MNU_Notice);
                                    }
                                    else
                                    {
                                        temp.Row["LinkError"] = true;
                                        if (_playListProvider != null)
                                        {
                                            DataRowView pTemp = _playListProvider.GetDataView(this.PlayListProvider.Current);
                                            if (pTemp != null)
                                            {
                                                pTemp.Row["LinkError"] = true;
                                            }
                                        }
                                        if (PopUpErrorMsgBox(this.DeviceMusicPlugin.DeviceHelper.Device.DisplayName))
                                        {
                                            RefreshList();
                                        }
                                    }
                                }
                                else
                                {
                                    NotSupportMessage();
                                }
                            }
                            MessagPopup = false;
                        }
                        #endregion
                        else
                        {
                            // With no source set yet, playback starts from the current selection
                            // through the forced path.
                            MusicPlayForFENLEVEL2(true);
                        }
                    }
                }
            }
            catch (NullReferenceException e)
            {
                OBRARENLogger.OutputDebugString(e.ToString());
            }
        }

        private void MusicPlayForEtc(IMediaPlayControl obj)
        {
            try
            {
                EMediaType eMediaType = Player.MediaType;
                if ((eMediaType & EMediaType.CONTENTS_BROWSER_MEDIA) == EMediaType.CONTENTS_BROWSER_MEDIA)
                {
                    // Browser-playable media with a pending load on the shown plug-in. An empty
                    // view only keeps the state of what is already playing, by re-marking the temp
                    // row or clearing the source. Otherwise the selected or first live row is
                    // started.
                    if (_firstLoadplugin == true)
                    {
                        if (Plugin.PluginHost.PluginTree.CurrentPlugin == Plugin)
                        {
                            // no item
                            if ((ItemsTable.Rows.Count < 1) || (_mdListView.Items == null) || (_mdListView.Items.Count < 1))
                            {
                                if (Player.CurrentPlayState == PlayStates.Playing)
                                {
                                    ResetPlayState();
                                    if (TempDRForMTP != null && TempDRForMTP.RowState != DataRowState.Deleted && TempDRForMTP.RowState != DataRowState.Detached)
                                    {
                                        SetDataRowValue(TempDRForMTP["FilePath"].ToString(), TempDRForMTP["Position"].ToString(), "PlayState", (int)PlayStates.Playing);
                                        DisplayTitleNArtist();
                                    }
                                    #region [M/S] BugFix: Music Total 6, Not Selected PC DL All(Warning Popup) [Not paly music]
                                    else if (!string.IsNullOrEmpty(Player.Source))
                                    {
                                        Player.Source = string.Empty;
                                        Player.Stop();
                                    }
                                    #endregion
                                }
                                return;
                            }

                            // find selected row
                            DataRowView rowView = null;
                            if (SelectedIndex > -1)
                            {
                                rowView = _mdListView.Items.GetItemAt(SelectedIndex) as DataRowView;
                            }
                            else
                            {
                                rowView = _mdListView.Items.GetItemAt(0) as DataRowView;
                            }

                            if (rowView == null || rowView.Row.RowState == DataRowState.Deleted || rowView.Row.RowState == DataRowState.Detached)
                            {
                                return;
                            }

                            if (rowView.Row["FileSize"].ToString() == "0")
                            {
                                // File not available
                                DeleteFailDialog popup = new DeleteFailDialog();
                                popup.DataContext = new DeleteFailDialogVM(string.Format(Res.MSG_NotSupportedFilePormat2, rowView.Row["FileName"].ToString(), CheckedDeviceName));
                                KiesPopupFrame.Show(Application.Current.MainWindow, popup, Res.MNU_Notice);
                                return;
                            }

                            _firstLoadplugin = false;
                            if (SelectedItem == null)
                            {
                                _mdListView.SelectedIndex = 0;
                            }
                            // A null sender skips the mouse-hit checks in
                            // DoubleClickCommand_Executed, which then copies the selected row's
                            // file and plays it.
                            DoubleClickCommand_Executed(null);
                        }
                    }
                    else
                    {
                        // Already running from this plug-in: the marks move back to the temp row
                        // after a reset. Other owners only cause a reset.
                        if (Player.OwnerPlugin == Plugin && !string.IsNullOrEmpty(Player.Source))
                        {
                            if (Player.CurrentPlayState == PlayStates.Playing)
                            {
                                ResetPlayState();
                                if (obj != null)
                                {
                                    if (TempDRForMTP != null && TempDRForMTP.RowState == DataRowState.Detached)
                                    {
                                        // The detached temp row is found again in MusicTable by
                                        // the file name of the player's source, with single quotes
                                        // doubled for the filter; it's.mp3 becomes
                                        // FileName='it''s.mp3'.
                                        DataRow[] drs = this.MusicTable.Select("FileName='" + (System.IO.Path.GetFileName(obj.Source) ?? string.Empty).Replace("'", "''") + "'");
                                        if (drs.Length > 0)
                                        {
                                            TempDRForMTP = drs[0];
                                        }
                                    }
                                }
                                if (TempDRForMTP != null && TempDRForMTP.RowState != DataRowState.Deleted && TempDRForMTP.RowState != DataRowState.Detached)
                                {
                                    // mark new played item
                                    SetDataRowValue(TempDRForMTP["FilePath"].ToString(), TempDRForMTP["Position"].ToString(), "PlayState", (int)PlayStates.Playing);
                                    DisplayTitleNArtist();
                                }
                            }
                        }
                        else if (Player.OwnerPlugin != Plugin)
                        {
                            ResetPlayState();
                        }
                    }
                }
                else
                {
                    eMediaType = Player.MediaType;
                    // Non-browser media: with a pending load on the shown plug-in, the source is
                    // set to the selected row's device path. The recursion below happens at most
                    // once, because it needs browser media and that branch never recurses.
                    if (Plugin.PluginHost.PluginTree.CurrentPlugin == DeviceMusicPlugin)
                    {
                        if (!_firstLoadplugin)
                        {
                            return;
                        }

                        // no item
                        if ((ItemsTable.Rows.Count < 1) || (_mdListView.Items == null) || (_mdListView.Items.Count < 1))
                        {
                            return;
                        }

                        // find selected row
                        DataRowView rowView = null;
                        if (SelectedIndex > -1)
                        {
                            rowView = _mdListView.Items.GetItemAt(SelectedIndex) as DataRowView;
                        }
                        else
                        {
                            rowView = _mdListView.Items.GetItemAt(0) as DataRowView;
                        }

                        if (rowView == null)
                        {
                            return; // no items
                        }

                        // For non-browser media the source is set to the device path and the
                        // method runs again only if the player then reports browser media.
                        Player.Source = rowView.Row["FilePath"].ToString();
                        if ((Player.MediaType & EMediaType.CONTENTS_BROWSER_MEDIA) == EMediaType.CONTENTS_BROWSER_MEDIA)
                            MusicPlayForEtc(obj);
                    }
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(string.Format("[jdoe] MusicPlayForEtc() - {0}", e.Message));
            }
        }

        private void Player_PrevItemPlayed(IPlayListControl arg1, string arg2)
        {
            bool isActionNext = true;

            if (arg1 == null || arg2 == null)
                return;

            if (Plugin.PluginHost == null || Plugin.IsDispose)
            {
                return;
            }
            // arg2 is the path the player moved to. An unowned player is claimed when its
            // provider's string form equals this plug-in's playlist provider's string form.
            if (Player.OwnerPlugin == null
                && Player.PlayListProvider != null
                && PlayListProvider != null
                && Player.PlayListProvider.ToString() == PlayListProvider.ToString())
            {
                Player.OwnerPlugin = Plugin;
            }

            EMediaType mediaType = Player.MediaType;
            // For owned browser media only the title and marks are updated. Owned UNKNOWN media is
            // handled below as an item that did not play.
            if ((((mediaType & EMediaType.CONTENTS_BROWSER_MEDIA) == EMediaType.CONTENTS_BROWSER_MEDIA)) && Player.OwnerPlugin == Plugin)
            {
                // [PlayListProvider] Display Artist & Title : 
                DisplayTitleNArtist(AllListProvider.GetDataView(arg2));
            }
            else
            {
                if (Player.MediaType == EMediaType.UNKNOWN && Player.OwnerPlugin == Plugin)
                {
                    // A playable format is marked LinkError in both lists. If the file exists on
                    // the PC, the DRM or not-supported notice is shown and the marks are kept. If
                    // it does not exist, PopUpErrorMsgBox may refresh the list and the marks are
                    // reset. An unplayable format gets the notice and keeps its marks.
                    if (IsCanPlayMedia(arg2))
                    {
                        // When Error. Do not go to Playing Selected Item.
                        DataRowView objTemp = this.AllListProvider.GetDataView(arg2);
                        if (objTemp != null)
                        {
                            objTemp.Row["LinkError"] = true;
                            if (_playListProvider != null)
                            {
                                DataRowView playlistRow = _playListProvider.GetDataView(arg2);
                                if (playlistRow != null)
                                {
                                    // update playlist
                                    playlistRow.Row["LinkError"] = true;
                                }
                            }

                            if (System.IO.File.Exists(objTemp.Row["FilePath"].ToString()))
                            {
                                IDRMManager drmManager = this.Plugin.PluginHost.DRMManager.GetDRMManager();
                                eDRMType type = (eDRMType)drmManager.GetDRMType(objTemp.Row["FilePath"].ToString());
                                if ((type != eDRMType.UN_NONE) && ((int)type != -2))
                                {
                                    KiesMessageBox.Show(Res.MSG_DRMPlay, Res.MNU_Notice);
                                }
                                else
                                {
                                    NotSupportMessage();
                                }
                                isActionNext = false;
                            }
                            else
                            {
                                if ((this.DeviceMusicPlugin.DeviceHelper != null) && (this.DeviceMusicPlugin.DeviceHelper.Device != null) && ((this.Plugin != null) && (!(this.Plugin.IsDispose))) && (PopUpErrorMsgBox(this.DeviceMusicPlugin.DeviceHelper.Device.DisplayName)))
                                {
                                    RefreshList();
                                }
                            }
                        }
                    }
                    else
                    {
                        NotSupportMessage();
                        isActionNext = false;
                    }
                    if (isActionNext)
                    {
                        ResetPlayState();
                    }
                }
            }
        }

        private void Player_NextItemPlayed(IPlayListControl arg1, string arg2)
        {
            // Same steps as Player_PrevItemPlayed, run when the player moves forward; arg2 is the
            // new item's path.
            bool isActionNext = true;

            if (arg1 == null || arg2 == null)
                return;

            if (Plugin.PluginHost == null || Plugin.IsDispose)
            {
                return;
            }
            if (Player.OwnerPlugin == null
                && Player.PlayListProvider != null
                && PlayListProvider != null
                && Player.PlayListProvider.ToString() == PlayListProvider.ToString())
            {
                Player.OwnerPlugin = Plugin;
            }

            EMediaType mediaType = Player.MediaType;
            if ((((mediaType & EMediaType.CONTENTS_BROWSER_MEDIA) == EMediaType.CONTENTS_BROWSER_MEDIA)) && Player.OwnerPlugin == Plugin)
            {
                // [PlayListProvider] Display Artist & Title : 
                DisplayTitleNArtist(AllListProvider.GetDataView(arg2));
            }
            else
            {
                if (Player.MediaType == EMediaType.UNKNOWN && Player.OwnerPlugin == Plugin)
                {
                    if (IsCanPlayMedia(arg2))
                    {
                        // When Error. Do not go to Playing Selected Item.
                        DataRowView objTemp = this.AllListProvider.GetDataView(arg2);
                        if (objTemp != null)
                        {
                            objTemp.Row["LinkError"] = true;
                            if (_playListProvider != null)
                            {
                                DataRowView playlistRow = _playListProvider.GetDataView(arg2);
                                if (playlistRow != null)
                                {
                                    // update playlist
                                    playlistRow.Row["LinkError"] = true;
                                }
                            }

                            if (System.IO.File.Exists(objTemp.Row["FilePath"].ToString()))
                            {
                                IDRMManager drmManager = this.Plugin.PluginHost.DRMManager.GetDRMManager();
                                eDRMType type = (eDRMType)drmManager.GetDRMType(objTemp.Row["FilePath"].ToString());
                                if ((type != eDRMType.UN_NONE) && ((int)type != -2))
                                {
                                    KiesMessageBox.Show(Res.MSG_DRMPlay, Res.MNU_Notice);
                                }
                                else
                                {
                                    NotSupportMessage();
                                }
                                isActionNext = false;
                            }
                            else
                            {
                                if ((this.DeviceMusicPlugin.DeviceHelper != null) && (this.DeviceMusicPlugin.DeviceHelper.Device != null) && ((this.Plugin != null) && (!(this.Plugin.IsDispose))) && (PopUpErrorMsgBox(this.DeviceMusicPlugin.DeviceHelper.Device.DisplayName)))
                                {
                                    RefreshList();
                                }
                            }
                        }
                    }
                    else
                    {
                        NotSupportMessage();
                        isActionNext = false;
                    }
                    if (isActionNext)
                    {
                        ResetPlayState();
                    }
                }
            }
        }

        private void Player_Failed(IMediaPlayControl obj, Exception e)
        {
        }

        private void Player_Paused(IMediaPlayControl obj)
        {
            if (Plugin.PluginHost == null || Plugin.IsDispose)
            {
                return;
            }
            EMediaType eMediaType = Player.MediaType;
            // Clearing the pending-load flag makes the next MusicPlayForFENLEVEL2 call treat the
            // list as running instead of starting again from the selection.
            if ((eMediaType & EMediaType.CONTENTS_BROWSER_MEDIA) == EMediaType.CONTENTS_BROWSER_MEDIA && Player.OwnerPlugin == Plugin)
            {
                // mark paused item
                _firstLoadplugin = false;
                #region [M/S] OCR Request - PC on
                // Both/Camera: the paused row is the one for obj's source, else the remembered
                // path, else the all-items provider's current row.
                if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
                {
                    if (obj != null)
                    {
                        string path = obj.Source.ToString();

                        DataRow row = GetDataRowBySourcePath(path);
                        // mark paused item
                        SetPlayState(row, PlayStates.Paused);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(_playedItemRealPath))
                        {
                            DataRow row = GetDataRowBySourcePath(_playedItemRealPath);
                            // mark paused item
                            SetPlayState(row, PlayStates.Paused);
                        }
                        else
                        {
                            DataRowView temprow = AllListProvider.GetDataView(AllListProvider.Current);
                            if (temprow != null && temprow.Row.RowState != DataRowState.Deleted && temprow.Row.RowState != DataRowState.Detached)
                            {
                                // mark paused item
                                SetDataRowValue(temprow.Row["FilePath"].ToString(), temprow.Row["Position"].ToString(), "PlayState", (int)PlayStates.Paused);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Other modes: a temp row detached by a table rebuild is found again by the
                    // file name of obj's source, then marked Paused.
                    if (obj != null && TempDRForMTP != null && TempDRForMTP.RowState == DataRowState.Detached)
                    {
                        DataRow[] drs = MusicTable.Select("FileName='" + (System.IO.Path.GetFileName(obj.Source) ?? string.Empty).Replace("'", "''") + "'");
                        if (drs.Length > 0)
                        {
                            TempDRForMTP = drs[0];
                        }
                    }
                    if (TempDRForMTP != null && TempDRForMTP.RowState != DataRowState.Deleted && TempDRForMTP.RowState != DataRowState.Detached)
                    {
                        // mark paused item
                        SetDataRowValue(TempDRForMTP["FilePath"].ToString(), TempDRForMTP["Position"].ToString(), "PlayState", (int)PlayStates.Paused);
                    }
                }
                #endregion
            }
        }

        private void Player_Stopped(IMediaPlayControl obj)
        {
            // && binds tighter than ||, so marks are cleared for owned browser media, or for
            // UNKNOWN media whoever owns the player. The remembered path is cleared in every case.
            if ((Player.MediaType & EMediaType.CONTENTS_BROWSER_MEDIA) == EMediaType.CONTENTS_BROWSER_MEDIA && Player.OwnerPlugin == Plugin ||
                Player.MediaType == EMediaType.UNKNOWN)
            {
                ResetPlayState();
            }
            _playedItemRealPath = string.Empty;
            _playedItemRealMemPos = string.Empty;
        }

        private void Player_Ended(IMediaPlayControl obj)
        {
            EMediaType eMediaType = Player.MediaType;
            if ((eMediaType & EMediaType.CONTENTS_BROWSER_MEDIA) == EMediaType.CONTENTS_BROWSER_MEDIA && Player.OwnerPlugin == Plugin)
            {
                ResetPlayState();
                // Outside Both/Camera each play copies a single file, so the pending-load flag is
                // raised and the next request starts again from the selection.
                if (ConMode != ConnectionMode.Both && ConMode != ConnectionMode.Camera)
                {
                    _firstLoadplugin = true;
                }
            }
        }

        private bool IsCanPlayMedia(string mediaPath)
        {
            // Returns false for an empty path, a missing plug-in or device host, or one of three
            // unsupported audio types reported by the file-format manager. Every other type,
            // UNKNOWN included, counts as playable.
            if (string.IsNullOrEmpty(mediaPath))
            {
                return false;
            }
            if (this.Plugin == null || Plugin.DeviceHost == null)
                return false;

            EMediaType eType = this.Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(mediaPath);
            if ((eType == EMediaType.AUDIO_WAV_UNSUPPORTED) ||
                (eType == EMediaType.AUDIO_PCM_UNSUPPORTED) ||
                (eType == EMediaType.AUDIO_MP3_UNSUPPORTED))
            {
                return false;
            }
            return true;
        }

        private void NotSupportMessage()
        {
            // Raising the pending-load flag after the notice makes the next play request start
            // over from the list selection.
            KiesMessageBox.Show(Res.MSG_PlayOnlyDevice, Res.MNU_Notice);
            _firstLoadplugin = true;
        }
        #endregion

        #region Command
        #region DoubleClick

        private RelayCommand _doubleClickCommand;

        public ICommand DoubleClickCommand
        {
            get
            {
                if (_doubleClickCommand == null)
                {
                    _doubleClickCommand = new RelayCommand
                    (
                        (param) => DoubleClickCommand_Executed(param),
                        (p) => { return DoubleClick_CanExecuted(); }
                    );
                }
                return _doubleClickCommand;
            }
        }
        public override void PlayStop(bool bDelete)
        {
            // Only an owned player is touched: it is closed, its texts cleared, the temp row
            // forgotten and the pending-load flag raised. For a delete, the player keeps the
            // playlist provider with no source. The remembered path is cleared either way.
            if (Player.OwnerPlugin == Plugin)
            {
                Player.Close();
                Player.DisplayMessageMain = string.Empty;
                Player.DisplayMessageSub = string.Empty;
                _firstLoadplugin = true;
                TempDRForMTP = null;
                if (bDelete)
                {
                    Player.PlayListProvider = this.PlayListProvider;
                    Player.Source = null;
                }
                ResetPlayState();
            }
            _playedItemRealPath = string.Empty;
            _playedItemRealMemPos = string.Empty;
        }

        protected override void EventUnregister()
        {
            // Each -= with a new delegate removes the matching += from InitializePlayer, because
            // delegate equality compares target and method.
            Player.Played -= new Action<IMediaPlayControl>(Player_Played);
            Player.Paused -= new Action<IMediaPlayControl>(Player_Paused);
            Player.Stopped -= new Action<IMediaPlayControl>(Player_Stopped);
            Player.Failed -= new Action<IMediaPlayControl, Exception>(Player_Failed);
            Player.NextItemPlayed -= new Action<IPlayListControl, string>(Player_NextItemPlayed);
            Player.PrevItemPlayed -= new Action<IPlayListControl, string>(Player_PrevItemPlayed);

            Player.PlayButtonClicked -= new Action(Player_PlayButtonClicked);
            Player.Ended -= new Action<IMediaPlayControl>(Player_Ended);
        }
        #endregion

        public override object SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }
            set
            {
                // After the base stores the selection, an idle player is loaded with the selected
                // row's path. When this plug-in owns the player, this happens only in Both/Camera
                // through the all-items provider. When it does not, the provider is first switched
                // to the all-items or playlist provider.
                base.SelectedItem = value;
                if (Player.OwnerPlugin == Plugin)
                {
                    if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
                    {
                        DataRowView row = AllListProvider.GetDataView(SelectedIndex);
                        if (row != null && Player.IsPlaying == false)
                        {
                            Player.Source = row.Row["FilePath"].ToString();
                        }
                    }
                }
                else if (Player.IsPlaying == false)
                {
                    if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
                    {
                        DataRowView row = null;
                        if (SelectedPlaylist == null)
                        {
                            // Playlist Provider check.
                            if (Player.PlayListProvider != AllListProvider)
                                Player.PlayListProvider = AllListProvider;

                            row = AllListProvider.GetDataView(SelectedIndex);
                        }
                        else
                        {
                            // Playlist Provider check.
                            if (Player.PlayListProvider != PlayListProvider)
                                Player.PlayListProvider = PlayListProvider;

                            row = PlayListProvider.GetDataView(SelectedIndex);
                        }

                        if (row != null)
                        {
                            Player.Source = row.Row["FilePath"].ToString();
                        }
                    }
                }
            }
        }

        public bool DoubleClick_CanExecuted()
        {
            // Also sets the Play, Pause and separator visibilities. With one selected row, Play
            // shows and true is returned unless the row is Playing with no pending load; then
            // Pause shows and false is returned. Any other selection size hides all three and
            // returns false.
            if (SelectedItems != null && SelectedItems.Count == 1)
            {
                DataRowView rowView = SelectedItem as DataRowView;
                if (rowView == null)
                {
                    return false;
                }
                if (int.Parse(rowView.Row["PlayState"].ToString()) != (int)PlayStates.Playing || _firstLoadplugin == true)
                {
                    PlayVisibility = Visibility.Visible;
                    PouseVisibility = Visibility.Collapsed;
                    SeparatorVisibility = Visibility.Visible;
                    return true;
                }
                else
                {
                    PlayVisibility = Visibility.Collapsed;
                    PouseVisibility = Visibility.Visible;
                    SeparatorVisibility = Visibility.Visible;
                    return false;
                }
            }
            PlayVisibility = Visibility.Collapsed;
            PouseVisibility = Visibility.Collapsed;
            SeparatorVisibility = Visibility.Collapsed;
            return false;
        }
        public override void ReadToPlayInfoCancel_Exec()
        {
            base.ReadToPlayInfoCancel_Exec();
        }
        public void DoubleClickCommand_Executed(object sender)
        {
            var args = sender as MouseButtonEventArgs;
            // For a mouse event, double-clicks on a column header, outside any list item, or on a
            // row checkbox (hit directly or through the Image or Grid of its template) are
            // ignored. A null sender, as passed by MusicPlayForEtc, skips these checks.
            if (args != null)
            {
                var obj = args.OriginalSource as UIElement;
                if (obj != null)
                {
                    var listView = VisualTreeSearch.FindByParentType(obj, typeof(GridViewColumnHeader)) as GridViewColumnHeader;
                    if (listView != null)
                    {
                        return;
                    }
                    var listItem = VisualTreeSearch.FindByParentType(obj, typeof(ListViewItem)) as ListViewItem;
                    if (listItem == null)
                    {
                        return;
                    }
                    var checkboxTemp = args.OriginalSource as CheckBox;
                    if (checkboxTemp == null)
                    {
                        var TempImage = args.OriginalSource as Image;
                        if (TempImage != null)
                        {
                            checkboxTemp = TempImage.TemplatedParent as CheckBox;
                        }
                        var gridImage = args.OriginalSource as Grid;
                        if (gridImage != null)
                        {
                            checkboxTemp = gridImage.TemplatedParent as CheckBox;
                        }
                    }
                    if (checkboxTemp != null)
                    {
                        return;
                    }

                }
            }

            #region  Play MP3 Error -> no sound device
            // When IsBassInitAvailable returns false, the sound-device message is shown
            // synchronously on the dispatcher and nothing plays.
            if (Plugin.PluginHost.MetadataManager.IsBassInitAvailable() == false)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    string strReason = string.Format(Res.MSG_Err_AudioConfig1 + "\n" + Res.MSG_Err_AudioConfig2);
                    KiesMessageBox.Show(Application.Current.MainWindow, strReason, Res.MSG_NoSoundDeviceCaption);
                }));

                return;
            }
            #endregion

            DataRowView rowView = null;
            // An empty view or a SelectedIndex past its end returns. An index of -1 falls back to
            // the first row.
            if (SelectedIndex >= _mdListView.Items.Count || _mdListView.Items.Count < 1)
            {
                return;
            }
            if (SelectedIndex > -1)
            {
                rowView = _mdListView.Items.GetItemAt(SelectedIndex) as DataRowView;
            }
            else
            {
                rowView = _mdListView.Items.GetItemAt(0) as DataRowView;
            }

            if (rowView.Row["FileSize"].ToString() == "0")
            {
                // File not available
                DeleteFailDialog popup = new DeleteFailDialog();
                popup.DataContext = new DeleteFailDialogVM(string.Format(Res.MSG_NotSupportedFilePormat2, rowView.Row["FileName"].ToString(), CheckedDeviceName));
                KiesPopupFrame.Show(Application.Current.MainWindow, popup, Res.MNU_Notice);
                return;
            }

            // _transfertToPC stays raised while a copy to the temporary folder runs, and
            // Player_CallBack clears it. A second request in the meantime is dropped.
            if (_transfertToPC)
            {
                return;
            }

            _firstLoadplugin = false;

            bool diedFlag = false;
            if (SelectedItem != null)
            {
                DataRowView row = SelectedItem as DataRowView;
                IDeviceConnectionInfo connInfo = GetConnectionInfo(row.Row["Position"].ToString());

                // Only the "out_add1" memory is checked here. Both/Camera use the drive-ready
                // test; other modes read its size and treat a total of 0 as unavailable. An
                // unavailable memory is ejected and reported through PopUpErrorMsgBox.
                if (row.Row["Position"].ToString().Equals("out_add1"))
                {
                    #region [M/S] Device Not Connect to PC
                    if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
                    {
                        if (connInfo == null || Plugin.DeviceHelper.IsDriveReady(connInfo) == false)
                        {
                            diedFlag = true;
                            ExternalMemoryEject();
                        }
                    }
                    else
                    {
                        long free, total;
                        free = total = 0;
                        if (connInfo == null)
                        {
                            diedFlag = true;
                            ExternalMemoryEject();
                        }
                        else
                        {
                            Plugin.DeviceHelper.GetMemorySize(connInfo, ref free, ref total);
                            if (total == 0)
                            {
                                diedFlag = true;
                                ExternalMemoryEject();
                            }
                        }
                    }

                    #endregion
                }

                if (diedFlag == true)
                {
                    if (PopUpErrorMsgBox(this.DeviceMusicPlugin.DeviceHelper.Device.DisplayName))
                    {
                        RefreshList();
                    }
                    return;
                }

                #region PlayListProvider Selected Item Relocate
                // Both/Camera: a Paused row resumes in place. Any other row closes the player,
                // binds the provider of the shown list and plays the row through Play.
                if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
                {
                    if (int.Parse(row.Row["PlayState"].ToString()) == (int)PlayStates.Paused)
                    {
                        Player.Play();
                        Plugin.PluginHost.CRMManager.AddAction(Interface.Util.CRM_Category.MEDIA, Interface.Util.DMusicAction.PLAY, true);
                    }
                    else
                    {
                        Player.Close();
                        if (SelectedPlaylist == null)
                        {
                            ResetPlayItemTable();
                            Player.PlayListProvider = AllListProvider;
                        }
                        else
                        {
                            Player.PlayListProvider = PlayListProvider;
                        }
                        Play(row);
                        Plugin.PluginHost.CRMManager.AddAction(Interface.Util.CRM_Category.MEDIA, Interface.Util.DMusicAction.PLAY, true);
                    }
                }
                else
                {
                    // Other modes: the live row is looked up in MusicTable by its FilePath and
                    // Position key. A missing, deleted or detached row stops here.
                    DataRowView view = SelectedItem as DataRowView;
                    _tempDRForMTP = MusicTable.Rows.Find(new object[] { view.Row["FilePath"].ToString(), view.Row["Position"].ToString() });
                    if (_tempDRForMTP == null || _tempDRForMTP.RowState == DataRowState.Deleted || _tempDRForMTP.RowState == DataRowState.Detached)
                    {
                        return;
                    }
                    DataRow selItem = TempDRForMTP;
                    // A paused copy resumes with Play and a seek to PrevTime. Repeat_One drops to
                    // Repeat_None, matching what MusicPlayOnlyOne sets for these modes.
                    if (int.Parse(selItem["PlayState"].ToString()) == (int)PlayStates.Paused)
                    {

                        Player.Play();
                        Player.Seek(Player.PrevTime);
                        Plugin.PluginHost.CRMManager.AddAction(Interface.Util.CRM_Category.MEDIA, Interface.Util.DMusicAction.PLAY, true);
                        if (Player.RepeatType == RepeatTypeEnum.Repeat_One)
                            Player.RepeatType = RepeatTypeEnum.Repeat_None;
                    }
                    else//new Play
                    {
                        // A new play is skipped while IsPrevPlayFlag is set. Otherwise the player
                        // is emptied and the file is copied to TempPath.
                        if (Player.IsPrevPlayFlag == true)
                        {
                            return;
                        }

                        TitleAsAMediaType = Res.MSG_PrefareToPlayMusic;
                        #region [S/W] Display Media Transfer Progress - While paly
                        SetDownloadProvider(Res.MSG_PrefareToPlayMusic);
                        #endregion
                        Player.Close();
                        Player.Source = null;
                        Player.PlayListProvider = null;
                        if (TempDRForMTP != null && TempDRForMTP.RowState != DataRowState.Deleted && TempDRForMTP.RowState != DataRowState.Detached)
                        {
                            string targetPath = TempPath + System.IO.Path.GetFileName(TempDRForMTP["FilePath"].ToString());
                            string extension = System.IO.Path.GetExtension(TempDRForMTP["FilePath"].ToString());
                            string tempFile = System.IO.Path.GetFileNameWithoutExtension(TempDRForMTP["FilePath"].ToString());
                            // At most five tries find a usable target name. An existing file is
                            // deleted; if that fails, the name gains a suffix, so song.mp3 becomes
                            // song_1.mp3, then song_2.mp3. A name that does not exist, or whose
                            // file was deleted, ends the loop. After five failed deletes,
                            // song_5.mp3 is used as it stands.
                            for (int i = 1; i <= 5; i++)
                            {
                                if (System.IO.File.Exists(targetPath))

                                    try
                                    {
                                        System.IO.File.Delete(targetPath);
                                    }
                                    catch (Exception e)
                                    {
                                        targetPath = TempPath + string.Format("{0}_{1}{2}", tempFile, i, extension);
                                        continue;
                                    }
                                break;
                            }

                            // The transfer renames the copy to the chosen name. Player_CallBack
                            // tracks its progress and plays the file when it finishes, while
                            // PopupReadyToPlayInfo is queued on the dispatcher.
                            _transfertToPC = true;
                            TransferPCParam tParam = new TransferPCParam(GetConnectionInfo(row.Row["Position"].ToString()),
                                                                        new string[] { TempDRForMTP["FilePath"].ToString() },
                                                                        ulong.Parse(TempDRForMTP["FileSize"].ToString()),
                                                                        TempPath,
                                                                        Player_CallBack);
                            tParam.SetReName(new string[] { System.IO.Path.GetFileName(targetPath) });
                            Plugin.DeviceHelper.TransferToPC(tParam, TransferPCFlag.FLAG_RENAME);
                            Application.Current.Dispatcher.BeginInvoke(new NoParamTimerDelegete(PopupReadyToPlayInfo));
                        }
                    }
                }
                #endregion
            }
        }
        #endregion

        #region PauseCommand
        private RelayCommand _pauseCommand;
        public ICommand PauseCommand
        {
            get
            {
                if (_pauseCommand == null)
                {
                    _pauseCommand = new RelayCommand
                    (
                        (param) => PauseCommand_Executed(param),
                        (p) => { return PauseCommand_CanExecuted(); }
                    );
                }
                return _pauseCommand;
            }
        }

        public bool PauseCommand_CanExecuted()
        {
            // Enabled only for a single selected row whose PlayState is Playing.
            if (SelectedItems != null && SelectedItems.Count == 1)
            {
                DataRowView rowView = SelectedItem as DataRowView;
                if (rowView == null)
                {
                    return false;
                }
                if (int.Parse(rowView.Row["PlayState"].ToString()) == (int)PlayStates.Playing)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public void PauseCommand_Executed(object sender)
        {
            // Uses the same mouse-hit filtering as DoubleClickCommand_Executed.
            var args = sender as MouseButtonEventArgs;
            if (args != null)
            {
                var obj = args.OriginalSource as UIElement;
                if (obj != null)
                {
                    var listView = VisualTreeSearch.FindByParentType(obj, typeof(GridViewColumnHeader)) as GridViewColumnHeader;
                    if (listView != null)
                    {
                        return;
                    }
                    var listItem = VisualTreeSearch.FindByParentType(obj, typeof(ListViewItem)) as ListViewItem;
                    if (listItem == null)
                    {
                        return;
                    }
                    var checkboxTemp = args.OriginalSource as CheckBox;
                    if (checkboxTemp == null)
                    {
                        var TempImage = args.OriginalSource as Image;
                        if (TempImage != null)
                        {
                            checkboxTemp = TempImage.TemplatedParent as CheckBox;
                        }
                        var gridImage = args.OriginalSource as Grid;
                        if (gridImage != null)
                        {
                            checkboxTemp = gridImage.TemplatedParent as CheckBox;
                        }
                    }
                    if (checkboxTemp != null)
                    {
                        return;
                    }
                }
            }
            // Player_Paused is called directly with the player as its control, so the rows are
            // marked Paused right away.
            Player.Pause();
            this.Player_Paused(this.Player);
        }
        #endregion

        #region Play_Pause

        private bool Play(DataRowView data)
        {
            // no select playlist
            if (SelectedPlaylist == null)
            {
                return DealWithMusicPlayException(data, AllListProvider);
            }
            // select playlist
            else
            {
                return DealWithMusicPlayException(data, PlayListProvider);
            }
        }

        // Deal with Music play error
        private bool DealWithMusicPlayException(DataRowView data, DeviceMusicPlayList ListPorvider)
        {
            if (data == null)
            {
                return false;
            }

            // The row must have an index inside the provider's FirstIndex to LastIndex range. A
            // row outside it, or null data, returns false without touching the player.
            int index = ListPorvider.GetIndexOf(data);
            if ((ListPorvider.FirstIndex <= index) && (index <= ListPorvider.LastIndex))
            {
                bool played = Player.PlayAt(index, this.DeviceMusicPlugin);

                // On success the View-menu entry and the title are set. A false result from
                // SetViewMenuCommand means the plug-in went away, and false is returned even
                // though the player started.
                if (played == true)
                {
                    if (SetViewMenuCommand() == false)
                        return false;
                    DisplayTitleNArtist(data);
                }
                else
                {
                    // On failure, the row is marked LinkError, and in a playlist so is the
                    // playlist's current row. A local playable file shows the DRM notice only for
                    // DRM content. An unplayable format shows the not-supported notice. A missing
                    // file goes to PopUpErrorMsgBox.
                    data.Row["LinkError"] = true;
                    if (SelectedPlaylist != null)
                    {
                        DataRowView playlistRow = _playListProvider.GetDataView(this.PlayListProvider.Current);
                        if (playlistRow != null)
                        {
                            // update playlist
                            playlistRow.Row["LinkError"] = true;
                        }
                    }

                    if (System.IO.File.Exists(data.Row["FilePath"].ToString()))
                    {
                        // can play
                        if (IsCanPlayMedia(data.Row["FilePath"].ToString()))
                        {
                            IDRMManager drmManager = this.Plugin.PluginHost.DRMManager.GetDRMManager();
                            eDRMType type = (eDRMType)drmManager.GetDRMType(data.Row["FilePath"].ToString());
                            if ((type != eDRMType.UN_NONE) && ((int)type != -2))
                            {
                                KiesMessageBox.Show(Res.MSG_DRMPlay, Res.MNU_Notice);
                            }
                        }
                        // cannot play
                        else
                        {
                            NotSupportMessage();
                        }
                    }
                    else
                    {
                        if (PopUpErrorMsgBox(this.DeviceMusicPlugin.DeviceHelper.Device.DisplayName))
                        {
                            RefreshList();
                        }
                    }
                }

                return played;
            }

            return false;
        }
        #endregion

        #region Event

        private void DisplayTitleNArtist(DataRowView data)
        {
            // A Title that is not a string, such as DBNull, leaves everything untouched, marks
            // included. A non-empty trimmed title becomes the main text, and a non-empty artist
            // the sub text; an empty artist does not clear the sub text. An empty title shows the
            // file name instead.
            if (data != null)
            {
                var titleSource = data["Title"] as string;
                var artistSource = data["Artist"] as string;

                if (titleSource == null)
                {
                    return;
                }
                titleSource = titleSource.Trim();
                if (artistSource != null)
                {
                    artistSource = artistSource.Trim();
                }
                string fileNameSource = string.Empty;

                fileNameSource = data["FileName"] as string;
                if (!string.IsNullOrEmpty(titleSource))
                {
                    Player.DisplayMessageMain = titleSource.ToString();
                    if (!string.IsNullOrEmpty(artistSource))
                    {
                        Player.DisplayMessageSub = artistSource.ToString();
                    }
                }
                else
                {
                    Player.DisplayMessageMain = fileNameSource;
                }

                // reset all play state
                ResetPlayState();

                // mark new played item
                SetDataRowValue(data["FilePath"] as string, data["Position"] as string, "PlayState", (int)PlayStates.Playing);

                // Remembering the path and position lets IsItemPlayed, Player_Played and the
                // TempDRForMTP lookup find this row later.
                _playedItemRealPath = data["FilePath"].ToString();
                _playedItemRealMemPos = data["Position"].ToString();
            }
        }

        private void InitDataListColumn()
        {
            // The playlist table is created once and gets one column per MakeDataColumns name.
            // PlayState defaults to Stopped, so new rows start unmarked. The primary key set below
            // makes Rows.Find in SetDataRowValue work, and rejects a second row with the same
            // FilePath and Position.
            if (_PlayListItemsTable == null)
            {
                _PlayListItemsTable = new DataTable("PlayListItems");
            }

            foreach (string colname in this.MakeDataColumns)
            {
                if (colname == "FileSize")
                {
                    DataColumn tempinitSizeColumn = new DataColumn();
                    tempinitSizeColumn.DataType = System.Type.GetType("System.Int64");
                    tempinitSizeColumn.ColumnName = colname;
                    _PlayListItemsTable.Columns.Add(tempinitSizeColumn);
                }
                else if (colname == "PlayState")
                {
                    // set default
                    DataColumn tempPlayStateColumn = new DataColumn();
                    tempPlayStateColumn.DataType = System.Type.GetType("System.Int64");
                    tempPlayStateColumn.ColumnName = colname;
                    tempPlayStateColumn.DefaultValue = (int)PlayStates.Stopped;
                    _PlayListItemsTable.Columns.Add(tempPlayStateColumn);
                }
                else if (colname == "LinkError")
                {
                    DataColumn TempLinkError = new DataColumn();
                    TempLinkError.DataType = System.Type.GetType("System.Boolean");
                    TempLinkError.ColumnName = colname;
                    _PlayListItemsTable.Columns.Add(TempLinkError);
                }
                else if (colname == "IsListing")
                {
                    DataColumn TempLinkIsListing = new DataColumn();
                    TempLinkIsListing.DataType = System.Type.GetType("System.Boolean");
                    TempLinkIsListing.ColumnName = colname;
                    _PlayListItemsTable.Columns.Add(TempLinkIsListing);
                }
                else
                {
                    _PlayListItemsTable.Columns.Add(colname);
                }
            }

            // set primary key
            _PlayListItemsTable.PrimaryKey = new DataColumn[] { _PlayListItemsTable.Columns["FilePath"], _PlayListItemsTable.Columns["Position"] };
        }

        public bool IsSelectedPlayList()
        {
            if (SelectedPlaylist != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool Player_CallBack(CallbackInfo info)
        {
            // Callback for the copy to the temporary folder. Without an error, Finished ends the
            // popup and progress, plays the copy and clears _transfertToPC, and Progress moves the
            // bar. The return value is then bAbortDownload; the error path always returns false.
            if (info.Error == CallError.NonError)
            {
                if (info.Status == CallStatus.Ready ||
                    info.Status == CallStatus.Running ||
                    info.Status == CallStatus.Error)
                {
                    // Do nothing
                }
                else if (info.Status == CallStatus.Finished)
                {
                    // The popup, progress and play steps run only while the transfer's task
                    // provider still exists.
                    if (_taskProviderForMTP != null)
                    {
                        EndPopupReadyToPlayInfo();
                        EndDownloadProvider(string.Empty);
                        MusicPlayOnlyOne(info.FileInfo.Path);

                    }
                    _transfertToPC = false;
                }
                else if (info.Status == CallStatus.Progress)
                {
                    // Display Progress Bar
                    ProgressbarforReadyToPlay = Convert.ToInt32(info.Current);
                }

                return bAbortDownload;
            }
            else
            {
                // With an error, Running ends the popup and progress and clears the transfer flag.
                // It also raises the pending-load flag. If bAbortDownload is set, the temp row is
                // marked LinkError and PopUpErrorMsgBox is shown. Cancel clears both flags.
                if (info.Status == CallStatus.Running)
                {
                    if (_taskProviderForMTP != null)
                    {
                        EndPopupReadyToPlayInfo();
                        // Complete
                        EndDownloadProvider(string.Empty);

                        _transfertToPC = false;

                        // not play
                        _firstLoadplugin = true;
                        if (bAbortDownload)
                        {
                            if (TempDRForMTP != null && TempDRForMTP.RowState != DataRowState.Deleted && TempDRForMTP.RowState != DataRowState.Detached)
                            {
                                TempDRForMTP["LinkError"] = true;
                            }
                            if (this.DeviceMusicPlugin.DeviceHelper != null && PopUpErrorMsgBox(this.DeviceMusicPlugin.DeviceHelper.Device.DisplayName))
                            {
                                RefreshList();
                            }
                        }
                    }
                }
                else if (info.Status == CallStatus.Cancel)
                {
                    if (_taskProviderForMTP != null)
                    {
                        // Complete
                        EndDownloadProvider(string.Empty);
                    }
                    _transfertToPC = false;
                    // not play
                    _firstLoadplugin = true;
                }

            }
            return false;
        }

        private void MTPShowAlbumArt(string strSource)
        {
            // When the copied file has album art, it is stored in the selected row. The player
            // then gets a one-row provider over a clone of ItemsTable that holds a copy of that
            // row. Failures are logged and the player's provider is left as it was.
            try
            {
                #region [M/S] Album Art Bug Modification
                AudioMetadata metadata = GetMusicMetadata(strSource);
                if (metadata.AlbumArt != null)
                {
                    DataRowView rowView = SelectedItem as DataRowView;
                    rowView.Row["MusicThumbnail"] = metadata.AlbumArt;
                    if (_dtForMTP == null)
                    {
                        _dtForMTP = new DataTable();
                        _dtForMTP = ItemsTable.Clone();
                    }
                    _dtForMTP.Clear();
                    _dtForMTP.ImportRow(rowView.Row);
                    Player.PlayListProvider = new DeviceMusicPlayList(_dtForMTP);
                }
                #endregion
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.Message);
            }
        }

        public void MusicPlayOnlyOne(string downloadedPath)
        {
            // Needs a live temp row, or nothing plays. The copied path becomes the source and its
            // album art is applied before playing. A plug-in disposed during Play ends the method.
            if (TempDRForMTP == null || TempDRForMTP.RowState == DataRowState.Deleted || TempDRForMTP.RowState == DataRowState.Detached)
            {
                return;
            }
            Player.Source = downloadedPath;
            MTPShowAlbumArt(Player.Source);

            //Music play
            bool played = Player.Play(this.DeviceMusicPlugin);

            if (Plugin.IsDispose)
                return;

            if (played)
            {
                if (SetViewMenuCommand() == false)
                    return;
                DisplayTitleNArtist();
                Plugin.PluginHost.CRMManager.AddAction(Interface.Util.CRM_Category.MEDIA, Interface.Util.DMusicAction.PLAY, true);

                // Outside Both/Camera only one file is in the player, so the repeat and play-type
                // buttons are disabled. Repeat_One is turned off, and next and previous are
                // disabled with it.
                if (ConMode != ConnectionMode.Both && ConMode != ConnectionMode.Camera)
                {
                    Player.IsEnableRepeatButton = false;
                    Player.IsEnablePlayTypeButton = false;
                    if (Player.RepeatType == RepeatTypeEnum.Repeat_One)
                    {
                        Player.RepeatType = RepeatTypeEnum.Repeat_None;
                        Player.IsEnableNextButton = false;
                        Player.IsEnablePrevButton = false;
                    }
                }

            }
            else
            {
                // A failed play shows the DRM notice for a DRM type other than UN_NONE and -2, and
                // the not-supported notice otherwise.
                IDRMManager drmManager = this.Plugin.PluginHost.DRMManager.GetDRMManager();
                eDRMType type = (eDRMType)drmManager.GetDRMType(Player.Source);
                if ((type != eDRMType.UN_NONE) && ((int)type != -2))
                {
                    KiesMessageBox.Show(Res.MSG_DRMPlay, Res.MNU_Notice);
                }
                else
                {
                    NotSupportMessage();
                }
            }
        }

        private void DisplayTitleNArtist()
        {
            // Same steps as the DataRowView overload, applied to TempDRForMTP. Each caller checks
            // that row is live first, since a null row throws here.
            var titleSource = TempDRForMTP["Title"] as string;
            var artistSource = TempDRForMTP["Artist"] as string;

            if (titleSource == null)
            {
                return;
            }
            titleSource = titleSource.Trim();
            if (artistSource != null)
            {
                artistSource = artistSource.Trim();
            }

            if (!string.IsNullOrEmpty(titleSource))
            {
                Player.DisplayMessageMain = titleSource.ToString();
                if (!string.IsNullOrEmpty(artistSource))
                {
                    Player.DisplayMessageSub = artistSource.ToString();
                }
            }
            else
            {
                Player.DisplayMessageMain = TempDRForMTP["FileName"] as string;
            }

            // reset all play state
            ResetPlayState();

            // mark new played item
            SetDataRowValue(TempDRForMTP["FilePath"] as string, TempDRForMTP["Position"] as string, "PlayState", (int)PlayStates.Playing);

            _playedItemRealPath = TempDRForMTP["FilePath"].ToString();
            _playedItemRealMemPos = TempDRForMTP["Position"].ToString();
        }
        #endregion

        #region Status Bar
        protected override void SetStatusBarInfo()
        {
            if (Plugin.PluginHost == null || Plugin.IsDispose)
            {
                return;
            }
            int count = 0;
            long totalPlayTime = 0;
            long totalSize = 0;

            // Counts the live MusicTable rows that match _type. INTERNAL, INTERNAL2, INTERNAL3 and
            // EXTERNAL_1 keep rows whose Position is "in", "in_2", "in_3" or "out_add1"; any other
            // type counts every live row. For example, Positions "in", "in", "out_add1" under
            // INTERNAL give count 2.
            foreach (DataRow row in MusicTable.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    if (_type == EMemoryType.INTERNAL)
                    {
                        if (!row["Position"].ToString().Equals("in"))
                        {
                            continue;
                        }
                    }
                    else if (_type == EMemoryType.INTERNAL2)
                    {
                        if (!row["Position"].ToString().Equals("in_2"))
                        {
                            continue;
                        }
                    }
                    else if (_type == EMemoryType.INTERNAL3)
                    {
                        if (!row["Position"].ToString().Equals("in_3"))
                        {
                            continue;
                        }
                    }
                    else if (_type == EMemoryType.EXTERNAL_1)
                    {
                        if (!row["Position"].ToString().Equals("out_add1"))
                        {
                            continue;
                        }
                    }

                    totalSize += long.Parse(row["FileSize"].ToString() == "" ? "0" : row["FileSize"].ToString());
                    totalPlayTime += long.Parse(row["OriPlayTime"].ToString() == "" ? "0" : row["OriPlayTime"].ToString());
                    count++;
                }
            }

            // The message is written only while this view owns the status bar. The wording matches
            // RefreshedContentInfo, but the totals cover the memory filter instead of the
            // selection.
            if (this.StatusMessageOwner == true)
            {
                if (count == 0)
                {
                    StatusBarMessage = string.Format(Res.MSG_ContentsInfoMusic_Multi, count.ToString());
                }
                else if (count == 1)
                {
                    if (totalPlayTime == 0)
                    {
                        StatusBarMessage = string.Format(Res.MSG_ContentsInfoMusic + ", {0}",
                            Plugin.PluginHost.MetadataManager.GetFileSizeString(totalSize));
                    }
                    else
                    {
                        StatusBarMessage = string.Format(Res.MSG_ContentsInfoMusic + ", {0}, {1}",
                        Plugin.PluginHost.MetadataManager.GetPlayLengthString(totalPlayTime),
                        Plugin.PluginHost.MetadataManager.GetFileSizeString(totalSize));
                    }
                }
                else
                {
                    string strCount = String.Format("{0:N0}", long.Parse(count.ToString()));

                    if (totalPlayTime == 0)
                    {
                        StatusBarMessage = string.Format(Res.MSG_ContentsInfoMusic_Multi, strCount) +
                            string.Format(", {0}", Plugin.PluginHost.MetadataManager.GetFileSizeString(totalSize));
                    }
                    else
                    {
                        StatusBarMessage = string.Format(Res.MSG_ContentsInfoMusic_Multi, strCount) +
                        string.Format(", {0}, {1}", Plugin.PluginHost.MetadataManager.GetPlayLengthString(totalPlayTime),
                            Plugin.PluginHost.MetadataManager.GetFileSizeString(totalSize));
                    }
                }
            }
        }
        #endregion

        #region Etc
        public override void ViewChangeByConnectionMode()
        {
            // The title checkbox is hidden in the Charge and Unknown connection modes and shown in
            // every other mode.
            if (ConMode == ConnectionMode.Charge || ConMode == ConnectionMode.Unknown)
            {
                TitleCheckBoxVisibility = Visibility.Collapsed;
            }
            else
            {
                TitleCheckBoxVisibility = Visibility.Visible;
            }
        }

        public override void ReflashData()
        {
            // Only forgets the temp row. The next TempDRForMTP read finds it again in the
            // refreshed table from the remembered path and position.
            TempDRForMTP = null;
        }

        public override bool IsItemPlayed(string filePath, string memPosition, ref PlayStates state)
        {
            // Returns true, with the player's current state, only for the remembered path and
            // position while the player is not stopped. An empty memPosition or no remembered path
            // gives false.
            if (Player != null && Player.CurrentPlayState != PlayStates.Stopped &&
                !string.IsNullOrEmpty(_playedItemRealPath) && !string.IsNullOrEmpty(memPosition) &&
                _playedItemRealPath.Equals(filePath) && _playedItemRealMemPos.Equals(memPosition))
            {
                state = Player.CurrentPlayState;
                return true;
            }
            else
            {
                return false;
            }
        }

        private DataRow GetDataRowBySourcePath(string sourcePath)
        {
            return GetDataRowBySourcePath(sourcePath, string.Empty);
        }

        private DataRow GetDataRowBySourcePath(string sourcePath, string memPosition)
        {
            // Linear scan of ItemsTable by FilePath. An empty memPosition accepts any Position, so
            // the first path match is returned. An empty table or empty path gives null.
            DataRow foundRow = null;

            if (ItemsTable.Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(sourcePath))
                {
                    foreach (DataRow item in ItemsTable.Rows)
                    {
                        if (item["FilePath"].ToString().Equals(sourcePath))
                        {
                            if (string.IsNullOrEmpty(memPosition) || item["Position"].ToString().Equals(memPosition))
                            {
                                foundRow = item;
                                break;
                            }
                        }
                    }
                }
            }

            return foundRow;
        }

        private DataRowView GetDataRowViewByDataRow(DataRow dataRow)
        {
            DataRowView foundRow = null;

            // Deleted or detached rows give null. Otherwise the list view's items are scanned for
            // the view with the same FilePath and Position.
            if (dataRow != null && dataRow.RowState != DataRowState.Deleted && dataRow.RowState != DataRowState.Detached)
            {
                foreach (DataRowView item in _mdListView.Items)
                {
                    if (item["FilePath"].ToString().Equals(dataRow["FilePath"].ToString()) &&
                        item["Position"].ToString().Equals(dataRow["Position"].ToString()))
                    {
                        foundRow = item;
                        break;
                    }
                }
            }

            return foundRow;
        }

        private int FindDataRowIndexByPath(string sourcePath, bool isPlayList)
        {
            int index = -1;

            // The index is the row's position in the table's Rows, not in the sorted view. It is
            // -1 when the path is absent.
            if (isPlayList)
            {
                int i = 0;
                foreach (DataRow item in _PlayListItemsTable.Rows)
                {
                    if (sourcePath.Equals(item["FilePath"].ToString()))
                    {
                        index = i;
                        break;
                    }
                    i++;
                }
            }
            else
            {
                int i = 0;
                foreach (DataRow item in _itemsTable.Rows)
                {
                    if (sourcePath.Equals(item["FilePath"].ToString()))
                    {
                        index = i;
                        break;
                    }
                    i++;
                }
            }

            return index;
        }

        private void DisplayItems(string logHeader)
        {
            // Debug trace that logs each view row next to the all-items provider's row at the same
            // index.
            int itemCount = _mdListView.Items.Count;
            for (int i = 0; i < itemCount; i++)
            {
                DataRowView playRowView = _mdListView.Items.GetItemAt(i) as DataRowView;
                DataRowView providerRowView = AllListProvider.GetDataView(i);
                OBRARENLogger.OutputDebugString(string.Format("[jdoe]-[DMV] : <{0}> source({1}) -> {2}, Provider{1} -> source({3})",
                    logHeader, i, playRowView.Row["FilePath"], providerRowView.Row["FilePath"]));
            }
        }
        private void SetPlayState(DataRow dataRow, PlayStates playState)
        {
            if (dataRow != null)
            {
                SetDataRowValue(dataRow["FilePath"].ToString(), dataRow["Position"].ToString(), "PlayState", (int)playState);
            }
        }

        public void OnPluginLoaded()
        {
            // IsAllSelected becomes true when the selected count equals the row count, which
            // includes an empty table with nothing selected.
            if (ItemsTable != null && ItemsTable.Rows != null && SelectedItems != null)
            {
                if (ItemsTable.Rows.Count == SelectedItems.Count)
                {
                    IsAllSelected = true;
                }
                else
                {
                    IsAllSelected = false;
                }
            }

            // reget Player.
            if (ConMode == ConnectionMode.Both || ConMode == ConnectionMode.Camera)
            {
                // Both/Camera, idle player: it is bound to the playlist or all-items provider and
                // claimed by this plug-in, unless it already holds the all-items provider.
                if (Player.IsPlaying == false)
                {
                    if (AllListProvider != null && Player.PlayListProvider != AllListProvider)
                    {
                        if (SelectedPlaylist != null)
                        {
                            Player.PlayListProvider = this.PlayListProvider;
                        }
                        else
                        {
                            Player.PlayListProvider = AllListProvider;
                        }
                        Player.OwnerPlugin = Plugin;
                    }
                }
            }
            else
            {
                // Other modes, idle player: the provider is dropped. Once rows have arrived, the
                // temp row is checked against the current table and either forgotten or used to
                // point the source at its copy in the temporary folder.
                if (Player.IsPlaying == false)
                {
                    Player.PlayListProvider = null;
                    if (firstListRow == true)
                    {
                        if (TempDRForMTP != null && TempDRForMTP.RowState != DataRowState.Deleted && TempDRForMTP.RowState != DataRowState.Detached)
                        {
                            DataRow tempdr = ItemsTable.Rows.Find(new object[] { TempDRForMTP["FilePath"].ToString(), TempDRForMTP["Position"].ToString() });
                            if (tempdr == null)
                            {
                                TempDRForMTP = null;
                            }
                            else
                            {
                                Player.Source = TempFolderPath + TempDRForMTP["FileName"].ToString();
                            }
                        }
                    }
                }
            }

            // An owned, paused player keeps its state. Anything else raises the pending-load flag
            // and requests a view reload.
            if (Player.OwnerPlugin == Plugin && Player.CurrentPlayState == PlayStates.Paused)
            {
                return;
            }
            else
            {
                // after init, start view reload.
                _firstLoadplugin = true;
                IsThumbnailViewSelected = false;
                UIUpdate = true;
            }
        }
        #region UnLoad Contents & Detached
        public void UnloadPlugin()
        {
            // Releases an idle player only if it still holds this plug-in's current all-items
            // provider. The AllListProvider getter can replace the provider, and a replaced one no
            // longer matches.
            if (Player.IsPlaying == false)
            {
                if (AllListProvider != null && Player.PlayListProvider == AllListProvider)
                {
                    Player.Source = null;
                    Player.ResetMediaPlayControl();
                    Player.PlayListProvider = null;
                }
            }
            _firstLoadplugin = false;
        }
        public void ResetPlayState()
        {
            // check exception.
            if (_itemsTable == null)
                return;

            if (_itemsTable.Rows.Count == 0)
                return;

            // Every row not marked Stopped is set to Stopped. A missing or empty item table
            // returns before the playlist table is touched. The playlist table is reset only while
            // a playlist is selected.
            DataRow[] rows = _itemsTable.Select("PlayState<>" + (int)PlayStates.Stopped);
            if (rows != null)
            {
                foreach (DataRow item in rows)
                {
                    item["PlayState"] = (int)PlayStates.Stopped;
                }
            }

            if (SelectedPlaylist != null)
            {
                rows = _PlayListItemsTable.Select("PlayState<>" + (int)PlayStates.Stopped);
                foreach (DataRow item in rows)
                {
                    item["PlayState"] = (int)PlayStates.Stopped;
                }
            }
        }

        public void SetDataRowValue(string filePath, string Position, string columnName, object newValue)
        {
            // Both tables are searched by their FilePath and Position key, and rows not found are
            // skipped. The playlist table is edited only while a playlist is selected. BeginEdit
            // and EndEdit commit the value as a single edit.
            DataRow editTempRow = _itemsTable.Rows.Find(new object[] { filePath, Position });
            if (editTempRow != null)
            {
                editTempRow.BeginEdit();
                editTempRow[columnName] = newValue;
                editTempRow.EndEdit();
            }

            if (SelectedPlaylist != null)
            {
                editTempRow = _PlayListItemsTable.Rows.Find(new object[] { filePath, Position });
                if (editTempRow != null)
                {
                    editTempRow.BeginEdit();
                    editTempRow[columnName] = newValue;
                    editTempRow.EndEdit();
                }
            }
        }
        #endregion
        #region Drag View
        public void DragOver(DropInfo dropInfo, IPluginPlaylist playlist)
        {
            // Sample playlists return early, but both paths set DragDropEffects.None on a non-null
            // drop, so nothing can be dropped on playlists here.
            bool isClear = playlist.PlaylistType == EPlaylistType.Sample;
            if (isClear)
            {
                var d = dropInfo;
                if (d != null)
                    d.Effects = DragDropEffects.None;
                return;
            }
            var x = dropInfo;
            if (x != null)
                x.Effects = DragDropEffects.None;
        }
        #endregion

        public void BATMusicPlay()
        {
            // Scripted play test that reports through EndTest codes. It needs an idle player, a
            // live plug-in and at least one row, and it selects and plays the first row of
            // ItemsTable.
            BATStringBuilder = new StringBuilder();
            BATStringBuilder.Append("\nMusic Play\n");
            if (this.Player.IsPlaying)
            {
                BATStringBuilder.Append("The player is already playing.\n");
                EndTest(BATErrorCode.PLAYER_IS_ALREADY_PLAYING, BATStringBuilder.ToString());
                return;
            }

            if (this.Plugin.IsDispose)
            {
                BATStringBuilder.Append("Not connect devices.\n");
                EndTest(BATErrorCode.ITEM_IS_NOT_A_SYNC_TARGET, BATStringBuilder.ToString());
                return;
            }

            if (ItemsTable.Rows.Count == 0)
            {
                BATStringBuilder.Append("There are no Music Items.\n");
                EndTest(BATErrorCode.ITEM_IS_EMPTY, BATStringBuilder.ToString());
                return;
            }

            // target is the only first item.
            DataRow row = ItemsTable.Rows[0];
            string filePath = row["FilePath"].ToString();

            base.SelectedItem = row;

            if (row == null)
            {
                BATStringBuilder.Append("File - ");
                BATStringBuilder.Append(filePath);
                BATStringBuilder.Append(" is not found.\n");
                EndTest(BATErrorCode.ITEM_IS_NOT_FOUND, BATStringBuilder.ToString());
                return;
            }

            // Outside Both/Camera the row is first copied to TempPath. The calling thread then
            // blocks on BATWaitHandle, with no timeout, until BATPlayerCallback calls Set.
            if (ConMode != ConnectionMode.Both && ConMode != ConnectionMode.Camera)
            {
                BATIsTransferFailOrCancel = false;

                string targetPath = TempPath + System.IO.Path.GetFileName(row["FilePath"].ToString());

                this.DeviceMusicPlugin.DeviceHelper.TransferToPC(GetConnectionInfo(row["Position"].ToString()),
                    new string[] { row["FilePath"].ToString() },
                    ulong.Parse(row["FileSize"].ToString()),
                    TempPath,
                    BATPlayerCallback,
                    TransferPCFlag.FLAG_RENAME);

                BATWaitHandle.WaitOne(); // wait here for download complete
                if (BATIsTransferFailOrCancel)
                {
                    BATStringBuilder.Append("Transfer Fail.\n");
                    EndTest(BATErrorCode.DOWNLOAD_FAILED, BATStringBuilder.ToString());
                    BATIsTransferFailOrCancel = false;
                    return;
                }

                filePath = targetPath;
            }

            // The file must exist locally and must not be DRM-protected (a type other than UN_NONE
            // and -2) before it is played. Title and artist, or the file name, become the player's
            // texts.
            if (File.Exists(filePath) == false)
            {
                BATStringBuilder.Append("File - ");
                BATStringBuilder.Append(filePath);
                BATStringBuilder.Append(" does not exist.\n");
                EndTest(BATErrorCode.ITEM_IS_NOT_FOUND, BATStringBuilder.ToString());
                return;
            }

            IDRMManager drmManager = this.Plugin.PluginHost.DRMManager.GetDRMManager();
            eDRMType type = (eDRMType)drmManager.GetDRMType(filePath);
            if ((type != eDRMType.UN_NONE) && ((int)type != -2))
            {
                BATStringBuilder.Append("File - ");
                BATStringBuilder.Append(filePath);
                BATStringBuilder.Append(" is DRM file.\n");
                EndTest(BATErrorCode.ITEM_IS_DRM_ERROR, BATStringBuilder.ToString());
                return;
            }

            this.Player.Source = filePath;

            if (!string.IsNullOrEmpty(row["Title"].ToString()))
            {
                Player.DisplayMessageMain = row["Title"].ToString();
                Player.DisplayMessageSub = row["Artist"].ToString();
            }
            else
            {
                Player.DisplayMessageMain = row["FileName"].ToString();
            }
            // Play runs on the UI dispatcher and is waited for before success is reported.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Player.Play(this.DeviceMusicPlugin);
            }));
            BATStringBuilder.Append("Player is played.\n");
            EndTest(BATErrorCode.NO_ERROR, BATStringBuilder.ToString());
        }

        public bool BATPlayerCallback(CallbackInfo info)
        {
            // Releases BATMusicPlay on a clean Finished, and, under an error, on Finished, Running
            // or Cancel. Every error report also marks the transfer as failed.
            if (info.Error == CallError.NonError)
            {
                if (info.Status == CallStatus.Ready ||
                    info.Status == CallStatus.Running ||
                    info.Status == CallStatus.Error)
                {
                    // Do nothing
                }
                else if (info.Status == CallStatus.Finished)
                {
                    BATWaitHandle.Set();
                }

                return bAbortDownload;
            }
            else
            {
                if (info.Status == CallStatus.Finished || info.Status == CallStatus.Running)
                {
                    BATWaitHandle.Set();
                }
                else if (info.Status == CallStatus.Cancel)
                {
                    BATWaitHandle.Set();
                }
                BATIsTransferFailOrCancel = true;
            }
            return false;
        }

        public void BATMusicStop()
        {
            BATStringBuilder = new StringBuilder();
            BATStringBuilder.Append("\nMusic Stop\n");
            if (this.Plugin.IsDispose)
            {
                BATStringBuilder.Append("Not connect devices.\n");
                EndTest(BATErrorCode.ITEM_IS_NOT_A_SYNC_TARGET, BATStringBuilder.ToString());
                return;
            }
            if (Player.IsPlaying == false)
            {
                BATStringBuilder.Append("The player is not playing.\n");
                EndTest(BATErrorCode.PLAYER_IS_NOT_PLAYING, BATStringBuilder.ToString());
                return;
            }

            Player.DisplayMessageMain = string.Empty;
            Player.DisplayMessageSub = string.Empty;

            // Stop and the cleared source run synchronously on the UI dispatcher after the texts
            // are emptied.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Player.Stop();
                Player.Source = string.Empty;
            }));
            BATStringBuilder.Append("Player is stopped.\n");
            EndTest(BATErrorCode.NO_ERROR, BATStringBuilder.ToString());
        }

        public override string[] GetFilesFromDirectory(string directory)
        {
            string[] tempFiles = null;
            // Returns null for a missing directory. Otherwise it returns only the top-level files
            // whose media type has every CONTENTS_BROWSER_MEDIA bit set.
            if (Directory.Exists(directory))
            {
                tempFiles = Directory.GetFiles(directory);
            }
            else
            {
                return null;
            }

            List<string> fileList = new List<string>();

            EMediaType type = EMediaType.UNKNOWN;
            foreach (string strPath in tempFiles)
            {
                type = this.Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(strPath);

                if ((type & EMediaType.CONTENTS_BROWSER_MEDIA) == EMediaType.CONTENTS_BROWSER_MEDIA)
                {
                    fileList.Add(strPath);
                }
            }

            return fileList.ToArray();
        }

        #region Memory Type Seting
        protected override void SetMemoryType(EMemoryType type)
        {
            // Only updates the view's memory type. Unlike MemoryType it neither refilters
            // ItemsTable nor touches the player.
            UseViewEMemoryType = type;
        }

        protected DataTable GetDataTableByMemoryType(Kies.Plugin.DeviceCommonLib.EMemoryType memoryType)
        {
            DataTable retTmpTable = null;
            string tmpItemsFilterStr = string.Empty;
            try
            {
                // With search text, the filter is a FileName LIKE on that text with quotes
                // doubled. " OR " is appended and then cut off again (the last four characters),
                // and the view's memory condition from FieldToMemPosString is appended. Searching
                // ab yields FileName like '%ab%' followed by that condition. Without search text
                // only memoryType's condition is used.
                if (SearchText.Length > 0 && SearchText.Replace(" ", "") != string.Empty)
                {
                    tmpItemsFilterStr = ("FileName like '%" + SearchText.Replace("'", "''") + "%' OR ");
                    tmpItemsFilterStr = tmpItemsFilterStr.Substring(0, tmpItemsFilterStr.Length - 4);
                    tmpItemsFilterStr += FieldToMemPosString(UseViewEMemoryType, true);
                }
                else
                {
                    tmpItemsFilterStr += FieldToMemPosString(memoryType, false);
                }

                // The copy holds every row, and the filter and ItemsTable's sort apply only to its
                // default view. If copying fails, an empty clone with the same schema gets the
                // filter instead.
                retTmpTable = ItemsTable.Copy();
            }
            catch (Exception ex)
            {
                OBRARENLogger.OutputDebugString("[jdoe]<DMusic> GetDataTableByMemoryType : " + ex.Message);
            }
            finally
            {
                if (retTmpTable == null)
                {
                    retTmpTable = ItemsTable.Clone();
                }
                retTmpTable.DefaultView.RowFilter = tmpItemsFilterStr;
                retTmpTable.DefaultView.Sort = ItemsTable.DefaultView.Sort;
            }

            return retTmpTable;
        }
        #endregion

        #region No Music Item View Message String
        private string _DeviceMusicLodingMessage = "";
        public string DeviceMusicLodingMessage
        {
            get
            {
                return _DeviceMusicLodingMessage;
            }
            set
            {
                _DeviceMusicLodingMessage = value;
                OnPropertyChanged("DeviceMusicLodingMessage");
            }
        }
        public override void UpdateLoaingControlMessage(string message)
        {
            DeviceMusicLodingMessage = message;
        }
        #endregion

        #region Search Filter
        private Visibility _searchNoResultVisibility = Visibility.Collapsed;
        public Visibility SearchNoResultVisibility
        {
            get
            {
                return _searchNoResultVisibility;
            }
            set
            {
                _searchNoResultVisibility = value;
                OnPropertyChanged("SearchNoResultVisibility");
            }
        }

        public override void SearchRealTime(string strSearchText)
        {
            // After the base applies the search, the no-result message shows when search text is
            // present and the item view is empty.
            base.SearchRealTime(strSearchText);
            UpdateNoSearchResultView();
        }

        private void UpdateNoSearchResultView()
        {
            if (!string.IsNullOrEmpty(this.SearchText) && this.ItemsTable.DefaultView.Count == 0)
            {
                this.SearchNoResultVisibility = Visibility.Visible;
            }
            else
            {
                this.SearchNoResultVisibility = Visibility.Collapsed;
            }
        }
        #endregion
        #endregion

        protected override void Dispose(bool isDisposing)
        {
            // Undoes the constructor's subscriptions: row changes, the device playlist events and
            // the sort hook. Before that it releases the player's provider if this plug-in owns
            // it, and runs DeviceDisconnected. References and commands are then dropped before the
            // base disposes.
            base.ItemsTable.RowChanged -= new DataRowChangeEventHandler(ItemsTable_RowChanged);

            if (Player.OwnerPlugin != null && Player.OwnerPlugin == this.Plugin)
            {
                Player.PlayListProvider = null;
            }

            _dtForMTP = null;
            // Event
            if (Plugin != null)
            {
                DeviceDisconnected();
                if (Plugin.DeviceHelper != null)
                {
                    Plugin.DeviceHelper.CreatePlayListEvent -= base.DeviceHelper_CreatePlayListEvent;
                    Plugin.DeviceHelper.InsertPlayListItemEvent -= base.DeviceHelper_InsertPlayListItemEvent;
                }

                if (_mdListView != null)
                {
                    _mdListView.SortChangedEvent -= _mdListView_SortChangedEvent;
                }
            }

            DeviceMusicPlugin = null;
            _playListProvider = null;

            _movePlayingItemCommand = null;
            _wholeMemoryCheckCommand = null;

            _LoadGridViewCommand = null;
            _doubleClickCommand = null;
            _pauseCommand = null;

            base.Dispose(isDisposing);
        }
    }
}
