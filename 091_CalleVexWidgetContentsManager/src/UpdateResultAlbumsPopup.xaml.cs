/*
 * Shows album matches for a set of songs, lets the user confirm which matched tracks to apply, and
 * saves the chosen tracks' metadata and artwork on a background thread. The constructor turns each
 * album that has tracks into one list entry, with a searched list and a selected list kept in the
 * same order. It adds one final entry for songs that found no album. Apply starts the save thread,
 * which reads the checked tracks from the list box on the UI thread and maps each back to its
 * album and song. It then updates the album selection, the file info and the database, and closes
 * the popup through the dispatcher. The remaining handlers clamp resizable grid columns to their
 * configured bounds and handle mouse-wheel scrolling.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Threading;

using System.Collections;
using System.Collections.ObjectModel;

using System.Data;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.Media;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Interaction logic for UpdateResultAlbumsPopup.xaml
    /// </summary>
    public partial class UpdateResultAlbumsPopup : UserControl
    {
        private readonly MediaFileManager _mediaFileManager = ContentsManagerData.FileInfoManager;

        #region PrivateValue

        /// <summary>
        /// Songs whose SongID is compared with a checked track's TrackId during the save.
        /// </summary>
        ArrayList _musicInfoList;
        /// <summary>
        /// Songs that found no album; they are shown as the last list entry and are never saved.
        /// </summary>
        ArrayList _notFindList;
        /// <summary>
        /// Albums in the caller's order; rows come only from albums whose Tracks is not null, so a
        /// row number and an album index can differ (see GetAlbumIndex).
        /// </summary>
        ArrayList _albumInfoList;

        /// <summary>
        /// Set only once Apply is pressed; Close aborts it if present.
        /// </summary>
        Thread _saveThread;

        #endregion

        public MessageBoxResult DlgResult { get; set; }

        /// <summary>
        /// Decides whether artwork images are downloaded during the save, and is copied into each
        /// album entry.
        /// </summary>
        public bool IsUseAMGArtwork { get; set; }
        public ObservableCollection<GetMusicsInfoData> ItemsSource { get; set; }


        public UpdateResultAlbumsPopup(bool isUseArtwork, ArrayList musicInfoList, ArrayList notFindList, ArrayList albumInfoList)
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(UpdateResultAlbumsPopup_Loaded);

            IsUseAMGArtwork = isUseArtwork;

            _musicInfoList = musicInfoList;
            _notFindList = notFindList;
            _albumInfoList = albumInfoList;

            ObservableCollection<GetMusicsInfoData> collect = new ObservableCollection<GetMusicsInfoData>();

            // Any exception here is swallowed, leaving ItemsSource with whatever entries were
            // added before it.
            try
            {
                // One entry per album with tracks; for example, albums [A, null, C] produce
                // entries for A and C only.
                for (int nAlbumIndex = 0; nAlbumIndex < albumInfoList.Count; nAlbumIndex++)
                {
                    AlbumInfo albumInfo = (AlbumInfo)albumInfoList[nAlbumIndex];

                    GetMusicsInfoData getTracksInfo = new GetMusicsInfoData();

                    if (albumInfo != null && albumInfo.Tracks != null)
                    {
                        for (int nSongIndex = 0; nSongIndex < albumInfo.Tracks.Count; nSongIndex++)
                        {
                            TrackInfo trackInfo = (TrackInfo)albumInfo.Tracks[nSongIndex];

                            // Track numbers are one-based display text, so the third track shows
                            // "3".
                            SelectedMusicsInfo searchedMusicInfo = new SelectedMusicsInfo(true, true, string.Format("{0}", 1 + nSongIndex), trackInfo.Title, trackInfo.ArtistName, true);
                            getTracksInfo.searchedMusics.Add(searchedMusicInfo);

                           
                            // Only matched tracks carry a TrackId, which the save later compares
                            // with SongID.
                            if (trackInfo.IsMatched)
                            {
                                searchedMusicInfo.TrackId = trackInfo.TrackId;
                                getTracksInfo.selectedMusics.Add(searchedMusicInfo);
                            }
                            else
                            {
                                // An empty placeholder keeps selectedMusics the same length and
                                // order as searchedMusics.
                                getTracksInfo.selectedMusics.Add(new SelectedMusicsInfo());
                            }
                        }

                        getTracksInfo.AlbumArtwork = albumInfo.ImageUrl;
                        getTracksInfo.AlbumName = albumInfo.Title;
                        getTracksInfo.ArtistName = albumInfo.Performer;
                        getTracksInfo.ReleseDate = getTracksInfo.ReleseDate;
                        getTracksInfo.IsUseArtwork = IsUseAMGArtwork;
                                                                       
                        collect.Add(getTracksInfo);
                    }

                }

                // 못찾은 곡
                GetMusicsInfoData notFindTrackInfo = new GetMusicsInfoData();

                // All songs that found no album are gathered into a single entry marked as not
                // searched.
                for (int nSongIndex = 0; nSongIndex < notFindList.Count; nSongIndex++)
                {
                    MusicInfo musicInfo = (MusicInfo)notFindList[nSongIndex];

                    SelectedMusicsInfo searchedMusicInfo = new SelectedMusicsInfo(false, false, musicInfo.TrackNo.ToString(), musicInfo.Title, musicInfo.Artist, false);
                    notFindTrackInfo.selectedMusics.Add(searchedMusicInfo);
                    notFindTrackInfo.IsSearched = false;

                }
                // The not-found entry goes last, and only when it holds at least one song.
                if (notFindTrackInfo.selectedMusics.Count > 0)
                {
                    collect.Add(notFindTrackInfo);
                }
            }
            catch (Exception)
            {
            }


            this.ItemsSource = collect;
        }

        private void UpdateResultAlbumsPopup_Loaded(object sender, RoutedEventArgs e)
        {
            ui_mainlistBox.ItemsSource = ItemsSource;
        }

        private void ui_btnApply_Click(object sender, RoutedEventArgs e)
        {
            ui_cpnAllAni.WaitMessage = Common.Resources.Res.CTM_AMGSave;
            // Shows the wait overlay with the saving message while the thread runs.
            ui_grdAllAni.Visibility = System.Windows.Visibility.Visible;

            DlgResult = System.Windows.MessageBoxResult.OK;

            // Disabled so a second click cannot start another save thread.
            ui_btnApply.IsEnabled = false;

            _saveThread = new Thread(new ThreadStart(SaveSelectedData));
            // A background thread does not keep the process alive if the window closes first.
            _saveThread.IsBackground = true;
            // The apartment state must be set before Start.
            _saveThread.SetApartmentState(ApartmentState.STA);
            _saveThread.Start();
        }

        private void SaveSelectedData()
        {
            // Parallel lists: entry k pairs an album index with a _musicInfoList index.
            ArrayList selectAlbumList = new ArrayList();
            ArrayList selectInfoList = new ArrayList();

            MusicInfo musicInfo = null;

            int nIndex;
            int SelectId;

            try
            {
                // Invoke blocks this thread until the UI thread has read the list box, so both
                // lists are complete before the save loop starts.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(
                    () =>
                    {
                        // Albums without tracks produced no row, so the list box row index is
                        // mapped back to its index in _albumInfoList.
                        for (nIndex = 0; nIndex < ui_mainlistBox.Items.Count; nIndex++)
                        {
                            ObservableCollection<SelectedMusicsInfo> selMusics = (ui_mainlistBox.Items[nIndex] as GetMusicsInfoData).selectedMusics;

                            for (int nIndexInner = 0; nIndexInner < selMusics.Count; nIndexInner++)
                            {
                                SelectedMusicsInfo track = selMusics[nIndexInner];
                                if (track.IsChecked)
                                {
                                    // Linear search: the first song whose SongID equals the
                                    // track's TrackId wins, and a checked track with no such song
                                    // is skipped.
                                    for (int nInfo = 0; nInfo < _musicInfoList.Count; nInfo++)
                                    {
                                        musicInfo = (MusicInfo)_musicInfoList[nInfo];

                                        if (musicInfo.SongID == track.TrackId)
                                        {
                                            selectAlbumList.Add(GetAlbumIndex(nIndex));
                                            selectInfoList.Add(nInfo);

                                            break;
                                        }
                                    }
                                }
                            }

                        }
                    }
                    ));

                // Runs on the save thread, updating one song per pair in turn.
                for (int nAlbum = 0; nAlbum < selectAlbumList.Count; nAlbum++)
                {
                    nIndex = (int)selectAlbumList[nAlbum];
                    SelectId = (int)selectInfoList[nAlbum];

                    //DB수정하기  
                    musicInfo = (MusicInfo)_musicInfoList[SelectId];

                    ((AlbumInfo)_albumInfoList[nIndex]).SelectTrack = musicInfo.TrackNo;
                    // SelectTrack is set first; musicInfo is passed by ref, so the call may update
                    // or replace it, and every later step uses what it holds afterward.
                    AMGCommunicatorEx.Instance.SetMusicInfoMainAlbum((AlbumInfo)_albumInfoList[nIndex], ref musicInfo);

                    // Artwork is fetched only when enabled, not already loaded, and a path is
                    // known; the same rule repeats for the album-artist and artist images.
                    if (IsUseAMGArtwork && musicInfo.AlbumArtBuffer == null && musicInfo.AlbumArtPath != null && musicInfo.AlbumArtPath != "")
                    {
                        musicInfo.AlbumArtBuffer = AMGCommunicatorEx.Instance.GetImgLoad(musicInfo.AlbumArtPath);
                    }

                    // AlbumArtist용 찾기 
                    if (IsUseAMGArtwork && musicInfo.AlbumArtistArtBuffer == null && musicInfo.AlbumArtistArtPath != null && musicInfo.AlbumArtistArtPath != "")
                    {
                        musicInfo.AlbumArtistArtBuffer = AMGCommunicatorEx.Instance.GetImgLoad(musicInfo.AlbumArtistArtPath);
                    }

                    // 아티스트용 찾기 
                    if (IsUseAMGArtwork && musicInfo.ArtistArtBuffer == null && musicInfo.ArtistArtPath != null && musicInfo.ArtistArtPath != "")
                    {
                        musicInfo.ArtistArtBuffer = AMGCommunicatorEx.Instance.GetImgLoad(musicInfo.ArtistArtPath);
                    }

                    // Hands the updated info to the file manager, then adds it to the database and
                    // refreshes the music table.
                    _mediaFileManager.SetMusicInfo(musicInfo, false, false);
                    // DB 갱신 
                    DBManager.Instance.AddMusic(musicInfo, true, IsUseAMGArtwork);
                    DBManager.Instance.UpdateTable(DBManager._tableEnum.MUSIC);
                }
            }
            catch (Exception)
            {
            }

            // Reached after success or after a swallowed exception; Close touches UI elements, so
            // it is sent to the UI thread.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(
               () =>
               {
                   Close();
               }
             ));
        }

        /// <summary>
        /// Counts only albums with non-null Tracks, the same ones the constructor made into rows.
        /// Example: for albums [A, B with null Tracks, C] and row 1, A lowers nRow to 0, B is
        /// skipped, and C returns 2. A row past the last such album, such as the not-found entry,
        /// returns -1.
        /// </summary>
        private int GetAlbumIndex(int nRow)
        {
            for (int i = 0; i < _albumInfoList.Count; i++)
            {
                AlbumInfo albumInfo = (AlbumInfo)_albumInfoList[i];
                if (albumInfo != null && albumInfo.Tracks != null)
                {
                    if (nRow == 0) return i;
                    nRow--;
                }
            }
            return -1;
        }

        private void ui_btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Records Cancel; Close still stops a save thread if Apply had started one.
            DlgResult = System.Windows.MessageBoxResult.Cancel;
            Close();
        }

        /// <summary>
        /// Stops the save thread and closes the parent SubFrame.
        /// </summary>
        public new void Close()
        {
            if (_saveThread != null)
            {
                // Abort raises ThreadAbortException in the save thread, and Join waits until that
                // thread has ended.
                _saveThread.Abort();
                _saveThread.Join();
            }

            // The hosting frame is read from an attached property on this control; without one,
            // nothing more happens.
            SubFrame parentFrame = (SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);

            if (parentFrame != null)
            {
                parentFrame.Close();
            }
        }

        private void ui_mainlistBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // To scroll list in list box within update album view easily
            ScrollViewer scroll = (ScrollViewer)CalleVex.Common.Util.VisualTreeSearch.GetDescendantByType(ui_mainlistBox, typeof(ScrollViewer));
            if (scroll != null)
                scroll.ScrollToVerticalOffset(scroll.VerticalOffset - e.Delta);
        }

        #region Methods for resize list view width

        private void ui_lsvSelectedMusicInfo_Loaded(object sender, RoutedEventArgs e)
        {
            ListView lsv = sender as ListView;
            // Column width hooks are attached when each inner ListView loads and removed on
            // unload, so handlers do not outlive the view.
            RegisterChildEvent(lsv);
        }

        private void ui_lsvSelectedMusicInfo_Unloaded(object sender, RoutedEventArgs e)
        {
            ListView lsv = sender as ListView;
            UnRegisterChildEvent(lsv);
        }

        private void ui_lsvSearchedMusicInfo_Loaded(object sender, RoutedEventArgs e)
        {
            ListView lsv = sender as ListView;
            RegisterChildEvent(lsv);
        }

        private void ui_lsvSearchedMusicInfo_Unloaded(object sender, RoutedEventArgs e)
        {
            ListView lsv = sender as ListView;
            UnRegisterChildEvent(lsv);
        }

        /// <summary>
        /// Walks the visual tree under sender depth-first and gives the column of each header Thumb
        /// a width-change handler.
        /// </summary>
        private void RegisterChildEvent(DependencyObject sender)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(sender); ++i)
            {
                Visual child = VisualTreeHelper.GetChild(sender, i) as Visual;
                if (child is System.Windows.Controls.Primitives.Thumb)
                {
                    GridViewColumn gvc = FindParentColumn(child);
                    // Thumbs with no GridViewColumnHeader above them, such as scroll-bar thumbs,
                    // yield null and are skipped along with their subtree.
                    if (gvc == null) continue;
                    System.ComponentModel.DependencyPropertyDescriptor
                        .FromProperty(GridViewColumn.WidthProperty, typeof(GridViewColumn))
                        .AddValueChanged(gvc, GridColumnWidthChanged);
                }
                RegisterChildEvent(child);
            }
        }

        /// <summary>
        /// Mirrors RegisterChildEvent, removing the same handler from the same columns.
        /// </summary>
        private void UnRegisterChildEvent(DependencyObject sender)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(sender); ++i)
            {
                Visual child = VisualTreeHelper.GetChild(sender, i) as Visual;
                if (child is System.Windows.Controls.Primitives.Thumb)
                {
                    GridViewColumn gvc = FindParentColumn(child);
                    if (gvc == null) continue;
                    System.ComponentModel.DependencyPropertyDescriptor
                        .FromProperty(GridViewColumn.WidthProperty, typeof(GridViewColumn))
                        .RemoveValueChanged(gvc, GridColumnWidthChanged);
                }
                UnRegisterChildEvent(child);
            }
        }

        void GridColumnWidthChanged(object sender, EventArgs e)
        {
            GridViewColumn gvc = sender as GridViewColumn;

            // Fixed columns are left untouched; only columns marked as custom are clamped.
            if (CustomListViewColumn.IsFixedColumn(gvc))
            {
                return;
            }

            if (CustomListViewColumn.IsCustomListViewColumn(gvc))
            {
                SetRangeColumnToBounds(gvc);
            }
        }

        /// <summary>
        /// Clamps the column to its optional minimum and maximum widths and returns the change.
        /// Example: with min 50 and max 200, an actual width of 30 sets Width to 50 and returns 20;
        /// an actual width of 250 gives 200 and returns -50.
        /// </summary>
        private double SetRangeColumnToBounds(GridViewColumn column)
        {
            if (column == null) return 0d;
            double oldWidth = column.ActualWidth;
            double? minWidth = CustomListViewColumn.GetMinWidth(column);
            double? maxWidth = CustomListViewColumn.GetMaxWidth(column);
            // A lifted comparison with a null bound is false, so a missing bound never applies.
            if (minWidth > oldWidth && minWidth != null)
            {
                column.Width = (double)minWidth;
            }
            else if (maxWidth < oldWidth && maxWidth != null)
            {
                column.Width = (double)maxWidth;
            }
            else
                column.Width = oldWidth;
            // Returns 0 in the in-range case, where Width was set to its own ActualWidth, fixing
            // any auto width.
            return (double)(column.Width - oldWidth);
        }

        /// <summary>
        /// Climbs visual parents until a GridViewColumnHeader is met and returns its column;
        /// reaching the root gives null.
        /// </summary>
        private GridViewColumn FindParentColumn(DependencyObject element)
        {
            if (element == null) return null;
            while (element != null)
            {
                if (element is System.Windows.Controls.GridViewColumnHeader)
                    return ((GridViewColumnHeader)element).Column;
                element = VisualTreeHelper.GetParent(element);
            }
            return null;
        }

        #endregion
    }
}
