/*
 * Builds and maintains the album, artist and genre cover collections of a WPF music manager from
 * the current music table, runs background metadata updates, deletes selected tracks and switches
 * between the track and cover layouts. Cover collections are built lazily from a filtered
 * DataView. GetThumbnailInfo recounts each cover's songs, albums, artist and artwork, and it is
 * also used to recount a cover when a track row is removed. An update marks MainWnd busy and
 * disables scanning, gathers eligible rows on a background thread and hands them to an
 * AMGDataLoadThread. That loader's progress, cancel and completion handlers report through the
 * dispatcher and re-enable the UI at the end. _prevSortType, the cached cover collections,
 * _AMGLoder and the saved track selection index are the state these methods share.
 */
#pragma warning disable 1591

namespace CalleVex.Widget.ContentsManager
{
    using System;
    using CalleVex.Common.Util;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;

    using CalleVex.Media;
    using CalleVex.Common;
    using CalleVex.Common.Data;
    using CalleVex.Common.Resources;
    using CalleVex.UI;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;

    using Xceed.Wpf.DataGrid;
    using DataRow = System.Data.DataRow;

    public partial class MusicManagerEx : UserControl
    {
        #region AlbumCover
        /// <summary>
        /// Attached by GenerateCoverViewItems to each collection it builds, so every add or remove
        /// recomputes the coverflow horizontal scroll bar for that collection.
        /// </summary>
        private void CoverViewItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObservableCollection<CoverViewItem> collItems = sender as ObservableCollection<CoverViewItem>;
            UpdateCoverflowHorizontalScrollBarInfo(collItems);
        }
        #endregion

        #region ArtistCover
        /// <summary>
        /// Built once, from the playlist selected at first read, and cached after that. If
        /// GenerateCoverViewItems returns null, the field stays null and the next read tries again.
        /// </summary>
        public ObservableCollection<CoverViewItem> ArtistCoverViewItems
        {
            get
            {
                if (_artistCoverViewItems == null)
                {
                    PlayListProperty currentSelectedPlayList = this.ui_ucLibraryArea.CurrentSelectedPlayList;
                    _artistCoverViewItems = this.GenerateCoverViewItems(MusicCoverViewType.Artist, currentSelectedPlayList);
                }

                return _artistCoverViewItems;
            }
        }
        #endregion

        #region GenreCover
        /// <summary>
        /// Lazy and cached like ArtistCoverViewItems, but built by the genre column.
        /// </summary>
        public ObservableCollection<CoverViewItem> GenreCoverViewItems
        {
            get
            {
                if (_genreCoverViewItems == null)
                {
                    PlayListProperty currentSelectedPlayList = this.ui_ucLibraryArea.CurrentSelectedPlayList;
                    _genreCoverViewItems = this.GenerateCoverViewItems(MusicCoverViewType.Genre, currentSelectedPlayList);
                }

                return _genreCoverViewItems;
            }
        }
        #endregion

        public XceedGridDragSourceAdvisor ListDragSourceAdvisor
        {
            get { return _listDragSourceAdvisor; }
        }

        public XceedGridDropTargetAdvisor ListDragTargetAdvisor
        {
            get { return _listDragTargetAdvisor; }
        }


        /// <summary>
        /// Produces one CoverViewItem per distinct value of the category column among the filtered
        /// rows. For example, managed rows with Album values A, A and B give two items. Returns
        /// null when there is no music table. Exceptions are swallowed, so the caller gets null if
        /// one happens before the collection exists, or the items added so far if it happens later.
        /// </summary>
        private ObservableCollection<CoverViewItem> GenerateCoverViewItems(MusicCoverViewType musicCoverViewType, PlayListProperty playListInfo)
        {
            if (CurrentMusicTable == null)
            {
                return null;
            }

            ObservableCollection<CoverViewItem> resultSet = null;

            try
            {
                // A separate DataView is used so that the table's DefaultView filter, which the
                // search path reads, is not changed here.
                DataView currentMusicDataView = new DataView(CurrentMusicTable);
                // Filter precedence: while searching, the default view's current filter; otherwise
                // the smart filter string if it is non-empty; otherwise only managed rows.
                currentMusicDataView.RowFilter = _isSearching ? CurrentMusicTable.DefaultView.RowFilter : ((!string.IsNullOrEmpty(_smartFilterString)) ? _smartFilterString : "IsManaged = true");

                string coverCategoryName = GetMusicCoverCategoryName(musicCoverViewType);
                // ToTable with distinct set to true and a single column gives only the unique
                // cover names. All per-cover figures are computed later by GetThumbnailInfo
                // against the whole table.
                DataTable currentMusicDataViewInfo = currentMusicDataView.ToTable(true, new string[] { coverCategoryName });

                try
                {
                    currentMusicDataView.RowFilter = null;
                }
                catch (InvalidOperationException) { }

                resultSet = new ObservableCollection<CoverViewItem>();
                // The handler is subscribed before the loop, so the scroll bar info follows every
                // item as it is added.
                resultSet.CollectionChanged += CoverViewItems_CollectionChanged;

                // ToTable's distinct test is case-sensitive, so both "Rock" and "rock" can arrive
                // here. AddToCollectionIfNotExist keeps only the first of them.
                foreach (DataRow source in currentMusicDataViewInfo.Rows)
                {
                    AddToCollectionIfNotExist(musicCoverViewType, source, resultSet, playListInfo);
                }
                // Setting this to Track makes the next GetThumbnailInfo call for any category run
                // its pre-sort again.
                _prevSortType = MusicCoverViewType.Track;
            }
            catch (Exception)
            {
            }
            return resultSet;
        }


