/*
 * Part of the music manager's view model: it holds the bindable properties that decide which panel
 * is visible (list, thumbnail groups, detail, search results), stores grouping and thumbnail size
 * in the plugin's saved settings, and handles the commands for the context menu, view loading,
 * adding files, rating, and the genre and equalizer pickers. The SearchText and MusicGroupType
 * setters drive the view switching, and both can call SetProfitMusicGroupTable to rebuild the
 * group table from ItemsTable's filtered DefaultView. The genre and equalizer toggle buttons first
 * record their row in GenreAndEqualizerTargetItem and fill a context menu. The menu item commands
 * then write the chosen value back through SetDataRowValue, and the menu's Closed handler unchecks
 * the button and empties the menu. TRACE is defined at the top so that the Trace.WriteLine calls
 * in the catch blocks are compiled in.
 */
#define TRACE
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Kies.Interface.Database;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.MediaPlay;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.ContentsManagerLib;
using Kies.Plugin.MusicManager.Properties;
using Kies.Plugin.MusicManager.ViewModel;
using Kies.Plugin.MusicManager.Views;
using Kies.UI;
using Kies.UI.Controls;
using Kies.UI.Dialogs;
using System.Text.RegularExpressions;
using MusicListView = Kies.Plugin.MusicManager.Converters.MusicStateContextConverter.MusicListView;

namespace Kies.Plugin.MusicManager
{
    public partial class MusicManagerVM : ContentsManagerBaseVM, IRichInfoArea
    {
        // for MusicRichInfoView
        #region Properties

