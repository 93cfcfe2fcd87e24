/*
 * Keeps the album, artist and genre cover-view collections in step with the shared music
 * DataTable, and handles the related track-list actions. AttachTableRowChangedEvents hooks the
 * table's row events. At commit time TableMusic_RowChanging and TableMusic_RowDeleted compare
 * Original and Current row values, then run the matching update on the UI thread through
 * Dispatcher.Invoke. That work goes through InsertOrUpdateCoverviewItem and
 * RemoveOrUpdateCoverViewItemCollection, which recount, add or remove items in the three
 * ObservableCollections. Renaming a thumbnail title flows through EditCoverViewItemName into
 * RenameAndReOrderCoverViewName, which merges into an existing item when the new name is already
 * taken. The remaining members select tracks, jump to the playing track, store the cover-view type
 * in the registry and expose view state.
 */
namespace CalleVex.Widget.ContentsManager
{
    using System;
    using ContentsTypes = CalleVex.Common.Data.EContentsType;
    using SelectedMediaType = CalleVex.Media.EMediaType;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.Timers;
    using System.Web;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Media.Animation;
    using AMG.Lasso;
    using Microsoft.Win32;
    using CalleVex.Common.Data;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.Network;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using UserControl = System.Windows.Controls.UserControl;
    using CalleVex.UI;
    public partial class MusicManagerEx : UserControl
    {
        /// <summary>
        /// Handles an edit of the thumbnail title. The new name is trimmed first, so input made
        /// only of spaces counts as empty. An empty name is never applied: the text reverts to the
        /// placeholder name for the checked Album, Artist or Genre radio, and the handler returns
        /// before any rename. For example, "   " with Artist checked shows Res.CTM_ETCArtistName.
        /// If none of those three radios is checked, the text becomes an empty string.
        /// </summary>
        private void ui_txbThumbnailTitle_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            // 새로운 Name이 Empty면 defalut value로 설정
            string curName = e.NewValue.Trim();
            if (String.IsNullOrEmpty(curName))
            {
                // 앨범이면 - <알 수 없는 앨범>
                // 아티스트면 - <알 수 없는 아티스트>
                // 장르면 - <알 수 없는 장르>
                string defaultName = "";
                if (ui_rdbAlbum.IsChecked.Value)
                    defaultName = Res.CTM_ETCAlbumName;
                else if (ui_rdbArtist.IsChecked.Value)
                    defaultName = Res.CTM_ETCArtistName;
                else if (ui_rdbGenre.IsChecked.Value)
                    defaultName = Res.CTM_ETCGenreName;
                ((EditableTextBlock)sender).Text = defaultName;
                return;
            }
            // The old value is kept before it is cleared, so EditCoverViewItemName receives the
            // original name.
            string oldName = e.OldValue;
            e.OldValue = "";
            // 이름을 수정하면 커버뷰와 뮤직리스트의 이름을 변경한다.
            EditCoverViewItemName(oldName, curName);
        }
        private void RemoveCoverviewItemExcludeCurrentView(DataRow item) { }
        private void AddCoverviewItemExcludeCurrentView(DataRow item) { }
        private void ReOrderCoverViewItemCollection(string colName, string value) { }
        /// <summary>
        /// 수정된 커버뷰의 이름으로 커버뷰와 이름으로 index로 새로 정렬한다.
        /// </summary>
        /// <param name="coverViewColllection"></param>
        /// <param name="coverViewItemToRename"></param>
        /// <param name="newValue"></param>
        private void RenameAndReOrderCoverViewName(ObservableCollection<CoverViewItem> coverViewColllection, CoverViewItem coverViewItemToRename, string newValue, out CoverViewItem cvItemToSelect, bool keepCurrentRow = false)
        {
            // The duplicate check uses an exact, case-sensitive name match, while the insert and
            // remove paths below compare upper-cased names. So "abc" renamed to "ABC" takes the
            // plain-rename branch even when an "ABC" item exists.
            CoverViewItem cvItem = coverViewColllection.FirstOrDefault((cvi) => cvi.CoverName == newValue);
            CoverViewItem cvItemForRemove = null;
            if (keepCurrentRow)
            {
                // With keepCurrentRow, a copy of the item under its old name is built before the
                // rename changes CoverName. It is added back at the end, so the old name still has
                // an item in the collection with freshly recomputed counts.
                cvItemForRemove = new CoverViewItem(coverViewItemToRename.CoverName, coverViewItemToRename.AlbumArtis, coverViewItemToRename.AlbumCountVal, coverViewItemToRename.MusicCountVal, coverViewItemToRename.CoverViewType, coverViewItemToRename.ArtWork, this, coverViewItemToRename.PlayList);
            }
            // No item has the new name, so the item is renamed in place. Genre artwork is derived
            // from the genre name, so it is rebuilt from newValue; album and artist artwork stays
            // unchanged.
            if (cvItem == null)
            {
                // 중복이 없을 때 그냥 이름만 바꾼다.
                coverViewItemToRename.CoverName = newValue;
                if (coverViewItemToRename.CoverViewType == MusicCoverViewType.Genre)
                {
                    byte[] image = MusicInfoPopup.GetGenreImage(newValue);
                    coverViewItemToRename.ArtWork = image;
                }
                cvItemToSelect = null;    // 중복되는 경우가 없으므로 선택할 필요도 없다.
            }
            else
            {
                // 중복이 있을 때는 이름만 바꾸는 것이 아니라 CoverViewItem을 새로 구성한다.
                var groupValue = GetMusicCoverCategoryName(coverViewItemToRename.CoverViewType);
                int intAlbumCount = 0;
                int intMusicCount = 0;
                string artis = "";
                byte[] artWork = null;
                // 선택되는 아이템의 데이터 새로 고침
                GetThumbnailInfo(newValue, coverViewItemToRename.CoverViewType, ref artis, ref artWork
                                        , ref intMusicCount, ref intAlbumCount
                                        , ui_ucLibraryArea.CurrentSelectedPlayList);
                // 앨범에지 아닌지에 따라 ArtWork가 Image로 대체가 된다.
                cvItem.AlbumArtis = artis;
                // A genre item's image depends only on its name, and the existing item already has
                // the new name, so only album and artist items take the looked-up artwork.
                if (coverViewItemToRename.CoverViewType != MusicCoverViewType.Genre)
                {
                    cvItem.ArtWork = artWork;
                }
                cvItem.MusicCountVal = intMusicCount;
                cvItem.AlbumCountVal = intAlbumCount;
                // 수정된 커버뷰를 리스트에서 제거
                coverViewColllection.Remove(coverViewItemToRename);
                // The surviving item is returned through the out parameter so the caller can
                // select it. The renamed item was removed from the collection just above.
                cvItemToSelect = cvItem;
            }
            // Refreshes the old-name copy from its own playlist and appends it to the collection.
            // Then the renamed item's album and music counts are recounted under its current name.
            // From that second lookup only the counts are applied; the artist text and artwork are
            // not.
            if (cvItemForRemove != null)
            {
                int intAlbumCount = 0;
                int intMusicCount = 0;
                string artis = string.Empty;
                byte[] artWork = null;
                GetThumbnailInfo(cvItemForRemove.CoverName, cvItemForRemove.CoverViewType, ref artis, ref artWork
                                        , ref intMusicCount, ref intAlbumCount
                                        , cvItemForRemove.PlayList);
                cvItemForRemove.AlbumCountVal = intAlbumCount;
                cvItemForRemove.MusicCountVal = intMusicCount;
                cvItemForRemove.AlbumArtis = artis;
                cvItemForRemove.ArtWork = artWork;
                coverViewColllection.Add(cvItemForRemove);
                // 선택되는 아이템의 데이터 새로 고침
                GetThumbnailInfo(coverViewItemToRename.CoverName, coverViewItemToRename.CoverViewType, ref artis, ref artWork
                                        , ref intMusicCount, ref intAlbumCount
                                        , coverViewItemToRename.PlayList);
                coverViewItemToRename.AlbumCountVal = intAlbumCount;
                coverViewItemToRename.MusicCountVal = intMusicCount;
            }
        }
        /// <summary>
        /// Reads the file's tag data through _FileManager and stops if the file is read-only. It
        /// sets Album, Artist or Genre according to colName. Any other column name leaves the info
        /// unchanged, but SetMusicInfo is still called with it.
        /// </summary>
        private void UpdateMusicFileInfo(string filePath, string colName, string value)
        {
            MusicInfo info = new MusicInfo(filePath);
            _FileManager.GetMusicInfo(ref info);
            if (info.IsReadOnly)
                return;
            if (colName == "Album")
            {
                info.Album = value;
            }
            else if (colName == "Artist")
            {
                info.Artist = value;
            }
            else if (colName == "Genre")
            {
                info.Genre = value;
            }
            _FileManager.SetMusicInfo(info);
        }
        public void SelectAll()
        {
            // The ! applies to the nullable IsChecked first, so a null IsChecked becomes null and
            // then false through ??, and the view is not switched in that case.
            if (!ui_rdbTrack.IsChecked ?? false)
            {
                ui_rdbTrack.IsChecked = true;
            }
            this.ui_lsvMusicList.SelectAll();
        }
        public void GoToPlayingMusic()
        {
            if (!ui_rdbTrack.IsChecked ?? false)
            {
                ui_rdbTrack.IsChecked = true;
            }
            // Searches the list as it is currently filtered first. If the playing track is not
            // found, every playlist is selected and the search runs once more; the result of that
            // second try is ignored.
            if (!GoToPlayingMusicInCurrentPlayList())
            {
                ui_ucLibraryArea.SelectAllPlayList();
                GoToPlayingMusicInCurrentPlayList();
            }
        }
        public bool GoToPlayingMusicInCurrentPlayList()
        {
            int curIndex = -1;
            // Linear scan that compares NID values as strings and stops at the first match. When
            // the view has rows, MainWnd._PlayerArea.CurrentPlayItem must be non-null. An empty
            // view skips the loop and returns false without reading the play item.
            for (int i = 0; i < _musicListDataView.Count; i++)
            {
                if (_musicListDataView[i]["NID"].ToString() == MainWnd._PlayerArea.CurrentPlayItem["NID"].ToString())
                {
                    curIndex = i;
                    break;
                }
            }
            if (curIndex != -1)
            {
                ui_lsvMusicList.SelectedIndex = curIndex;
                return true;
            }
            else
            {
                return false;
            }
        }
        private CoverViewItem GetSelectedAlbumName()
        {
            CoverViewItem SelectedName = null;
            // The horizontal cover list is checked before the wrap list. The result is null when
            // neither list is visible or the visible one has no selection.
            if (ui_lbxCoverHorizontalView.IsVisible)
            {
                SelectedName = (CoverViewItem)(ui_lbxCoverHorizontalView.SelectedItem);
            }
            else if (ui_lbxCoverWrapView.IsVisible)
            {
                SelectedName = (CoverViewItem)(ui_lbxCoverWrapView.SelectedItem);
            }
            return SelectedName;
        }
        #region 현재 선택된 CoverViewType Get/Set (TM 과 공유하기 위한 로직)
        private void SetInfo2Registry(string valueName, string value)
        {
            // Writes a string value under _CTM_REGISTRY_ROOT. Registry.SetValue creates the key if
            // it does not exist yet.
            Registry.SetValue(_CTM_REGISTRY_ROOT, valueName, value);
        }
        private SelectedCoverViewType GetCoverViewTypeFromRegistry()
        {
            // Registry.GetValue returns null when the key is absent and the "" default when only
            // the value is missing. Both cases fall back to Ablum when IsUseAMGArtwork is true,
            // otherwise to Track. A stored string that is not a SelectedCoverViewType name makes
            // Enum.Parse throw.
            string strValue = Registry.GetValue(_CTM_REGISTRY_ROOT, _COVERVIEW_TYPE, "") as string;
            if (strValue == null || strValue == "")
            {
                if (IsUseAMGArtwork)
                {
                    strValue = SelectedCoverViewType.Ablum.ToString();
                }
                else
                {
                    strValue = SelectedCoverViewType.Track.ToString();
                }
            }
            return (SelectedCoverViewType)Enum.Parse(typeof(SelectedCoverViewType), strValue);
        }
        #endregion 현재 선택된 CoverViewType Get/Set (TM 과 공유하기 위한 로직)
        // UI 객체 클릭 시 음악 Select 막기
        private bool IsClickableItems(Object obj)
        {
            // Each lookup starts from the clicked element, and each one can be null. The method
            // returns true only for the equalizer combo box, a buy or lyrics button, the row check
            // box, or an Image whose name contains "starHolder". Names are compared exactly with
            // CompareTo.
            ComboBox cbx = VisualTreeSearch.FindByParentType(obj as DependencyObject, typeof(ComboBox)) as ComboBox;
            Button btn = VisualTreeSearch.FindByParentType(obj as DependencyObject, typeof(Button)) as Button;
            CheckBox chx = VisualTreeSearch.FindByParentType(obj as DependencyObject, typeof(CheckBox)) as CheckBox;
            if ((cbx != null && cbx.Name.CompareTo("ui_equalizerCombobox") == 0) ||         // 이큐 선택
                (obj is Image && ((Image)obj).Name.Contains("starHolder")) ||              // 랜덤플레이 아이콘들
                (btn != null && btn.Name.CompareTo("ui_btnBuy") == 0) ||                // 구매
                (btn != null && btn.Name.CompareTo("ui_btnLyrics") == 0) ||             // 가사
                (chx != null && chx.Name.CompareTo("ui_cellCheck") == 0))                // 체크박스
                return true;
            return false;
        }
        public void AttachTableRowChangedEvents()
        {
            // Each call adds another subscription. Calling it twice makes every row event run the
            // cover-view updates twice, and one Detach call then removes only one of the two.
            AllMusic.RowDeleted += new DataRowChangeEventHandler(TableMusic_RowDeleted);
            AllMusic.RowChanging += new DataRowChangeEventHandler(TableMusic_RowChanging);
            AllMusic.RowChanged += new DataRowChangeEventHandler(TableMusic_RowChanged);
        }
        public void DetachTableRowChangedEvents()
        {
            AllMusic.RowDeleted -= TableMusic_RowDeleted;
            AllMusic.RowChanging -= TableMusic_RowChanging;
            AllMusic.RowChanged -= TableMusic_RowChanged;
        }
        void TableMusic_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            Trace.WriteLine("## 3 TableMusic_RowDeleting : Action =" + e.Action.ToString() + ", e.RowState =" + e.Row.RowState.ToString());
        }
        void TableMusic_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            Trace.WriteLine("## 4 TableMusic_RowDeleted : Action =" + e.Action.ToString() + ", e.RowState =" + e.Row.RowState.ToString());
            // Table events are ignored unless the main window is showing music, so the cover
            // collections are not touched while another media type is active.
            if (MainWnd.CurrentMediaType != SelectedMediaType.MUSIC)
                return;
            // Only a completed delete is handled. The row's Current values can no longer be read
            // at this point, so RemoveOrUpdate_AllCoverViewItemCollection works from the Original
            // version. Dispatcher.Invoke runs that update synchronously on the UI thread, which
            // owns the bound collections.
            if (e.Action == DataRowAction.Delete && e.Row.RowState == DataRowState.Deleted)
            {
                Trace.WriteLine("## Row Deleted");
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                {
                    RemoveOrUpdate_AllCoverViewItemCollection(e.Row);
                }));
            }
        }
        private void InsertOrUpdate_AllCoverviewItem(DataRow dataRow, bool isCurrentCount)
        {
            // all cover view
            this.InsertOrUpdateCoverviewItem(MusicCoverViewType.Album, dataRow, isCurrentCount);
            this.InsertOrUpdateCoverviewItem(MusicCoverViewType.Artist, dataRow, isCurrentCount);
            this.InsertOrUpdateCoverviewItem(MusicCoverViewType.Genre, dataRow, isCurrentCount);
        }
        /// <summary>
        /// Reads the old Album, Artist and Genre values plus the NID from the Original version, so
        /// it works for deleted rows as well as for rows that just became unmanaged. The row's
        /// entry is removed or recounted in each of the three collections.
        /// </summary>
        private void RemoveOrUpdate_AllCoverViewItemCollection(DataRow dataRow)
        {
            // all cover view
            this.RemoveOrUpdateCoverViewItemCollection(MusicCoverViewType.Album, dataRow["Album", DataRowVersion.Original].ToString(), long.Parse(dataRow["NID", DataRowVersion.Original].ToString()));
            this.RemoveOrUpdateCoverViewItemCollection(MusicCoverViewType.Artist, dataRow["Artist", DataRowVersion.Original].ToString(), long.Parse(dataRow["NID", DataRowVersion.Original].ToString()));
            this.RemoveOrUpdateCoverViewItemCollection(MusicCoverViewType.Genre, dataRow["Genre", DataRowVersion.Original].ToString(), long.Parse(dataRow["NID", DataRowVersion.Original].ToString()));
        }
        void TableMusic_RowChanging(object sender, DataRowChangeEventArgs e)
        {
            Trace.WriteLine("## 1 RowChanging : Action =" + e.Action.ToString() + ", e.RowState =" + e.Row.RowState.ToString());
            if (MainWnd.CurrentMediaType != SelectedMediaType.MUSIC)
                return;
            // Commit is the action raised during AcceptChanges. In RowChanging the row still
            // reports Added or Modified and keeps distinct Original and Current values; after the
            // change is accepted the two versions are equal. That is why the comparisons below are
            // made here and not in RowChanged.
            if (e.Action == DataRowAction.Commit)
            {
                if (e.Row.RowState == DataRowState.Added) // 추가
                {
                    Trace.WriteLine("## Row Added");
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                    {
                        InsertOrUpdate_AllCoverviewItem(e.Row, true);
                    }));
                }
                else if (e.Row.RowState == DataRowState.Modified) // 수정
                {
                    Trace.WriteLine("## Row Modified");
                    // The IsManaged flag is compared through its string form. When the row becomes
                    // unmanaged it is removed using its Original names. When it becomes managed,
                    // it is inserted with isCurrentCount so that its own track is counted.
                    if (e.Row["IsManaged", DataRowVersion.Original].ToString() != e.Row["IsManaged", DataRowVersion.Current].ToString())
                    {
                        Trace.WriteLine("## IsManaged Modified");
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                        {
                            if (!((bool)e.Row["IsManaged", DataRowVersion.Current]))     // 미관리가 되는 경우
                            {
                                RemoveOrUpdate_AllCoverViewItemCollection(e.Row);
                            }
                            else// 미관리가 아니었다가 관리가 되면, 아티스트 커버뷰가 업데이트 되어야한다.
                            {
                                InsertOrUpdate_AllCoverviewItem(e.Row, true);
                            }
                        }));
                    }
                    // Each changed name column is handled separately, so one commit that changes
                    // Album and Artist triggers two remove-then-insert passes. Each pass runs in
                    // its own Invoke.
                    if (e.Row["Album", DataRowVersion.Original].ToString() != e.Row["Album", DataRowVersion.Current].ToString())
                    {
                        Trace.WriteLine("## Album Name Modified");
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                        {
                            ModifyCoverItemView(MusicCoverViewType.Album, e.Row["Album", DataRowVersion.Original].ToString(), e.Row);
                        }));
                    }
                    if (e.Row["Artist", DataRowVersion.Original].ToString() != e.Row["Artist", DataRowVersion.Current].ToString())
                    {
                        Trace.WriteLine("## Artist Name Modified");
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                        {
                            ModifyCoverItemView(MusicCoverViewType.Artist, e.Row["Artist", DataRowVersion.Original].ToString(), e.Row);
                        }));
                    }
                    if (e.Row["Genre", DataRowVersion.Original].ToString() != e.Row["Genre", DataRowVersion.Current].ToString())
                    {
                        Trace.WriteLine("## Genre Name Modified");
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                        {
                            ModifyCoverItemView(MusicCoverViewType.Genre, e.Row["Genre", DataRowVersion.Original].ToString(), e.Row);
                        }));
                    }
                    // Comparing byte[] values with != compares references, so any new array counts
                    // as changed even when its bytes are the same. The new art is applied to the
                    // Album and Artist items found by the row's current names; Genre items are
                    // left alone.
                    if ((e.Row["AlbumArt", DataRowVersion.Original] as byte[]) != (e.Row["AlbumArt", DataRowVersion.Current] as byte[]))
                    {
                        Trace.WriteLine("## AlbumArt Modified");
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                        {
                            ModifyCoverItemViewArtwork(MusicCoverViewType.Album, e.Row["Album"].ToString(), e.Row["AlbumArt", DataRowVersion.Current] as byte[]);
                            ModifyCoverItemViewArtwork(MusicCoverViewType.Artist, e.Row["Artist"].ToString(), e.Row["AlbumArt", DataRowVersion.Current] as byte[]);
                        }));
                    }
                }
            }
        }
        void TableMusic_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            Trace.WriteLine("## 2 TableMusic_RowChanged : Action =" + e.Action.ToString() + ", e.RowState =" + e.Row.RowState.ToString());
        }
        #region 커버뷰 아템 관련
        public void InsertOrUpdateCoverviewItem(MusicCoverViewType coverType, DataRow itemRow, bool isCurrentCount = false)
        {
            // Counts against the playlist that is currently selected in the library area.
            PlayListProperty plProperty = ui_ucLibraryArea.CurrentSelectedPlayList;
            InsertOrUpdateCoverviewItem(coverType, itemRow, plProperty, isCurrentCount);
        }
        public void InsertOrUpdateCoverviewItem(MusicCoverViewType coverType, DataRow itemRow, PlayListProperty playListInfo, bool isCurrentCount = false)
        {
            ObservableCollection<CoverViewItem> coverViewItems = null;
            string tempArtis = "";
            int nAlbumCount = 0;
            int nMusicCount = 0;
            byte[] artWork = null;
            string artWorkItemName = "";
            // GetMusicCoverCategoryName supplies the column the row is grouped by, and that
            // column's value is the item name to match. Genre leaves artWorkItemName empty because
            // genre artwork comes from the name, not from the row.
            string groupValue = GetMusicCoverCategoryName(coverType);
            var value = itemRow[groupValue].ToString();
            switch (coverType)
            {
                case MusicCoverViewType.Album:
                    coverViewItems = AlbumCoverViewItems;
                    artWorkItemName = "AlbumArt";
                    break;
                case MusicCoverViewType.Artist:
                    coverViewItems = ArtistCoverViewItems;
                    artWorkItemName = "AlbumArt";
                    break;
                case MusicCoverViewType.Genre:
                    coverViewItems = GenreCoverViewItems;
                    break;
                default:
                    break;
            }
            // The match ignores case, so rows with "rock" and "Rock" share one item.
            var foundItem = coverViewItems.FirstOrDefault((cvi) => cvi.CoverName.ToUpper() == value.ToUpper());
            if (foundItem != null)
            {
                string filter = string.Empty;
                // For Normal and Test playlists the active smart filter narrows the recount, with
                // "IsManaged = true" used when it is empty; other playlist types always count only
                // managed rows. The value's single quotes are escaped, NID is inserted unquoted,
                // and the "NID <>" term excludes this row so it is never counted twice.
                if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Normal
                    || ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Test)
                {
                    filter = string.Format("{0}='{1}' AND NID <> {2} AND {3}",
                                            groupValue, ContentsManagerData.EscapeSinglequotationMark(value), itemRow["NID"], string.IsNullOrEmpty(SmartFilterString) ? "IsManaged = true" : SmartFilterString);

                }
                else
                {
                    filter = string.Format("{0}='{1}' AND NID <> {2} AND {3}",
                                            groupValue, ContentsManagerData.EscapeSinglequotationMark(value), itemRow["NID"], "IsManaged = true");
                }
                var albumNames = GetThumbnailInfo(value, coverType, ref tempArtis, ref artWork, ref nMusicCount, ref nAlbumCount, filter);
                // With isCurrentCount, this row is added on top of the count of the other rows.
                // Example: the other rows of artist X span albums {"A","B"} over 5 tracks. A new
                // row on album "C" gives 3 albums and 6 tracks; a new row on album "A" gives 2
                // albums and 6 tracks. When no other row is returned, the album count is set to 1.
                if (isCurrentCount)
                {
                    if (albumNames != null && albumNames.Count > 0)
                    {
                        if (!albumNames.Contains(itemRow["Album"].ToString()))
                            nAlbumCount++;
                    }
                    else
                    {
                        nAlbumCount = 1;
                    }
                    nMusicCount++;
                }
                foundItem.AlbumCountVal = nAlbumCount;
                foundItem.MusicCountVal = nMusicCount;
                // Artwork is only filled in when the item has none. The order is the looked-up
                // artwork, then the row's AlbumArt bytes for album and artist items, then
                // MusicInfoPopup.GetGenreImage(value).
                if (foundItem.ArtWork == null)
                {
                    if (artWork != null)
                        foundItem.ArtWork = artWork;
                    else if (coverType != MusicCoverViewType.Genre
                        && itemRow[artWorkItemName] is byte[])
                        foundItem.ArtWork = itemRow[artWorkItemName] as byte[];
                    else if (coverType != MusicCoverViewType.Genre)
                        foundItem.ArtWork = MusicInfoPopup.GetGenreImage(value);
                }
                return;
            }
            else
            {
                // No item has this name yet, so a new one is built from this row alone: 1 album, 1
                // track and the row's artist. isCurrentCount plays no part here. The item keeps
                // playListInfo as its playlist.
                tempArtis = itemRow["Artist"].ToString();
                nAlbumCount = 1;
                nMusicCount = 1;
                if (coverType == MusicCoverViewType.Genre)
                {
                    artWork = MusicInfoPopup.GetGenreImage(value);
                }
                else
                {
                    artWork = itemRow[artWorkItemName] as byte[];
                }
            }
            CoverViewItem cvItem = new CoverViewItem(value, tempArtis, nAlbumCount, nMusicCount, coverType, artWork, this, playListInfo);
            coverViewItems.Add(cvItem);
            Trace.WriteLine("### InsertOrUpdateCoverviewItem() : covertype = " + coverType.ToString() + ", coverName = " + value.ToString());
        }
        private void ModifyCoverItemView(MusicCoverViewType coverType, string oldCoverName, DataRow itemRow)
        {
            // The removal has to come first. It recounts the old name while excluding this row by
            // NID, and drops the old item if this row was its last track. The insert then counts
            // the row under its new name.
            RemoveOrUpdateCoverViewItemCollection(coverType, oldCoverName, long.Parse(itemRow["NID"].ToString()));
            this.InsertOrUpdateCoverviewItem(coverType, itemRow, true);
        }
        private void ModifyCoverItemViewArtwork(MusicCoverViewType coverType, string coverName, byte[] artwork)
        {
            ObservableCollection<CoverViewItem> coverViewItems = null;
            switch (coverType)
            {
                case MusicCoverViewType.Album:
                    coverViewItems = AlbumCoverViewItems;
                    break;
                case MusicCoverViewType.Artist:
                    coverViewItems = ArtistCoverViewItems;
                    break;
                case MusicCoverViewType.Genre:
                    coverViewItems = GenreCoverViewItems;
                    break;
                default:
                    break;
            }
            // Sets the artwork of the case-insensitive match, and does nothing when there is no
            // match. A null array clears the item's artwork.
            var foundItem = coverViewItems.FirstOrDefault((cvi) => cvi.CoverName.ToUpper() == coverName.ToUpper());
            if (foundItem != null)
            {
                foundItem.ArtWork = artwork;
            }
        }
        /// <summary>
        /// Remove Coverview item
        /// musicInfo.Count == 1 이면 Remove,
        /// musicInfo.Count >1 이면 Modify
        /// </summary>
        private void RemoveOrUpdateCoverViewItemCollection(MusicCoverViewType coverType, string coverName, Int64 dbNID)
        {
            ObservableCollection<CoverViewItem> coverViewItems = null;
            string groupValue = GetMusicCoverCategoryName(coverType);
            switch (coverType)
            {
                case MusicCoverViewType.Album:
                    coverViewItems = AlbumCoverViewItems;
                    break;
                case MusicCoverViewType.Artist:
                    coverViewItems = ArtistCoverViewItems;
                    break;
                case MusicCoverViewType.Genre:
                    coverViewItems = GenreCoverViewItems;
                    break;
                default:
                    break;
            }
            // Nothing happens when no item has the old name; the collection is left as it is.
            var foundItem = coverViewItems.FirstOrDefault((cvi) => cvi.CoverName.ToUpper() == coverName.ToUpper());
            if (foundItem == null)
                return;
            // DataRow에서 값을중복 고려하기 위한 수정
            string tempArtis = "";
            int nAlbumCount = 0;
            int nMusicCount = 0;
            byte[] artWork = null;

            // The ref variables are seeded with the item's current values. Any value that
            // GetThumbnailInfo does not reassign is therefore written back unchanged below.
            tempArtis = foundItem.AlbumArtis;
            nAlbumCount = foundItem.AlbumCountVal;
            nMusicCount = foundItem.MusicCountVal;
            artWork = foundItem.ArtWork;

            #region 테이블에서 가져옴, 이젠 테이블에 의존적일 필요가 없으니까 DataRow를 넘기는 것이 아님
            // A count of 1 or less means the row being removed was the item's only track. The item
            // is dropped without running a query.
            if (foundItem.MusicCountVal <= 1)
            {
                coverViewItems.Remove(foundItem);
                return;
            }

            // Recounts from the remaining rows in the group column. Example: an item with 4 tracks
            // loses the track with NID 17, so the filter becomes "<column>='X' AND NID <> 17 AND
            // IsManaged = true" and the new count comes back as 3.
            string filter = string.Empty;
            if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Normal
                || ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Test)
            {
                // As in the insert path, an empty smart filter falls back to the managed-only
                // condition.
                filter = string.Format("{0}='{1}' AND NID <> {2} AND {3}",
                                        groupValue, ContentsManagerData.EscapeSinglequotationMark(coverName), dbNID, string.IsNullOrEmpty(SmartFilterString) ? "IsManaged = true" : SmartFilterString);
            }
            else
            {
                filter = string.Format("{0}='{1}' AND NID <> {2} AND {3}",
                                        groupValue, ContentsManagerData.EscapeSinglequotationMark(coverName), dbNID, "IsManaged = true");
            }
            var albumNames = GetThumbnailInfo(coverName, coverType, ref tempArtis, ref artWork, ref nMusicCount, ref nAlbumCount, filter);
            #endregion
            foundItem.AlbumArtis = tempArtis;
            foundItem.AlbumCountVal = nAlbumCount;
            foundItem.ArtWork = artWork;
            foundItem.MusicCountVal = nMusicCount;

        }

        #endregion 커버뷰 아템 관련


        public void SetTempPlayList()
        {
            // Only asks the player area to build a temporary playlist when a track is currently
            // playing.
            if (MainWnd._PlayerArea.CurrentPlayItem != null)
            {
                MainWnd._PlayerArea.SetTempPlayList();
            }
        }
        /// <param name="itemsToSelect">파일의 Full Path로 구성된 목록</param>
        public void SelectItemsInMusicList(ArrayList itemsToSelect)
        {
            // Each file path must match exactly one row in the whole table, and duplicate paths
            // are skipped. DataView.FindRows only works when Sort names the key column, so the
            // view is sorted by NID for the lookup and the caller's sort is restored at the end.
            // Rows that the current view filters out are not found and are not selected.
            // ItemsSource must be a DataView.
            ui_lsvMusicList.SelectedItems.Clear();
            DataView listView = ui_lsvMusicList.ItemsSource as DataView;
            string currentSort = listView.Sort;
            DataRowView[] selectedItem = null;
            DataRow[] searchedItem = null;
            foreach (string item in itemsToSelect)
            {
                string filter = string.Format("FilePath='{0}'", ContentsManagerData.EscapeSinglequotationMark(item));
                listView.Sort = "NID";
                searchedItem = listView.Table.Select(filter);
                if (searchedItem.Length == 1)
                {
                    selectedItem = listView.FindRows(searchedItem[0]["NID"]);
                    if (selectedItem.Length == 1)
                    {
                        ui_lsvMusicList.SelectedItems.Add(selectedItem[0]);
                    }
                }
            }
            listView.Sort = currentSort;
        }
        //생성된 Combobox 가 열릴 때 이큐가 선택되게 함.
        private void ui_equalizerCombobox_GotFocused(object sender, RoutedEventArgs e)
        {
            // When an equalizer combo box in a row gets focus, the row that contains it becomes
            // the selected item.
            ListViewItem lstitem = VisualTreeSearch.FindByParentType((DependencyObject)sender, typeof(ListViewItem)) as ListViewItem;
            if (lstitem != null)
            {
                ui_lsvMusicList.SelectedItem = lstitem.Content;
            }
        }
        public int GetDeviceCount()
        {
            return _deviceManager.DeviceList.Count;
        }
        public int GetRingtoneAvaiableDeviceCount()
        {
            // The as cast gives null if the helper returns something other than a
            // List<DeviceItemMgr>, and the count is then 0.
            List<DeviceItemMgr> deviceRingtone = DeviceDownloadHelper.GetDeviceListForMusicBell() as List<DeviceItemMgr>;

            if (deviceRingtone != null)
                return deviceRingtone.Count;

            return 0;
        }
        public Grid AnimationGrid
        {
            get { return this.ui_grdChecking; }
        }
        public DataView MusicListDataView
        {
            get { return this._musicListDataView; }
        }
        public DataTable AllMusic
        {
            get
            {
                // 전체 Music
                if (this._allMusic == null)
                    this._allMusic = DBManager.Instance.GetTable(DBManager._tableEnum.Music);
                return _allMusic;
            }
        }
        public bool IsInfoAreaLoadPossible
        {
            get { return _isInfoAreaLoadPossible; }
            set { _isInfoAreaLoadPossible = value; }
        }
        public DataTable CurrentMusicTable
        {
            get
            {
                // Returns null when there is no library area or no selected playlist, or when the
                // selected playlist holds something other than music.
                if (this.ui_ucLibraryArea == null
                    || this.ui_ucLibraryArea.CurrentSelectedPlayList == null
                    || this.ui_ucLibraryArea.CurrentSelectedPlayList.ContentsType != (int)ContentsTypes.Music)
                {
                    return null;
                }
                else
                {
                   return this.ui_ucLibraryArea.CurrentSelectedPlayList.Table;
                }
            }
        }
        private BindingListCollectionView MusicListCollectionView
        {
            // For a DataView source WPF creates a BindingListCollectionView by default. Any other
            // source makes this property null.
            get { return CollectionViewSource.GetDefaultView(ui_lsvMusicList.ItemsSource) as BindingListCollectionView; }
        }
        public MultiDragListView MusicGrid
        {
            get { return ui_lsvMusicList; }
        }
        public ObservableCollection<UISmartPlayListInfo> SmartPlayListCollection { get; set; }
        public void MusicInfoStopNShowGuide()
        {
            // The info area is unloaded only if it was loaded; the guide text is shown either way.
            if (_infoArea != null)
                this.InfoAreaUnloaded();
            ui_ucInfoArea.ShowInfoGuide(Res.CTM_NoMusicInformation);
        }
        #region Property
        /// <summary>
        /// 현재 선택된 GROUPVIEW 리턴
        /// </summary>
        public SelectedCoverViewType CurrentSelectedCoverViewType
        {
            get
            {
                // The radios are tested in the order Album, Track, Artist, Genre. If none is
                // checked, the result is Ablum.
                if (ui_rdbAlbum.IsChecked.Value)
                    return SelectedCoverViewType.Ablum;
                else if (ui_rdbTrack.IsChecked.Value)
                    return SelectedCoverViewType.Track;
                else if (ui_rdbArtist.IsChecked.Value)
                    return SelectedCoverViewType.Artist;
                else if (ui_rdbGenre.IsChecked.Value)
                    return SelectedCoverViewType.Genre;
                else
                    return SelectedCoverViewType.Ablum;
            }
        }
        /// <summary>
        /// 현재 선택된 GROUPVIEW 리턴
        /// </summary>
        public string CurrentSelectedCoverViewTypeString
        {
            get
            {
                // Follows the same order and fallback as CurrentSelectedCoverViewType, returning
                // the name as text.
                if (ui_rdbAlbum.IsChecked.Value)
                    return "Album";
                else if (ui_rdbTrack.IsChecked.Value)
                    return "Track";
                else if (ui_rdbArtist.IsChecked.Value)
                    return "Artist";
                else if (ui_rdbGenre.IsChecked.Value)
                    return "Genre";
                else
                    return "Album";
            }
        }
        public ToggleCoverViewType CurrentCoverViewLayoutType
        {
            get
            {
                // Derived from the two row heights. Only row 0 shown gives OnlyAlbum; only row 1
                // shown gives OnlyTrack; both shown gives All. Both heights are zero before the
                // first layout pass, and that case also gives OnlyAlbum.
                if (ui_grdRegistered.RowDefinitions[1].ActualHeight == 0 &&
                    ui_grdRegistered.RowDefinitions[0].ActualHeight != 0)
                {
                    return ToggleCoverViewType.OnlyAlbum;
                }
                else if (ui_grdRegistered.RowDefinitions[1].ActualHeight != 0 &&
                    ui_grdRegistered.RowDefinitions[0].ActualHeight == 0)
                {
                    return ToggleCoverViewType.OnlyTrack;
                }
                else if (ui_grdRegistered.RowDefinitions[0].ActualHeight == 0
                    && ui_grdRegistered.RowDefinitions[1].ActualHeight == 0)
                {
                    return ToggleCoverViewType.OnlyAlbum;
                }
                else
                {
                    return ToggleCoverViewType.All;
                }
            }
        }
        public LibraryArea ui_ucLibraryArea
        {
            get
            {
                // Resolved through MainWnd on each access, so MainWnd has to be set before any
                // member that uses the library area runs.
                return MainWnd.ui_ucLibraryArea;
            }
        }
        public ContentsManagerMainWindow MainWnd { get; set; }
        public OneManagerLibraryInfo LibraryMusicData 
        {
            get
            {
                return ui_ucLibraryArea.CurrentLibraryInfo;
            }
        }
        public ListBox LibraryListBox
        {
            get
            {
                return ui_ucLibraryArea.ui_lbxAlbumListBar;
            }
        }
        public DragDropStausType DragDropStatus { get; set; }
        public DataTable MusicTable
        {
            // Another name for AllMusic that returns the same cached table.
            get { return AllMusic; }
        }
        public string SmartFilterString
        {
            get { return _smartFilterString; }
        }
        public string SmartSortString
        {
            get { return _smartSortString; }
        }
        public bool IsUseAMGArtwork
        {
            // Queried from RegistryManager on each read, with nothing cached.
            // GetCoverViewTypeFromRegistry uses it to pick its default view.
            get { return RegistryManager.IsMusicStoreAvailable(); }
        }
        #endregion Property
    }
}