        public void MoveOrUpdateCoverViewItemCollection(SelectedCoverViewType musicCoverViewType, string oldCoverName, string moveCoverName)
        {
            ObservableCollection<CoverViewItem> itemCollection = null;

           

            // Reading AlbumCoverViewItems, ArtistCoverViewItems or GenreCoverViewItems builds that
            // collection if it has not been built yet.
            if (musicCoverViewType == SelectedCoverViewType.Ablum)
            {
                itemCollection = AlbumCoverViewItems;
            }
            else if (musicCoverViewType == SelectedCoverViewType.Artist)
            {
                itemCollection = ArtistCoverViewItems;
            }
            else if (musicCoverViewType == SelectedCoverViewType.Genre)
            {
                itemCollection = GenreCoverViewItems;
            }

            // Both names are uppercased before comparing, so "abba" finds a cover named "ABBA".
            CoverViewItem oldCoverViewItem = itemCollection.FirstOrDefault<CoverViewItem>(cvi => cvi.CoverName.ToUpper() == oldCoverName.ToUpper());
            CoverViewItem moveCoverViewItem = itemCollection.FirstOrDefault<CoverViewItem>(cvi => cvi.CoverName.ToUpper() == moveCoverName.ToUpper());
            PlayListProperty plpInfo = ui_ucLibraryArea.CurrentSelectedPlayList;
        }

        /// <summary>
        /// Pushes count changes straight into the wrap view's generated ListBoxItem by finding the
        /// named TextBlocks inside it. It returns early if the item has no container, for example
        /// when it has not been generated. Only AlbumCountVal and MusicCountVal are handled, and
        /// the text comes from the AlbumCount and MusicCount properties.
        /// </summary>
        private void CoverViewItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CoverViewItem changedItem = sender as CoverViewItem;
            if (changedItem == null)
            {
                return;
            }