        /// <summary>
        /// 가사 메뉴 활성 여부
        /// </summary>
        public bool IsLyrics
        {
            // Worked out again on every read, with no change notification: the region is
            // upper-cased with invariant culture and compared with "KO". For example, "ko" gives
            // true and "us" gives false.
            get {
                if (!Plugin.PluginHost.EnvironVar.Region.ToUpperInvariant().Equals("KO"))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Fetched lazily from Plugin when it implements IPlayerControlFramework. The playlist
        /// provider is attached only inside the first-fetch branch, so later reads return the
        /// cached player without touching its provider again.
        /// </summary>
        public IPlayerControl Player
        {
            get
            {
                if (_player == null)
                {
                    if (Plugin != null && Plugin is IPlayerControlFramework)
                        _player = (Plugin as IPlayerControlFramework).Player;

                    if (PlayListProvider != null)
                        _player.PlayListProvider = PlayListProvider;
                }

                return _player;
            }
        }

        /// <summary>
        /// Created once, on the first read after ItemsTable exists, and wraps
        /// ItemsTable.DefaultView. While ItemsTable is null it returns null, and Player then skips
        /// attaching it. Because it wraps the same DefaultView, RowFilter changes made in
        /// SearchText apply to it as well.
        /// </summary>
        private MusicPlaylistProvider PlayListProvider
        {
            get
            {
                if (_playListProvider == null && ItemsTable != null)
                {
                    _playListProvider = new MusicPlaylistProvider(ItemsTable.DefaultView);
                }
                return _playListProvider;
            }
        }

        /// <summary>
        /// Like the visibility properties after it, this raises PropertyChanged only when the value
        /// actually changes, so setting the same value repeatedly does not refresh bindings.
        /// </summary>
        public Visibility MusicListViewVisibility
        {
            get { return _MusicListViewVisibility; }
            set
            {
                if (_MusicListViewVisibility != value)
                {
                    _MusicListViewVisibility = value;
                    OnPropertyChanged("MusicListViewVisibility");
                }
            }
        }
        public Visibility ListViewVisibility
        {
            get { return _ListViewVisibility; }
            set
            {
                if (_ListViewVisibility != value)
                {
                    _ListViewVisibility = value;
                    OnPropertyChanged("ListViewVisibility");
                }
            }
        }
        /// <summary>
        /// The thumbnail, group tab, detail and search panels all start collapsed until the
        /// view-loaded and search logic turn them on.
        /// </summary>
        private Visibility _ThumbnailViewVisibility = Visibility.Collapsed;
        public Visibility ThumbnailViewVisibility
        {
            get { return _ThumbnailViewVisibility; }
            set
            {
                if (_ThumbnailViewVisibility != value)
                {
                    _ThumbnailViewVisibility = value;
                    OnPropertyChanged("ThumbnailViewVisibility");
                }
            }
        }
        private Visibility _GroupTabVisibility = Visibility.Collapsed;
        public Visibility GroupTabVisibility
        {
            get { return _GroupTabVisibility; }
            set
            {
                if (_GroupTabVisibility != value)
                {
                    _GroupTabVisibility = value;
                    OnPropertyChanged("GroupTabVisibility");
                }
            }
        }
        private Visibility _DetailViewVisibility = Visibility.Collapsed;
        public Visibility DetailViewVisibility
        {
            get { return _DetailViewVisibility; }
            set
            {
                if (_DetailViewVisibility != value)
                {
                    _DetailViewVisibility = value;
                    OnPropertyChanged("DetailViewVisibility");
                }
            }
        }
        private Visibility _SearchResultViewVisibility = Visibility.Collapsed;
        public Visibility SearchResultViewVisibility
        {
            get { return _SearchResultViewVisibility; }
            set
            {
                if (_SearchResultViewVisibility != value)
                {
                    _SearchResultViewVisibility = value;
                    OnPropertyChanged("SearchResultViewVisibility");
                }
            }
        }
        private Visibility _SearchNoResultViewVisibility = Visibility.Collapsed;
        public Visibility SearchNoResultViewVisibility
        {
            get { return _SearchNoResultViewVisibility; }
            set
            {
                if (_SearchNoResultViewVisibility != value)
                {
                    _SearchNoResultViewVisibility = value;
                    OnPropertyChanged("SearchNoResultViewVisibility");
                }
            }
        }
        public MusicDefaultView MusicDefaultView
        {
            get
            {
                if (_MusicDefaultView == null)
                {
                    _MusicDefaultView = new MusicDefaultView();
                    _MusicDefaultView.DataContext = new MusicDefaultViewVM(AddFilesCommand, AddFolderCommand);
                }
                return _MusicDefaultView;
            }
        }

        private string _searchText;
        /// <summary>
        /// The order in this setter matters: store the text, raise the change flag, start the
        /// background search, notify, then rearrange the panels for the current MusicListView.
        /// Setting the same text again does nothing at all, so no search runs.
        /// </summary>
        public override string SearchText
        {
            get
            {
                return this._searchText;
            }
            set
            {
                if (_searchText != value)
                {
                    _searchText = value;
                    // The flag is raised before RunBgwSearch so that it is already set when the
                    // background search starts.
                    _searchTextChanged = true;
                    this.RunBgwSearch();
                    this.OnPropertyChanged("SearchText");

                    // Non-empty text in thumbnail mode switches to the grouped search layout. In
                    // list mode it only shows the result panel, and in any other mode it hides
                    // that panel.
                    if (_searchText.Length > 0)
                    {
                        if (this.MusicListView == MusicListView.Thumbnail)
                        {
                            // Thumbnail 인 경우, Group 을 All 로 선택
                            IsThumbnailViewSelected = false;

                            SearchResultViewVisibility = Visibility.Visible;
                            SearchNoResultViewVisibility = Visibility.Collapsed;

                            // Group Tab 보이도록 함.
                            GroupTabVisibility = Visibility.Visible;

                            // PluginSearchTextChanged is raised before the filter is reset and the
                            // group table is rebuilt, so the rebuild runs with the flag already
                            // set.
                            PluginSearchTextChanged = true;
                            ItemsTable.DefaultView.RowFilter = this.DefaultRowFilter;
                            SetProfitMusicGroupTable();
                        }
                        else if (this.MusicListView == MusicListView.List)
                        {
                            SearchResultViewVisibility = Visibility.Visible;
                        }
                        else
                        {
                            SearchResultViewVisibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // Cleared text in thumbnail mode restores the plain thumbnail grid: result
                        // and no-result panels hidden, list hidden, thumbnails and group tab
                        // shown, default filter reapplied, groups rebuilt.
                        if (this.MusicListView == MusicListView.Thumbnail)
                        {
                            IsThumbnailViewSelected = true;

                            SearchResultViewVisibility = Visibility.Collapsed;
                            SearchNoResultViewVisibility = Visibility.Collapsed;
                            ListViewVisibility = Visibility.Collapsed;
                            ThumbnailViewVisibility = Visibility.Visible;

                            GroupTabVisibility = Visibility.Visible;

                            ItemsTable.DefaultView.RowFilter = this.DefaultRowFilter;
                            SetProfitMusicGroupTable();
                        }

                        // Every path with empty text ends with the result panel collapsed,
                        // whatever the view mode.
                        SearchResultViewVisibility = Visibility.Collapsed;
                    }

                    // In detail view the items of the selected group are refreshed after every
                    // text change, both non-empty and empty.
                    if (this.MusicListView == MusicListView.Detail)
                    {
                        this.OnThumbnailViewItemsSelectionChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Compared by reference, so assigning the same DataTable instance again raises no
        /// notification, even if its rows were changed in place.
        /// </summary>
        public DataTable MusicGroupTable
        {
            get { return _musicGroupTable; }
            set
            {
                if (_musicGroupTable == value)
                {
                    return;
                }
                _musicGroupTable = value;
                OnPropertyChanged("MusicGroupTable");
            }
        }

        /// <summary>
        /// Besides notifying, this also turns the main context menu on when a group is selected and
        /// off when the selection becomes null.
        /// </summary>
        public object MusicGroupSelectedItem
        {
            get
            {
                return this._MusicGroupSelectedItem;
            }
            set
            {
                if (_MusicGroupSelectedItem != value)
                {
                    _MusicGroupSelectedItem = value;
                    OnPropertyChanged("MusicGroupSelectedItem");
                    IsShowMainContextMenu = value != null ? true : false;
                }
            }
        }
        /// <summary>
        /// Notifies on every assignment, even when the index is unchanged.
        /// </summary>
        public int MusicGroupSelectedIndex
        {
            get
            {
                return this._MusicGroupSelectedIndex;
            }
            set
            {
                this._MusicGroupSelectedIndex = value;
                OnPropertyChanged("MusicGroupSelectedIndex");
            }
        }
        /// <summary>
        /// On first read it builds a list that holds the single selected group, if there is one.
        /// After ThumbnailViewItemSelectionChangedCommand_Execute assigns a ListView's
        /// SelectedItems, it holds that collection instead.
        /// </summary>
        public IList MusicGroupSelectedItems
        {
            get
            {
                if (_MusicGroupSelectedItems == null)
                {
                    _MusicGroupSelectedItems = new List<object>();
                    if (this.MusicGroupSelectedItem != null)
                    {
                        _MusicGroupSelectedItems.Add(_MusicGroupSelectedItem);
                    }
                }
                return _MusicGroupSelectedItems;
            }
            set
            {
                if (_MusicGroupSelectedItems != value)
                {
                    _MusicGroupSelectedItems = value;
                    OnPropertyChanged("MusicGroupSelectedItems");
                }
            }
        }

        /// <summary>
        /// Saves the new type as an int in MusicThumbnailType; a failed save is only traced. From
        /// detail view it switches to thumbnail view, otherwise it rebuilds the group table
        /// directly. It then recomputes the context menu flags and also notifies
        /// ThumbnailSliderValue, because that getter reads a different setting for each group type.
        /// </summary>
        public MusicGroupType MusicGroupType
        {
            set
            {
                if (_musicGroupType == value)
                {
                    return;
                }

                _musicGroupType = value;

                Kies.Plugin.MusicManager.Properties.Settings.Default.MusicThumbnailType = (int)_musicGroupType;

                try
                {
                    Kies.Plugin.MusicManager.Properties.Settings.Default.Save();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message + ex.StackTrace);
                }

                if (this.MusicListView == MusicListView.Detail)
                {
                    this.MusicListView = MusicListView.Thumbnail;
                }
                else
                {
                    SetProfitMusicGroupTable();
                }

                CheckMusicContextEnable();

                OnPropertyChanged("MusicGroupType");
                OnPropertyChanged("ThumbnailSliderValue");
            }
            get
            {
                return _musicGroupType;
            }
        }

        /// <summary>
        /// True when no playlist is selected, or when the selected playlist's type is
        /// EPlaylistType.A_Sec. Any other playlist type hides thumbnail mode.
        /// </summary>
        public bool IsThumbnailModeAvailable
        {
            get
            {
                return (SelectedPlaylist == null || (SelectedPlaylist != null && SelectedPlaylist.PlaylistType == EPlaylistType.A_Sec)) ? true : false;
            }
        }

        /// <summary>
        /// The getter subtracts 2 from the stored width; for example, setting 300 reads back as
        /// 298. It notifies on every set.
        /// </summary>
        public double ContentsAreaMinWidth
        {
            get
            {
                return _ContentsAreaMinWidth - 2;
            }
            set
            {
                _ContentsAreaMinWidth = value;
                OnPropertyChanged("ContentsAreaMinWidth");
            }
        }

        /// <summary>
        /// Notifies bindings and also passes the new width to the registered _richInfoAreaWidth
        /// callback, if there is one.
        /// </summary>
        public double RichInfoViewWidth
        {
            get
            {
                return _RichInfoViewWidth;
            }
            set
            {
                _RichInfoViewWidth = value;
                OnPropertyChanged("RichInfoViewWidth");
                if (_richInfoAreaWidth != null)
                {
                    _richInfoAreaWidth(value);
                }
            }
        }

        /// <summary>
        /// The getter reloads the cached value from the setting that matches the current group:
        /// Artist reads MusicAristThumbnailSize, Genre reads MusicGanreThumbnailSize, and any other
        /// group reads MusicAlbumThumbnailSize.
        /// </summary>
        public double ThumbnailSliderValue
        {
            get
            {
                if (MusicGroupType == MusicGroupType.Artist)
                {
                    _ThumbnailSliderValue = Settings.Default.MusicAristThumbnailSize;
                }
                else if (MusicGroupType == MusicGroupType.Genre)
                {
                    _ThumbnailSliderValue = Settings.Default.MusicGanreThumbnailSize;
                }
                else
                {
                    _ThumbnailSliderValue = Settings.Default.MusicAlbumThumbnailSize;
                }
                return _ThumbnailSliderValue;
            }
            set
            {
                // The slider writes one value into all three size settings, so the artist, genre
                // and album thumbnail sizes always stay equal after a change. Exceptions from Save
                // reach the caller here.
                if (_ThumbnailSliderValue != value)
                {
                    _ThumbnailSliderValue = value;
                    OnPropertyChanged("ThumbnailSliderValue");

                    Kies.Plugin.MusicManager.Properties.Settings.Default.MusicAristThumbnailSize = _ThumbnailSliderValue;
                    Kies.Plugin.MusicManager.Properties.Settings.Default.MusicGanreThumbnailSize = _ThumbnailSliderValue;
                    Kies.Plugin.MusicManager.Properties.Settings.Default.MusicAlbumThumbnailSize = _ThumbnailSliderValue;
                    Kies.Plugin.MusicManager.Properties.Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// A plain flag with no change notification, so bindings are not refreshed when it changes.
        /// </summary>
        public bool IsGroupTableChanging
        {
            get
            {
                return this._isGroupTableChanging;
            }
            set
            {
                _isGroupTableChanging = value;
            }
        }
        #endregion
        #region Context Menu Command Methods

        /// <summary>
        /// Custom 리스트에 마우스 우측 버튼 이벤트 발생 시 호출
        /// </summary>
        /// <param name="parameter"></param>
        /// <see cref="MusicManager.xaml"/>
        public override void ContextMenuOpeningCommand_Execute(object sender)
        {
            // The base handler runs first; then the music-specific menu flags, the demo-mode
            // visibility and the single-selection visibility are recomputed for the menu that is
            // about to open.
            base.ContextMenuOpeningCommand_Execute(sender);
            CheckMusicContextEnable();

            if (Plugin.PluginHost.EnvironVar.IsDemoMode == false)
            {
                IsDemoMode = Visibility.Collapsed;
            }
            else
            {
                IsDemoMode = Visibility.Visible;
            }

            // With more than one selected row, MultiSelectedVisible is Collapsed, so menu entries
            // bound to it show only for a single selection or none.
            if (this.SelectedItems.Count > 1)
                MultiSelectedVisible = Visibility.Collapsed;
            else
                MultiSelectedVisible = Visibility.Visible;
        }

        /// <summary>
        /// Despite the name, this is a Visibility: it is Visible only while the host runs in demo
        /// mode.
        /// </summary>
        private Visibility _IsDemoMode = Visibility.Collapsed;
        public Visibility IsDemoMode
        {
            get { return _IsDemoMode; }
            set
            {
                if (_IsDemoMode != value)
                {
                    _IsDemoMode = value;
                    OnPropertyChanged("IsDemoMode");
                }
            }
        }

        public Visibility MultiSelectedVisible
        {
            get { return _MultiSelectedVisible; }
            set
            {
                if (_MultiSelectedVisible != value)
                {
                    _MultiSelectedVisible = value;
                    OnPropertyChanged("MultiSelectedVisible");
                }
            }
        }

        // 마우스 우측 버튼 이벤트에 대해서 제어
        public void CheckMusicContextEnable()
        {
            // 우측 컨텐츠 별 Context 메뉴가 OFF 되었을 때 구분자는 보이지 않도록 처리해야 함
            IsShowRatingContextMenu = IsShowSeparator = this.MusicListView == MusicListView.List;

            // Before this, the rating menu and its separator are shown only in list view. Lyrics
            // entries need the host's lyrics service; thumbnail view hides both lyrics menus; in
            // other views the header is shown and the context entry depends on the selection.
            if (Plugin.PluginHost.LyricsHelper.IsLyricsServiceAvailable)
            {
                if (this.MusicListView == MusicListView.Thumbnail)
                {
                    IsShowLyricsContextMenu = false;
                    IsShowLyricsHeaderMenu = false;

                }
                else
                {
                    IsShowLyricsHeaderMenu = true;
                    // The context entry starts hidden and is turned on only when exactly one
                    // selected row has an MP3, FLC or WAV media type.
                    EMediaType filetype = EMediaType.MT_UNKNOWN;
                    IsShowLyricsContextMenu = false;
                    if (SelectedItems != null && 0 < SelectedItems.Count)
                    {
                        if (SelectedItems.Count > 1)
                        {
                            IsShowLyricsContextMenu = false;
                        }
                        else
                        {
                            // This loop runs over the single selected item, since the count is
                            // exactly one here.
                            foreach (DataRowView drv in SelectedItems)
                            {
                                if (drv == null)
                                    continue;

                                // Detached or deleted rows are skipped, because reading fields
                                // from a deleted DataRow throws in ADO.NET. For such a row the
                                // lyrics entry stays hidden.
                                if (drv.Row.RowState == DataRowState.Detached || drv.Row.RowState == DataRowState.Deleted)
                                {
                                    continue;
                                }

                                // The media type comes from the row's FilePath column through the
                                // host's format manager, not from a column of the table.
                                filetype = Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(drv.Row.Field<string>("FilePath"));

                                switch (filetype)
                                {
                                    case EMediaType.MT_AUDIO_MP3:
                                    case EMediaType.MT_AUDIO_FLC:
                                    case EMediaType.MT_AUDIO_WAV:
                                        IsShowLyricsContextMenu = true;
                                        break;

                                    default:
                                        // Any other media type leaves the lyrics entry hidden.
                                        continue;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                IsShowLyricsContextMenu = false;
                IsShowLyricsHeaderMenu = false;
            }

            // IsEmptyPlaceSelected is false only when the relevant selection list exists and is
            // empty: group selection in thumbnail view, row selection otherwise. A null list
            // counts as a selection. Thumbnail view also forces the lyrics entry off again.
            if (this.MusicListView == MusicListView.Thumbnail)
            {
                if (MusicGroupSelectedItems != null && MusicGroupSelectedItems.Count < 1)
                {
                    IsEmptyPlaceSelected = false;
                }
                else
                {
                    IsEmptyPlaceSelected = true;
                }
                IsShowLyricsContextMenu = false;
            }
            else
            {
                if (SelectedItems != null && SelectedItems.Count < 1)
                {
                    IsEmptyPlaceSelected = false;
                }
                else
                {
                    IsEmptyPlaceSelected = true;
                }
            }

        }
        #endregion

        #region Main Command Methods
        /// <summary>
        /// Created once and always executable; it only forwards to
        /// MusicManagerViewLoadedCommand_Execute.
        /// </summary>
        public ICommand MusicManagerViewLoadedCommand
        {
            get
            {
                if (_MusicManagerViewLoadedCommand == null)
                {
                    _MusicManagerViewLoadedCommand = new RelayCommand(
                        (execute) =>
                        {
                            MusicManagerViewLoadedCommand_Execute();
                        },
                        (canexecute) =>
                        {
                            return true;
                        }
                        );
                }

                return _MusicManagerViewLoadedCommand;
            }
        }

        /// <summary>
        /// 플러그인이 로드 및 화면에 표시되기 직전 Thumbnail 배치를 위하여
        /// 플러그인 화면이 최초 로드 되었을 때 리스트 및 Thumbnail 화면을 전환하는 기능임
        /// Tab 그룹 or Content 그룹 중 선택된 쪽에 따라서 ListBox 를 구성한다
        /// </summary>
        public void MusicManagerViewLoadedCommand_Execute()
        {
            // Contents Area's VisualTree is loaded.
            if (IsLoaded == false)
            {
                // The IsLoaded guard means the saved view state is restored only on the first load
                // of this instance. Later loads only rerun the item animation and main menu setup.
                IsLoaded = true;

                // The saved list-view type is read as an int. A saved Detail view is opened as
                // Thumbnail instead, so startup never lands in detail view.
                MusicListView musicListView = (MusicListView)Kies.Plugin.MusicManager.Properties.Settings.Default.MusicListViewType;
                if (musicListView == MusicListView.Detail)
                {
                    musicListView = MusicListView.Thumbnail;
                }
                MusicListView = musicListView;
                // The group type is restored after the view mode. Because the view is never Detail
                // here, the MusicGroupType setter rebuilds the group table directly, unless the
                // saved type equals the current one, in which case it returns early.
                MusicGroupType = (MusicGroupType)Kies.Plugin.MusicManager.Properties.Settings.Default.MusicThumbnailType;

                // In thumbnail view the selected-group items are refreshed once after the group
                // type is restored.
                if (this.MusicListView == MusicListView.Thumbnail)
                {
                    OnThumbnailViewItemsSelectionChanged();
                }

                // The MusicThumbnailSize setting goes through the slider setter. If it differs
                // from the cached value, it is copied into all three per-group size settings and
                // saved.
                ThumbnailSliderValue = Kies.Plugin.MusicManager.Properties.Settings.Default.MusicThumbnailSize;
            }

            // RichInfoView에 전달해 줄 LastPosition을 찾기 위해 DataRow 이동후 Animation을 실행함.
            RunItemLoadAnimation();

            // The main menu commands are set up on every load, after the load animation has
            // started.
            this.SetMainMenuCommand();
        }

        public override void AddFilesCommand_Executed()
        {
            // When the metadata manager reports that BASS initialisation is not available, an
            // error box is shown synchronously on the UI dispatcher and no dialog opens.
            if (!Plugin.PluginHost.MetadataManager.IsBassInitAvailable())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate
                {
                    string strMessage = string.Format(
                                    Res.MSG_Err_AudioConfig1 + "\n" + Res.MSG_Err_AudioConfig2);
                    KiesMessageBox.Show(Application.Current.MainWindow, strMessage, Res.MSG_NoSoundDeviceCaption);
                });
                return;
            }

            IOpenFileDialog dlg = Plugin.PluginHost.CommonDialog.OpenFileDlg;
            // Multi-select is on. Audio is the main filter, and video, photo and office types are
            // passed as the extra media types.
            dlg.IsMultiSelect = true;
            dlg.SetFilter(EMediaType.MT_AUDIO, EMediaType.MT_VIDEO | EMediaType.MT_PHOTO |  EMediaType.MT_OFFICE);	// 다운로드 app 에서 찾으려는 문서파일 (txt, xls, doc, ppt, zip) 을포함할 수 있도록 Filter를 변경함.

            // The dialog opens in the last directory files were added from. Otherwise it opens the
            // host's default audio folder, which is created first if it does not exist.
            if (!string.IsNullOrEmpty(Kies.Plugin.MusicManager.Properties.Settings.Default.MusicLastFileOpenDirectory))
            {
                dlg.InitialDirectory = Kies.Plugin.MusicManager.Properties.Settings.Default.MusicLastFileOpenDirectory;
            }
            else
            {
                string strAudioPath;
                strAudioPath = Plugin.PluginHost.EnvironVar.DefaultAudioFolder;
                if (!Directory.Exists(strAudioPath))
                {
                    Directory.CreateDirectory(strAudioPath);
                }
                dlg.InitialDirectory = strAudioPath;
            }

            // On cancel, AddFileFinished is set and nothing is added. _isAddComplete is left
            // unchanged.
            if (dlg.ShowDialog() == false)
            {
                AddFileFinished = true;
                return;
            }

            // Only the directory of the first chosen file, FileName, is saved as the next starting
            // folder; a failed save is traced and does not stop the add.
            FileInfo recentFile = new FileInfo(dlg.FileName);
            Kies.Plugin.MusicManager.Properties.Settings.Default.MusicLastFileOpenDirectory = recentFile.DirectoryName;

            try
            {
                Kies.Plugin.MusicManager.Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + ex.StackTrace);
            }

            // _isAddComplete stays false until AddMediaItemsWorkerThreadCompleted sets it back
            // after the background add ends.
            _isAddComplete = false;
            AddFileFinished = true;

            // All chosen paths go to the shared add routine, which runs on a worker thread and
            // finishes in AddMediaItemsWorkerThreadCompleted.
            AddMediaItems(dlg.FileNames, true, null);
        }

        public override void AddMediaItemsWorkerThreadCompleted(ActionResponse response)
        {
            // The group table is rebuilt before the base completion runs, with
            // PluginSearchTextChanged raised, so the new files appear in their groups.
            PluginSearchTextChanged = true;
            SetProfitMusicGroupTable();

            base.AddMediaItemsWorkerThreadCompleted(response);
            base.EndBatTest(response);
            // Sortupdate and _isAddComplete are set last, after the base completion and EndBatTest
            // have run.
            Sortupdate = true;
            _isAddComplete = true;
        }

        public override bool RedirectFile(string filePath, bool showPopup, out string redirected)
        {
            // The group table is rebuilt only when the redirect succeeds and the thumbnail view is
            // selected; the base result is returned unchanged.
            bool ret = base.RedirectFile(filePath, showPopup, out redirected);

            if (ret && this.IsThumbnailViewSelected)
                SetProfitMusicGroupTable();

            return ret;
        }

        public ICommand ThumbnailViewItemSelectionChangedCommand
        {
            get
            {
                if (_ThumbnailViewItemSelectionChangedCommand == null)
                {
                    // Created once and always executable; the parameter is either
                    // SelectionChangedEventArgs or an IList of selected groups.
                    _ThumbnailViewItemSelectionChangedCommand = new RelayCommand(ThumbnailViewItemSelectionChangedCommand_Execute,
                        (param) =>
                        {
                            return true;
                        });
                }

                return _ThumbnailViewItemSelectionChangedCommand;
            }
        }
        public void ThumbnailViewItemSelectionChangedCommand_Execute(object sender)
        {
            // Locking this object keeps two selection updates from interleaving their writes to
            // MusicGroupSelectedItems and IsAllSelected.
            lock (this)
            {
                // Group List 가 변경되어 다른 곡을 리찾기 하였을 때 선택된 리스트를 리셋한다.
                if (sender is SelectionChangedEventArgs)
                {
                    SelectionChangedEventArgs e = sender as SelectionChangedEventArgs;
                    if (e.OriginalSource is MultiDragListView)
                    {
                        MultiDragListView multiDragListView = e.OriginalSource as MultiDragListView;
                        if (multiDragListView != null && multiDragListView.SelectedItems != null)
                        {
                            // IsAllSelected follows the list: for example, 5 items with 5 selected
                            // sets it, while 4 selected clears it only if it was set.
                            if (multiDragListView.Items.Count == multiDragListView.SelectedItems.Count)
                            {
                                this.IsAllSelected = true;
                            }
                            else
                            {
                                if (this.IsAllSelected)
                                    this.IsAllSelected = false;
                            }

                            IList selItems = multiDragListView.SelectedItems;
                            if (selItems != null)
                            {
                                // The ListView's own SelectedItems collection is stored, not a
                                // copy, so later selection changes in that list show through
                                // MusicGroupSelectedItems.
                                this.MusicGroupSelectedItems = selItems;
                            }

                            OnThumbnailViewItemsSelectionChanged();
                        }
                    }
                }
                else
                {
                    // A non-event parameter is taken as the selected group list directly. If it is
                    // not an IList, the previous selection is kept but the items are still
                    // refreshed.
                    IList selItems = sender as IList;
                    if (selItems != null)
                    {
                        this.MusicGroupSelectedItems = selItems;
                    }

                    OnThumbnailViewItemsSelectionChanged();
                }
            }

        }

        public ICommand RatingValueChangeCommand
        {
            get
            {
                if (_RatingValueChangeCommand == null)
                {
                    _RatingValueChangeCommand = new RelayCommand(RatingValueChangeCommand_Execute,
                        (param) =>
                        {
                            return true;
                        });
                }

                return _RatingValueChangeCommand;
            }
        }
        public void RatingValueChangeCommand_Execute(object sender)
        {
            // The parameter must be an int; the cast happens outside the try, so any other type
            // throws to the caller.
            int rate = (int)sender;

            try
            {
                if (this.SelectedItem != null)
                {
                    // The row to rate is taken from the Image directly under the mouse, not from
                    // SelectedItem. SelectedItem only has to be non-null.
                    Image image = Mouse.DirectlyOver as Image;

                    if (image != null)
                    {
                        if (image.DataContext != null && image.DataContext is DataRowView)
                        {
                            DataRowView drv = image.DataContext as DataRowView;
                            if (drv != null)
                            {
                                // The rating is written by looking the row up through its
                                // FilePath; exceptions from the lookup or write are logged and
                                // swallowed.
                                SetDataRowValue(drv.Row.Field<string>("FilePath"), "Rating", rate);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                KiesLogger.Log(ex.ToString());
            }
        }

        public ICommand GenreToggleButtonClickedCommand
        {
            get
            {
                if (_genreToggleButtonClickedCommand == null)
                {
                    _genreToggleButtonClickedCommand = new RelayCommand(GenreToggleButtonClickedCommand_Execute,
                        (param) =>
                        {
                            return true;
                        });
                }

                return _genreToggleButtonClickedCommand;
            }
        }
        public void GenreToggleButtonClickedCommand_Execute(object sender)
        {
            RoutedEventArgs e = sender as RoutedEventArgs;
            if (e == null)
            {
                return;
            }

            ToggleButton btn = e.OriginalSource as ToggleButton;
            if (btn == null)
            {
                return;
            }

            // The button's row is recorded before the menu opens, so
            // GenreContextMenuItemSelectedCommand_Execute knows which row to change.
            GenreAndEqualizerTargetItem = btn.DataContext as DataRowView;

            // CheckBox 체크일때
            if (btn.IsChecked ?? false)
            {
                if (btn.ContextMenu != null)
                {
                    btn.ContextMenu.Items.Clear();

                    if (Plugin != null && Plugin.PluginHost != null && Plugin.PluginHost.MetadataManager != null &&
                        Plugin.PluginHost.MetadataManager.GenreManager != null && Plugin.PluginHost.MetadataManager.GenreManager.GenreList != null)
                    {

                        // 체크된 아이템 '✓' 표시
                        string targetGenre = GenreAndEqualizerTargetItem["Genre"] as string;

                        // One menu item is built per genre. The item whose text equals the row's
                        // Genre value is checked, and each item passes its genre string as the
                        // command parameter.
                        foreach (var genre in Plugin.PluginHost.MetadataManager.GenreManager.GenreList)
                        {
                            string genreStr = genre.ToString();

                            MenuItem menuItem = new MenuItem();
                            if (string.Equals(targetGenre, genreStr))
                            {
                                menuItem.IsChecked = true;
                            }
                            menuItem.Header = genreStr;

                            menuItem.Command = this.GenreContextMenuItemSelectedCommand;
                            menuItem.CommandParameter = genreStr;

                            btn.ContextMenu.Items.Add(menuItem);
                        }

                        // The menu opens below the button, shifted by 1 horizontally and 2
                        // vertically. The Closed handler is removed and then added again so it is
                        // never attached twice.
                        btn.ContextMenu.PlacementTarget = btn;
                        btn.ContextMenu.Placement = PlacementMode.Bottom;
                        btn.ContextMenu.VerticalOffset = 2d;
                        btn.ContextMenu.HorizontalOffset = 1d;
                        btn.ContextMenu.Closed -= OnGenreAndEqualizerContextMenuClosed;
                        btn.ContextMenu.Closed += OnGenreAndEqualizerContextMenuClosed;
                        btn.ContextMenu.IsOpen = true;
                    }
                }
            }
        }


        public ICommand EqualizerToggleButtonClickedCommand
        {
            get
            {
                if (_equalizerToggleButtonClickedCommand == null)
                {
                    _equalizerToggleButtonClickedCommand = new RelayCommand(EqualizerToggleButtonClickedCommand_Execute,
                        (param) =>
                        {
                            return true;
                        });
                }

                return _equalizerToggleButtonClickedCommand;
            }
        }
        public void EqualizerToggleButtonClickedCommand_Execute(object sender)
        {
            RoutedEventArgs e = sender as RoutedEventArgs;
            if (e == null)
            {
                return;
            }

            ToggleButton btn = e.OriginalSource as ToggleButton;
            if (btn == null)
            {
                return;
            }

            GenreAndEqualizerTargetItem = btn.DataContext as DataRowView;

            // CheckBox 체크일때
            if (btn.IsChecked??false)
            {
                if (btn.ContextMenu != null)
                {
                    btn.ContextMenu.Items.Clear();

                    if (Plugin != null && Plugin.PluginHost != null && Plugin.PluginHost.MetadataManager != null &&
                        Plugin.PluginHost.MetadataManager.EqualizerList != null)
                    {
                        // 체크된 아이템 '✓' 표시
                        int targetEqualizer = int.Parse(GenreAndEqualizerTargetItem["Equalizer"].ToString());

                        foreach (var equalizer in Plugin.PluginHost.MetadataManager.EqualizerList)
                        {
                            // FindIndex returns the position of the first entry equal to this
                            // name. For example, with three names and a row value of 2, the third
                            // item is checked and passes 2 as its parameter.
                            int findIdx = Plugin.PluginHost.MetadataManager.EqualizerList.FindIndex(findEq=>findEq == equalizer.ToString());

                            MenuItem menuItem = new MenuItem();
                            if(targetEqualizer != -1)
                            {
                                if(targetEqualizer == findIdx)
                                    menuItem.IsChecked = true;
                            }
                            
                            menuItem.Header = equalizer.ToString();

                            menuItem.Command = this.EqualizerContextMenuItemSelectedCommand;
                            menuItem.CommandParameter = findIdx;

                            btn.ContextMenu.Items.Add(menuItem);
                        }

                        btn.ContextMenu.PlacementTarget = btn;
                        btn.ContextMenu.Placement = PlacementMode.Bottom;
                        btn.ContextMenu.VerticalOffset = 2d;
                        btn.ContextMenu.HorizontalOffset = 1d;
                        // The handler is removed and added again, as in the genre menu, so
                        // repeated opening attaches only one handler.
                        btn.ContextMenu.Closed -= OnGenreAndEqualizerContextMenuClosed;
                        btn.ContextMenu.Closed += OnGenreAndEqualizerContextMenuClosed;
                        btn.ContextMenu.IsOpen = true;
                    }
                }
            }
        }

        /// <summary>
        /// When the menu closes, the toggle button is unchecked, the menu is emptied and this
        /// handler detaches itself. The next click builds the menu again from scratch.
        /// </summary>
        private void OnGenreAndEqualizerContextMenuClosed(object sender, RoutedEventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            if (contextMenu != null && contextMenu.PlacementTarget != null)
            {
                ToggleButton toggleBtn = contextMenu.PlacementTarget as ToggleButton;
                if (toggleBtn != null)
                {
                    if (toggleBtn.IsChecked??false)
                    {
                        toggleBtn.IsChecked = false;
                    }
                    contextMenu.Items.Clear();

                    contextMenu.Closed -= OnGenreAndEqualizerContextMenuClosed;
                }
            }
        }

        public ICommand GenreContextMenuItemSelectedCommand
        {
            get
            {
                if (_genreContextMenuItemSelectedCommand == null)
                {
                    _genreContextMenuItemSelectedCommand = new RelayCommand(GenreContextMenuItemSelectedCommand_Execute,
                        (param) =>
                        {
                            return true;
                        });
                }

                return _genreContextMenuItemSelectedCommand;
            }
        }
        public void GenreContextMenuItemSelectedCommand_Execute(object sender)
        {
            // A choice is ignored when no row was recorded or the parameter is not a non-empty
            // string.
            if (GenreAndEqualizerTargetItem != null && !string.IsNullOrEmpty(sender as string))
            {
                string previousGenre = GenreAndEqualizerTargetItem["Genre"] as string;
                // Rows whose current genre is empty are left alone, so this menu only changes an
                // existing genre.
                if (string.IsNullOrEmpty(previousGenre))
                {
                    return;
                }

                if (!previousGenre.Equals(sender as string))
                {
                    // Choosing the genre the row already has writes nothing. For a real change,
                    // ResetMoodFlagIfNeeded runs before the new genre is written.
                    ResetMoodFlagIfNeeded(GenreAndEqualizerTargetItem, sender as string);
                    SetDataRowValue(GenreAndEqualizerTargetItem, "Genre", sender as string);
                }
            }
        }

        public ICommand EqualizerContextMenuItemSelectedCommand
        {
            get
            {
                if (_equalizerContextMenuItemSelectedCommand == null)
                {
                    _equalizerContextMenuItemSelectedCommand = new RelayCommand(EqualizerContextMenuItemSelectedCommandd_Execute,
                        (param) =>
                        {
                            return true;
                        });
                }

                return _equalizerContextMenuItemSelectedCommand;
            }
        }
        public void EqualizerContextMenuItemSelectedCommandd_Execute(object sender)
        {
            // Only int parameters are accepted; they are the list positions that
            // EqualizerToggleButtonClickedCommand_Execute set on each item.
            if (GenreAndEqualizerTargetItem != null && sender is int)
            {
                int previousEqualizer = int.Parse(GenreAndEqualizerTargetItem["Equalizer"].ToString());
                // A row whose stored equalizer is negative is not changed, and a negative new
                // index is ignored as well.
                if (previousEqualizer < 0)
                {
                    return;
                }

                int newEqualizer = (int)sender;
                if (previousEqualizer != newEqualizer)
                {
                    if (newEqualizer < 0)
                    {
                        return;
                    }

                    // The new index is written only when it differs from the stored one.
                    SetDataRowValue(GenreAndEqualizerTargetItem, "Equalizer", newEqualizer);
                }
            }
        }

        public ICommand GenreSelectionCheangedCommand
        {
            get
            {
                if (_GenreSelectionCheangedCommand == null)
                {
                    _GenreSelectionCheangedCommand = new RelayCommand(GenreSelectionCheangedCommand_Execute,
                        (param) =>
                        {
                            return true;
                        });
                }

                return _GenreSelectionCheangedCommand;
            }
        }
        public void GenreSelectionCheangedCommand_Execute(object sender)
        {
            // 인자가 없거나,  선택된 장르정보가 없으면 리턴해버린다
            var e = sender as SelectionChangedEventArgs;
            // Only a selection that added at least one item is handled; clearing a ComboBox
            // selection is ignored.
            if (e == null || e.AddedItems.Count <= 0)
            {
                return;
            }

            ComboBox cb = e.OriginalSource as ComboBox;
            if (cb == null)
            {
                return;
            }

            DataRowView targetDataRowView = cb.DataContext as DataRowView;
            if (targetDataRowView == null)
            {
                return;
            }

            // The first added item's text is written to the ComboBox's row as its Genre, with no
            // comparison against the old value and no mood reset.
            SetDataRowValue(targetDataRowView, "Genre", e.AddedItems[0].ToString());
        }

        public ICommand GenreEditCheangedCommand
        {
            get
            {
                // Created once and always executable; it wraps GenreEditCheangedCommand_Execute.
                if (_GenreEditCheangedCommand == null)
                {
                    _GenreEditCheangedCommand = new RelayCommand(GenreEditCheangedCommand_Execute,
                        (param) =>
                        {
                            return true;
                        });
                }

                return _GenreEditCheangedCommand;
            }
        }

        #endregion
    }
}
