/*
 * Code-behind for a music library control. It filters a DataView-bound track list by the selected
 * album, artist or genre covers, combined with a smart filter. It also dispatches context-menu
 * commands, resets and increments play counts, and renames a cover category across the matching
 * rows and their files. It shows a track-properties popup and writes the edited metadata back into
 * playlist rows, and it stores the music-update preference. Much of the control flow goes through
 * the selection of ui_lsvMusicList: cover-view commands first call SelectAll, so that code reading
 * the selection sees every track the current filter shows. The filter builders read the radio
 * buttons, the active cover layout and _smartFilterString together, so these must agree when a
 * filter is rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Data;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;

using CalleVex.Media;

using CalleVex.UI.Events;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;

using CalleVex.Services;



namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
	/// MusicManagerEx.xaml에 대한 상호 작용 논리
	/// </summary>
    public partial class MusicManagerEx : UserControl, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Registry location under HKEY_CURRENT_USER, together with the value name below that
        /// identifies the stored cover view type.
        /// </summary>
        const string _CTM_REGISTRY_ROOT = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\Widgets\CalleVex.Widget.ContentsManager.ContentsManagerWidget";
        const string _COVERVIEW_TYPE = "CoverViewType";

        Boolean _isWrokingThreading = false;
        Boolean _isRichInfoClose;
        bool _isInitialized = false;

        ListViewItem _listClickItem = null;

        /// <summary>
        /// True only while ShowMusicInfo runs; the finally block resets it on every exit path,
        /// including the early return when the file check fails.
        /// </summary>
        Boolean _bCallByMusicInfoPopup = false;

        AMGDataLoadThread _AMGLoder;

        DataRow _starHolderChangedRow = null;
        bool _isSearching = false;

        Cursor _columCusro = null;

        bool _isCalledByAllCheck = false;
        
        /// <summary>
        /// Holds the popup's IsChanged flag from the last ShowMusicInfo call; when true, the track
        /// list items are refreshed.
        /// </summary>
        bool _isChangedByMusicInfo = false;

        SelectedCoverViewType _previewSelectedViewType;

        /// <summary>
        /// GetSelectedCoverItemMusics enumerates this view, so its current RowFilter and sort
        /// decide which rows that method returns.
        /// </summary>
        DataView _musicListDataView;

        /// <summary>
        /// Shared file manager used to read tag data from disk into a MusicInfo before the database
        /// columns are overlaid.
        /// </summary>
        readonly MediaFileManager _FileManager = MediaFileManager.Instance;
        MusicInfoArea _infoArea = null;

        MusicInfoPopup _musicInfoDlg;

        DataTable _allMusic;

        public DataTable _currentUserPlayListMusic;

        private bool IsSliderValuChangedInUI = false;

        ToggleButton currentPlayingButton = null;

        /// <summary>
        /// Direction and header of the most recent column sort.
        /// </summary>
        ListSortDirection _lastDirection = ListSortDirection.Ascending;
        GridViewColumnHeader _lastHeaderClicked = null;

        ContextMenuManager _trackListContextManager;

        ObservableCollection<CoverViewItem> _albumCoverViewItems;
        ObservableCollection<CoverViewItem> _artistCoverViewItems;
        ObservableCollection<CoverViewItem> _genreCoverViewItems;

        XceedGridDragSourceAdvisor _listDragSourceAdvisor;
        XceedGridDropTargetAdvisor _listDragTargetAdvisor;

        DataTable prevDt;

        /// <summary>
        /// Walks the list items in order and returns the index of the first generated container
        /// whose bounds contain the pointer, or -1 if none does. Items whose container comes back
        /// null are skipped, so with many items only the generated ones can match.
        /// </summary>
        private int GetCurrentIndex(GetPositionDelegate getPosition)
        {
            int index = -1;
            for (int i = 0; i < this.ui_lsvMusicList.Items.Count; i++)
            {
                ListViewItem item = GetListViewItem(i);
                if (item != null)
                {
                    if (IsMouseOverTarget(item, getPosition))
                    {
                        index = i;
                        break;
                    }
                }
            }
            return index;
        }


        /// <summary>
        /// GetDescendantBounds gives a rectangle in the target's own coordinate space, and
        /// getPosition is asked for the pointer relative to the same target, so both are local. For
        /// example, a 300x20 row contains a pointer at (40,12) but not one at (40,25).
        /// </summary>
        private bool IsMouseOverTarget(Visual target, GetPositionDelegate getPosition)
        {
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            Point mousePos = getPosition((IInputElement)target);
            return bounds.Contains(mousePos);
        }
        Int32 _trackViewSelectedIndexBackup;
        
        /// <summary>
        /// Returns the list's live SelectedItems collection, not a snapshot, so its contents change
        /// whenever the selection changes.
        /// </summary>
        public IList GetSelectedMusics()
        {
            return this.ui_lsvMusicList.SelectedItems;
        }
        
        /// <summary>
        /// Copies the current selection into a new list in selection order; an item that is not a
        /// DataRowView becomes a null entry because of the as cast.
        /// </summary>
        public List<DataRowView> GetSelectedMusicsFromListView()
        {
            List<System.Data.DataRowView> SelectedItemCol = new List<System.Data.DataRowView>();

            for (int i = 0; i < this.ui_lsvMusicList.SelectedItems.Count; i++)
            {
                SelectedItemCol.Add(this.ui_lsvMusicList.SelectedItems[i] as System.Data.DataRowView);
            }
            return SelectedItemCol;
        }

        /// <summary>
        /// Returns every row of _musicListDataView in view order, meaning the rows that pass its
        /// current filter, whatever the list selection is.
        /// </summary>
        public List<DataRowView> GetSelectedCoverItemMusics()
        {
            List<System.Data.DataRowView> SelectedItemCol = new List<System.Data.DataRowView>();

            for (int i = 0; i < _musicListDataView.Count; i++)
            {
                SelectedItemCol.Add((DataRowView)_musicListDataView[i]);
            }
            return SelectedItemCol;
        }

        /// <summary>
        /// Rebuilds the track list's RowFilter. The smart filter defaults to "IsManaged = true"
        /// when none is set. If covers are selected and Track mode is off, the smart filter is
        /// joined with the cover clause. For example, with albums A and B selected the filter is
        /// "IsManaged = true AND ((Album='A') OR (Album='B'))". The selection count comes from the
        /// horizontal view when the layout is All, and from the wrap view otherwise.
        /// </summary>
        private void SetRowFilterMusicListBySelectedCoverView()
        {
            Int32 SelectedCount = CurrentCoverViewLayoutType == ToggleCoverViewType.All ?
                                    this.ui_lbxCoverHorizontalView.SelectedItems.Count : this.ui_lbxCoverWrapView.SelectedItems.Count;
            object SelectedItem = this.ui_lbxCoverHorizontalView.SelectedItem;

            // The list's ItemsSource has to be a DataView; the as cast yields null for any other
            // source.
            DataView DataView = this.ui_lsvMusicList.ItemsSource as DataView;
            string filterString = GetMultiSelectedRowFilter();
            string strSmartFilter = "";

            if (string.IsNullOrEmpty(_smartFilterString))
                strSmartFilter = "IsManaged = true";
            else
                strSmartFilter = _smartFilterString;

            if (SelectedCount > 0)
            {
                // In Track mode the cover selection is ignored and only the smart filter applies.
                if (ui_rdbTrack.IsChecked.Value)
                {
                    DataView.RowFilter = strSmartFilter;
                }
                else
                {
                    string tmpString = strSmartFilter;

                    // The " AND " is added only when both parts are non-empty, so an empty cover
                    // clause leaves the smart filter on its own.
                    if (tmpString.Length > 0 && filterString.Length > 0)
                        tmpString = tmpString + " AND ";

                    tmpString = tmpString + filterString;

                    DataView.RowFilter = tmpString;
                }
            }
            else
            {
                DataView.RowFilter = strSmartFilter;
            }
        }

        /// <summary>
        /// Builds an OR of equality terms on the column chosen by the checked radio button. For two
        /// genres it returns "((Genre='Rock') OR (Genre='Jazz'))". It returns "" when none of
        /// Album, Artist or Genre is checked. With no selected items it returns "()"; the caller
        /// only uses the result when the count is above zero.
        /// </summary>
        private string GetMultiSelectedRowFilter()
        {
            string filterString = "";
            string strHeader = "Album";

            if (ui_rdbAlbum.IsChecked.Value)
                strHeader = "Album";
            else if (ui_rdbArtist.IsChecked.Value)
                strHeader = "Artist";
            else if (ui_rdbGenre.IsChecked.Value)
                strHeader = "Genre";
            else
                return "";

            IList SelectedItems = CurrentCoverViewLayoutType == ToggleCoverViewType.All ?
                                    this.ui_lbxCoverHorizontalView.SelectedItems : this.ui_lbxCoverWrapView.SelectedItems;

            // Each cover name goes through EscapeSinglequotationMark before being placed between
            // single quotes in the filter expression.
            for (int i = 0; i < SelectedItems.Count; i++)
            {
                filterString += String.Format("({0}='{1}')", strHeader, ContentsManagerData.EscapeSinglequotationMark(((CoverViewItem)SelectedItems[i]).CoverName));
                if (i < SelectedItems.Count - 1)
                    filterString += " OR ";
            }

            return string.Format("({0})", filterString);


        }

        /// <summary>
        /// Handles the cover-view context menu. The rating, playlist and device commands first
        /// select every track in the filtered list, so the following calls see the whole cover's
        /// tracks as the selection. Each command's argument comes from the menu item's Tag: a
        /// rating number, a PlayListProperty or an IDeviceConnection.
        /// </summary>
        private void ui_cmnuImageContexMenu_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            CoverViewItem selectedItem = null;

            if (this.ui_lbxCoverHorizontalView.IsVisible)
            {
                selectedItem = (CoverViewItem)(this.ui_lbxCoverHorizontalView.SelectedItem);
            }
            else if (this.ui_lbxCoverWrapView.IsVisible)
            {
                selectedItem = (CoverViewItem)(this.ui_lbxCoverWrapView.SelectedItem);
            }


            switch (item.Name)
            {
                case "ui_cmnuFavorite5":
                case "ui_cmnuFavorite4":
                case "ui_cmnuFavorite3":
                case "ui_cmnuFavorite2":
                case "ui_cmnuFavorite1":
                case "ui_cmnuFavoriteNone":

                    this.ui_lsvMusicList.SelectAll();
                    // The Tag is parsed as an int, so each rating menu item must carry a numeric
                    // Tag.
                    SetMusicRating(int.Parse(item.Tag.ToString()), null, false);
                    break;
                case "ui_cmnuResetPlayCount":
                    ResetPalyCount("InWrapView");
                    break;
                case "ui_subPlayListItem":             // add to play list
                    this.ui_lsvMusicList.SelectAll();
                    AddToPlayList((PlayListProperty)item.Tag, null);
                    break;
                case "ui_sendDeviceMenuItem":               // send music to device		
                    this.ui_lsvMusicList.SelectAll();
                    SendMusic2Device((IDeviceConnection)item.Tag);
                    break;
                case "ui_sendDeviceMainMenu":
                    // The list is selected in full only in the All layout; in the wrap layout the
                    // existing selection is sent as it is.
                    if (CurrentCoverViewLayoutType == ToggleCoverViewType.All)
                        this.ui_lsvMusicList.SelectAll();
                    // If the selected files fail the existence check, the send is skipped.
                    if (!CheckFileExist_SelectedFiles(true))
                        break;

                    SendMusic2Device((IDeviceConnection)item.Tag);
                    break;
                case "ui_sendRingtoneDeviceMenuItem":       // send Ringtone to device		
                    this.ui_lsvMusicList.SelectAll();
                    if (!CheckFileExist_SelectedFiles(true))
                        break;

                    SendRingtone2Device((IDeviceConnection)item.Tag);
                    break;
            }
        }

        /// <summary>
        /// Handles the track-list context menu. Unlike the cover menu, every command here acts on
        /// the selection the user already made; nothing is selected automatically.
        /// </summary>
        private void ui_cmnuListViewContexMenu_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            DataRowView dr;

            switch (item.Name)
            {
                case "ui_cmnuListFavorite5":
                case "ui_cmnuListFavorite4":
                case "ui_cmnuListFavorite3":
                case "ui_cmnuListFavorite2":
                case "ui_cmnuListFavorite1":
                case "ui_cmnuListFavoriteNone":
                    SetMusicRating(int.Parse(item.Tag.ToString()), null, false);
                    break;
                case "ui_cmnuListResetPlayCount":
                    ResetPalyCount(null);
                    break;
                case "ui_cmnuListOpenFolder":
                    // Only the first selected row is used for opening its folder.
                    dr = ui_lsvMusicList.SelectedItem as DataRowView;

                    MainWnd.OpenFilePath(dr);
                    break;
                case "ui_subPlayListItem":             // add to play list
                    AddToPlayList((PlayListProperty)item.Tag, null);
                    break;

                case "ui_cmnuInsertLyrics":
                    InsertLyrics();
                    break;

                case "ui_cmnuSelectedSongWord":
                    SearchLyrics();
                    break;

                case "ui_cmnuViewLyrics":
                    ViewLyrics();
                    break;

                case "ui_cmnuEditLyrics":
                    EditLyrics();
                    break;

                case "ui_cmnuDelete_Lyric":
                    DeleteLyrics();
                    break;

                case "ui_sendDeviceMenuItem":               // send music to device		
                    SendMusic2Device((IDeviceConnection)item.Tag);
                    break;
                case "ui_sendRingtoneDeviceMenuItem":       // send Ringtone to device		
                    SendRingtone2Device((IDeviceConnection)item.Tag);
                    break;
            }
        }

        /// <summary>
        /// Visibility is decided each time the menu loads, so a change in lyrics service
        /// availability shows up on the next opening.
        /// </summary>
        private void listViewContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            if (RegistryManager.IsLyricsServiceAvailable())
                ToggleContextMenu(Res.CTM_ManageLyrics, Visibility.Visible, sender as ContextMenu);
            else
                ToggleContextMenu(Res.CTM_ManageLyrics, Visibility.Collapsed, sender as ContextMenu);
        }

        /// <summary>
        /// Resets the stored play count of each selected track in the MEDIA_SCAN table, then
        /// refreshes the list. Passing "InWrapView" selects every listed track first; null or any
        /// other value uses the current selection.
        /// </summary>
        public void ResetPalyCount(string type)
        {
            if (type != null && type.CompareTo("InWrapView") == 0)
            {
                this.ui_lsvMusicList.SelectAll();
            }

            // The selection is copied before the loop, so changes to the live collection during
            // the database calls do not affect the iteration.
            ArrayList SelectedMusicTable = new ArrayList(this.ui_lsvMusicList.SelectedItems);

            foreach (DataRowView dr in SelectedMusicTable)
            {
                if (dr != null)
                {
                    // NID is parsed with int.Parse, so each selected row needs a numeric NID.
                    DBManager.Instance.ResetPlayCount(int.Parse(dr["NID"].ToString()), DBManager._tableEnum.MEDIA_SCAN);
                }
            }

            RefreshMusicListCollectionView();

            // 플레이 리스트에 대해서는 CoverView를 정보를 동기화 한다.
            if (MainWnd.ui_ucLibraryArea.CurrentSelectedPlayList.PlayListType == (int)(CalleVex.Common.Data.PlayListProperty.EPlayListType.Album_PlayList)
                || MainWnd.ui_ucLibraryArea.CurrentSelectedPlayList.PlayListType == (int)(CalleVex.Common.Data.PlayListProperty.EPlayListType.Saved_PlayList))
            {
                BindCoverViewData(true);
            }
        }

        /// <summary>
        /// Finds the first listed row whose FilePath equals the given path, adds one to its
        /// PlayCount (for example 4 becomes 5) and pushes the MEDIA_SCAN table update. If no row
        /// matches, nothing changes.
        /// </summary>
        private void IncreasePalyCount(string filePath)
        {
            foreach (DataRowView dr in this.ui_lsvMusicList.ItemsSource)
            {
                if (dr != null && dr["FilePath"].ToString().CompareTo (filePath) == 0)
                {
                    int nplayCount = int.Parse(dr["PlayCount"].ToString());
                    nplayCount++;
                    dr["PlayCount"] = nplayCount;
                    DBManager.Instance.UpdateTable(DBManager._tableEnum.MEDIA_SCAN);
                    break;
                }

            }

        }

        /// <summary>
        /// Opens the rename dialog with the selected cover's current name. A cancelled dialog or an
        /// unchanged name returns without touching any data.
        /// </summary>
        public void EditName()
        {
            CoverViewItem selectedItem = GetSelectedAlbumName();
            string strPrevCategoryName = selectedItem.CoverName;
            string newCategoryName = string.Empty;

            MessageBoxResult dialogResult = DialogHelper.RenameDialog(this, CurrentSelectedCoverViewType, strPrevCategoryName, out newCategoryName);
            if (dialogResult == MessageBoxResult.OK)
            {
                if (strPrevCategoryName.Equals(newCategoryName))
                    return;

                EditCoverViewItemName(strPrevCategoryName, newCategoryName);
            }
        }

        /// <summary>
        /// Renames a cover category across its tracks. The selected cover type is mapped to a
        /// column name, and the current table is searched with "column='old' AND filter". The
        /// filter is the smart filter for Album and Saved playlists and "IsManaged = true"
        /// otherwise. Each match gets the new value, and the MEDIA_SCAN table is committed once at
        /// the end.
        /// </summary>
        void EditCoverViewItemName(string currentName, string newName)
        {
            DataRow[] drSelections = null;
            string smartFilterString;
            // Album is the fallback when the selected cover type matches none of the switch cases.
            MusicCoverViewType currentCoverViewType = MusicCoverViewType.Album;
            string categoryName = "";

            switch (CurrentSelectedCoverViewType)
            {
                case SelectedCoverViewType.Ablum:
                    currentCoverViewType = MusicCoverViewType.Album;
                    break;
                case SelectedCoverViewType.Artist:
                    currentCoverViewType = MusicCoverViewType.Artist;
                    break;
                case SelectedCoverViewType.Genre:
                    currentCoverViewType = MusicCoverViewType.Genre;
                    break;
            }

            categoryName = GetMusicCoverCategoryName(currentCoverViewType);

            if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Album_PlayList ||
                ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.Saved_PlayList)
            {
                smartFilterString = string.Format("{0}='{1}' AND {2}", categoryName, ContentsManagerData.EscapeSinglequotationMark(currentName), SmartFilterString);
            }
            else
            {
                smartFilterString = string.Format("{0}='{1}' AND {2}", categoryName, ContentsManagerData.EscapeSinglequotationMark(currentName), "IsManaged = true");
            }

            try
            {
                drSelections = CurrentMusicTable.Select(smartFilterString);
            }
            catch (InvalidOperationException)
            {

            }

            for (int i = 0; i < drSelections.Length; i++)
            {
                try
                {
                    drSelections[i][categoryName] = newName;
                    // When a user playlist is shown, the same track is also found in AllMusic by
                    // its database NID and renamed there, so the library table matches the
                    // playlist table.
                    if (IsUserPlayListSelected())
                    {
                        long NID = DBManager.Instance.GetNID(drSelections[i]["FilePath"].ToString(), DBManager._tableEnum.MEDIA_SCAN);
                        DataRow[] selected_all_row = AllMusic.Select("NID=" + NID);

                        if (selected_all_row != null && selected_all_row.Length > 0)
                            selected_all_row[0][categoryName] = newName;
                    }

                    // The new value is also passed to UpdateMusicFileInfo with the file path and
                    // column, not only stored in the table.
                    UpdateMusicFileInfo(drSelections[i]["FilePath"].ToString(), categoryName, newName);
                }
                catch (Exception e)
                {
                }
            }

            DBManager.Instance.UpdateTable(DBManager._tableEnum.MEDIA_SCAN);
        }

        /// <summary>
        /// For the album image menu, every listed track is selected first, so the information
        /// covers the whole cover's tracks.
        /// </summary>
        public void GetTrackInfo(ContextMenuType type)
        {
            if (type == ContextMenuType.MusicAlbumImageType)
            {
                this.ui_lsvMusicList.SelectAll();
            }
            GetMusicInfomation();
        }

        /// <summary>
        /// Builds a MusicInfo for each selected track and shows the properties popup. It then
        /// applies the popup's results: rebinding rows, refreshing the list and updating the
        /// player's equalizer. The type argument must not be null, since CompareTo is called on it.
        /// </summary>
        public void ShowMusicInfo(String type)
        {
            _bCallByMusicInfoPopup = true;

            try
            {
                if (type.CompareTo("InWrapView") == 0)
                {
                    this.ui_lsvMusicList.SelectAll();
                }

                if (!CheckFileExist_SelectedFiles())
                    return;

                IList SelectedItems = GetSelectedMusics();

                ArrayList MusicInfoList = new ArrayList();

                foreach (DataRowView dr in SelectedItems)
                {
                    if (dr != null)
                    {
                        MusicInfo info = new MusicInfo(dr["FilePath"].ToString());
                        // Tag data read from the file comes first; database columns then overwrite
                        // it field by field.
                        _FileManager.GetMusicInfo(ref info);

                        try
                        {
                            // A column is applied only when its text starts with a digit.
                            // char.IsDigit throws on an empty string, so an empty column ends the
                            // block for that row. The inner catch then keeps the fields already
                            // set, and the info is still added.
                            if (char.IsDigit(dr["NID"].ToString(), 0))
                            {
                                info.dbID = long.Parse(dr["NID"].ToString());
                            }
                            if (char.IsDigit(dr["PlayCount"].ToString(), 0))
                            {
                                info.PlayCount = int.Parse(dr["PlayCount"].ToString());
                            }
                            if (char.IsDigit(dr["Equalizer"].ToString(), 0))
                            {
                                info.Equalizer = int.Parse(dr["Equalizer"].ToString());
                            }
                            if (char.IsDigit(dr["Rating"].ToString(), 0))
                            {
                                info.Rating = int.Parse(dr["Rating"].ToString());
                            }
                            if (!string.IsNullOrEmpty(dr["SongID"].ToString()) && (char.IsDigit(dr["SongID"].ToString(), 0)))
                            {
                                info.SongID =  dr["SongID"].ToString();
                            }
                            if (char.IsDigit(dr["DiscNo"].ToString(), 0))
                            {
                                info.DiscNum = int.Parse(dr["DiscNo"].ToString());
                            }                            
                            info.DateLastPlayed = dr["DateLastPlayed"].ToString();
                            info.DateAdded = dr["DateAdded"].ToString();
                        }
                        catch (Exception e)
                        {
                        }
                        
                        MusicInfoList.Add(info);
                    }
                }

                // The popup is created only when the list has items and at least one MusicInfo was
                // built; the dialog result is read right after PopupSubFrame returns.
                if (ui_lsvMusicList.Items.Count > 0 && MusicInfoList.Count > 0)
                {
                    _musicInfoDlg = new MusicInfoPopup(this, MusicInfoList, true);
                    _musicInfoDlg.IsUseAMGArtwork = IsUseAMGArtwork;
                    _musicInfoDlg._loadAMGEvent += new CalleVex.UI.Dialogs.LoadAMGEventHandler(musicInfoDlg_loadAMGEvent);
                    SubFrame subFrame = new MessageBoxFrame(_musicInfoDlg, Res.CMN_Properties);
                    WidgetEventAgent.PopupSubFrame(this, subFrame, true);
                    MessageBoxResult rtnValue = _musicInfoDlg.DlgResult;

                    if (rtnValue == MessageBoxResult.OK)
                    {
                        ReBindingCurrentPlayListSelectedItems(_musicInfoDlg.MusicInfoList);
                    }

                    _isChangedByMusicInfo = _musicInfoDlg.ChangeInfo.IsChanged;
                    if (_isChangedByMusicInfo == true)
                    {
                        this.ui_lsvMusicList.Items.Refresh();
                    }

                    {
                        int nPreset = 0;
                        // The equalizer preset is applied to the player only for a single selected
                        // track, when that track is the one playing and the preset is zero or
                        // more, so the edited preset takes effect at once.
                        if (SelectedItems.Count == 1)
                        {
                            nPreset = 0;
                            nPreset = int.Parse((SelectedItems[0] as DataRowView)["Equalizer"].ToString());
                            DataRow dataRow = GetDataRowFromMusicTable((SelectedItems[0] as DataRowView)["FilePath"].ToString());
                            if (MainWnd._PlayerArea.CurrentPlayItem != null && MainWnd._PlayerArea.CurrentPlayItem["FilePath"].ToString().Equals(dataRow["FilePath"].ToString()) == true && nPreset >= 0)
                            {
                                MainWnd._PlayerArea.SetPreset(nPreset);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("ShowMusicInfo Err = " + ex.Message);
            }
            finally
            {
                _bCallByMusicInfoPopup = false;
            }
        }

        /// <summary>
        /// Only for the All playlist type, each edited track's row is updated, artwork included.
        /// Rows.Find searches by primary key, so a row is found only when the table's key is the
        /// file path.
        /// </summary>
        private void ReBindingCurrentPlayListSelectedItems(ArrayList musicList)
        {
            if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.All)
            {
                DataRow row;
                foreach (MusicInfo info in musicList)
                {
                    row = this.ui_ucLibraryArea.CurrentSelectedPlayList.Table.Rows.Find(info.FilePath);
                    if (row != null)
                    {
                        UpdatePlayListDataRow(row, info, true);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatcher.Invoke runs the update on the UI thread and blocks the calling thread until
        /// it finishes, since these rows back bound UI. Artwork is not copied on this path.
        /// </summary>
        private void UpdateCurrentPlayListFromThread(MusicInfo info)
        {

            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
            delegate()
            {
                if (ui_ucLibraryArea.CurrentSelectedPlayListType == PlayListProperty.EPlayListType.All)
                {
                    DataRow row = MainWnd.GetCurrentTable(this.ui_lsvMusicList).Rows.Find(info.FilePath);
                    if (row != null)
                    {
                        UpdatePlayListDataRow(row, info, false);
                    }
                }
            }));
        }

        /// <summary>
        /// Copies the edited metadata into a table row. MoodType is always set to 0, and
        /// EqualizerName is derived from the preset index. If any assignment throws, for example on
        /// a missing column, the error is logged and the remaining columns, including artwork, stay
        /// unwritten.
        /// </summary>
        void UpdatePlayListDataRow(DataRow row, MusicInfo info, bool isArtworkUpdate)
        {
            try
            {
                row["SongID"] = info.SongID;
                row["AlbumID"] = info.AlubmID;
                row["ArtistID"] = info.ArtistID;
                row["LyricsURL"] = info.LyricsURL;
                row["FileSize"] = info.FileSize;
                row["MediaType"] = info.MediaType;
                row["MediaTypeName"] = info.MediaTypeName;
                row["MediaProperty"] = info.MediaProperty;
                row["FileStateValue"] = info.FileStateValue;
                row["HasLyrics"] = info.HasLyrics;
                row["IsReadOnly"] = info.IsReadOnly;
                row["Title"] = info.Title;
                row["Album"] = info.Album;
                row["Artist"] = info.Artist;
                row["AlbumArtist"] = info.AlbumArtist;
                row["Genre"] = info.Genre;
                row["Composer"] = info.Composer;
                row["DiscNo"] = info.DiscNum;
                row["TrackNo"] = info.TrackNo;
                row["TotalTrack"] = info.TotalTrack;
                row["Year"] = info.Year;
                row["Bitrate"] = info.Bitrate;
                row["PlayLength"] = info.PlayLength;
                row["MoodType"] = 0;
                row["Equalizer"] = info.Equalizer;
                row["EqualizerName"] = GetEqualizerStringFromIndex(info.Equalizer);
                row["Rating"] = info.Rating;

                if (isArtworkUpdate == true)
                {
                    row["AlbumArt"] = info.AlbumArtBuffer;
                    row["AlbumArtistArtwork"] = info.AlbumArtistArtBuffer;
                    row["TrackArtistArtwork"] = info.ArtistArtBuffer;
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("UpdatePlayListDataRow Err = " + ex.Message);
            }
        }

        /// <summary>
        /// Binds the selected row's Equalizer combo to that row's Equalizer column with the given
        /// mode, and returns -1 if no ComboBox is found in the row. The index is saved before
        /// SetBinding, which loads the bound value into the combo, and assigned again afterwards,
        /// so the preset shown before the call is kept. The return value is the combo's index after
        /// that assignment.
        /// </summary>
        private int ChangeBindModeOfEqualizer(BindingMode mode)
        {
            Binding binding = new Binding("Equalizer");
            binding.Source = this.ui_lsvMusicList.SelectedItem;
            binding.Mode = mode;
            ComboBox combo = VisualTreeSearch.GetDescendantByType(((ListViewItem)this.ui_lsvMusicList.ItemContainerGenerator.ContainerFromItem(this.ui_lsvMusicList.SelectedItem)) as Visual, typeof(ComboBox)) as ComboBox;

            if (combo == null)
                return -1;

            int nPreset = combo.SelectedIndex;
            combo.SetBinding(ComboBox.SelectedIndexProperty, binding);
            combo.SelectedIndex = nPreset;
            return combo.SelectedIndex;
        }

        /// <summary>
        /// Maps a genre string to GenreType by enum name. An empty string gives Blank directly.
        /// Null, unknown names and wrong case make Enum.Parse throw, and the catch also returns
        /// Blank. A numeric string such as "3" parses as that enum value.
        /// </summary>
        private GenreType ConvertGenreType(string genre)
        {
            GenreType genreType = GenreType.Blank;

            try
            {
                if (genre != null && genre.Length <= 0)
                    return genreType;

                genreType = (GenreType)(Enum.Parse(typeof(GenreType), genre));
            }
            catch (Exception ex)
            {
                genreType = GenreType.Blank;
            }

            return genreType;
        }

        // Capture 정보 업데이트
        private void musicInfoDlg_loadAMGEvent(ref ArrayList musicInfoList, object owner)
        {
            // Opens a progress popup owned by the info dialog, with both artist-artwork options
            // off. The caller's list is then replaced through the ref parameter with the popup's
            // resulting list.
            MusicUpdateProgressPopup _musicUpdateDlg = new MusicUpdateProgressPopup(owner);
            _musicUpdateDlg.IsUseAMGArtwork = IsUseAMGArtwork;
            _musicUpdateDlg.MusicInfoList = musicInfoList;
            _musicUpdateDlg.IsGetAlbumArtistArtwork = false;
            _musicUpdateDlg.IsGetTrackArtistArtwork = false;

            SubFrame subFrame = new MessageBoxFrame(_musicUpdateDlg, Res.CTM_MusicInfoUpdate);
            WidgetEventAgent.PopupSubFrame(owner, subFrame, true);
            musicInfoList = _musicUpdateDlg.MusicInfoList;
        }

        /// <summary>
        /// Shows the update-setting dialog only after the device authentication check passes. On
        /// OK, the ask flag is cleared first. AutoUpate enables automatic update and stores the
        /// file-save option, and NoUpdate disables it. Any other choice turns automatic update on
        /// and sets the ask flag back to true. Cancel leaves the registry unchanged.
        /// </summary>
        public void ShowMusicUpdateSetteing()
        {
            if (!CheckIsDeviceAuthenticated(DeviceAuthenticationInfoType.ShowPopup))
                return;

            CalleVex.Widget.ContentsManager.UpdateSetResult updateSetting = DialogHelper.ShowMusicUpdateSettingDialog(this); 

            if (updateSetting.PopupResult == MessageBoxResult.OK)
            {
                RegistryManager.SetMusicUpdateAskPopup(false);

                if (updateSetting.Setting == CalleVex.Widget.ContentsManager.UpdateSetting.AutoUpate)
                {
                    RegistryManager.SetMusicUpdateAuto(true);
                    RegistryManager.SetMusicUpdateFileSave(updateSetting.IsFileUpdate);
                }
                else if (updateSetting.Setting == CalleVex.Widget.ContentsManager.UpdateSetting.NoUpdate)
                {
                    RegistryManager.SetMusicUpdateAuto(false);
                }
                else
                {
                    RegistryManager.SetMusicUpdateAuto(true);
                    RegistryManager.SetMusicUpdateAskPopup(true);
                }
            }
        }

    }
}