            ListBoxItem lbxitem = this.ui_lbxCoverWrapView.ItemContainerGenerator.ContainerFromItem(changedItem) as ListBoxItem;
            if (lbxitem == null)
            {
                return;
            }

            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (e.PropertyName == "AlbumCountVal")
                {
                    TextBlock albumCount = VisualTreeSearch.GetDescendantByName(lbxitem, "ui_txtAlbumCnt") as TextBlock;
                    albumCount.Text = changedItem.AlbumCount;
                }
                else if (e.PropertyName == "MusicCountVal")
                {
                    TextBlock songCount = VisualTreeSearch.GetDescendantByName(lbxitem, "ui_txtSongCnt") as TextBlock;
                    songCount.Text = changedItem.MusicCount;
                }
            }
            ));
        }

        /// <summary>
        /// Adds a cover only if no cover with the same name, ignoring case, is already present.
        /// Counts, artist and artwork are filled through the playlist overload of GetThumbnailInfo.
        /// Because each check scans the whole collection, building n covers takes on the order of n
        /// squared name comparisons.
        /// </summary>
        private void AddToCollectionIfNotExist(MusicCoverViewType musicCoverViewType, DataRow item, ObservableCollection<CoverViewItem> resultSet, PlayListProperty playListInfo)
        {
            string coverCategoryName = GetMusicCoverCategoryName(musicCoverViewType);
            // A DBNull cell turns into an empty string through ToString, so all rows without a
            // value in this column share one cover with an empty name.
            string coverName = item[coverCategoryName].ToString();

            if (IsAlreadyExistCoverName(resultSet, coverName))
            {
                return;
            }

            int nAlbumCount = 0;
            int nSongCount = 0;
            string albumArtis = "";
            byte[] artWork = null;
            GetThumbnailInfo(coverName, musicCoverViewType, ref albumArtis, ref artWork, ref nSongCount, ref nAlbumCount, playListInfo);

            // GetThumbnailInfo sets the genre image only when some rows match. Assigning it here
            // gives genre covers their image even when the filter matched nothing.
            if (musicCoverViewType == MusicCoverViewType.Genre)
            {
                artWork = MusicInfoPopup.GetGenreImage(coverName);
            }

            // The Add goes through the dispatcher, so the CollectionChanged handler and any bound
            // list update on the UI thread.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                resultSet.Add(new CoverViewItem(coverName, albumArtis, nAlbumCount, nSongCount, musicCoverViewType, artWork, this, playListInfo));                                  
            }
            ));
        }

        /// <summary>
        /// Takes a track row being removed and updates all three cover collections on the UI
        /// thread. The row must still have an Original version, because the recount reads its NID
        /// from that version.
        /// </summary>
        public void RemoveOrUpdateCoverViewItemCollection(DataRow item)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                RemoveOrUpdateCoverViewItemCollection(MusicCoverViewType.Album, item, AlbumCoverViewItems);
                RemoveOrUpdateCoverViewItemCollection(MusicCoverViewType.Artist, item, ArtistCoverViewItems);
                RemoveOrUpdateCoverViewItemCollection(MusicCoverViewType.Genre, item, GenreCoverViewItems);
            }
            ));
        }

        /// <summary>
        /// If the matching cover has one song or fewer, the row was its last track and the cover is
        /// removed. Otherwise the cover is recounted without that row. For example, cover "X" with
        /// 3 songs and a removed row with NID 42 uses the filter "Album='X' AND NID &lt;&gt; 42 AND
        /// IsManaged = true", which finds 2 rows, so MusicCountVal becomes 2. Nothing happens if no
        /// cover matches.
        /// </summary>
        private void RemoveOrUpdateCoverViewItemCollection(MusicCoverViewType musicCoverViewType, DataRow item, ObservableCollection<CoverViewItem> resultSet)
        {
            string coverCategoryName = GetMusicCoverCategoryName(musicCoverViewType);
            string coverName = item[coverCategoryName].ToString();

            CoverViewItem selectedCV = resultSet.FirstOrDefault<CoverViewItem>(cvi => cvi.CoverName.ToUpper() == coverName.ToUpper());
            if (selectedCV == null)
            {
                return;
            }

            string albumArtis = "";
            int nAlbumCount = 0;
            int nSongCount = 0;
            byte[] artWork = null;

            // The string overload of GetThumbnailInfo clears its ref parameters first, so on the
            // recount path these copied values are replaced.
            albumArtis = selectedCV.AlbumArtis;
            nAlbumCount = selectedCV.AlbumCountVal;
            nSongCount = selectedCV.MusicCountVal;
            artWork = selectedCV.ArtWork;

            if (selectedCV.MusicCountVal <= 1)
            {
                // When this runs inside the public overload's dispatcher callback, Invoke is
                // already on the dispatcher thread and runs the delegate directly.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        resultSet.Remove(selectedCV);
                    }
                    ));
            }
            else
            {
                string strWhereClause = String.Empty;
                // User-defined and auto-group playlists narrow the recount with the smart filter.
                // Other playlist types count only managed rows, as the playlist overload of
                // GetThumbnailInfo does.
                if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.UserDefined_Playlist ||
					ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.AutoGroup_Playlist)
				{

					// The cover name is passed through the quote-escaping helper before it is
					// embedded between single quotes in the filter expression.
					strWhereClause = string.Format("{0}='{1}' AND NID <> {2} AND {3}", coverCategoryName, ContentsManagerData.EscapeSinglequotationMark(coverName), item["NID", DataRowVersion.Original], SmartFilterString);
                }
                else
                {
                    strWhereClause = string.Format("{0}='{1}' AND NID <> {2} AND {3}", coverCategoryName, ContentsManagerData.EscapeSinglequotationMark(coverName), item["NID", DataRowVersion.Original], "IsManaged = true");
                }

                GetThumbnailInfo(coverName, musicCoverViewType, ref albumArtis, ref artWork, ref nSongCount, ref nAlbumCount, strWhereClause);

                // The existing item is updated in place rather than replaced, so its position and
                // selection in the bound list are kept.
                selectedCV.AlbumArtis = albumArtis;
                selectedCV.AlbumCountVal = nAlbumCount;
                selectedCV.ArtWork = artWork;
                selectedCV.MusicCountVal = nSongCount;
            }
        }

        private void RemoveCoverviewItemExcludeCurrentView(string coverCategoryName, string coverName, long dbNID)
        {
        }

        /// <summary>
        /// Case-insensitive linear search that compares lowercased names. orgCoverName must not be
        /// null.
        /// </summary>
        private bool IsAlreadyExistCoverName(ObservableCollection<CoverViewItem> resultSet, string orgCoverName)
        {
            foreach (CoverViewItem cvItem in resultSet)
            {
                if (orgCoverName.ToLower().Equals(cvItem.CoverName.ToLower()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the filter from the playlist type and delegates to the string overload. For
        /// example, cover "Jazz" in a library playlist gives "Genre='Jazz' AND IsManaged = true".
        /// playListInfo must not be null, and its PlayListType is compared as an int.
        /// </summary>
        private void GetThumbnailInfo(string coverName, MusicCoverViewType musicCoverViewType, ref string albumArtist, ref byte[] artwork, ref int songCount, ref int albumCount, PlayListProperty playListInfo)
        {
            string coverCategoryName = GetMusicCoverCategoryName(musicCoverViewType);
            string strWhereClause = string.Empty;

            if (playListInfo.PlayListType == (int)PlayListProperty.EPlayListType.UserDefined_Playlist ||
				playListInfo.PlayListType == (int)PlayListProperty.EPlayListType.AutoGroup_Playlist)
			{
                strWhereClause = string.Format("{0}='{1}' AND {2}", coverCategoryName, ContentsManagerData.EscapeSinglequotationMark(coverName), SmartFilterString);
            }
            else
            {
                strWhereClause = string.Format("{0}='{1}' AND {2}", coverCategoryName, ContentsManagerData.EscapeSinglequotationMark(coverName), "IsManaged = true");
            }

            GetThumbnailInfo(coverName, musicCoverViewType, ref albumArtist, ref artwork, ref songCount, ref albumCount, strWhereClause);
        }

        /// <summary>
        /// Collects the distinct album names, in first-seen order, among rows matching the filter.
        /// The list stays empty for the Album view and is null when there is no music table.
        /// Deduplication uses IndexOf, which is case-sensitive.
        /// </summary>
        private IList<string> GetThumbnailAlbumNameList(MusicCoverViewType musicCoverViewType, string filter)
        {
            IList<string> albumList = new List<string>();
            DataRow[] returnTable = null;

            try
            {
                if (CurrentMusicTable == null)
                {
                    return null;
                }

                returnTable = CurrentMusicTable.Select(filter);
            }
            catch (InvalidOperationException)
            { }


            if (returnTable.Length > 0)
            {
                foreach (DataRow item in returnTable)
                {
                    if (musicCoverViewType != MusicCoverViewType.Album)
                    {
                        string strAlbum = item["Album"].ToString();
                        int posAlbum = albumList.IndexOf(strAlbum);
                        if (posAlbum < 0)
                        {
                            albumList.Add(item["Album"].ToString());
                        }
                    }
                }
            }

            return albumList;
        }

        /// <summary>
        /// Resets every output and selects the rows that match the filter. songCount is the number
        /// of matching rows. artwork is the first byte-array AlbumArt found, or the genre image for
        /// genres. albumArtist is the first non-empty Artist. albumCount is the number of distinct
        /// albums, which is not tracked in the Album view. For example, an artist filter matching 5
        /// rows on albums A, A and B gives songCount 5 and albumCount 2.
        /// </summary>
        private IList<string> GetThumbnailInfo(string coverName, MusicCoverViewType musicCoverViewType, ref string albumArtist, ref byte[] artwork, ref int songCount, ref int albumCount, string filter)
        {
            albumArtist = "";
            songCount = 0;
            albumCount = 0;
            artwork = null;
            Boolean isDecisionAlbumArtist = false;
            IList<string> albumList = new List<string>();
            DataRow[] returnTable = null;

            // 소팅 정렬조건이 변경될 경우 순서보장이 되지 않던 문제가 발견되어 조건문을 섬세하게 제어함
            if (musicCoverViewType == MusicCoverViewType.Album &&
                _prevSortType != MusicCoverViewType.Album)
            {
                // The sorted result is discarded. _prevSortType makes each category's pre-sort run
                // only once in a row, until GenerateCoverViewItems resets it to Track.
                CurrentMusicTable.Select(null, "Album"); // sorting for performance
                _prevSortType = MusicCoverViewType.Album;
            }
            else if (musicCoverViewType == MusicCoverViewType.Artist && _prevSortType != MusicCoverViewType.Artist)
            {
                CurrentMusicTable.Select(null, "Artist");  // sorting for performance
                _prevSortType = MusicCoverViewType.Artist;
            }
            else if (musicCoverViewType == MusicCoverViewType.Genre && _prevSortType != MusicCoverViewType.Genre)
            {
                CurrentMusicTable.Select(null, "Genre");  // sorting for performance
                _prevSortType = MusicCoverViewType.Genre;
            }

            try
            {
                returnTable = CurrentMusicTable.Select(filter);
            }
            catch (InvalidOperationException) { }

            if (returnTable.Length > 0)
            {
                // Every matching row is counted, even when the loop below stops early.
                songCount = returnTable.Length;

                if (musicCoverViewType == MusicCoverViewType.Genre)
                {
                    artwork = MusicInfoPopup.GetGenreImage(coverName);
                }

                foreach (DataRow item in returnTable)
                {
                    // DB에서 가지고온 AlbumArt는 현재 View와 관계없이 값이 존재
                    if (artwork == null)
                    {
                        if (musicCoverViewType != MusicCoverViewType.Genre)
                        {
                            string strAlbumArt = "AlbumArt";
                            // The indexer returns DBNull rather than null for an empty cell. The
                            // as-cast then gives null, artwork stays null, and the next row is
                            // tried.
                            if (item[strAlbumArt] != null)
                            {
                                artwork = item[strAlbumArt] as byte[];
                            }
                        }
                    }

                    // The first matching row, in Select's returned order, with a non-empty Artist
                    // decides the displayed artist.
                    if (!isDecisionAlbumArtist) // FirstAlbumArtist를 찾지 못했을 경우
                    {
                        if (!string.IsNullOrEmpty(item["Artist"].ToString()))
                        {
                            albumArtist = item["Artist"].ToString();
                            isDecisionAlbumArtist = true;
                        }
                    }
                    // Album names are deduplicated case-sensitively, so "Live" and "live" count as
                    // two albums.
                    if (musicCoverViewType != MusicCoverViewType.Album)
                    {
                        string strAlbum = item["Album"].ToString();
                        int posAlbum = albumList.IndexOf(strAlbum);
                        if (posAlbum < 0)
                        {
                            albumList.Add(item["Album"].ToString());
                        }
                    }
                    else if (artwork != null)
                    {
                        // In the Album view, no album list is kept, so the loop stops as soon as
                        // both artwork and artist are known.
                        if (isDecisionAlbumArtist)
                        {
                            break;
                        }
                    }
                }
            }

            // In the Album view the list is never filled, so albumCount is 0 there.
            albumCount = albumList.Count;
            return albumList;
        }

        /// <summary>
        /// Looks up rows of AllMusic whose category column equals the cleaned cover name. Returns
        /// the first such row's field cast to a byte array, which is null when the value is not a
        /// byte array, or null when no row matches.
        /// </summary>
        private object GetCoverField(string coverName, string fieldName, MusicCoverViewType musicCoverViewType)
        {
            string coverCategory = GetMusicCoverCategoryName(musicCoverViewType);
            string clearCoverName = CalleVex.Common.Data.DBManager.Instance.Make_GoodSQLStatement(coverName);
            string selectFilter = coverCategory + " = '" + clearCoverName + "'";

            DataRow[] returnRow = AllMusic.Select(selectFilter);
            if (returnRow.Length > 0)
            {
                foreach (DataRow item in returnRow)
                {
                    if (item[fieldName] != null)
                    {
                        return (item[fieldName] as byte[]);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Maps a cover type to its column name. Any other value, such as Track, gives an empty
        /// string.
        /// </summary>
        public string GetMusicCoverCategoryName(MusicCoverViewType musicCoverViewType)
        {
            switch (musicCoverViewType)
            {
                case MusicCoverViewType.Album:
                    return "Album";

                case MusicCoverViewType.Artist:
                    return "Artist";

                case MusicCoverViewType.Genre:
                    return "Genre";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Same mapping as the overload above, but reads the currently selected cover view type.
        /// The Ablum member maps to the "Album" column.
        /// </summary>
        public string GetMusicCoverCategoryName()
        {
            switch (CurrentSelectedCoverViewType)
            {
                case SelectedCoverViewType.Ablum:
                    return "Album";

                case SelectedCoverViewType.Artist:
                    return "Artist";

                case SelectedCoverViewType.Genre:
                    return "Genre";

                default:
                    return string.Empty;
            }
        }

        private void ui_btnMusicUpdate_Click(object sender, RoutedEventArgs e)
        {
            ShowMusicUpdateExec();
        }

        /// <summary>
        /// Marks the update as running and disables scanning and the update button on the calling
        /// thread before work starts. ProgressCompleteMessage turns scanning and the button back on
        /// when the update finishes. The worker is a background thread, so it does not keep the
        /// process alive.
        /// </summary>
        public void AllMusicUpdate(bool isFileUpdate)
        {
            MainWnd.IsMusicUpdateRunning = true;
            MainWnd.EnableAllScan(false);
            this.ui_btnMusicUpdate.IsEnabled = false;

            Thread updateThread = new Thread(new ParameterizedThreadStart(UpdateThreadStart));
            updateThread.IsBackground = true;
            updateThread.Start(isFileUpdate);

            return;
        }

        /// <summary>
        /// Runs on the worker thread. It keeps each selected row whose DB record is found by
        /// FilePath, whose file exists, and which is managed, not read-only, below IS_VALIDATED,
        /// and a music file, URL or audio CD. Each kept MusicInfo has its art buffers and paths
        /// emptied before it is queued. The queue goes to MusicUpdateThreadStart with a DB update;
        /// if nothing qualifies, a zero count is reported.
        /// </summary>
        private void UpdateThreadStart(object param)
        {
            bool isFileUpdate = (bool)param;
            ArrayList updateFileList = new ArrayList();

            // If the audio table cannot be loaded, the running flag is cleared and a zero-count
            // completion message is shown at once.
            DataTable allMusicTable = DBManager.Instance.GetTable(DBManager._tableEnum.audiotable);
            if (allMusicTable == null)
            {
                MainWnd.IsMusicUpdateRunning = false;
                ProgressCompleteMessage(String.Format(Res.CTM_UpdateCount, 0), true);
                return;
            }

            ScanUpdateState state = new ScanUpdateState();
            state.TotalCount = 0;
            state.Message = Res.CTM_MakeUpdateFileList;

            string strPath = "";
            IList selectedItemsList = null;

            // SelectedItems belongs to the UI thread, so a copy is taken through the
            // dispatcher before the loop walks it.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    selectedItemsList = new ArrayList(this.ui_lsvMusicList.SelectedItems);
                }
                ));

            int nCounter = 0;
            foreach (DataRowView item in selectedItemsList)
            {
                // Rows.Find locates the row by primary key, so the audio table is searched by its
                // FilePath key.
                DataRow updateFind = allMusicTable.Rows.Find(item["FilePath"].ToString());

                if (updateFind != null)
                {
                    strPath = updateFind["FilePath"].ToString();

                    if (System.IO.File.Exists(strPath))
                    {
                        if ((bool)updateFind["IsManaged"])
                        {
                            // bool.Parse accepts only "true" or "false" text, in any letter case.
                            bool readOnly = bool.Parse(updateFind["IsReadOnly"].ToString());
                            if (!readOnly)
                            {
                                MusicInfo musicInfo = new MusicInfo(strPath);
                                ParsingMusicInfoFromDB(ref musicInfo, updateFind);

                                if (musicInfo.MediaProperty < (int)EMediaProperty.IS_VALIDATED)
                                {
                                    // AMG 쿼리는 음악파일(E_MUSIC, URL, CD만 실행한다, 비디오 Full지원후 확장작업)
                                    EMediaType fileType = (EMediaType)int.Parse(updateFind["MediaType"].ToString());
                                    if ((fileType != EMediaType.MusicFile) && (fileType != EMediaType.Url) &&
                                        (fileType != EMediaType.AudioCDFile))
                                    {
                                        continue;
                                    }

                                    state.CurNumber = nCounter + 1;
                                    state.FileName = musicInfo.FileName;

                                    // Progress is posted synchronously through the dispatcher
                                    // because the scan progress area belongs to the UI thread.
                                    this.Dispatcher.Invoke(DispatcherPriority.Normal,
                                        new Action(
                                        delegate
                                        {
                                            this.MainWnd.ui_ucScanProgressArea.IsCounterProgress = false;
                                            this.MainWnd.ui_ucScanProgressArea.UpdateState(state);
                                        }));

                                    musicInfo.AlbumArtBuffer = null;
                                    musicInfo.AlbumArtPath = "";
                                    musicInfo.AlbumArtistArtBuffer = null;
                                    musicInfo.AlbumArtistArtPath = "";
                                    musicInfo.ArtistArtBuffer = null;
                                    musicInfo.ArtistArtPath = "";

                                    updateFileList.Add(musicInfo);
                                }
							}
                        }
                    }
                }
            }
                    
            if (updateFileList != null && updateFileList.Count > 0)
            {
                MusicUpdateThreadStart(updateFileList, true, isFileUpdate);
            }
            else
            {
                MainWnd.IsMusicUpdateRunning = false;
                ProgressCompleteMessage(String.Format(Res.CTM_UpdateCount,0), true);
            }
        }

        /// <summary>
        /// Reads metadata for each path through _FileManager and queues only the files below
        /// IS_VALIDATED, then starts the loader with the given flags.
        /// </summary>
        public bool MusicUpdateThreadStartPath(System.Collections.ArrayList musicPathList, bool isDBUpdate, bool isFileUpdate)
        {
            // MediaDB상의 Add/Update 대상 파일들을 파악한다.
            System.Collections.ArrayList addFileList = new System.Collections.ArrayList();
            for (int i = 0; i < musicPathList.Count; i++)
            {
                MusicInfo minfo = new MusicInfo((string)musicPathList[i]);
                _FileManager.GetMusicInfo(ref minfo);
                if (minfo.MediaProperty < (int)EMediaProperty.IS_VALIDATED)
                {
                    addFileList.Add(minfo);
                }
            }

            // 쓰레드 처리 시작..
            return MusicUpdateThreadStart(addFileList, isDBUpdate, isFileUpdate);
        }

        /// <summary>
        /// Aborts any running loader first, so only one loader is active at a time. Its three
        /// events and the progress area's cancel request are hooked here and unhooked in
        /// AMGLoder_ThreadTrackBaseCompleteEvent. Always returns true.
        /// </summary>
        public bool MusicUpdateThreadStart(ArrayList musicInfoList, bool isDBUpdate, bool isFileUpdate)
        {
            if (_AMGLoder != null)
            {
                _AMGLoder.Abort();
                _AMGLoder = null;
            }

            _AMGLoder = new AMGDataLoadThread();
            _AMGLoder.IsUseAMGArtwork = IsUseAMGArtwork;
            _AMGLoder.ThreadTrackBaseCompleteEvent += new LoadAMGTrackBaseCompleteEventHandler(AMGLoder_ThreadTrackBaseCompleteEvent);
            _AMGLoder.ThreadProgressChangeEvent += new LoadAMGProgressChangeEventHandler(AMGLoder_ThreadProgressChangeEvent);
            _AMGLoder.UpdatePlayListEvent += new LoadAMGUpdatePlaylistEventHandler(UpdateCurrentPlayListFromThread);

            MainWnd.ui_ucScanProgressArea.CancelRequested += ui_ucScanProgressArea_UpdateCancelRequested;
            _AMGLoder.LoadTrackBaseThreadStart(musicInfoList, this, true, isDBUpdate, isFileUpdate, true, true);
            return true;
        }

        /// <summary>
        /// Unsubscribing with newly created delegates works because delegate equality compares the
        /// target and the method. A null list means the loader was canceled. Otherwise the count of
        /// processed entries is reported.
        /// </summary>
        private void AMGLoder_ThreadTrackBaseCompleteEvent(ArrayList musicInfoList)
        {
            MainWnd.ui_ucScanProgressArea.CancelRequested -= ui_ucScanProgressArea_UpdateCancelRequested;
            _AMGLoder.ThreadTrackBaseCompleteEvent -= new LoadAMGTrackBaseCompleteEventHandler(AMGLoder_ThreadTrackBaseCompleteEvent);
            _AMGLoder.ThreadProgressChangeEvent -= new LoadAMGProgressChangeEventHandler(AMGLoder_ThreadProgressChangeEvent);
            _AMGLoder.UpdatePlayListEvent -= new LoadAMGUpdatePlaylistEventHandler(UpdateCurrentPlayListFromThread);

            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    MainWnd.IsMusicUpdateRunning = false;
                }
                ));
            if (musicInfoList == null)
            {
                ProgressCompleteMessage(Res.CTM_MusicUpdateCanceled, true);
            }
            else
            {
                ProgressCompleteMessage(String.Format(Res.CTM_UpdateCount, musicInfoList.Count), true);
            }
        }

        /// <summary>
        /// Builds a fresh ScanUpdateState on the UI thread for every progress report from the
        /// loader.
        /// </summary>
        private void AMGLoder_ThreadProgressChangeEvent(int current, int total, string fileName, string msg)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    ScanUpdateState state = new ScanUpdateState();
                    state.CurNumber = current;
                    state.TotalCount = total;
                    state.FileName = fileName;
                    state.Message = msg;
                    MainWnd.ui_ucScanProgressArea.UpdateState(state);
                }
            ));
        }

        /// <summary>
        /// Calls the progress area directly, so it must be called on the UI thread.
        /// </summary>
        private void _updateWorkerThread_ProgressStateEvent(ScanUpdateState state)
        {
            this.MainWnd.ui_ucScanProgressArea.UpdateState(state);
        }

        /// <summary>
        /// Pauses the loader while the confirmation dialog is shown. Only a Yes result aborts it;
        /// any other result resumes it.
        /// </summary>
        void ui_ucScanProgressArea_UpdateCancelRequested(object sender, RoutedEventArgs e)
        {
            if (_AMGLoder == null)
            {
                return;
            }

            _AMGLoder.Suspend();
            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Exclamations, Res.CTM_MusicUpdateCancelQ, Res.MPW_Tooltip_MusicInfoUpdate_Title, MessageBoxOption.OK_CANCEL);
            if (result == MessageBoxResult.Yes)
            {
                _AMGLoder.Abort();
            }
            else
            {
                _AMGLoder.Resume();
            }
        }

        /// <summary>
        /// Shows the completion message and re-enables scanning and the update button on the UI
        /// thread. It can be called from any thread.
        /// </summary>
        public void ProgressCompleteMessage(string msg, bool autoClose)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    MainWnd.ShowProgressCompleteMessage(msg, autoClose);
                    MainWnd.EnableAllScan(true);
                    this.ui_btnMusicUpdate.IsEnabled = true;
                }
            ));
        }

        /// <summary>
        /// Decides whether the delete comes from the track list or the cover view. With only the
        /// wrap view shown, or with focus outside the track list in the combined layout, every
        /// listed track is selected and a cover must be selected, or nothing is deleted. The
        /// selected rows' file paths are then passed to MainWnd's delete thread.
        /// </summary>
        public void DeleteMusicDialog(string type)
        {
            string deleteType = type;

            if (this.CurrentCoverViewLayoutType == ToggleCoverViewType.OnlyWrapView)
            {
                deleteType = "InWrapView";
                this.ui_lsvMusicList.SelectAll();
            }
            else if (this.CurrentCoverViewLayoutType == ToggleCoverViewType.OnlyTrack)
            {
                deleteType = "InMusicListView";
            }
            else if (this.CurrentCoverViewLayoutType == ToggleCoverViewType.All)
            {
                // A focused ListViewItem bound to a DataRowView, or a focused ListView with a
                // selection, means the user is working in the track list.
                IInputElement focusedElement = Keyboard.FocusedElement;
                ListViewItem focusedListViewItem = focusedElement as ListViewItem;
                ListView focusedListView = focusedElement as ListView;
                if (focusedListViewItem != null && focusedListViewItem.DataContext is DataRowView)
                {
                    deleteType = "InMusicListView";
                }
                else if (focusedListView != null && focusedListView.SelectedItems.Count > 0)
                {
                    deleteType = "InMusicListView";
                }
                else
                {
                    deleteType = "InWrapView";
                    this.ui_lsvMusicList.SelectAll();
                }
            }

            if (deleteType.CompareTo("InWrapView") == 0)
            {
                object selectedItem = null;
                // The horizontal cover list is checked before the wrap list, so its selection is
                // used when both are visible.
                if (this.ui_lbxCoverHorizontalView.IsVisible == true)
                {
                    selectedItem = this.ui_lbxCoverHorizontalView.SelectedItem;
                }
                else if (this.ui_lbxCoverWrapView.IsVisible == true)
                {
                    selectedItem = this.ui_lbxCoverWrapView.SelectedItem;
                }

                CoverViewItem coverItem = selectedItem as CoverViewItem;
                if (coverItem == null)
                {
                    return;
                }
            }

            List<DataRowView> deletList = new List<DataRowView>();
            if (deleteType == "InMusicListView" || CurrentSelectedCoverViewType == SelectedCoverViewType.Track)
            {
                foreach (DataRowView item in this.ui_lsvMusicList.SelectedItems)
                {
                    deletList.Add(item);
                }
            }
            else
            {
                foreach (DataRowView item in this.ui_lsvMusicList.SelectedItems)
                {
                    deletList.Add(item);
                }
            }

            string[] deleteFilePathArray = new string[deletList.Count];
            int lsit = 0;
            foreach (DataRowView item in deletList)
            {
                deleteFilePathArray[lsit++] = item["FilePath"].ToString();
            }

            bool deleteList = false;
            // Only the audio music library playlist passes true for deleteList.
            if (MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayList.PlayListType == (int)PlayListProperty.EPlayListType.MusicLibrary_Audio)
            {
                deleteList = true;
            }
            // -1 stands for "all selected"; otherwise the selected playlist's DBLinkID is passed.
            int groupId = MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.IsAllSelected ? -1 : MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayList.DBLinkID;

            MainWnd.RunDeleteFilesThread(deleteFilePathArray, deleteList, EMediaType.Music, groupId, MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayList);

        }

        /// <summary>
        /// Stops playback if the current item's FilePath equals any deleted path. CompareTo is a
        /// case-sensitive culture comparison, so paths that differ only in letter case do not
        /// match. Nothing happens for a null array or when nothing is playing.
        /// </summary>
        public void CheckPalyingMusinInDeleteedList(string[] filePaths)
        {
            if (filePaths == null)
                return;
            if (MainWnd._PlayerArea.CurrentPlayItem == null)
            {
                return;
            }

            foreach (var item in filePaths)
            {
                string strCurPath = MainWnd._PlayerArea.CurrentPlayItem["FilePath"].ToString();
                string strDelPath = item;
                if (strCurPath.CompareTo(strDelPath) == 0)
                {
                    // stop playback
                    MainWnd._PlayerArea.StopMusic();
                    break;
                }
            }

            return;
        }

        private void RemoveMusicFromPlayList(DeleteParam param)
        {
		}

		/// <summary>
		/// Public progress callback with the same UI-thread marshalling as
		/// AMGLoder_ThreadProgressChangeEvent.
		/// </summary>
		public void ThreadProgressChangeEvent(int current, int total, string fileName, string msg)
		{
			this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
				{
					ScanUpdateState state = new ScanUpdateState();
					state.CurNumber = current;
					state.TotalCount = total;
					state.FileName = fileName;
					state.Message = msg;
					MainWnd.ui_ucScanProgressArea.UpdateState(state);
				}
			));
		}

		/// <summary>
		/// Ascending comparison by numeric NID. An NID that fails to parse counts as 0. For
		/// example, 10 against 7 returns 1, and 7 against 7 returns 0.
		/// </summary>
		private static int CompareByNID(DataRowView preData, DataRowView nextData)
        {
            int c1 = 0;
            int c2 = 0;

            bool b1 = int.TryParse(preData["NID"].ToString(), out c1);
            bool b2 = int.TryParse(nextData["NID"].ToString(), out c2);

            if (c1 > c2)
            {
                return 1;
            }
            else if (c1 == c2)
            {
                return 0;
            }

            return -1;
        }

        /// <summary>
        /// Set only by DisplayByViewMode: true for the OnlyTrack layout, false for any other.
        /// </summary>
        public bool IsTrackView { get; private set; }

        /// <summary>
        /// OnlyTrack restores the track list selection saved when the wrap view was last entered,
        /// then refreshes and focuses the list. OnlyWrapView saves that index and rebuilds the
        /// cover data if returning from Track after a music-info change, then binds and shows the
        /// wrap view. All layouts then refilter and refresh the list and record the current cover
        /// type.
        /// </summary>
        public void DisplayByViewMode(ToggleCoverViewType viewType)
        {
            this.IsTrackView = viewType == ToggleCoverViewType.OnlyTrack ? true : false;

            if (viewType == ToggleCoverViewType.OnlyTrack)
            {
                SetTempPlayList();
                this.ui_btnPrevious.IsEnabled = false;
                ToggleCoverView(viewType);
                this.ui_lsvMusicList.SelectedIndex = _trackViewSelectedIndexBackup;
                this.ui_lsvMusicList.Items.Refresh();
                Focus_ui_lsvMusicList();
            }
            else if (viewType == ToggleCoverViewType.OnlyWrapView)
            {
                // The index is saved before SetRowFilterMusicListBySelectedCoverView refilters the
                // list below.
                _trackViewSelectedIndexBackup = this.ui_lsvMusicList.SelectedIndex;
                if (_previewSelectedViewType == SelectedCoverViewType.Track)
                {
                    if (_isChangedByMusicInfo == true)
                    {
                        _isChangedByMusicInfo = false;
                        InitializeCoverViewData(true);
                    }
                }
                ToggleCoverView(viewType);
                BindCoverViewData(false);
                ChangeToWrapCoverView();
                ScrollToTopCoverTrackView();
            }

            SetRowFilterMusicListBySelectedCoverView();
            RefreshMusicListCollectionView();
            _previewSelectedViewType = CurrentSelectedCoverViewType;
            if (viewType == ToggleCoverViewType.OnlyTrack)
            {
                // The header box is checked only when every listed item is selected. For example,
                // 12 of 12 checks it and 11 of 12 clears it, and an empty list also checks it.
                if (this.ui_lsvMusicList.Items.Count == this.ui_lsvMusicList.SelectedItems.Count)
                {
                    HeaderCheckBoxSelection(true);
                }
                else
                {
                    HeaderCheckBoxSelection(false);
                }
            }
        }
    }
}
#pragma warning restore 1591
