/*
 * Backs the disc ripping view. It reads a disc's tracks through a DiscHelper and fills them with
 * album metadata, taken first from the local disc album database by TOC string and otherwise from
 * an asynchronous AMGHelper lookup. It plays tracks through the host player via a
 * DiscPlayListProvider, and rips the selected tracks with an IRipper. Ripped files are added to
 * the music database and retagged. DiscOriginalItems holds the disc's full track list; DiscItems
 * is the filtered copy that the playlist, SelectedIndex and the player events index into. Many
 * helper and ripper callbacks arrive off the UI thread and marshal through a dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using AMG.Lasso;
using Kies.Interface.Database;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.DiscRipping.Popup;
using Kies.Plugin.Properties;
using Kies.UI.Controls;
using Kies.UI.Dialogs;
using Kies.UI.Util;

namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// State moves None → Loading (LoadDisc) → Loaded (track list received) → Ripping
    /// (StartRipping) → Loaded (finish, error or abort); a failed or cancelled track request sends
    /// it back to None.
    /// </summary>
    public class DiscRippingVM : ViewModelBase, IShowLoadingAnimation
    {
        #region CONST VALUE
        const int CB_CDDASECTOR = 2368;
        const int CB_QSUBCHANNEL = 16;
        const int CB_CDROMSECTOR = 2048;
        /// <summary>
        /// Evaluates to 2368 − 16 = 2352.
        /// </summary>
        const int CB_AUDIO = CB_CDDASECTOR - CB_QSUBCHANNEL;
        const int AUDIO_SEC_PER_TRACK = 75;

        /// <summary>
        /// The bit values that InternetGetConnectedState can write; IsConnectedToInternet passes a
        /// zeroed value by ref and uses only the returned bool, never inspecting the flags.
        /// </summary>
        [Flags]
        enum InternetConnectionState : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }

        /// <summary>
        /// Windows wininet call that returns true when the system reports any connection; the
        /// second argument is reserved and is always passed as 0.
        /// </summary>
        [DllImport("WININET", CharSet = CharSet.Auto)]
        static extern bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);
        #endregion

        #region Property And Fields

        /// <summary>
        /// Supplied by the host metadata manager; turns album XML into album info objects and back,
        /// and is used by both the cached and the online lookup paths.
        /// </summary>
        private IAMGWrapHelper amgWrapHelper { get; set; }

        /// <summary>
        /// Prepended to the relative image path in album metadata, both for item.ImageURI in
        /// SetAlbumInfo and for the album choice dialog and RippingAlbum.SetAlbumInfo.
        /// </summary>
        const string _ImageUriPrefix = "http://image.allmusic.com/02/";
        private DiscRippingView View;
        MultiDragListView _mdListView;
        /// <summary>
        /// Holds whichever modal dialog is open so Dispose can close it; every caller sets it
        /// before KiesPopupFrame.Show and clears it after Show returns, at which point the dialog
        /// result is read.
        /// </summary>
        IPopupFrame _popupFrame;
        /// <summary>
        /// Progress task for the current rip; created lazily by InitTaskManager, released by
        /// KillRipper or taskProvider_Aborted, and null between rips.
        /// </summary>
        ITaskProvider _taskProvider;
        /// <summary>
        /// Progress task for the metadata lookup, recreated on each RequestAlbumInfo call and
        /// deregistered from its Completed or Aborted handler.
        /// </summary>
        ITaskProvider _amgTask;
        /// <summary>
        /// Album-level model; its List becomes DiscOriginalItems when a disc loads, SetAlbumInfo
        /// fills it with metadata, and the info and property dialogs read from it.
        /// </summary>
        RippingAlbum rippingAlbum = new RippingAlbum();
        /// <summary>
        /// Created per rip by GetRipper; KillRipper detaches its handlers and drops the reference
        /// unless it is a StarburnRipper, which stays referenced after a rip.
        /// </summary>
        IRipper _Ripper;
        IDiscAlbumDB discDB;
        AMGHelper _amgHelper;
        DiscHelper _discHelper;
        Setting config;

        /// <summary>
        /// Set by StartRipping to DestinationPath\Artist\AlbumTitle; the result handler joins it
        /// with each item's _reNamed to find the finished file.
        /// </summary>
        string _destinationPath = string.Empty;
        /// <summary>
        /// True only when RequestAlbumInfo was started by the automatic lookup after a disc load;
        /// AutoStartRipping reads it to decide whether to offer an automatic rip.
        /// </summary>
        bool _isStartUp = false;

        DiscPlayListProvider _playListProvider;
        RippingState _state;
        bool _isRipping;
        bool _isPlaying;
        bool _isAllChecked;
        object _selectedItem;

        /// <summary>
        /// Set in StartRipping when the chosen format's extension is ".wav"; UnloadPlugin combines
        /// it with IsRipping to decide whether to stop the ripper on unload.
        /// </summary>
        private bool IsWavRipping { get; set; }

        public string SearchTarget
        {
            get { return Res.MNU_Music; }
        }

        AlbumInfo _albumInfo;
        /// <summary>
        /// The setter only stores the value and raises no change notification; a non-null value
        /// makes a later track load reapply it through SetAlbumInfo instead of running a new
        /// lookup.
        /// </summary>
        public AlbumInfo AlbumInfo
        {
            get { return _albumInfo; }
            set
            {
                if (_albumInfo != value)
                {
                    _albumInfo = value;
                }
            }
        }

        public IPlugin Plugin { get; set; }

        IPlayerControl _player;
        /// <summary>
        /// Fetched lazily from the plugin when it implements IPlayerControlFramework; returns null
        /// when the plugin does not, or when the host player is null (in that case the next get
        /// tries again), and on the first successful fetch hands the player this view's playlist if
        /// one exists.
        /// </summary>
        public IPlayerControl Player
        {
            get
            {
                if (_player == null)
                {
                    IPlayerControlFramework ie = Plugin as IPlayerControlFramework;
                    if (ie != null)
                    {
                        _player = ie.Player;
                        if (_player == null)
                        {
                            return null;
                        }

                        if (this.PlayListProvider != null)
                        {
                            _player.PlayListProvider = this.PlayListProvider;
                        }
                    }
                }

                return _player;
            }
        }

        private DiscPlayListProvider PlayListProvider
        {
            get { return _playListProvider; }
            set { _playListProvider = value; }
        }

        /// <summary>
        /// Raises a change notification on every assignment, even when the value does not change.
        /// </summary>
        public RippingState State
        {
            get { return _state; }
            set
            {
                _state = value;
                OnPropertyChanged("State");
            }
        }

        /// <summary>
        /// True only while a rip is running, which is when the cancel control applies.
        /// </summary>
        public bool IsCancel
        {
            get
            {
                if (_state == RippingState.Ripping)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// On a real change, copies the value into DiscRipping.IsWorking and logs it; the change
        /// notification is raised only when Plugin is a DiscRipping.
        /// </summary>
        public bool IsRipping
        {
            get { return _isRipping; }
            set
            {
                if (_isRipping != value)
                {
                    _isRipping = value;

                    DiscRipping plugin = Plugin as DiscRipping;
                    if (plugin != null)
                    {
                        (Plugin as DiscRipping).IsWorking = value;

                        Plugin.PluginHost.KiesLogger.Log(string.Format("Disc Ripping State Changed - {0}", _isRipping));

                        OnPropertyChanged("IsRipping");
                    }
                }
            }
        }

        public bool IsPlaying
        {
            get { return _isPlaying; }
            set
            {
                _isPlaying = value;
                OnPropertyChanged("IsPlaying");
            }
        }

        /// <summary>
        /// Every set, even to the same value, pushes the flag onto IsChecked of each row in
        /// DiscItems through SetCheckValue.
        /// </summary>
        public bool IsAllChecked
        {
            get { return _isAllChecked; }
            set
            {
                _isAllChecked = value;
                SetCheckValue(value);

                OnPropertyChanged("IsAllChecked");
            }
        }

        int _selectedIndex = -1;
        /// <summary>
        /// Index into DiscItems, the filtered list; values of 0 or more are copied into the
        /// playlist provider's CurrentIndex and attach the playlist to the player if it has none,
        /// while -1 means no selection and is not forwarded.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;

                    if (value > -1)
                    {
                        PlayListProvider.CurrentIndex = value;
                        if (Player.PlayListProvider == null)
                        {
                            Player.PlayListProvider = this.PlayListProvider;
                        }
                    }

                    OnPropertyChanged("SelectedIndex");
                }
            }
        }

        public Object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

        IList _selectedItems;
        /// <summary>
        /// Until a selection-changed event assigns the list view's SelectedItems, the getter falls
        /// back to the list view's Items (every visible row) or to an empty list when there is no
        /// view, so Count can reflect all rows before the user has selected anything; the setter
        /// refreshes the status bar text, clearing it when nothing is selected.
        /// </summary>
        public IList SelectedItems
        {
            get
            {
                if (_selectedItems == null)
                {
                    if (this.View == null || this.View.ui_listview == null || this.View.ui_listview.Items == null)
                    {
                        _selectedItems = new List<RippingItem>();
                    }
                    else
                    {
                        var list = this.View.ui_listview.Items;
                        if (list != null)
                        {
                            _selectedItems = list as IList;
                        }
                        else
                        {
                            _selectedItems = new System.Collections.Generic.List<RippingItem>();
                        }
                    }
                }

                return _selectedItems;
            }
            set
            {
                if (_selectedItems != value)
                {
                    _selectedItems = value;
                }

                string info = string.Empty;
                if (_selectedItems.Count > 0)
                {
                    info = GetRefreshedContentInfo();
                }

                Plugin.StatusBarMessage = info;
            }
        }

        ObservableCollection<RippingItem> _discItems;

        /// <summary>
        /// Created on demand and replaced wholesale by RefreshListViewItems; because the playlist
        /// provider is built from this collection, track indexes used by the player, SelectedIndex
        /// and GetTrackIndex all refer to its order.
        /// </summary>
        public ObservableCollection<RippingItem> DiscItems
        {
            get
            {
                if (_discItems == null)
                    _discItems = new ObservableCollection<RippingItem>();

                return _discItems;
            }
            set
            {
                _discItems = value;
                OnPropertyChanged("DiscItems");
            }
        }

        ObservableCollection<RippingItem> _discOriginalItems;

        /// <summary>
        /// The disc's unfiltered track list, taken from rippingAlbum.List; search filtering reads
        /// from it, and downloaded artwork is written into its items.
        /// </summary>
        public ObservableCollection<RippingItem> DiscOriginalItems
        {
            get
            {
                if (_discOriginalItems == null)
                    _discOriginalItems = new ObservableCollection<RippingItem>();

                return _discOriginalItems;
            }
            set
            {
                _discOriginalItems = value;
                OnPropertyChanged("DiscOriginalItems");
            }
        }

        /// <summary>
        /// First visible row, or null when the list is empty; DiscRipClickCommand is enabled only
        /// while it is non-null.
        /// </summary>
        public RippingItem RippingItem
        {
            get
            {
                if (this.DiscItems.Count > 0)
                    return this.DiscItems[0];
                else
                    return null;
            }
        }

        /// <summary>
        /// The item whose file name last matched a ripper event in SetCurrentRippingItem;
        /// taskProvider_Aborted resets it when a rip is cancelled before it finished.
        /// </summary>
        public RippingItem CurrentRippingItem { get; set; }

        private string currentDriveLetter;
        public string CurrentDriveLetter
        {
            get { return currentDriveLetter; }
            set
            {
                this.currentDriveLetter = value;
            }
        }

        /// <summary>
        /// Shared by all instances; set by StartRipping to the text before the first backslash of
        /// the destination path, so "D:\Music" gives "D:", and passed to
        /// DiscRippingUtil.IsAvailableRipping when a rip reports failures.
        /// </summary>
        public static string CurrentDrive { get; set; }

        public string CurrentRippingFileName { get; set; }

        private string _searchText;
        /// <summary>
        /// Each set refilters the list right away, which also rebuilds the playlist provider and
        /// hands it to the player.
        /// </summary>
        public string SearchText
        {
            get
            { return _searchText; }
            set
            {
                _searchText = value;
                RefreshListViewItems(_searchText);
                OnPropertyChanged("SearchText");
            }
        }

        bool _isAllSelected;
        /// <summary>
        /// Tracks the select-all / deselect-all toggle; it decides which of those two commands can
        /// execute and is set without looking at the actual list selection.
        /// </summary>
        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set
            {
                _isAllSelected = value;
                OnPropertyChanged("IsAllSelected");
            }
        }

        /// <summary>
        /// SetAlbumInfo resets all four flags to false and then sets each one while it walks the
        /// album metadata, so they describe the most recently applied album.
        /// </summary>
        public bool IsAmgAlbumArtist { get; set; }
        public bool IsAmgArtist { get; set; }
        public bool IsAmgAlbumTitle { get; set; }
        public bool IsAmgGenre { get; set; }

        #endregion

        #region Construct
        /// <summary>
        /// Exceptions thrown during construction are logged and swallowed, so a failure leaves a
        /// partly initialized instance rather than propagating.
        /// </summary>
        public DiscRippingVM(IPlugin discRippingPlugin)
        {
            try
            {
                this.Plugin = discRippingPlugin;

                amgWrapHelper = this.Plugin.PluginHost.MetadataManager.AMGWrapHelper;
                discDB = this.Plugin.PluginHost.DiscAlbumDB;
                config = new Setting(discRippingPlugin);
                
                this.Plugin.PluginCategoryName = "DiscRipping";

                // AMGHelper creation, player event wiring and the context menu are posted at
                // ApplicationIdle priority, so they run after the UI has finished its pending work
                // rather than inside the constructor.
                Application.Current.Dispatcher.BeginInvoke(
                            DispatcherPriority.ApplicationIdle,
                            new Action(() =>
                            {
                                _amgHelper = new AMGHelper();
                                _amgHelper.RequestAlbumInfoCompleted += new Action<AMGParam>(_amgHelper_RequestAlbumInfoCompleted);
                                _amgHelper.RequestDiscTocCompleted += new Action<CdToc>(_amgHelper_RequestDiscTocCompleted);

                                InitializePlayList();
                                InitPluginContextMenu();
                            }
                        ));

                // Standard settings-upgrade step: when UpgradeRequired is set, values from the
                // previous settings store are copied forward, the flag is cleared and saved, so
                // the migration runs once.
                if (Settings.Default.UpgradeRequired)
                {
                    KiesLogger.Log("Disc Ripping 사용자 설정 정보 Update합니다.");
                    Settings.Default.Upgrade();
                    Settings.Default.UpgradeRequired = false;
                    Settings.Default.Save();
                }
            }
            catch (Exception ex)
            {
                Plugin.PluginHost.KiesLogger.Log("[DiscRipping]" + ex.ToString());
            }
        }

        /// <summary>
        /// Appends three context-menu entries in order: disc info, rip and eject; each call appends
        /// another set, and the constructor's idle callback calls it once.
        /// </summary>
        public void InitPluginContextMenu()
        {
            this.Plugin.ContextMenu.Visibility = Visibility.Visible;

            MenuItem mi = new MenuItem();
            mi.Header = Res.MNU_RippingInfo;
            mi.Command = this.CDInfoCommand;
            this.Plugin.ContextMenu.Items.Add(mi);

            MenuItem dr = new MenuItem();
            dr.Header = Res.MNU_DoRipping;
            dr.Command = this.DiscRipClickCommand;
            this.Plugin.ContextMenu.Items.Add(dr);

            MenuItem eject = new MenuItem();
            eject.Header = Res.MNU_EjectCD;
            eject.Command = this.DiscEjectCommand;
            this.Plugin.ContextMenu.Items.Add(eject);
        }

        /// <summary>
        /// Closes any dialog still open so it does not outlive the view model.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (_popupFrame != null)
                _popupFrame.Close();

            base.Dispose(isDisposing);
        }

        #endregion

        #region Command

        RelayCommand _DiscEjectCommand;
        public ICommand DiscEjectCommand
        {
            get
            {
                if (_DiscEjectCommand == null)
                    _DiscEjectCommand = new RelayCommand((execute) => { DiscEjectCommand_Execute(); }, (canexecute) => { return true; });

                return _DiscEjectCommand;
            }
        }

        /// <summary>
        /// While tracks are still loading, the pending request is cancelled and the abort path
        /// resets ripping state before ejecting; GetDiscHelper only uses the drive letter on its
        /// first call, when it creates the helper.
        /// </summary>
        public void DiscEjectCommand_Execute()
        {
            if (this.State == RippingState.Loading)
            {
                GetDiscHelper(currentDriveLetter).RequestCancel();
                taskProvider_Aborted(null);
            }
            GetDiscHelper(currentDriveLetter).Eject();
        }

        RelayCommand _CancelRippingCommand;
        public ICommand CancelRippingCommand
        {
            get
            {
                if (_CancelRippingCommand == null)
                    _CancelRippingCommand = new RelayCommand((execute) => { CancelRippingCommand_Execute(); }, (canexecute) => { return true; });

                return _CancelRippingCommand;
            }
        }

        public void CancelRippingCommand_Execute()
        {
            this.CancelRipping();
        }

        RelayCommand _DiscRipClickCommand;
        public ICommand DiscRipClickCommand
        {
            get
            {
                if (_DiscRipClickCommand == null)
                    _DiscRipClickCommand = new RelayCommand(DiscRipClickCommand_Execute, DiscRipClickCommand_CanExecute);

                return _DiscRipClickCommand;
            }
        }

        /// <summary>
        /// The rip command needs at least one visible row.
        /// </summary>
        public bool DiscRipClickCommand_CanExecute(object sender)
        {
            if (RippingItem == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// With nothing selected, every row is selected first so StartRipping has something to rip.
        /// </summary>
        public void DiscRipClickCommand_Execute(object sender)
        {
            if (SelectedItems.Count == 0)
            {
                IsAllSelected = true;
                this.View.ui_listview.SelectAll();
            }
            StartRipping();
        }

        RelayCommand _CDInfoCommand;
        public ICommand CDInfoCommand
        {
            get
            {
                if (_CDInfoCommand == null)
                    _CDInfoCommand = new RelayCommand(CDInfoCommand_Execute, CDInfoCommand_CanExecute);

                return _CDInfoCommand;
            }
        }

        /// <summary>
        /// Enabled only once a disc's track list has been loaded.
        /// </summary>
        public bool CDInfoCommand_CanExecute(object sender)
        {
            if (this.DiscOriginalItems.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Shows the album information dialog modally; _popupFrame is set only while it is open.
        /// </summary>
        public void CDInfoCommand_Execute(object sender)
        {
            CDInfoDlg dlg = new CDInfoDlg();
            dlg.DataContext = new CDInfoDlgVM(rippingAlbum);
            _popupFrame = dlg;
            KiesPopupFrame.Show(Application.Current.MainWindow, dlg, Res.MNU_FileInfo);
            _popupFrame = null;
        }

        RelayCommand _OptionRipClickCommand;
        public ICommand OptionRipClickCommand
        {
            get
            {
                if (_OptionRipClickCommand == null)
                    _OptionRipClickCommand = new RelayCommand((execute) => { OptionRipClickCommand_Execute(); }, (canexecute) => { return true; });

                return _OptionRipClickCommand;
            }
        }

        /// <summary>
        /// After the options dialog closes, config.Refresh reloads the settings so the next
        /// destination path, format and file-name pattern reflect any changes.
        /// </summary>
        public void OptionRipClickCommand_Execute()
        {
            DiscRipping_Option dlg = new DiscRipping_Option();

            DiscRipping_OptionVM vm = new DiscRipping_OptionVM(this, config, Plugin, dlg, AlbumInfo);
            vm.Item = RippingItem;
            dlg.DataContext = vm;
            _popupFrame = dlg;
            KiesPopupFrame.Show(Application.Current.MainWindow, dlg, Res.MNU_Setting);
            bool? Result = dlg.DialogResult;
            _popupFrame = null;
            config.Refresh();
        }

        RelayCommand _CancelClickCommand;
        public ICommand CancelClickCommand
        {
            get
            {
                if (_CancelClickCommand == null)
                    _CancelClickCommand = new RelayCommand((execute) => { CancelClickCommand_Execute(); }, (canexecute) => { return true; });

                return _CancelClickCommand;
            }
        }

        /// <summary>
        /// Stops the ripper directly, without going through the progress task's abort handling.
        /// </summary>
        public void CancelClickCommand_Execute()
        {
            if (_Ripper != null)
            {
                _Ripper.Stop();
            }
        }

        RelayCommand _LoadGridViewCommand;
        public ICommand LoadGridViewCommand
        {
            get
            {
                if (_LoadGridViewCommand == null)
                    _LoadGridViewCommand = new RelayCommand(LoadGridViewCommand_Execute, (canexecute) => { return true; });

                return _LoadGridViewCommand;
            }
        }

        /// <summary>
        /// Attaches the grid layout from the view's resources to the first list view that reports
        /// loading; later calls do nothing once _mdListView is set.
        /// </summary>
        public void LoadGridViewCommand_Execute(object sender)
        {
            if (_mdListView == null && View != null)
            {
                _mdListView = sender as MultiDragListView;
                if (_mdListView != null)
                {
                    _mdListView.View = View.FindResource("ui_lsvGridView") as System.Windows.Controls.GridView;
                }
            }
        }

        RelayCommand _GetAMGMusicInfoCommand;
        public ICommand GetAMGMusicInfoCommand
        {
            get
            {
                if (_GetAMGMusicInfoCommand == null)
                    _GetAMGMusicInfoCommand = new RelayCommand(execute => { _GetAMGMusicInfoCommand_Execute(); }, ContextMenu_CanExecute);

                return _GetAMGMusicInfoCommand;
            }
        }

        /// <summary>
        /// A user-requested lookup: it is refused with a notice when offline, and it passes false
        /// so the automatic rip prompt is not offered afterwards.
        /// </summary>
        public void _GetAMGMusicInfoCommand_Execute()
        {
            if (rippingAlbum != null)
            {
                var connected = IsConnectedToInternet();
                if (!connected)
                {
                    this.Plugin.PluginHost.KiesLogger.Log(string.Format("[Disc Ripping] Internet Not Connected"));
                    KiesMessageBox.Show(Application.Current.MainWindow, Res.MSG_DiscAlarmNoneAlbumInfo, Res.MNU_Notice);
                    return;
                }

                RequestAlbumInfo(false);
            }
        }

        RelayCommand _SelectionChangedCommand;
        public ICommand SelectionChangedCommand
        {
            get
            {
                if (_SelectionChangedCommand == null)
                    _SelectionChangedCommand = new RelayCommand(SelectionChangedCommand_Execute, (canexecute) => { return true; });

                return _SelectionChangedCommand;
            }
        }

        /// <summary>
        /// Stores the list view's own SelectedItems collection, so SelectedItems follows the live
        /// selection from then on.
        /// </summary>
        public void SelectionChangedCommand_Execute(object sender)
        {
            var ev = sender as SelectionChangedEventArgs;
            if (ev != null)
            {
                var listview = ev.Source as ListView;
                if (listview != null)
                {
                    SelectedItems = listview.SelectedItems;
                }
            }
        }

        RelayCommand _PauseCommand;
        public ICommand PauseCommand
        {
            get
            {
                if (_PauseCommand == null)
                    _PauseCommand = new RelayCommand(execute => { PauseCommand_Execute(); }, ContextMenu_CanExecute);

                return _PauseCommand;
            }
        }

        /// <summary>
        /// Forwards to the player, which the can-execute check allows only when rows exist and one
        /// is selected.
        /// </summary>
        public void PauseCommand_Execute()
        {
            Player.Pause();
        }

        RelayCommand _PlayCommand;
        public ICommand PlayCommand
        {
            get
            {
                if (_PlayCommand == null)
                    _PlayCommand = new RelayCommand(execute => { PlayCommand_Execute(); }, ContextMenu_CanExecute);
                return _PlayCommand;
            }
        }

        /// <summary>
        /// PlayAt ignores a negative index, so with nothing selected this does nothing.
        /// </summary>
        public void PlayCommand_Execute()
        {
            PlayAt(SelectedIndex);
        }

        /// <summary>
        /// Shared can-execute for play, pause, property and metadata commands: rows must exist and
        /// one must be selected.
        /// </summary>
        public bool ContextMenu_CanExecute(object sender)
        {
            if (DiscItems != null && DiscItems.Count > 0 && SelectedItem != null)
                return true;
            else
                return false;
        }

        RelayCommand _PropertyCommand;

        public ICommand PropertyCommand
        {
            get
            {
                if (_PropertyCommand == null)
                    _PropertyCommand = new RelayCommand(execute => { PropertyCommand_Execute(); }, ContextMenu_CanExecute);

                return _PropertyCommand;
            }
        }

        /// <summary>
        /// Shows the track property dialog for the selected row together with the album model.
        /// </summary>
        public void PropertyCommand_Execute()
        {
            if (SelectedItem != null)
            {
                MusicInfoDlg propertyDlg = new MusicInfoDlg();
                propertyDlg.DataContext = new MusicInfoDlgVM(SelectedItem, rippingAlbum);
                KiesPopupFrame.Show(Application.Current.MainWindow, propertyDlg, Res.MNU_FileInfo);
            }
        }

        RelayCommand _DoubleClickCommand;
        public ICommand DoubleClickCommand
        {
            get
            {
                if (_DoubleClickCommand == null)
                    _DoubleClickCommand = new RelayCommand(DoubleClickCommand_Execute, DoubleClickCommand_CnaExcute);

                return _DoubleClickCommand;
            }
        }

        /// <summary>
        /// Double-click handling is enabled only while a row is selected.
        /// </summary>
        public bool DoubleClickCommand_CnaExcute(object sender)
        {
            if (SelectedItem != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Double-clicks on a column header, or on a checkbox (hit directly or through the Image or
        /// Grid inside its template), return early so they do not start playback; otherwise, when
        /// not ripping, the first selected row is played by its position in DiscItems.
        /// </summary>
        public void DoubleClickCommand_Execute(object sender)
        {
            var e = sender as MouseButtonEventArgs;
            if (e != null)
            {
                var orginalSource = e.OriginalSource as UIElement;
                if (orginalSource != null)
                {
                    var gvch = VisualTreeSearch.FindByParentType(orginalSource, typeof(GridViewColumnHeader)) as GridViewColumnHeader;
                    if (gvch != null)
                        return;

                    var checkBox = e.OriginalSource as CheckBox;
                    if (checkBox == null)
                    {
                        var img = e.OriginalSource as Image;
                        if (img != null)
                            checkBox = img.TemplatedParent as CheckBox;

                        var grid = e.OriginalSource as Grid;
                        if (grid != null)
                            checkBox = grid.TemplatedParent as CheckBox;
                    }
                    if (checkBox != null)
                        return;
                }
            }

            if (!IsRipping)
            {
                // 탐색기에서 연주목록을 바꿀 수 있으므로, Player의 PlayListProvider가 DiscPlayListProvider가 아니면 바꿔준다.
                if (this.Player.PlayListProvider != this.PlayListProvider)
                {
                    this.Player.PlayListProvider = this.PlayListProvider;
                }

                var item = SelectedItems[0] as RippingItem;
                if (item != null)
                {
                    var idx = DiscItems.IndexOf(item);
                    PlayAt(idx);
                }
            }
        }

        RelayCommand _KeyReturnCommand;
        public ICommand KeyReturnCommand
        {
            get
            {
                if (_KeyReturnCommand == null)
                    _KeyReturnCommand = new RelayCommand(KeyReturnCommand_Execute, (canexecute) => { return true; });

                return _KeyReturnCommand;
            }
        }

        /// <summary>
        /// Enter with no modifier plays the selected row; other keys fall through.
        /// </summary>
        public void KeyReturnCommand_Execute(object sender)
        {
            var e = sender as KeyEventArgs;
            if (e != null && e.Key == Key.Return && Keyboard.Modifiers == ModifierKeys.None)
            {
                PlayAt(SelectedIndex);
            }
        }

        RelayCommand _SearchCommand;
        public ICommand SearchCommand
        {
            get
            {
                if (_SearchCommand == null)
                    _SearchCommand = new RelayCommand(execute => { SearchCommand_Execute(); }, (canexecute) => { return true; });

                return _SearchCommand;
            }
        }

        public void SearchCommand_Execute()
        {
        }

        /// <summary>
        /// Not consulted by the shown code; ShowThumbnailViewCommand_CanExecute returns false, so
        /// the thumbnail view menu entry stays disabled.
        /// </summary>
        public virtual bool IsThumbnailViewSelected
        {
            get { return _isThumbnailViewSelected; }
            set { _isThumbnailViewSelected = value; }
        }

        public bool _isThumbnailViewSelected = true;
        RelayCommand _showThumbnailViewCommand;
        public ICommand ShowThumbnailViewCommand
        {
            get
            {
                if (_showThumbnailViewCommand == null)
                    _showThumbnailViewCommand = new RelayCommand(ShowThumbnailViewCommand_Execute, ShowThumbnailViewCommand_CanExecute);

                return _showThumbnailViewCommand;
            }
        }

        public bool ShowThumbnailViewCommand_CanExecute(object sender)
        {
            return false;
        }

        public virtual void ShowThumbnailViewCommand_Execute(object sender)
        {
        }

        RelayCommand _showListViewCommand;
        public ICommand ShowListViewCommand
        {
            get
            {
                if (_showListViewCommand == null)
                    _showListViewCommand = new RelayCommand(ShowListViewCommand_Execute, ShowListViewCommand_CanExecute);

                return _showListViewCommand;
            }
        }

        public bool ShowListViewCommand_CanExecute(object sender)
        {
            return true;
        }

        /// <summary>
        /// Only ticks the List View menu item; no other view change is made here.
        /// </summary>
        public virtual void ShowListViewCommand_Execute(object sender)
        {
            var categorySubMenu = Plugin.PluginHost.MainMenu.GetCategorySubMenu(Res.MNU_View, Res.MNU_ListView);
            if (categorySubMenu != null)
            {
                categorySubMenu.IsChecked = true;
            }
        }

        /// <summary>
        /// Registers the View menu commands and shows List View as checked. When the player is idle
        /// it gets this view's playlist: checked case by case, the three-part condition holds in
        /// every combination, so the assignment always happens. If no disc has been loaded yet but
        /// a drive letter is known, the search text is cleared (which refilters the list) and the
        /// track load starts.
        /// </summary>
        public void OnPluginLoaded()
        {
            this.Plugin.PluginHost.MainMenu.SetMenuCommand(Res.MNU_View, Res.MNU_ListView, ShowListViewCommand);
            this.Plugin.PluginHost.MainMenu.SetMenuCommand(Res.MNU_View, Res.MNU_ThumbnailView, ShowThumbnailViewCommand);
            var submenu = this.Plugin.PluginHost.MainMenu.GetCategorySubMenu(Res.MNU_View, Res.MNU_ListView);
            if (submenu != null)
            {
                submenu.IsCheckable = true;
                submenu.IsChecked = true;
            }
            var submenu2 = this.Plugin.PluginHost.MainMenu.GetCategorySubMenu(Res.MNU_View, Res.MNU_ThumbnailView);
            if (submenu2 != null)
            {
                submenu2.IsCheckable = true;
                submenu2.IsChecked = false;
            }

            if (!Player.IsPlaying)
            {
                if (this.PlayListProvider != null || Player.PlayListProvider != PlayListProvider || Player.PlayListProvider == null)
                {
                    Player.PlayListProvider = this.PlayListProvider;
                }
            }

            if (this.State == RippingState.None)
                if (!string.IsNullOrEmpty(currentDriveLetter))
                {
                    this.SearchText = string.Empty;// for best refreshing using RefreshListViewItems
                    LoadDisc(currentDriveLetter);
                }
        }

        /// <summary>
        /// Releases the player only when it is still using this view's playlist, stops an
        /// in-progress WAV rip when the current item's disc track path no longer exists as a file,
        /// and removes the View menu commands registered in OnPluginLoaded.
        /// </summary>
        public void UnloadPlugin()
        {
            //삭제전 플레이 리스트 
            if (PlayListProvider != null && Player.PlayListProvider == PlayListProvider)
            {
                Player.Source = null;
                Player.ResetMediaPlayControl();
                Player.PlayListProvider = null;
            }

            if (this.IsRipping && this.IsWavRipping)
            {
                if (!File.Exists(this.CurrentRippingItem.PathOnCDTrack))
                {
                    _Ripper.Stop(true);
                }
            }

            this.Plugin.PluginHost.MainMenu.UnSetMenuCommand(Res.MNU_View, Res.MNU_ListView);
            this.Plugin.PluginHost.MainMenu.UnSetMenuCommand(Res.MNU_View, Res.MNU_ThumbnailView);
        }

        /// <summary>
        /// Keeps the view and rebuilds DiscItems with an empty filter, which matches every track.
        /// </summary>
        internal void SetView(UserControl MainView)
        {
            this.View = MainView as DiscRippingView;
            RefreshListViewItems("");
        }

        /// <summary>
        /// Drops everything tied to the view; after DiscItems is set to null, its getter returns a
        /// new empty collection until RefreshListViewItems runs again.
        /// </summary>
        internal void RemoveView()
        {
            this.View = null;
            _mdListView = null;
            this.SelectedItem = null;
            _selectedItems = null;
            this.PlayListProvider = null;

            if (DiscItems != null)
            {
                DiscItems.Clear();
                DiscItems = null;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Records the drive and queues a TOC request on the dispatcher;
        /// _amgHelper_RequestDiscTocCompleted then names the plugin after the cached album title or
        /// the generic audio-CD label.
        /// </summary>
        public void GetDiscLabel(string driveLetter)
        {
            CurrentDriveLetter = driveLetter;

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                // Get Disc AMG information
                GetAMGHelper().RequestDiscToc(driveLetter);
            }));
        }

        /// <summary>
        /// The request uses currentDriveLetter rather than the argument; the Loading state and the
        /// animation remain until one of the DiscHelper completion, failure or cancel handlers
        /// replaces them.
        /// </summary>
        private void LoadDisc(string driveLetter)
        {
            GetDiscHelper(driveLetter).RequestTracks(currentDriveLetter);

            State = RippingState.Loading;
            ShowLoadingAnimation = true;
        }

        /// <summary>
        /// Keeps tracks whose Artist or Title contains the search text, ignoring case; for example
        /// "abc" matches a Title of "ABC Song", and an empty string matches every track. The query
        /// is lazy, so the logging loop and the collection constructor each evaluate it. Each call
        /// creates a new DiscItems and a new playlist provider and gives it to the player, so the
        /// playlist always matches the visible rows.
        /// </summary>
        private void RefreshListViewItems(string searchStr)
        {
            var list = from c in DiscOriginalItems
                       where c.Artist.ToLowerInvariant().Contains(searchStr.ToLowerInvariant())
                       || c.Title.ToLowerInvariant().Contains(searchStr.ToLowerInvariant())
                       select c;

            foreach (var i in list)
            {
                Plugin.PluginHost.KiesLogger.Log(string.Format("[DiscRipping] Title : {0}\t State : {1}", i.Title, i.State));
            }

            DiscItems = new ObservableCollection<RippingItem>(list);
            PlayListProvider = new DiscPlayListProvider(DiscItems);

            Player.PlayListProvider = PlayListProvider;
        }

        /// <summary>
        /// Linear search of the visible rows by disc track path with a case-sensitive comparison;
        /// returns -1 when the path belongs to a hidden row or is not from this disc, and callers
        /// treat -1 as "ignore".
        /// </summary>
        private int GetTrackIndex(string path)
        {
            for (int i = 0; i < DiscItems.Count; i++)
            {
                if (DiscItems[i].PathOnCDTrack.Equals(path))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Runs at ApplicationIdle priority. It reads the file's current tags and returns quietly
        /// if they cannot be read; otherwise it overwrites album, artist, album artist (set to the
        /// track artist), title, composer, converted genre, disc and track number. Year is copied
        /// only when it parses, so "1999" gives 1999, while "n/a" leaves the tag's year and stores
        /// 0 in the database. The music database rows are updated only after the tags are written
        /// successfully.
        /// </summary>
        private void UpdateMusicInfo(string filePath, RippingItem item)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                AudioMetadata metadata;

                bool result = this.Plugin.PluginHost.MetadataManager.GetAudioMetadata(filePath, out metadata);
                if (!result)
                {
                    return;
                }
                
                metadata.Album = item.AlbumTitle;
                metadata.Artist = item.Artist;
                metadata.AlbumArtist = item.Artist;
                metadata.Title = item.Title;
                metadata.Composer = item.Composer;
                metadata.Genre = Plugin.PluginHost.MetadataManager.GenreManager.ConvertAMGToQuavilorGenre(item.Genre, string.Empty);
                metadata.DiscNum = item.CDNumber;
                metadata.TrackNo = item.TrackNo;
                int year = 0;
                if (int.TryParse(item.Year, out year))
                {
                    metadata.Year = year;
                }

                if (this.Plugin.PluginHost.MetadataManager.SetMetadata(filePath, metadata, false, false))
                {
                    this.Plugin.PluginHost.MusicDB.SetDataRowValue(filePath, "Album", item.AlbumTitle);
                    this.Plugin.PluginHost.MusicDB.SetDataRowValue(filePath, "Artist", item.Artist);
                    this.Plugin.PluginHost.MusicDB.SetDataRowValue(filePath, "Composer", item.Composer);
                    this.Plugin.PluginHost.MusicDB.SetDataRowValue(filePath, "Title", item.Title);
                    this.Plugin.PluginHost.MusicDB.SetDataRowValue(filePath, "Genre", metadata.Genre);
                    this.Plugin.PluginHost.MusicDB.SetDataRowValue(filePath, "DateReleased", year);
                    this.Plugin.PluginHost.MusicDB.SetDataRowValue(filePath, "TrackNo", item.TrackNo);
                    this.Plugin.PluginHost.MusicDB.SetDataRowValue(filePath, "DiscNo", item.CDNumber);
                }
            }));
        }

        /// <summary>
        /// Each lookup gets a new indeterminate progress task with no abort button, registered with
        /// the host; its handlers deregister it when it completes or is aborted.
        /// </summary>
        private void InitAMGTaskProvider()
        {
            _amgTask = new Kies.Interface.MainUI.TaskProvider();
            _amgTask.IsShowAbortButton = false;
            _amgTask.IsIndeterminate = true;
            _amgTask.Completed += new Action<ITaskProvider>(_amgTask_Completed);
            _amgTask.Aborted += new Action<ITaskProvider>(_amgTask_Aborted);
            Plugin.PluginHost.ProgressManager.RegisterTask(_amgTask);
        }

        /// <summary>
        /// Sets the cancelled title before the task is removed from the progress manager.
        /// </summary>
        void _amgTask_Aborted(ITaskProvider obj)
        {
            _amgTask.Title = Res.MSG_CancelAllMediaGuide;
            Plugin.PluginHost.ProgressManager.DeRegisterTask(_amgTask);
        }

        void _amgTask_Completed(ITaskProvider obj)
        {
            Plugin.PluginHost.ProgressManager.DeRegisterTask(_amgTask);
        }

        /// <summary>
        /// Does nothing when no lookup task has been created yet.
        /// </summary>
        private void UpdateAMGTaskProviderTitle(string title)
        {
            if (_amgTask != null)
                _amgTask.Title = title;
        }

        /// <summary>
        /// Order matters: the startup flag is stored first because the completion handler's
        /// AutoStartRipping reads it, and the task is registered before the disc TOC is read
        /// synchronously. A hit in the local disc database is applied directly and returns without
        /// a network call or the auto-rip prompt. On a miss while offline, the task finishes with a
        /// no-info title and a notice is shown. Otherwise the asynchronous request is started and
        /// _amgHelper_RequestAlbumInfoCompleted takes over. On an exception, null is passed to
        /// RequestAlbumInfoAsync and the error is logged.
        /// </summary>
        private void RequestAlbumInfo(bool isStartUp)
        {
            string xml = string.Empty;
            try
            {
                _isStartUp = isStartUp;

                InitAMGTaskProvider();

                UpdateAMGTaskProviderTitle(Res.MSG_ProcessAllMediaGuide);

                var CdToc = GetAMGHelper().GetDiscTOC(currentDriveLetter);

                xml = discDB.GetDiscAlbumXML(CdToc.ToString());
                if (!string.IsNullOrEmpty(xml))
                {
                    SetAlbumInfo(new AlbumInfo(amgWrapHelper.GetAlbumInfo(xml)));
                    _amgTask.Title = Res.MSG_CompleteAllMediaGuide;
                    _amgTask.Complete();
                    return;
                }

                var connected = IsConnectedToInternet();
                if (!connected)
                {
                    _amgTask.Title = Res.MSG_DiscAlarmNoneAlbumInfo;
                    _amgTask.Complete();
                    KiesMessageBox.Show(Application.Current.MainWindow, Res.MSG_DiscAlarmNoneAlbumInfo, Res.MNU_Notice);
                    return;
                }

                GetAMGHelper().RequestAlbumInfoAsync(new AMGParam(CdToc));

                ShowLoadingAnimation = true;
            }
            catch (Exception ex)
            {
                GetAMGHelper().RequestAlbumInfoAsync(null);
                Plugin.PluginHost.KiesLogger.Log(string.Format("[DiscRipping] {0}", ex.ToString()));
            }

        }

        /// <summary>
        /// Checks only the local disc database; the result decides the plugin's display name and,
        /// on a hit, sets AlbumInfo so a later track load reuses it.
        /// </summary>
        void _amgHelper_RequestDiscTocCompleted(CdToc toc)
        {
            var xml = discDB.GetDiscAlbumXML(toc.ToString());
            if (!string.IsNullOrEmpty(xml))
            {
                this.AlbumInfo = new AlbumInfo(amgWrapHelper.GetAlbumInfo(xml));
                this.Plugin.PluginName = _albumInfo.AlbumTitle;
            }
            else
            {
                this.Plugin.PluginName = Res.MNU_AudioCD;
            }
        }

        /// <summary>
        /// Runs synchronously on the plugin dispatcher. An empty or missing response logs the miss,
        /// finishes the task with a no-info title, shows a notice and returns before the list
        /// refresh and auto-rip. With exactly one match it is applied, stored as XML in the disc
        /// database under the TOC string and read back into AlbumInfo, so the next load of the same
        /// disc is served from the cache. With several matches the user chooses one, and declining
        /// aborts the task while still refreshing the list and offering the auto-rip.
        /// </summary>
        void _amgHelper_RequestAlbumInfoCompleted(AMGParam amgResponse)
        {
            Plugin.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    ShowLoadingAnimation = false;

                    if (amgResponse == null || amgResponse.Response == null || amgResponse.Response.Count == 0)
                    {
                        Plugin.PluginHost.KiesLogger.Log(string.Format("[Disc Ripping] Disc Album Info Not Read"));
                        _amgTask.Title = Res.MSG_DiscAlarmNoneAlbumInfo;
                        _amgTask.Complete();
                        KiesMessageBox.Show(Res.MSG_DiscAlarmNoneAlbumInfo, Res.MNU_Notice);
                        return;
                    }
                    else
                    {
                        if (amgResponse.Response.Count == 1)
                        {
                            SetAlbumInfo(new AlbumInfo(amgWrapHelper.ConvertToAlbumInfo(amgResponse.Response[0].Album, false)));
                            string xml = amgWrapHelper.ConvertAlbumInfoToXml(amgResponse.Response[0].Album, false, false);
                            discDB.AddDiscAlbumXMLInfo(amgResponse.CDToc.ToString(), xml);
                            this.AlbumInfo = new AlbumInfo(amgWrapHelper.GetAlbumInfo(xml));
                            _amgTask.Title = Res.MSG_CompleteAllMediaGuide;
                            _amgTask.Complete();
                        }
                        else if (amgResponse.Response.Count > 1)
                        {
                            var album = PopupAlbumInfos(amgResponse);
                            if (album != null)
                            {
                                SetAlbumInfo(album);
                                string xml = amgWrapHelper.ConvertAlbumInfoToXml(album.AMGAlbum, false, false);
                                discDB.AddDiscAlbumXMLInfo(amgResponse.CDToc.ToString(), xml);
                                this.AlbumInfo = new AlbumInfo(amgWrapHelper.GetAlbumInfo(xml));

                                _amgTask.Title = Res.MSG_CompleteAllMediaGuide;
                                _amgTask.Complete();
                            }
                            else
                            {
                                _amgTask.Abort();
                            }
                        }
                    }

                    RefreshListViewItems("");

                    var tree = Plugin.PluginHost.PluginTree;
                    AutoStartRipping();
                }
                catch (Exception ex)
                {
                    Plugin.PluginHost.KiesLogger.Log(string.Format("[DiscRipping] {0}", ex.ToString()));
                }
            }));
        }

        /// <summary>
        /// Shows every candidate album; returns the chosen one when the dialog is confirmed and
        /// null otherwise.
        /// </summary>
        AlbumInfo PopupAlbumInfos(AMGParam amgResponse)
        {
            AlbumInfo result = null;

            AlbumInfoDlg dlg = new AlbumInfoDlg();
            AlbumInfoDlgVM vm = new AlbumInfoDlgVM(Plugin, amgResponse.Response, _ImageUriPrefix);
            dlg.DataContext = vm;
            _popupFrame = dlg;
            KiesPopupFrame.Show(Application.Current.MainWindow, dlg, Res.MNU_CheckAlbumInfo);
            if (dlg.DialogResult)
            {
                result = vm.SelectedAlbum;
            }
            _popupFrame = null;

            return result;
        }

        /// <summary>
        /// A null argument is ignored. The plugin is renamed when the album has a title, the album
        /// model is filled, and stored album art bytes are decoded (a decode failure is only
        /// logged) before the artwork download starts. Each metadata track is then matched to
        /// ripping items by track number alone: with several discs in the metadata, track N of each
        /// disc is applied in turn to item N, so the last disc's values stay.
        /// </summary>
        private void SetAlbumInfo(AlbumInfo albumInfo)
        {
            if (albumInfo == null)
                return;

            if (!string.IsNullOrEmpty(albumInfo.AlbumTitle))
            {
                this.Plugin.PluginName = albumInfo.AlbumTitle;
            }

            this.rippingAlbum.SetAlbumInfo(albumInfo, _ImageUriPrefix);

            try
            {
                if (albumInfo.AlbumArt != null)
                    rippingAlbum.AlbumArtImage = DiscRippingUtil.ByteToBitmapImage(albumInfo.AlbumArt);
            }
            catch (Exception ex)
            {
                Plugin.PluginHost.KiesLogger.Log("[DiscRipping]" + ex.ToString());
            }

            DownloadArtworkImageRequest(rippingAlbum);

            IsAmgAlbumArtist = false;
            IsAmgArtist = false;
            IsAmgAlbumTitle = false;
            IsAmgGenre = false;

            foreach (var disc in albumInfo.AMGAlbumInfo.Discs)
            {
                foreach (var track in disc.Tracks)
                {
                    foreach (var item in rippingAlbum.List)
                    {
                        if (item.TrackNumber == track.Number)
                        {
                            // The value assigned to item.Title falls back to the literal text
                            // "Title" when the track has no title; the album title is only
                            // overwritten when the metadata has one.
                            string albumTitle = "Title";
                            if (!string.IsNullOrEmpty(albumInfo.AMGAlbumInfo.Title))
                            {
                                item.AlbumTitle = albumInfo.AMGAlbumInfo.Title;
                            }
                            if (!string.IsNullOrEmpty(track.Title))
                            {
                                albumTitle = track.Title;
                            }

                            item.Title = albumTitle;
                            item.IsAlbumInfo = true;
                            // The album-level artist takes priority; only when it is absent are
                            // the track's performers joined with GetPerformer.
                            if (albumInfo.AMGAlbumInfo.Artist != null)
                            {
                                item.Artist = albumInfo.AMGAlbumInfo.Artist.Name;
                            }
                            else
                            {
                                item.Artist = GetPerformer(track.Performers);
                            }

                            item.Composer = GetPerformer(track.Composers);

                            if (albumInfo.AMGAlbumInfo.Date != null)
                            {
                                try
                                {
                                    var Year = 1;
                                    var Month = 1;
                                    var Day = 1;

                                    // Dates of four characters or fewer set nothing. For "1999 05
                                    // 17" the first four characters give 1999 and the
                                    // space-separated parts give 17 May 1999, setting IssueDate
                                    // and Year. For "1999-05-17" there is only one part, so
                                    // indexing part 1 throws; the inner catch keeps 1999 with
                                    // month and day 1, giving 1 January 1999, and leaves Year
                                    // unset. If the year itself fails to parse it stays 1 and is
                                    // replaced by the current year.
                                    if (albumInfo.AMGAlbumInfo.Date.Length > 4)
                                    {
                                        var dateString = albumInfo.AMGAlbumInfo.Date;
                                        try
                                        {
                                            var yearString = dateString.Substring(0, 4);
                                            Year = int.Parse(yearString);

                                            var splitedDate = dateString.Split(' ');
                                            if (splitedDate.Length > 0)
                                            {
                                                Month = int.Parse(splitedDate[1]);
                                                Day = int.Parse(splitedDate[2]);
                                                var issue = new DateTime(Year, Month, Day);
                                                item.IssueDate = issue;
                                                item.Year = yearString;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Plugin.PluginHost.KiesLogger.Log("[DiscRipping]" + ex.ToString());
                                            if (Year == 1)
                                                Year = DateTime.Now.Year;

                                            // Can throw again, for example with "1999 13 01" where
                                            // month 13 is already parsed; the outer catch then
                                            // logs it and IssueDate is left unchanged.
                                            var issue = new DateTime(Year, Month, Day);
                                            item.IssueDate = issue;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Plugin.PluginHost.KiesLogger.Log("[DiscRipping]" + ex.ToString());
                                }
                            }

                            item.CDTotal = albumInfo.AMGAlbumInfo.DiscCount;

                            if (albumInfo.AMGAlbumInfo.Genre != null)
                            {
                                item.Genre = albumInfo.AMGAlbumInfo.Genre.Description;
                            }

                            // Image fields are set only when the metadata carries an image path;
                            // the decoded bitmap is shared only when raw album art bytes are
                            // present.
                            if (!string.IsNullOrEmpty(albumInfo.AMGAlbumInfo.ImageUri))
                            {
                                item.ImageURI = _ImageUriPrefix + albumInfo.AMGAlbumInfo.ImageUri;

                                item.AlbumArt = albumInfo.AlbumArt;
                                if (albumInfo.AlbumArt != null)
                                    item.AlbumArtImage = rippingAlbum.AlbumArtImage;
                            }
                        }

                        // These checks sit outside the track-number match, so they run for every
                        // item on every metadata track, matched or not; any single hit leaves the
                        // flag set for the rest of the call.
                        if (albumInfo.AMGAlbumInfo.Artist != null && !string.IsNullOrEmpty((albumInfo.AMGAlbumInfo.Artist).ToString()))
                            IsAmgAlbumArtist = true;

                        if (item.Artist != "Unknown")
                            IsAmgArtist = true;

                        if (!string.IsNullOrEmpty(albumInfo.AMGAlbumInfo.Title))
                            IsAmgAlbumTitle = true;

                        if (!string.IsNullOrEmpty(item.Genre))
                            IsAmgGenre = true;
                    }
                }
            }
        }

        /// <summary>
        /// Joins names with a comma and no space, so ["A", "B"] gives "A,B" and an empty list gives
        /// an empty string.
        /// </summary>
        string GetPerformer(IList<IAMGPerformerInfo> performerList)
        {
            string performer = string.Empty;
            foreach (var p in performerList)
            {
                if (string.IsNullOrEmpty(performer))
                        performer = p.Name;
                else
                    performer += string.Format(",{0}", p.Name);
            }
            return performer;
        }

        /// <summary>
        /// Starts the download request on a background STA thread; the download itself is
        /// asynchronous, so the thread ends once the request is issued.
        /// </summary>
        public void DownloadThumbnailImage(object obj)
        {
            Thread t = new Thread(new ParameterizedThreadStart(DownloadArtworkImageRequest));
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start(obj);
        }

        /// <summary>
        /// Only a RippingAlbum with a non-empty ImageURI is fetched; the album is passed as the
        /// async user state so the completion handler can write the bytes back to it, and request
        /// errors are only traced.
        /// </summary>
        private void DownloadArtworkImageRequest(object obj)
        {
            RippingAlbum item = obj as RippingAlbum;
            if (item != null)
            {
                if (string.IsNullOrEmpty(item.ImageURI))
                    return;

                try
                {
                    WebClient client = new WebClient();

                    client.Headers.Add("user-agent", "QUAVILOR_KIES");
                    client.DownloadDataCompleted += new DownloadDataCompletedEventHandler(DownloadArtworkImageCompleted);
                    client.DownloadDataAsync(new Uri(item.ImageURI.ToString()), obj);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("{0}-[CTM] DownloadArtworkImage Error : {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ffffff"), ex.ToString()));
                }
            }
        }
        /// <summary>
        /// A successful, uncancelled download is applied on the plugin dispatcher: the same byte
        /// array goes to every original track and to the album. The finally block detaches the
        /// handler; a new delegate for the same method and target compares equal, so the
        /// unsubscribe removes the original one.
        /// </summary>
        private void DownloadArtworkImageCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                if (e != null)
                {
                    if (e.Cancelled == false && e.Error == null)
                    {
                        Plugin.Dispatcher.Invoke(
                            new Action(() =>
                            {
                                foreach (var item in this.DiscOriginalItems)
                                {
                                    item.AlbumArt = e.Result;
                                }

                                RippingAlbum r = e.UserState as RippingAlbum;
                                if (r != null)
                                {
                                    r.AlbumArt = e.Result;
                                }
                            }));
                    }
                }
            }
            catch (Exception ex)
            {
                Plugin.PluginHost.KiesLogger.Log(string.Format("{0}-[CTM] DownloadArtworkImageCompleted Error : {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ffffff"), ex.ToString()));
            }
            finally
            {
                ((WebClient)sender).DownloadDataCompleted -= new DownloadDataCompletedEventHandler(DownloadArtworkImageCompleted);
            }
        }

        /// <summary>
        /// Disabled when a rip starts and re-enabled on finish, error or abort, so the transport
        /// buttons cannot move the drive while it is being read.
        /// </summary>
        public void ChangePlayListState(bool isEnabled)
        {
            Player.IsEnableNextButton = isEnabled;
            Player.IsEnablePrevButton = isEnabled;
            Player.EnablePlayPauseButton = isEnabled;
        }

        /// <summary>
        /// The index refers to DiscItems; a negative value is ignored. IsPlaying becomes true only
        /// when the player accepts the request, but the display text is updated either way. Any
        /// other row still marked Playing goes back to its saved PreState, so only one row shows as
        /// playing.
        /// </summary>
        private void PlayAt(int index)
        {
            // index가 유효하지 않으면 return
            if (index < 0)
            {
                return;
            }

            if (Player.PlayListProvider == null)
            {
                Player.PlayListProvider = this.PlayListProvider;
            }

            bool result = Player.PlayAt(index, this.Plugin);
            if (result)
                IsPlaying = true;

            string trackName = DiscItems[index].Title.ToString();
            string trackArtist = DiscItems[index].Artist.ToString();
            Player.DisplayMessageMain = trackName;
            Player.DisplayMessageSub = trackArtist;

            if (DiscItems != null)
            {
                for (int i = 0; i < DiscItems.Count; i++)
                {
                    if (index == i) continue;

                    if (DiscItems[i].State == RippingItemState.Playing)
                    {
                        DiscItems[i].State = DiscItems[i].PreState;
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes once, from the constructor's idle callback; the handlers filter out events
        /// that belong to other plugins' playlists.
        /// </summary>
        private void InitializePlayList()
        {
            Player.Played += new Action<IMediaPlayControl>(Player_Played);
            Player.NextItemPlayed += new Action<IPlayListControl, string>(Player_NextItemPlayed);
            Player.PrevItemPlayed += new Action<IPlayListControl, string>(Player_PrevItemPlayed);
            Player.SpecificItemPlayed += new Action<IPlayListControl, int, string>(Player_SpecificItemPlayed);
            Player.Ended += new Action<IMediaPlayControl>(Player_Ended);
            Player.Stopped += new Action<IMediaPlayControl>(Player_Stopped);
            Player.Paused += new Action<IMediaPlayControl>(Player_Paused);
        }

        /// <summary>
        /// Acts only when this plugin is the host's current plugin and the source is a visible
        /// track. The row is selected and marked Playing only if its state is None, so rows shown
        /// as ripping or ripped keep their state.
        /// </summary>
        private void Player_Played(IMediaPlayControl obj)
        {
            if (this.Plugin.PluginHost.PluginTree.CurrentPlugin == this.Plugin)
            {
                var trackLocation = obj.Source;

                var trackIndex = GetTrackIndex(trackLocation);
                if (trackIndex < 0) return;

                if (Player.PlayListProvider == null)
                {
                    Player.PlayListProvider = this.PlayListProvider;
                }

                UpdatePlayerMain(trackIndex);

                if (DiscItems[trackIndex].State == RippingItemState.None)
                {
                    SelectedIndex = trackIndex;
                    SetCurrentRippingItemState(SelectedIndex, RippingItemState.Playing);
                }
            }
        }

        private void UpdatePlayerMain(int index)
        {
            if (index < 0) return;

            string trackName = DiscItems[index].Title.ToString();
            string trackArtist = DiscItems[index].Artist.ToString();
            Player.DisplayMessageMain = trackName;
            Player.DisplayMessageSub = trackArtist;
        }

        /// <summary>
        /// A path that is not among the visible rows yields -1, which SetCurrentRippingItemState
        /// ignores.
        /// </summary>
        private void Player_Paused(IMediaPlayControl obj)
        {
            if (Player.PlayListProvider == this.PlayListProvider)
            {
                var trackIndex = GetTrackIndex(obj.Source);
                SetCurrentRippingItemState(trackIndex, RippingItemState.None);
            }
        }

        /// <summary>
        /// Restores this view's playlist when the player lost it or another playlist replaced it
        /// while this plugin owns the player, then reverts the stopped row's state.
        /// </summary>
        private void Player_Stopped(IMediaPlayControl obj)
        {
            if (Player.PlayListProvider == null)
            {
                Player.PlayListProvider = this.PlayListProvider;
            }

            if (this.Player.OwnerPlugin == this.Plugin)
            {
                // 플러그인이 Stopped 처리 되면서 연주목록이 없어지는 경우가 있음.
                // 이럴 경우 제대로 된 상태로 되돌림.
                if (Player.PlayListProvider != this.PlayListProvider)
                {
                    Player.PlayListProvider = this.PlayListProvider;
                }
            }

            var trackIndex = GetTrackIndex(obj.Source);
            SetCurrentRippingItemState(trackIndex, RippingItemState.None);
            IsPlaying = false;
        }

        /// <summary>
        /// Reverts the finished row's state; the player's own playlist logic handles what plays
        /// next.
        /// </summary>
        private void Player_Ended(IMediaPlayControl obj)
        {
            var trackIndex = GetTrackIndex(obj.Source);
            SetCurrentRippingItemState(trackIndex, RippingItemState.None);
            IsPlaying = false;
        }

        /// <summary>
        /// Ignored unless both the playlist and the player ownership belong to this view; the new
        /// index is a playlist position, which matches DiscItems because the provider is built from
        /// it.
        /// </summary>
        private void Player_SpecificItemPlayed(IPlayListControl obj, int arg2, string arg3)
        {
            if (Player.PlayListProvider == this.PlayListProvider)
            {
                if (this.Player.OwnerPlugin != this.Plugin)
                {
                    return;
                }

                SetCurrentRippingItemState(SelectedIndex, RippingItemState.None);
                SelectedIndex = arg2;
                SetCurrentRippingItemState(SelectedIndex, RippingItemState.Playing);
                IsPlaying = true;
                UpdatePlayerMain(SelectedIndex);
            }
        }

        /// <summary>
        /// Takes the new index from the playlist provider after it has moved, then moves the
        /// Playing mark from the old row to the new one.
        /// </summary>
        private void Player_PrevItemPlayed(IPlayListControl arg1, string arg2)
        {
            if (PlayListProvider != null && Player.PlayListProvider == this.PlayListProvider)
            {
                SetCurrentRippingItemState(SelectedIndex, RippingItemState.None);
                SelectedIndex = arg1.PlayListProvider.CurrentIndex;
                SetCurrentRippingItemState(SelectedIndex, RippingItemState.Playing);
                IsPlaying = true;
                UpdatePlayerMain(SelectedIndex);
            }
        }

        /// <summary>
        /// Same handling as the previous-item handler, for forward navigation.
        /// </summary>
        private void Player_NextItemPlayed(IPlayListControl arg1, string arg2)
        {
            if (PlayListProvider != null && Player.PlayListProvider == this.PlayListProvider)
            {
                SetCurrentRippingItemState(SelectedIndex, RippingItemState.None);
                SelectedIndex = arg1.PlayListProvider.CurrentIndex;
                SetCurrentRippingItemState(SelectedIndex, RippingItemState.Playing);
                IsPlaying = true;
                UpdatePlayerMain(SelectedIndex);
            }
        }

        /// <summary>
        /// Disc 복사 구현
        /// </summary>
        private void InitTaskManager()
        {
            // Only an Aborted handler is attached; completion is handled by _Ripper_OnFinishEvent
            // and KillRipper, and the initial title comes from the selected row's formatted file
            // name.
            _taskProvider = new TaskProvider();
            _taskProvider.Aborted += new Action<ITaskProvider>(taskProvider_Aborted);
            Plugin.PluginHost.ProgressManager.RegisterTask(_taskProvider);
            _taskProvider.Title = FormatRippingName(SelectedItem as RippingItem);
        }

        /// <summary>
        /// Runs whenever the rip task is aborted: by CancelRipping, by StartRipping's early exits,
        /// and directly on eject during loading. It stops the ripper and waits three seconds on the
        /// calling thread, resets an unfinished current item to None, clears the shared drive
        /// marker so another rip may start, retitles and deregisters the task, and returns State to
        /// Loaded.
        /// </summary>
        public void taskProvider_Aborted(ITaskProvider obj)
        {
            Trace.WriteLine("Cancel");

            if (_Ripper != null)
            {
                _Ripper.Stop();
                Thread.Sleep(3000);
                IsRipping = false;
            }

            if (CurrentRippingItem != null && CurrentRippingItem.State != RippingItemState.Ripped)
            {
                CurrentRippingItem.State = RippingItemState.None;
                CurrentRippingItem = null;
            }

            IsRipping = false;
            ChangePlayListState(true);

            if (!string.IsNullOrEmpty(RippingDrive.RippingDriveLetter))
            {
                RippingDrive.RippingDriveLetter = null;
            }

            if (_taskProvider != null)
            {
                _taskProvider.Title = string.Format(Res.MSG_CancelRipping, Plugin.PluginName);
                if (Plugin.PluginHost != null)
                {
                    Plugin.PluginHost.ProgressManager.DeRegisterTask(_taskProvider);
                }
                _taskProvider = null;
            }

            State = RippingState.Loaded;
            SetLoadingAnimation(false);
        }

        /// <summary>
        /// Creates the rip task on demand before setting its title.
        /// </summary>
        private void UpdateTaskString(string title)
        {
            if (_taskProvider == null)
                InitTaskManager();

            _taskProvider.Title = title;
        }

        /// <summary>
        /// Applies only to the automatic lookup after a disc load. Unless the user chose not to be
        /// asked again, a confirmation dialog decides; otherwise the saved AutoRipping preference
        /// decides without a prompt.
        /// </summary>
        private void AutoStartRipping()
        {
            if (_isStartUp)
            {
                Plugin.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //Ripping 확인화면 띄우기
                    if (!Settings.Default.DoNotAskLater)
                    {
                        AutoRippingDialog dlg = new AutoRippingDialog();
                        dlg.DataContext = new AutoRippingDialogVM();
                        KiesPopupFrame.Show(Application.Current.MainWindow, dlg, Res.MNU_Notify);
                        var result = dlg.DialogResult;
                        if (!result) return;
                        StartRipping();
                    }
                    else
                    {
                        if (Settings.Default.AutoRipping)
                        {
                            StartRipping();
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Only one rip may run at a time: a non-empty RippingDrive.RippingDriveLetter, set by any
        /// instance, blocks a new start. Playback is stopped first. The destination is the
        /// configured path plus the cleaned artist and album folders; for example "C:\Music",
        /// "AC/DC" and "Live: 1992" give "C:\Music\ACDC\Live 1992". Path.Combine can throw
        /// ArgumentException on invalid characters, which is reported like an illegal path.
        /// </summary>
        private void StartRipping()
        {
            if (!string.IsNullOrEmpty(RippingDrive.RippingDriveLetter))
            {
                var msg1 = Res.MSG_ErrorAnotherRipping1;
                var msg2 = Res.MSG_ErrorAnotherRipping2;
                KiesMessageBox.Show(Application.Current.MainWindow, string.Format("{0}\r\n{1}", msg1, msg2), Res.MNU_Notify);
                return;
            }

            if (IsPlaying)
            {
                Player.Stop();
            }

            try
            {
                var destinationPath = Path.Combine(this.config.DestinationPath, this.CheckillegalCharacter(rippingAlbum.Artist));
                this._destinationPath = Path.Combine(destinationPath, this.CheckillegalCharacter(rippingAlbum.AlbumTitle));

                if (!DiscRippingUtil.CheckDirectory(_destinationPath))
                {
                    KiesMessageBox.Show(Res.MSG_IllegalDirectoryPath, Res.MNU_Notify);
                    return;
                }
            }
            catch (ArgumentException ex)
            {
                Plugin.PluginHost.KiesLogger.Log(string.Format("[DiscRipping][StartRipping()]onfig.DestinationPath:{0},Artist:{1},AlbumTitle:{2}\r\n{3}", config.DestinationPath, rippingAlbum.Artist, rippingAlbum.AlbumTitle, ex.ToString()));
                KiesMessageBox.Show(Res.MSG_IllegalDirectoryPath, Res.MNU_Notify);
                return;
            }

            // Checks that the destination accepts new files before any task or ripper is created.
            if (!DiscRippingUtil.IsCreateFile(_destinationPath))
            {
                KiesMessageBox.Show(Res.MSG_NotAuthorityDirectory, Res.MNU_Notify);
                return;
            }

            CurrentDrive = config.DestinationPath.Split('\\')[0].ToString();

            if (_taskProvider == null)
                InitTaskManager();

            // A null result means the user refused an overwrite (No on a single item, All No or
            // Cancel on several); the task is aborted so taskProvider_Aborted resets state.
            List<RippingItem> items = GetSelectedItems(_destinationPath);
            if (items == null)
            {
                _taskProvider.Abort();
                return;
            }

            // When nothing is selected and no rippable item was found, every item is checked and
            // selected, and the selection is retried once.
            if (items.Count == 0 && SelectedItems.Count == 0)
            {
                IsAllChecked = true;
                SelecteAllCommand_Execute(null);
                items = GetSelectedItems(_destinationPath);
                if (items == null)
                {
                    _taskProvider.Abort();
                    return;
                }
            }

            // The format type decides which ripper class is created; the drive, destination,
            // format settings and item list are fixed here, before readiness is checked.
            _Ripper = GetRipper(config.RippintType.Type);
            _Ripper.SetEncoding(this.currentDriveLetter, _destinationPath, config.RippintType, items);
            if (!_Ripper.IsReady())
            {
                KiesMessageBox.Show(Application.Current.MainWindow, Res.MSG_FailedInitLibrary, Res.MNU_Notify);
                _taskProvider.Abort();
                return;
            }

            if (config.RippintType.Extension.Equals(".wav"))
            {
                IsWavRipping = true;
            }

            // Handlers are attached before Start so events raised as soon as ripping begins are
            // not lost; KillRipper detaches the same four handlers.
            _Ripper.OnBurnProgressEvent += new ProgressEventHandler(_Ripper_OnBurnProgressEvent);
            _Ripper.OnFinishEvent += new FinishEventHandler(_Ripper_OnFinishEvent);
            _Ripper.OnResultEvent += new ResultEventHandler(_Ripper_OnResultEvent);
            _Ripper.OnErrorEvent += new ErrorEventHandler(_Ripper_OnErrorEvent);

            _Ripper.Start();

            // Marks the drive as busy for every instance; KillRipper or taskProvider_Aborted
            // clears it.
            RippingDrive.RippingDriveLetter = CurrentDriveLetter;
            IsRipping = true;
            State = RippingState.Ripping;

            ChangePlayListState(false);

            SetLoadingAnimation(true);
        }

        /// <summary>
        /// While ripping, cancelling goes through the task abort, which ends in
        /// taskProvider_Aborted; while loading, the disc request is cancelled, which ends in
        /// _discHelper_RequestCanceled; in any other state nothing happens.
        /// </summary>
        public void CancelRipping()
        {
            if (this.State == RippingState.Ripping)
            {
                _taskProvider.Abort();
            }
            else if (this.State == RippingState.Loading)
            {
                _discHelper.RequestCancel();
            }
        }

        /// <summary>
        /// WAV and MP3HD use the StarburnRipper and every other type uses the BassRipper; both
        /// casts assume Plugin is a DiscRipping.
        /// </summary>
        private IRipper GetRipper(MusicType type)
        {
            if (type == MusicType.WAV || type == MusicType.MP3HD)
                return new StarburnRipper((DiscRipping)this.Plugin, currentDriveLetter);
            else
                return new BassRipper((DiscRipping)this.Plugin, currentDriveLetter);
        }

        /// <summary>
        /// Clears the busy marker to an empty string, which StartRipping's IsNullOrEmpty check
        /// treats as free just like null. It detaches the ripper handlers, deregisters the task so
        /// the next rip creates a fresh one, and turns off the host's loading indicator.
        /// </summary>
        private void KillRipper()
        {
            RippingDrive.RippingDriveLetter = string.Empty;

            if (_Ripper == null)
                return;

            _Ripper.OnBurnProgressEvent -= new ProgressEventHandler(_Ripper_OnBurnProgressEvent);
            _Ripper.OnFinishEvent -= new FinishEventHandler(_Ripper_OnFinishEvent);
            _Ripper.OnResultEvent -= new ResultEventHandler(_Ripper_OnResultEvent);
            _Ripper.OnErrorEvent -= new ErrorEventHandler(_Ripper_OnErrorEvent);

            if (!(_Ripper is StarburnRipper))
                _Ripper = null;

            if (_taskProvider != null)
            {
                Plugin.PluginHost.ProgressManager.DeRegisterTask(_taskProvider);
                _taskProvider = null;
            }

            if (Plugin is IDiscHost)
            {
                var he = Plugin as IDiscHost;
                if (he != null)
                    he.IsLoading = false;
            }
        }

        /// <summary>
        /// Only library errors show a message, and that runs on the plugin dispatcher; the
        /// animation, State and playback buttons are reset on the calling thread.
        /// </summary>
        private void _Ripper_OnErrorEvent(ErrorEventArgs e)
        {
            Plugin.Dispatcher.Invoke(new Action(() =>
            {
                if (e.ErrorType == ErrorType.Library)
                {
                    KiesMessageBox.Show(Res.MSG_UnknownSDKError, Res.MNU_Notify);
                }
            }));

            SetLoadingAnimation(false);
            State = RippingState.Loaded;

            ChangePlayListState(true);
        }

        /// <summary>
        /// A track counts as ripped only when the result is SUCCESS and the task's progress is
        /// exactly 100; otherwise its row returns to None. The file is added to the music database
        /// at Send priority, and only after that add succeeds are its tags rewritten through
        /// UpdateMusicInfo.
        /// </summary>
        private void _Ripper_OnResultEvent(ResultEventArgs e)
        {
            if (e.Result == ResultCode.SUCCESS && 100 == _taskProvider.Current)
            {
                string fileFullPath = string.Format("{0}\\{1}", _destinationPath, e.Item._reNamed);
                SetCurrentRippingItem(e.Item._reNamed, RippingItemState.Ripped);

                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                {
                    var result = this.Plugin.PluginHost.MusicDB.AddItem(fileFullPath);
                    Trace.WriteLine(string.Format("Add MusicDB : {0} , Result : {1}", fileFullPath, result));
                    if (result == true)
                    {
                        UpdateMusicInfo(fileFullPath, e.Item);
                    }
                }));
            }
            else
            {
                SetCurrentRippingItem(e.Item._reNamed, RippingItemState.None);
            }
        }

        /// <summary>
        /// Picks the summary from the counts. With failures and IsAvailableRipping true the message
        /// gives the failure count. With failures and it false, zero successes mean not enough
        /// space and a cancelled title. Otherwise a partial message follows: for 10 tracks with 3
        /// failures and 7 successes, the count 3 goes into MSG_DiscFailMsgDiskFewOnePart1. The
        /// message box is skipped for SDK errors, and KillRipper runs last so the task is completed
        /// before it is deregistered.
        /// </summary>
        private void _Ripper_OnFinishEvent(ResultEventArgs e)
        {
            State = RippingState.Loaded;
            SetLoadingAnimation(false);

            Trace.WriteLine("OnFinishEvent : " + e.Result.ToString());
            ChangePlayListState(true);

            string msg1 = string.Empty, msg2 = string.Empty;
            string fileNamesEachLine = string.Empty;

            if (e.FailedCount > 0)
            {
                if (DiscRippingUtil.IsAvailableRipping(CurrentDrive))
                {
                    msg1 = string.Format(Res.MSG_DiscFailMsgOnePart1, e.FailedCount);
                    msg2 = Res.MSG_DiscFailMsgDiskFewOnePart2;
                    fileNamesEachLine = string.Format(Res.MSG_CompleteRippingCD, Plugin.PluginName);
                }
                else
                {
                    if (e.SuccessCount == 0)
                    {
                        msg1 = Res.MSG_NotEnoughSpace;
                        msg2 = string.Empty;
                        fileNamesEachLine = string.Format(Res.MSG_CancelRipping, Plugin.PluginName);
                    }
                    else
                    {
                        msg1 = string.Format(Res.MSG_DiscFailMsgDiskFewOnePart1, e.FailedCount);
                        msg2 = Res.MSG_DiscFailMsgDiskFewOnePart2;
                        fileNamesEachLine = string.Format(Res.MSG_CompleteRippingCD, Plugin.PluginName);
                    }
                }
            }
            else
            {
                fileNamesEachLine = string.Format(Res.MSG_CompleteRippingCD, Plugin.PluginName);
            }

            if (_taskProvider != null)
            {
                _taskProvider.Title = fileNamesEachLine;
                _taskProvider.Complete();
            }

            IsRipping = false;

            Plugin.Dispatcher.Invoke(new Action(() =>
            {
                if (e.IsSDKError)
                {
                    return;
                }

                if (e.FailedCount > 0)
                {
                    KiesMessageBox.Show(String.Format("{0}\r\n{1}", msg1, msg2), Res.MNU_Notify);
                }
            }));

            KillRipper();
        }

        /// <summary>
        /// The row is matched with the unmodified file name, before the MP3HD title swaps ".wav"
        /// for ".mp3". The percent becomes the task's Current value, which _Ripper_OnResultEvent
        /// compares against 100.
        /// </summary>
        private void _Ripper_OnBurnProgressEvent(int percent, int timeRemaining, int totalCount, int curIdx, string fileName)
        {
            SetCurrentRippingItem(fileName, RippingItemState.Ripping);
            
            Plugin.PluginHost.KiesLogger.Log(string.Format("Percent:{0:d},TimeRemaining:{1:d},TotalCount:{2:d},CurrentIndex:{3:d},FileName:{4}", percent, timeRemaining, totalCount, curIdx, fileName));

            if (config.MusicType == MusicType.MP3HD) fileName = fileName.Replace(".wav", ".mp3");

            if (_taskProvider == null)
                return;

            _taskProvider.Title = string.Format("{0}({1})", string.Format(Res.MSG_RippingCD, Plugin.PluginName), fileName);
            _taskProvider.Current = percent;
        }
        #endregion

        #region Disc Helper
        /// <summary>
        /// A cancelled load goes back to None, so OnPluginLoaded may start a new load.
        /// </summary>
        void _discHelper_RequestCanceled()
        {
            ShowLoadingAnimation = false;
            State = RippingState.None;
        }

        /// <summary>
        /// Same reset as a cancel, with the exception logged.
        /// </summary>
        void _discHelper_RequestDiscInfoFailed(Exception e)
        {
            Plugin.PluginHost.KiesLogger.Log(e.ToString());
            ShowLoadingAnimation = false;
            State = RippingState.None;
        }

        /// <summary>
        /// Marshals onto the UI dispatcher. A non-empty list becomes the original list and every
        /// row is checked. With no AlbumInfo yet, the rows are built first so a lookup result has
        /// something to merge into, and the startup lookup runs, which may lead to the auto-rip
        /// prompt. An existing AlbumInfo is reapplied instead. The final refresh shows the merged
        /// metadata. An empty disc still ends in Loaded with the previous original list left in
        /// place.
        /// </summary>
        void _discHelper_RequestDiscInfoCompleted(ObservableCollection<RippingItem> tracks)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {

                rippingAlbum.List = tracks;
                if (rippingAlbum.List.Count > 0)
                {
                    DiscOriginalItems = rippingAlbum.List;
                    IsAllChecked = true;
                    if (AlbumInfo == null)
                    {
                        RefreshListViewItems("");// need update listview first
                        RequestAlbumInfo(true);
                    }
                    else
                    {
                        SetAlbumInfo(AlbumInfo);
                    }
                    RefreshListViewItems("");
                }

                ShowLoadingAnimation = false;
                State = RippingState.Loaded;
            }));
        }

        #endregion

        #region Helper
        /// <summary>
        /// One helper per view model, created on first use; the drive letter only matters on that
        /// first call, and its three events are wired once here.
        /// </summary>
        public DiscHelper GetDiscHelper(string driveLetter)
        {
            if (_discHelper == null)
            {
                _discHelper = new DiscHelper(this.Plugin, driveLetter);
                _discHelper.RequestDiscInfoCompleted += new Action<ObservableCollection<RippingItem>>(_discHelper_RequestDiscInfoCompleted);
                _discHelper.RequestDiscInfoFailed += new Action<Exception>(_discHelper_RequestDiscInfoFailed);
                _discHelper.RequestCanceled += new Action(_discHelper_RequestCanceled);
            }

            return _discHelper;
        }

        /// <summary>
        /// Creates the helper and wires both completion events only if the constructor's idle
        /// callback has not created it yet.
        /// </summary>
        private AMGHelper GetAMGHelper()
        {
            if (_amgHelper == null)
            {
                _amgHelper = new AMGHelper();
                _amgHelper.RequestAlbumInfoCompleted += new Action<AMGParam>(_amgHelper_RequestAlbumInfoCompleted);
                _amgHelper.RequestDiscTocCompleted += new Action<CdToc>(_amgHelper_RequestDiscTocCompleted);
            }

            return _amgHelper;
        }

        /// <summary>
        /// Drives the host's loading indicator through IDiscHost, which is separate from the view's
        /// ShowLoadingAnimation.
        /// </summary>
        private void SetLoadingAnimation(bool isLoading)
        {
            if (Plugin is IDiscHost)
            {
                var he = Plugin as IDiscHost;
                if (he != null)
                    he.IsLoading = isLoading;
            }
        }

        private bool IsConnectedToInternet()
        {
            InternetConnectionState flags = 0;
            return InternetGetConnectedState(ref flags, 0);
        }

        /// <summary>
        /// Only rows in None or Ripped state are taken, and each gets its output file name stored
        /// in _reNamed. For a single row an existing file prompts, and No or All No returns null.
        /// For several rows Yes keeps the row, All Yes keeps it and stops asking, No skips it, and
        /// All No or Cancel returns null. The prompt only appears when the application has a main
        /// window. An empty list means nothing was eligible.
        /// </summary>
        private List<RippingItem> GetSelectedItems(string destinationPath)
        {
            List<RippingItem> tracks = new List<RippingItem>();

            bool isAllYes = false;
            if (SelectedItems.Count == 1)
            {
                RippingItem item = SelectedItems[0] as RippingItem;

                if (item != null && (item.State == RippingItemState.None || item.State == RippingItemState.Ripped))
                {
                    item._reNamed = FormatRippingName(item);
                    string filePath = string.Format("{0}\\{1}", destinationPath, item._reNamed);

                    if (File.Exists(filePath))
                    {
                        var dlg = new DuplicateFileNameDialog();
                        dlg.DataContext = new DuplicateFileNameDialogVM(item , filePath);
                        KiesPopupFrame.Show(Application.Current.MainWindow, dlg, Res.MNU_Notify);
                        if (dlg.CustomResult == DuplicateFileDialogResult.No || dlg.CustomResult == DuplicateFileDialogResult.AllNo) return null;
                    }
                    tracks.Add(item);
                }
            }
            else
            {
                foreach (RippingItem item in SelectedItems)
                {
                    if (item.State == RippingItemState.None || item.State == RippingItemState.Ripped)
                    {
                        item._reNamed = FormatRippingName(item);
                        string filePath = string.Format("{0}\\{1}", destinationPath, item._reNamed);

                        if (File.Exists(filePath) && !isAllYes && Application.Current != null && Application.Current.MainWindow != null)
                        {
                            var dlg = new DuplicateFileNameDialog();
                            dlg.DataContext = new DuplicateFileNameDialogVM(item, filePath, true);
                            KiesPopupFrame.Show(Application.Current.MainWindow, dlg, Res.MNU_Notify);
                            switch (dlg.CustomResult)
                            {
                                case DuplicateFileDialogResult.Yes:
                                    break;
                                case DuplicateFileDialogResult.AllYes:
                                    isAllYes = true;
                                    break;
                                case DuplicateFileDialogResult.No:
                                    continue;
                                case DuplicateFileDialogResult.AllNo:
                                    return null;
                                case DuplicateFileDialogResult.Cancel:
                                    return null;
                            }
                        }
                        tracks.Add(item);
                    }
                }
            }

            // Retitles the rip task after the first item that will be ripped.
            if (tracks.Count > 0 && _taskProvider != null)
            {
                _taskProvider.Title = FormatRippingName(tracks[0]);
            }
            return tracks;
        }

        /// <summary>
        /// Only the visible rows are changed; rows hidden by the search filter keep their checkbox
        /// state.
        /// </summary>
        public void SetCheckValue(bool val)
        {
            foreach (RippingItem item in DiscItems)
            {
                item.IsChecked = val;
            }
        }

        /// <summary>
        /// The first row whose _reNamed equals the reported file name becomes the current item; an
        /// unknown name leaves CurrentRippingItem unchanged.
        /// </summary>
        private void SetCurrentRippingItem(string fileName, RippingItemState state)
        {
            foreach (RippingItem item in DiscItems)
            {
                if (item._reNamed == fileName)
                {
                    CurrentRippingItem = item;
                    CurrentRippingItem.State = state;
                    break;
                }
            }
        }

        /// <summary>
        /// Playing saves the current state into PreState before marking the row, and None restores
        /// PreState unless that is already None. For example, playing a Ripped row stores Ripped
        /// and shows Playing, and pausing it shows Ripped again. Other states and negative indexes
        /// are ignored.
        /// </summary>
        private void SetCurrentRippingItemState(int index, RippingItemState state)
        {
            if (index < 0)
            {
                return;
            }

            if (DiscItems != null && DiscItems.Count > 0)
            {
                Trace.WriteLine(string.Format("FileName:{0},Index:{1:d},State:{2},PreState:{3}", DiscItems[index].Title, index, DiscItems[index].State.ToString(), DiscItems[index].PreState.ToString()));

                if (state == RippingItemState.Playing)
                {
                    DiscItems[index].PreState = DiscItems[index].State;
                    DiscItems[index].State = state;
                }
                else if (state == RippingItemState.None)
                {
                    if (DiscItems[index].PreState != state)
                    {
                        DiscItems[index].State = DiscItems[index].PreState;
                    }
                    else
                    {
                        DiscItems[index].State = state;
                    }
                }
            }
        }

        /// <summary>
        /// Sums PlayLength over the selection and formats the count with the total, so three tracks
        /// of 200, 180 and 240 pass 620 to GetPlayLength.
        /// </summary>
        private string GetRefreshedContentInfo()
        {
            int songCount = SelectedItems.Count;
            int duration = 0;
            int audioInfoBytes = 0;

            foreach (RippingItem item in SelectedItems)
            {
                duration += (int)item.PlayLength;
                audioInfoBytes += int.Parse(item.Size.ToString());
            }

            return string.Format("{0:d}" + Res.MNU_DiscInfoMusic + ", {1}", songCount, DiscRippingUtil.GetPlayLength(duration));
        }

        /// <summary>
        /// Reloads the settings on every call and walks the file-name parts in their configured
        /// order, appending each enabled part that has a value. Parts are joined with
        /// config.Delimiter and cleaned by CheckillegalCharacter. For example, with TrackNo then
        /// Title enabled and "_" as delimiter, track 3 "Intro" gives "3_Intro" plus the format
        /// extension. When no part applies, the uncleaned title is used.
        /// </summary>
        public string FormatRippingName(RippingItem item)
        {
            string _name = string.Empty;

            if (item == null)
            {
                return _name;
            }

            config.Refresh();
            foreach (FileNameTypeItem fi in config.FileNameTypeList)
            {
                //디스크 구조 : Artist - TrackNo. Track - AlbumTitle - Title - Genre - Bitrate (MP3, WMA)
                if (fi.Type == FileNameType.AlbumArtist && fi.IsChecked && !string.IsNullOrEmpty(item.Artist))
                {
                    _name += MakeString(_name, item.Artist.ToString(), config.Delimiter);
                }

                if (fi.Type == FileNameType.TrackArtist && fi.IsChecked && !string.IsNullOrEmpty(item.Artist))
                {
                    _name += MakeString(_name, item.Artist.ToString(), config.Delimiter);
                }

                if (fi.Type == FileNameType.TrackNo && fi.IsChecked)
                {
                    _name += MakeString(_name, item.TrackNumber.ToString(), config.Delimiter);
                }

                if (fi.Type == FileNameType.AlbumTitle && fi.IsChecked && !string.IsNullOrEmpty(item.AlbumTitle))
                {
                    _name += MakeString(_name, item.AlbumTitle.ToString(), config.Delimiter);
                }

                if (fi.Type == FileNameType.Title && fi.IsChecked && !string.IsNullOrEmpty(item.Title))
                {
                    _name += MakeString(_name, item.Title.ToString(), config.Delimiter);
                }

                if (fi.Type == FileNameType.Genre && fi.IsChecked && !string.IsNullOrEmpty(item.Genre))
                {
                    _name += MakeString(_name, item.Genre.ToString(), config.Delimiter);
                }

                if (fi.Type == FileNameType.Bitrate && fi.IsChecked)
                {
                    _name += MakeString(_name, DiscRippingUtil.GetBitrateText(config.MusicQuality, config.MusicType), config.Delimiter);
                }
            }

            if (_name == string.Empty)
            {
                _name = item.Title;
            }

            return _name + DiscRippingUtil.GetAudioFormat(config.MusicType);
        }

        /// <summary>
        /// Returns only the piece to append, prefixed by the delimiter when something came before
        /// it. The delimiter itself is not cleaned, and an item that cleans to nothing still adds a
        /// bare delimiter; the ":s" specifier has no effect because strings do not implement
        /// IFormattable.
        /// </summary>
        public string MakeString(string preStr, string item, string delimiter)
        {
            if (!preStr.Equals(""))
            {
                return string.Format("{0}{1:s}", delimiter, CheckillegalCharacter(item));
            }
            else
            {
                return string.Format("{0:s}", CheckillegalCharacter(item));
            }
        }

        /// <summary>
        /// Removes the characters from Path.GetInvalidPathChars, then a fixed list that also covers
        /// characters that method does not return, such as ':', '*', '?' and both slashes, plus '-'
        /// and ','. For example "AC/DC" gives "ACDC". A result of only dots and spaces becomes
        /// empty, so "..." yields "", while any other result keeps its surrounding spaces.
        /// </summary>
        public string CheckillegalCharacter(string strSource)
        {
            if (string.IsNullOrEmpty(strSource))
                return string.Empty;

            char[] illegalChars = Path.GetInvalidPathChars();

            foreach (char illegalChar in illegalChars)
            {
                if (strSource.IndexOf(illegalChar.ToString()) > -1)
                {
                    strSource = strSource.Replace(illegalChar.ToString(), string.Empty);
                }
            }

            if (strSource.Contains("-"))
                strSource = strSource.Replace("-", string.Empty);

            if (strSource.Contains("<"))
                strSource = strSource.Replace("<", string.Empty);

            if (strSource.Contains(">"))
                strSource = strSource.Replace(">", string.Empty);

            if (strSource.Contains(":"))
                strSource = strSource.Replace(":", string.Empty);

            if (strSource.Contains("*"))
                strSource = strSource.Replace("*", string.Empty);

            if (strSource.Contains("\""))
                strSource = strSource.Replace("\"", string.Empty);

            if (strSource.Contains("|"))
                strSource = strSource.Replace("|", string.Empty);

            if (strSource.Contains("/"))
                strSource = strSource.Replace("/", string.Empty);

            if (strSource.Contains("\\"))
                strSource = strSource.Replace("\\", string.Empty);

            if (strSource.Contains(","))
                strSource = strSource.Replace(",", string.Empty);

            if (strSource.Contains("?"))
                strSource = strSource.Replace("?", string.Empty);

            if (strSource.Trim().Trim('.').Trim().Length == 0)
                return string.Empty;

            return strSource;
        }

        bool _showLoadingAnimation = false;
        /// <summary>
        /// Part of IShowLoadingAnimation; raises a change notification on every set.
        /// </summary>
        public bool ShowLoadingAnimation
        {
            get { return _showLoadingAnimation; }
            set
            {
                _showLoadingAnimation = value;
                OnPropertyChanged("ShowLoadingAnimation");
            }
        }

        RelayCommand _PreViewShortKeyCommand;
        public ICommand PreViewShortKeyCommand
        {
            get
            {
                if (_PreViewShortKeyCommand == null)
                    _PreViewShortKeyCommand = new RelayCommand(PreViewShortKeyCommand_Execute, canexecute => { return true; });

                return _PreViewShortKeyCommand;
            }
        }

        public void PreViewShortKeyCommand_Execute(object sender)
        {
            var e = sender as KeyEventArgs;
            if (e != null)
            {
                // Enter Play
                if (e.Key == Key.Return && Keyboard.Modifiers == ModifierKeys.None)
                {
                    this.Plugin.PluginHost.Player.Play();
                    return;
                }
                // [-] Prev
                else if (e.Key == Key.Left && Keyboard.Modifiers == ModifierKeys.None)
                {
                    if (this.Plugin.PluginHost.Player.IsPlaying)
                        this.Plugin.PluginHost.Player.PlayPrev();

                    return;
                }
                // [+] Next
                else if (e.Key == Key.Right && Keyboard.Modifiers == ModifierKeys.None)
                {
                    if (this.Plugin.PluginHost.Player.IsPlaying)
                        this.Plugin.PluginHost.Player.PlayNext();

                    return;
                }
                // M Mute
                else if (e.Key == Key.M && Keyboard.Modifiers == ModifierKeys.None)
                {
                    this.Plugin.PluginHost.Player.Volume = 0;
                    this.Plugin.PluginHost.Player.IsMute = true;

                    return;
                }
                // Ctrl + Alt + Right Fast
                else if (e.Key == Key.Right && Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt))
                {
                    // 500 × 1000 × 100 = 50,000,000 ticks of 100 ns, which is 5 seconds. At 3:58
                    // of a 4:01 track the jump would pass the end, so the next track plays
                    // instead.
                    if (this.Plugin.PluginHost.Player.Current + new TimeSpan(500 * 1000 * 100) > this.Plugin.PluginHost.Player.Total)
                    {
                        this.Plugin.PluginHost.Player.PlayNext();
                    }
                    else
                    {
                        this.Plugin.PluginHost.Player.Seek(this.Plugin.PluginHost.Player.Current + new TimeSpan(500 * 1000 * 100));
                    }

                    return;
                }
                // Ctrl + Alt + Left Rewind
                else if (e.Key == Key.Left && Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt))
                {
                    // Within the first 5 seconds the seek goes to the start, so the position is
                    // never negative.
                    if (this.Plugin.PluginHost.Player.Current < new TimeSpan(500 * 1000 * 100))
                    {
                        this.Plugin.PluginHost.Player.Seek(new TimeSpan(0));
                    }
                    else
                    {
                        this.Plugin.PluginHost.Player.Seek(this.Plugin.PluginHost.Player.Current - new TimeSpan(500 * 1000 * 100));
                    }

                    return;
                }
                // Space Play / Stop / Pause
                else if (e.Key == Key.Space && Keyboard.Modifiers == ModifierKeys.None)
                {
                    if (this.Plugin.PluginHost.Player.CurrentPlayState == PlayStates.Pause)
                        this.Plugin.PluginHost.Player.Resume();
                    else if (this.Plugin.PluginHost.Player.CurrentPlayState == PlayStates.Play)
                        this.Plugin.PluginHost.Player.Pause();
                    else if (this.Plugin.PluginHost.Player.CurrentPlayState == PlayStates.Stop)
                        this.Plugin.PluginHost.Player.Play();
                }
                else if (e.Key == Key.I && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    PropertyCommand_Execute();
                }
                else if (e.Key == Key.E && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    DiscEjectCommand_Execute();
                }
            }
        }

        RelayCommand _SelecteAllCommand;
        public ICommand SelecteAllCommand
        {
            get
            {
                if (_SelecteAllCommand == null)
                    _SelecteAllCommand = new RelayCommand(SelecteAllCommand_Execute, SelecteAllCommand_CanExecute);

                return _SelecteAllCommand;
            }
        }

        /// <summary>
        /// Marks the toggle first, then selects every row when a view is attached; the
        /// selection-changed command then updates SelectedItems.
        /// </summary>
        public void SelecteAllCommand_Execute(object sender)
        {
            IsAllSelected   = true;

            if (this.View != null && this.View.ui_listview != null)
            {
                this.View.ui_listview.SelectAll();
            }
        }

        /// <summary>
        /// Offered only while rows exist and the toggle is not already set.
        /// </summary>
        public bool SelecteAllCommand_CanExecute(object sender)
        {
            if (DiscItems != null && DiscItems.Count > 0 && IsAllSelected == false)
                return true;
            else
                return false;
        }

        RelayCommand _DeSelectAllCommand;
        public ICommand DeSelectAllCommand
        {
            get
            {
                if (_DeSelectAllCommand == null)
                    _DeSelectAllCommand = new RelayCommand(DeSelectAllCommand_Execute, DeSelectAllCommand_CanExecute);

                return _DeSelectAllCommand;
            }
        }

        /// <summary>
        /// Offered only while rows exist and the toggle is set.
        /// </summary>
        public bool DeSelectAllCommand_CanExecute(object sender)
        {
            if (DiscItems != null && DiscItems.Count > 0 && IsAllSelected == true)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Clears the toggle and the list view's selection when a view is attached.
        /// </summary>
        public void DeSelectAllCommand_Execute(object sender)
        {
            IsAllSelected = false;

            if (this.View != null && this.View.ui_listview != null)
            {
                this.View.ui_listview.UnselectAll();
            }
        }
        #endregion
    }
}
