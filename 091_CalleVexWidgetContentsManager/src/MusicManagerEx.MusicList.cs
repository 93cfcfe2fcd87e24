/*
 * Binds the current music table to the track list, picking the row filter and sort from the
 * selected playlist, and keeps the cover views, the rich info side panel, the context menus and
 * the selection status in step with that list. Rating stars, mouse and selection handlers all stop
 * early while _isWrokingThreading is set, so no edits can happen while a background job runs. The
 * info panel is driven by the shared fields _infoArea and _isRichInfoClose: ShowMusicInfoArea
 * creates a panel only when every guard passes and releases the old one through InfoAreaUnloaded.
 * Deletions and folder-watcher renames go through DBManager, and RefreshView then redraws the
 * library area on its UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Data;
using Microsoft.Win32;
using CalleVex.Common.Util;
using CalleVex.Common;
using CalleVex.UI.Controls;
using System.Timers;
using System.IO;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.Network;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Resources;
using System.Windows.Threading;
using CalleVex.UI.Events;
using CalleVex.Common.Data;

namespace CalleVex.Widget.ContentsManager

{
    public partial class MusicManagerEx : UserControl
    {
        #region DataTable For DataGrid
        /// <summary>
        /// Order matters: filter and sort go on the view before it becomes ItemsSource, then the
        /// first row is selected, and only then are the cover view, collection view, empty-library
        /// guide and search area refreshed.
        /// </summary>
        public void BindMusicData()
        {
            #region data 바인딩과 index 초기화..
            // prevDt is recorded before the null check, so a null table is remembered too.
            prevDt = CurrentMusicTable;
            if (CurrentMusicTable == null)
            {
                return;
            }
            _musicListDataView = null;
            // DefaultView is the table's single shared view, so the filter and sort set below also
            // apply to every other user of CurrentMusicTable.DefaultView. If neither playlist
            // branch below matches, the view keeps whatever filter and sort it already had.
            _musicListDataView = CurrentMusicTable.DefaultView;
            

            #region 필터
            // 필터..
            PlayListProperty selectedPlaylist = ui_ucLibraryArea.CurrentSelectedPlayList;
            // The whole library and the All playlist show only managed tracks and clear the smart
            // strings, so no stale smart sort survives into the next bind.
            if (MainWnd.ui_ucLibraryArea.CurrentLibraryInfo.IsAllSelected || selectedPlaylist.PlayListType.Equals((int)PlayListProperty.EPlayListType.All))
            {
                // filter - 내 음악 보관함.. 
                _musicListDataView.RowFilter = "IsManaged = true";
                _smartFilterString = "";
                _smartSortString = "";
            }
            else if (selectedPlaylist.PlayListType == (int)PlayListProperty.EPlayListType.SmartPlayList || selectedPlaylist.PlayListType == (int)PlayListProperty.EPlayListType.UserPlayList)
            {
                // Smart and user playlists both turn their conditions into a DataView filter
                // expression and sort string. A random-sort flag comes back with them.
                UISmartPlayListInfo selectedSmartPlayListInfo = ui_ucLibraryArea.CreateySmartPlayListDataWithPlayListProperty(selectedPlaylist);

                bool hasRandomSort;
                MainWnd.ui_ucLibraryArea.BuildSmartPlayListFilterString(selectedSmartPlayListInfo, out _smartFilterString, out _smartSortString, out hasRandomSort);
                // True only when at least one condition uses the directory property. Null or empty
                // condition lists give false without calling Count on the predicate.
                bool isHavingFileDirectory = (selectedSmartPlayListInfo.Conditions != null && selectedSmartPlayListInfo.Conditions.Count > 0) ? selectedSmartPlayListInfo.Conditions.Count(smartPLItemInfo => smartPLItemInfo.ProperyData.PropertyNameID == PlayListProperty.SmartPlayCondition.directory) > 0 : false;
                if (isHavingFileDirectory)
                {
                    // Runs before the filter string is applied to the view, and only when the
                    // filter refers to a directory condition.
                    MainWnd.SetDataTableToFileDir(selectedPlaylist.Table);
                }
                if (hasRandomSort)//  랜덤 정렬에 필요하다면
                {
                    // Runs only when the built sort asks for random order, before the sort string
                    // is applied.
                    MainWnd.SetDataTableToRandomNumber(selectedPlaylist.Table);
                }
                if (_smartFilterString != string.Empty)
                {
                    #region user defined playlist 를 선택할 때는 use advanced rule이 항상 false 이므로 filterstring=""이 된다. 이때 에러를 처리해준다.
                    // A filter expression the DataView cannot parse falls back to the managed-only
                    // filter. Other exception types are not caught here.
                    try
                    {
                        _musicListDataView.RowFilter = _smartFilterString;
                    }
                    catch (SyntaxErrorException)
                    {
                        _musicListDataView.RowFilter = "IsManaged = true";
                    }
                    #endregion
                }
                else
                {
                    _musicListDataView.RowFilter = "IsManaged = true";
                }

                if (_smartSortString != string.Empty)
                {
                    // An empty sort string sets Sort to null, so a sort left by the previous
                    // playlist does not carry over.
                    _musicListDataView.Sort = _smartSortString;
                }
                else
                {
                    _musicListDataView.Sort = null;
                }
            }
            #endregion



            ui_lsvMusicList.ItemsSource = _musicListDataView;

            // An empty result clears the info panel. Otherwise the first row is selected, and the
            // info panel is then loaded through the list's selection handling rather than called
            // directly here.
            if (_musicListDataView.Count <= 0)
            {
                ShowMusicInfoArea(null);
            }
            else
            {
                ui_lsvMusicList.SelectedIndex = 0;
            }
            BindCoverViewData(true);
            RefreshMusicListCollectionView();
            ShowInfoGuideWhenNoMusicExist();

            ControlSearchArea();

            #endregion

        }
        #endregion
        #region Search Area

        /// <summary>
        /// Searches again on every keystroke. The combo box's selected index is cast straight to
        /// SearchType, so the order of its items must match the enum values.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchList((SearchType)ui_cbbSearch.SelectedIndex);

            if (ui_serachTextBox.Text.Length > 0)
            {
                ui_btnSearchDelete.Visibility = Visibility.Visible;
            }
            else
            {
                ui_btnSearchDelete.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
        
        #region Star Holder Events
        /// <summary>
        /// Releasing the mouse over a star commits the rating. A drag over the stars only previews
        /// it (see StarHolder_MouseMove).
        /// </summary>
        private void StarHolder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isWrokingThreading == true)
            {
                e.Handled = true;
                return;
            }

            OnStarHolderValueChanged(sender, true);
        }

        private void StarHolder_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isWrokingThreading == true)
            {
                e.Handled = true;
                return;
            }

            // Only a drag with the left button held changes the preview, so hovering alone leaves
            // the rating as it is.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                OnStarHolderValueChanged(sender, false);
            }
        }

        /// <summary>
        /// The star's rating number comes from the Image's DataContext text, and int.Parse throws
        /// if that text is not a number. The code climbs to the row's ListViewItem and writes the
        /// number into the row's first Label. The value is stored in the row, and
        /// ApplyStarHolderChangedValue runs only when IsSet is true.
        /// </summary>
        private void OnStarHolderValueChanged(object sender, bool IsSet)
        {
            int stars = int.Parse((sender as Image).DataContext.ToString());
            ListViewItem item = VisualTreeSearch.FindByParentType((sender as DependencyObject), typeof(ListViewItem)) as ListViewItem;
            DataRowView rowView = item.Content as DataRowView;

            Label lblNo = VisualTreeSearch.GetDescendantByType(item, typeof(Label)) as Label;
            lblNo.Content = stars;

            SetStarHolderValue(stars, rowView.Row);
            if (IsSet == true)
            {
                ApplyStarHolderChangedValue();
            }
        }
        #endregion

        #region Get ListView Items
        ListViewItem GetListViewItem(int index)
        {
            // Returns null until the generator has built containers. ContainerFromIndex can also
            // return null for a row whose container has not been generated yet.
            if (ui_lsvMusicList.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return null;
            }
            return ui_lsvMusicList.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;

        }

        ListViewItem GetListViewItem(DataRowView item)
        {
            // Same rule as the index overload, but looks the container up by its DataRowView.
            if (ui_lsvMusicList.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return null;
            }
            return ui_lsvMusicList.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;

        }
        #endregion

        #region Get Data View From Table
        /// <summary>
        /// Scans the bound rows one by one and compares each NID as text. Returns the first match,
        /// or null if no row matches.
        /// </summary>
        DataRowView GetDataRowViewFromList(string NID)
        {
            foreach (DataRowView row in ui_lsvMusicList.ItemsSource)
            {
                if (row["NID"].ToString().CompareTo(NID) == 0)
                {
                    return row;
                }
            }
            return null;
        }

        #endregion

        #region IsFileNotExist
        /// <summary>
        /// Removes the database record of every track whose file is gone and reports whether any
        /// was removed. With a row, only that row is checked. With null, every selected row is
        /// checked instead.
        /// </summary>
        public bool IsFileNotExist(DataRowView data, bool isShowPopup)
        {

            bool isFound = false;
            string currentID = string.Empty;
            if (data != null)
            {
                currentID = data["FilePath"].ToString();
                // spec out 2014.04.16  : 파일이 존재하지 않는 경우
                if (!File.Exists(currentID))
                {
                    // The record is deleted by its NID and the music table is reloaded at once,
                    // before any popup.
                    DBManager.Instance.DeleteMusic(long.Parse(data["NID"].ToString()));
                    isFound = true;
                    DBManager.Instance.UpdateTable(DBManager._tableEnum.music);
                }
            }
            else if (data == null)
            {
                IList selectedList = ui_lsvMusicList.SelectedItems;
                // Walks the selection from the end, so earlier indices stay valid if a deletion
                // shrinks the selection. UpdateTable then runs once after the loop, even when
                // nothing was removed.
                for (int i = (selectedList.Count - 1); i >= 0; i--)
                {
                    if (!File.Exists((selectedList[i] as DataRowView)["FilePath"].ToString()))
                    {
                        DBManager.Instance.DeleteMusic(long.Parse((selectedList[i] as DataRowView)["NID"].ToString()));
                        isFound = true;
                    }
                }
                DBManager.Instance.UpdateTable(DBManager._tableEnum.music);
            }
            if (isFound)
            {
                if (isShowPopup)
                {
                    // The file name in the message comes from currentID, which only the single-row
                    // path assigns.
                    string message = string.Format(CalleVex.Common.Resources.Res.CMN_FileNotExists, Path.GetFileName(currentID));
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, message, Res.CMN_Confirm, MessageBoxOption.OK);
                }
            }
            return isFound;
        }
        #endregion
        #region ToggleContextMenu

        public void ToggleContextMenu(string header, Visibility visibility)
        {
            ContextMenu menu = ui_lsvMusicList.ContextMenu;
            ToggleContextMenu(header, visibility, menu);
        }

        /// <summary>
        /// Sets the visibility of each MenuItem whose header text matches. index ends up as the
        /// container index of the last match, and stays -1 when nothing matches.
        /// </summary>
        public void ToggleContextMenu(string header, Visibility visibility, ContextMenu menu)
        {


            int index = -1;

            foreach (var item in menu.Items)
            {

                if (item is MenuItem)
                {
                    MenuItem menuItem = (item as MenuItem);
                    if (menuItem.Header.ToString().CompareTo(header) == 0)
                    {
                        menuItem.Visibility = visibility;
                        index = menu.ItemContainerGenerator.IndexFromContainer(menuItem);
                    }
                }

            }
            // The separator step needs the item to have neighbours on both sides. A match at index
            // 0, at the last index, or no match at all skips it.
            if ((index + 1 <= menu.Items.Count - 1) && (index - 1 >= 0))
            {
                if (index - 1 < menu.Items.Count && index + 1 < menu.Items.Count && index - 1 >= 0 && index + 1 >= 0)
                {
                    // When separators sit on both sides, the following one gets the same
                    // visibility, so hiding an item does not leave two separators side by side.
                    // Example: with [A, Sep, B, Sep, C], hiding B at index 2 also hides the Sep at
                    // index 3, so the menu shows A, Sep, C.
                    if ((index - 1 >= 0 && menu.Items[index - 1] is Separator && menu.Items[index + 1] is Separator) || (index - 1 < 0 && menu.Items[index + 1] is Separator))
                    {
                        (menu.Items[index + 1] as Separator).Visibility = visibility;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same header match to the horizontal and wrap cover views' menus. Neither
        /// menu gets the separator handling used for the list.
        /// </summary>
        public void ToggleListBoxContextMenu(string header, Visibility visibility)
        {
            ContextMenu horiConMenu = ui_lbxCoverHorizontalView.ContextMenu;
            ContextMenu wrapConMenu = ui_lbxCoverWrapView.ContextMenu;

            foreach (var item in horiConMenu.Items)
            {
                if (item is MenuItem)
                {
                    MenuItem menuItem = (item as MenuItem);
                    if (menuItem.Header.ToString().CompareTo(header) == 0)
                    {
                        menuItem.Visibility = visibility;
                    }
                }
            }
            foreach (var item in wrapConMenu.Items)
            {
                if (item is MenuItem)
                {
                    MenuItem menuItem = (item as MenuItem);
                    if (menuItem.Header.ToString().CompareTo(header) == 0)
                    {
                        menuItem.Visibility = visibility;
                    }
                }
            }
        }

        #endregion


        #region Music Context Menu Events

        /// <summary>
        /// Music List 에서 파일명을 변경할 때 이 곡만 선택 변경할지, 모든 검색리스트에서 일괄 변경할지 
        /// 여부에 따라 편집 다이얼로그를 소환하도록 추가한다.(2/3 #338 [보관함] '내 음악 보관함'에서 파일명 변경 기능 교체)
        /// </summary>
        public void ChangeID3FileName()
        {
            // The rename dialog is only opened when AllMusic has at least one row in its default
            // view. That whole view is passed to the dialog, not the current selection.
            if (AllMusic != null && AllMusic.DefaultView != null && AllMusic.DefaultView.Count > 0)
            {
                DialogHelper.ShowRenameFileDialog(this, AllMusic.DefaultView);
            }


        }

        /// <summary>
        /// 선택된 항목을 지정한 박자 표시 상태로 일괄 전환함
        /// </summary>
        /// <param name="isChecked">박자 표시 여부(true: 표시)</param>
        public void ToggleCheckSelectedItem(bool isChecked)
        {
            // Copies the selection into a new ArrayList, so the list handed to
            // StartThreadPlayCheck does not change if the selection changes afterwards.
            ArrayList selectedItemList = new ArrayList(ui_lsvMusicList.SelectedItems);

            StartThreadPlayCheck(selectedItemList, isChecked);
        }
        #endregion

        /// <summary>
        /// Opens or closes the right-hand info column by setting its width and limits, saves a
        /// width to the registry, and mirrors the state on the toggle button.
        /// </summary>
        private void ToggleInfoArea(bool isShow)
        {
            if (isShow)
            {
                double width = CalleVex.Common.Util.RegistryManager.GetMusicRichInfoWidth();
                // A panel closed earlier with a saved width of 0 stays closed: the method calls
                // itself with false and returns.
                if (_isRichInfoClose && width == 0)
                {
                    ToggleInfoArea(false);
                    return;
                }
                else if (width > 0 && width >= ui_cldRight.MinWidth && width <= ui_cldRight.MaxWidth)
                {
                    ui_cldRight.Width = width;
                    _isRichInfoClose = false;
                }
                else
                {
                    ui_cldRight.Width = 230;
                    ui_cldRight.MinWidth = 230;
                    ui_cldRight.MaxWidth = 350;
                    _isRichInfoClose = false;
                }
            }
            else
            {
                _isRichInfoClose = true;
                ui_cldRight.Width = 0;
                ui_cldRight.MinWidth = 0;
                ui_cldRight.MaxWidth = 0;
            }
            // Saves the width of ui_cldLeft.
            CalleVex.Common.Util.RegistryManager.SetMusicRichInfoWidth(ui_cldLeft.Width.Value);
            ui_btnShowRichInfo.IsChecked = !_isRichInfoClose;

            if (_isRichInfoClose == false)
            {
                // With the panel open, it shows the selected row. If nothing is selected, it
                // selects the first row. If the list is empty, it shows the empty guide.
                if (ui_lsvMusicList.SelectedItem != null)
                {
                    ShowMusicInfoArea(ui_lsvMusicList.SelectedItem as DataRowView);
                }
                else if (ui_lsvMusicList.Items != null && ui_lsvMusicList.Items.Count > 0)
                {
                    ui_lsvMusicList.SelectedIndex = 0;
                }else
                {
                    ShowMusicInfoArea(null); 
                }
            }
        }

        /// <summary>
        /// Loads the rich info panel for one row, subject to a chain of guards. Any exception
        /// thrown inside ends the call with no panel change and no message.
        /// </summary>
        private void ShowMusicInfoArea(DataRowView data)
        {
            InfoViewType viewType;
            try
            {
                if (_isRichInfoClose)
                {
                    return;
                }
                if (!CheckIsDeviceAuthenticated(DeviceAuthenticationInfoType.ShowRichInfo))
                {
                    return;
                }
                if (!isrichinfoAreaShow)
                {
                    return;
                }
                // && binds tighter than ||, so this branch covers two cases: no row and an empty
                // list, or a row whose file is missing. Both release the current panel and show
                // the no-info guide on the UI thread. A null row while the list still has items
                // returns with nothing changed.
                if (data == null && ui_lsvMusicList.Items.Count == 0 || (data != null && !File.Exists(data["FilePath"].ToString())))
                {
                    if (_infoArea != null)
                    {
                        InfoAreaUnloaded();
                    }
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
                    {
                        if (ui_ucInfoArea != null)
                        {
                            ui_ucInfoArea.ShowInfoGuide(Res.CTM_NoMusicInfo);
                        }
                    }));

                    return;
                }
                else if (data == null)
                    return;
                else if (IsInfoAreaLoadPossible == false)
                {

                    return;
                }
                // No panel is loaded while a search is running.
                if (_isSearching) return;

                // Album-based info is the default. The artist cover view switches to artist
                // albums.
                viewType = InfoViewType.AlbumSimilar;
                if (CurrentSelectedCoverViewType.Equals(SelectedCoverViewType.Artist))
                {
                    viewType = InfoViewType.ArtistAlbum;
                }

                if (_infoArea != null)
                {
                    // Picking a row with the same file path as the loaded panel keeps that panel
                    // and skips a reload. Any other file first stops and detaches the old panel.
                    if (_infoArea.MusicFilePath == data["FilePath"].ToString())
                    {
                        return;
                    }
                    else
                    {
                        InfoAreaUnloaded();
                    }
                }
                // Both handlers are attached before the panel is shown, so a load failure or close
                // request from it is always received.
                _infoArea = new MusicInfoArea(data, viewType, IsUseAMGArtwork);
                _infoArea._loadFailEvent += new LoadAMGDataFailEventHandler(_infoArea_loadFailEvent);
                _infoArea._closeEvent += new CloseEventHandler(CloseInfoArea);
                ui_ucInfoArea.ShowMusicInfoArea(_infoArea);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs when the panel raises its close event, and closes the column the same way the
        /// toggle button does.
        /// </summary>
        private void CloseInfoArea()
        {
            ToggleInfoArea(false);
        }

        #region Events

        #region btnShowRichInfo

        private void ui_btnShowRichInfo_Click(object sender, RoutedEventArgs e)
        {
            if (ui_btnShowRichInfo.IsChecked == true)
            {
                // Clears the closed flag first. Otherwise ToggleInfoArea(true) would see a closed
                // panel with saved width 0 and close it again.
                _isRichInfoClose = false;
                ToggleInfoArea(true);

            }
            else
            {
                ToggleInfoArea(false);

            }
        }
        #endregion

        #region unloaded
        /// <summary>
        /// Stops loading and detaches both handlers. Removing a newly created delegate works
        /// because delegates compare equal by target and method. Clearing _infoArea makes the next
        /// ShowMusicInfoArea build a new panel, even for the same file.
        /// </summary>
        private void InfoAreaUnloaded()
        {
            if (_infoArea != null)
            {
                _infoArea.StopLoad();
                _infoArea._loadFailEvent -= new LoadAMGDataFailEventHandler(_infoArea_loadFailEvent);
                _infoArea._closeEvent -= new CloseEventHandler(CloseInfoArea);
                _infoArea = null;
            }
        }
        #endregion
        #region loadFail

        /// <summary>
        /// A failed load shows the no-info guide and releases the panel, so choosing the same track
        /// again retries the load.
        /// </summary>
        void _infoArea_loadFailEvent()
        {
            ui_ucInfoArea.ShowInfoGuide(Res.CTM_NoMusicInfo);
            if (_infoArea != null)
            {
                InfoAreaUnloaded();

            }
        }

       
        #endregion
        #region CoverView HorizontalView

        #region SelectionChanged

        private void ui_lbxCoverHorizontalView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes in the horizontal cover view are ignored while a background job
            // runs, and when nothing is selected.
            if (_isWrokingThreading)
            {
                e.Handled = true;
                return;
            }

            if (ui_lbxCoverHorizontalView.SelectedItem == null)
            {
                return;
            }

            RenewCoverHorizontalView();

        }
        #endregion

        /// <summary>
        /// 수평뷰 변경에 따른 lsvMusicList 갱신 및 선택
        /// Extracted from ui_lsvMusicList_SelectionChanged() Function 
        /// </summary>
        public void RenewCoverHorizontalView()
        {
            // Only applies in the All layout. It filters the track list by the selected cover,
            // refreshes it, and loads info for the first track.
            if (CurrentCoverViewLayoutType != ToggleCoverViewType.All)
                return;

            SetRowFilterMusicListBySelectedCoverView();
            RefreshMusicListCollectionView();
            if (ui_lsvMusicList.Items.Count > 0 && CurrentCoverViewLayoutType == ToggleCoverViewType.All)
            {
                ShowMusicInfoArea(ui_lsvMusicList.Items[0] as DataRowView);
            }
        }
        #endregion
        #region CoverView WrapView

        #region SelectionChanged

        private void ui_lbxCoverWrapView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The status text is refreshed before the busy check, so the counts stay current even
            // while a job runs.
            ShowSelectedItemsStatus();

            if (_isWrokingThreading)
            {
                e.Handled = true;
                return;
            }

            // With no cover selected, ShowMusicInfoArea(null) shows the guide only if the track
            // list is empty. Otherwise the panel is left as it is.
            if (ui_lbxCoverWrapView.SelectedItem == null)
            {
                ShowMusicInfoArea(null);
                return;
            }

            // Takes focus when the box is not focused and at least one item is being selected.
            if (!(sender as UIElement).IsFocused && (sender as MultiDragListBox).SelectingItemCount >= 1)
                (sender as UIElement).Focus();

            RenewCoverWrapView();
        }

        /// <summary>
        /// Wrap 뷰 변경에 따른 lsvMusicList 갱신및 선택
        /// Extracted from ui_lsvMusicList_SelectionChanged() Function 
        /// </summary>
        public void RenewCoverWrapView()
        {
            // Only applies in the Cover layout. SetTempPlayList is skipped while the library area
            // is changing its own selection.
            if (CurrentCoverViewLayoutType != ToggleCoverViewType.Cover)
                return;

            if (!MainWnd.ui_ucLibraryArea.IsSelectionChanged)
                SetTempPlayList();

            SetRowFilterMusicListBySelectedCoverView();

            RefreshMusicListCollectionView();
            // First-track info is loaded only when no cover items are being selected.
            if (ui_lsvMusicList.Items.Count > 0 && CurrentCoverViewLayoutType == ToggleCoverViewType.Cover && ui_lbxCoverWrapView.SelectingItemCount < 1)
            {
                ShowMusicInfoArea(ui_lsvMusicList.Items[0] as DataRowView);
            }
        }

        #endregion
        #endregion
        #endregion

        #region Delete Music File

        /// <summary>
        /// Rows.Find looks up the primary key, so the music table is keyed by file path. Returns
        /// false when the path has no row. Otherwise returns true, even if the file could not be
        /// deleted from disk. playListInfo is only read when isDeleteAllPlaylist is false.
        /// </summary>
        public bool DeleteMusicFile(string filePath, bool isDeleteAllPlaylist, bool isDeleteActually, PlayListProperty playListInfo)
        {
            DataRow row = MusicTable.Rows.Find(filePath);

            if (row == null)
            {
                return false;
            }

            long NID = long.Parse(row["NID"].ToString());

            // Checked before anything is deleted, so it reflects the watched folder the file was
            // in.
            bool isNasHomePath = MainWnd.ContentsManagerFolderWatcher.IsThisFileInWatchingFolder(filePath);

            // In the all-music view of the All playlist, the cover view collection is updated on
            // the UI thread first, but only when removing from this view alone.
            if (MainWnd.CurrentMediaType == CalleVex.Media.EMediaType.AllMusic && isDeleteAllPlaylist == false && ui_ucLibraryArea.CurrentSelectedPlayList.PlayListType == (int)PlayListProperty.EPlayListType.All)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        RemoveOrUpdate_AllCoverViewItemCollection(row);
                    }));

            }
            if (isDeleteAllPlaylist)
            {
                if (isDeleteActually == true)
                {
                    // Watching is paused around the disk delete and resumed afterwards, whether or
                    // not the delete throws.
                    MainWnd.ContentsManagerFolderWatcher.StopWatching();
                    try
                    {
                        AMGCommunicatorEx.Instance.FingerprintStopNClear();
                        
                        // Attributes are reset to Normal first, because File.Delete fails on a
                        // read-only file.
                        File.SetAttributes(filePath, FileAttributes.Normal);
                        File.Delete(filePath);
                    }
                    #region PC 단말로 저장된 음선 뮤직 삭제 선택시 'W1025 : PC에서 파일을 삭제할 수 없다.' 팦업처리
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);

                        #region 팝업을 ui 스레드에 띄움.
                        // The warning adds the exception text below the base message and is shown
                        // on the application's UI thread.
                        string warningMessage = Res.CMN_CanNotDeleteFromPCWidthReason + "\n\n" + ex.Message;
                        
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                            new Action(() =>
                            {
                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, warningMessage, Res.CMN_Warning, MessageBoxOption.OK);
                            }));
                        #endregion
                    }
                    #endregion
                    MainWnd.ContentsManagerFolderWatcher.ResumeWatching();
                   
                }
                // A file in a watched folder that stays on disk keeps its record, marked
                // unmanaged, and is removed from album items. Every other case deletes the record.
                if (isNasHomePath == true && isDeleteActually == false)
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Normal,
                          new Action(() =>
                          {
                              row["IsManaged"] = false;
                              DBManager.Instance.UpdateTable(DBManager._tableEnum.music);
                              MainWnd.ui_ucLibraryArea.DeleteAlbumItems(NID);
                          }));

                }
                else//음선 자체의 파일을 삭제하거나, 음선 자체의 곡을 목록에서 제거한다.
                {

                    this.Dispatcher.Invoke(DispatcherPriority.Normal,
                     new Action(() =>
                         {
                             DBManager.Instance.DeleteMusic(NID);
                         }));
                }
            }
            else
            {
                // Removes the track from the selected playlist's album items and, on the UI
                // thread, from the playlist's own table when it has one.
                ui_ucLibraryArea.DeleteAlbumItems((long)ui_ucLibraryArea.CurrentLibraryInfo.SelectedPlayListID, NID);
                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                     new Action(() =>
                 {
                     if (playListInfo.Table != null)
                     {
                         DeleteUserPlayListMusic(NID, playListInfo.Table);
                     }
                 }));

            }
            return true;
        }
        /// <summary>
        /// Negative NIDs are ignored. Only the first row with the NID is removed. AcceptChanges
        /// after Delete takes it out of the table instead of leaving it marked deleted.
        /// </summary>
        public void DeleteUserPlayListMusic(long nID, DataTable table)
        {
            if (nID < 0) return;
            DataTable dt = table;
            DataRow[] rows = dt.Select("NID=" + nID);
            if (rows != null && rows.Length > 0)
            {
                rows[0].Delete();
                rows[0].AcceptChanges();
            }
        }
        /// <summary>
        /// Used when the folder watcher reports a file removed. Paths without a row are ignored.
        /// Otherwise the record is deleted by NID and the view refreshed.
        /// </summary>
        public void RemoveMusicFromFolderWatcher(string filePath)
        {
            DataRow row = MusicTable.Rows.Find(filePath);
           
            
            if (row == null)
            {
                return;
            }
            DBManager.Instance.DeleteMusic(long.Parse(row["NID"].ToString()));
            RefreshView();
        }

        /// <summary>
        /// Used when the folder watcher reports a rename. The row is found by its old path, and the
        /// database then stores the new path under the same NID.
        /// </summary>
        public void RenameMusicFilePathFromFolderWatcher(string oldFilePath, string newFilePath)
        {
            DataRow row = MusicTable.Rows.Find(oldFilePath);
            if (row == null)
            {
                return;
            }
            DBManager.Instance.RenameMusicFilePath(long.Parse(row["NID"].ToString()), newFilePath);
            RefreshView();
        }

        /// <summary>
        /// Each step runs through its control's Dispatcher.Invoke, so the method can be called from
        /// watcher or worker threads.
        /// </summary>
        public void RefreshView()
        {
            this.ui_frmLibraryArea.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                (Action)(() =>
                {
                    this.ui_frmLibraryArea.Content = this.ui_ucLibraryArea;
                }));

            this.ui_ucLibraryArea.Dispatcher.Invoke(DispatcherPriority.Normal,
                (Action)(() =>
                {
                    this.ui_ucLibraryArea.ViewAlbum();
                }));

            this.ui_btnMusicUpdate.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                (Action)(() =>
                {
                    double btnWidth = this.ui_btnMusicUpdate.ActualWidth;
                    // ActualWidth is 0 before the button has been laid out, so 122 is used
                    // instead. The status text sits 12 past the button: for a width of 122, its
                    // left margin is 134.
                    if (btnWidth == 0) btnWidth = 122;
                    MainWnd.ui_txtSelectedItemsStatus.Margin = new Thickness(btnWidth + 12, 0, 0, 10);
                }));

        }
        #region mouse event

        #region MouseLeftButtonDown

        /// <summary>
        /// The clicked row is remembered in _listClickItem before the busy check. The mouse-up
        /// handler clears it again.
        /// </summary>
        private void ui_lsvMusicList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (VisualTreeSearch.FindByParentType(e.OriginalSource as UIElement, typeof(ListViewItem)) != null)
                _listClickItem = VisualTreeSearch.FindByParentType(e.OriginalSource as UIElement, typeof(ListViewItem)) as ListViewItem;

            if (_isWrokingThreading == true)
            {
                e.Handled = true;
                return;
            }

            if (ui_lsvMusicList.SelectedItems.Count == 0)
                return;
            // Shift and Ctrl clicks are left to the list's own multi-selection.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                return;
            }

            if (IsClickableItems(e.OriginalSource))
                return;

            // A plain click on a row's title area selects only that row, unless a drag selection
            // is running or the row is already selected. In those cases the existing
            // multi-selection stays as it is.
            if (VisualTreeSearch.FindParentControlByName(e.OriginalSource as UIElement, "ui_grdTitle") != null)
            {
                MultiDragListView mdlv = sender as MultiDragListView;
                MultiDragListViewItem item = VisualTreeSearch.FindByParentType(e.OriginalSource as UIElement, typeof(MultiDragListViewItem)) as MultiDragListViewItem;

                if (item != null
                    && mdlv.IsSelecting == false
                    && IsAlreadySelectedItem(item.Content as DataRowView) == false)
                {
                    ui_lsvMusicList.UnselectAll();
                    ui_lsvMusicList.SelectedItems.Add(item.Content);
                }



            }

        }

        private bool IsAlreadySelectedItem(DataRowView drv)
        {
            foreach (DataRowView selectedDrv in ui_lsvMusicList.SelectedItems)
            {
                // DataRowView does not overload ==, so this compares references: a row matches
                // only as the same view object.
                if (selectedDrv == drv)
                    return true;
            }
            return false;
        }

        public void Focus_ui_lsvMusicList()
        {
            if (ui_lsvMusicList.SelectedItems.Count <= 0)
            {
                ui_lsvMusicList.Focus();
                return;
            }

            // Focuses the first selected row's container. The list itself gets focus when nothing
            // is selected or that container has not been generated.
            ListViewItem item = ui_lsvMusicList.ItemContainerGenerator.ContainerFromItem(ui_lsvMusicList.SelectedItems[0]) as ListViewItem;
            if (item == null)
            {
                ui_lsvMusicList.Focus();
                return;
            }
            else
                item.Focus();
        }
        #endregion

        #region MouseMove
        private void MusicLisViewItem_MouseMove(object sender, MouseEventArgs e)
        {
            // Runs on each mouse move while the left button is held, checking File.Exists for
            // every selected row each time.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (ui_lsvMusicList.SelectedItems.Count > 0)
                {
                    IList<string> deletefiles = new List<string>();
                    foreach (DataRowView drv in ui_lsvMusicList.SelectedItems)
                    {
                        if (!File.Exists(drv["FilePath"].ToString()))
                        {
                            deletefiles.Add(drv["FilePath"].ToString());
                        }
                    }

                    if (deletefiles.Count > 0)
                    {
                        foreach (string filePath in deletefiles)
                        {
                            // Missing files are removed from all playlists without touching the
                            // disk. A null playlist is allowed because only the all-playlists
                            // branch runs. The view is refreshed once after the loop, followed by
                            // one warning.
                            DeleteMusicFile(filePath, true, false, null);
                        }
                        RefreshView();
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.CTM_MSG_FileNotExistInSelectedFiles, Res.CMN_Confirm, MessageBoxOption.OK);                       

                        deletefiles.Clear();
                    }
                }
            }
        }

        private void ui_lsvMusicList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }
        #endregion

        #region dragOver
        private void MusicMgr_PreviewDragOver(object sender, DragEventArgs e)
        {
        }

        private void ui_lbxCoverWrapView_PreviewDragOver(object sender, DragEventArgs e)
        {
            MusicMgr_PreviewDragOver(sender, e);
        }

        private void ui_lsvMusicList_PreviewDragOver(object sender, DragEventArgs e)
        {
            MusicMgr_PreviewDragOver(sender, e);
        }
        #endregion

        #region MouseLeftButtonUp

        private void ui_lsvMusicList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CheckBox cb = e.OriginalSource as CheckBox;
            object parentComboBox = VisualTreeSearch.FindParentControlOfType(e.OriginalSource as UIElement, typeof(ComboBox));
            if (VisualTreeSearch.FindByParentType(e.OriginalSource as UIElement, typeof(ListViewItem)) != null && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.LeftCtrl) && parentComboBox == null)
            {

                if (!(cb != null && cb.Name.CompareTo("ui_cellCheck") == 0))
                {
                    ListViewItem item = VisualTreeSearch.FindByParentType(e.OriginalSource as UIElement, typeof(ListViewItem)) as ListViewItem;
                }
            }

            // The remembered click row is cleared before the busy check, so it never outlives the
            // click.
            _listClickItem = null;
            if (_isWrokingThreading == true)
            {
                e.Handled = true;
                return;
            }

            // Commits any previewed star rating when the button is released over the list, not
            // only over a star.
            ApplyStarHolderChangedValue();
        }

        #endregion
        #endregion

        #region SelectionChanged

        private void ui_lsvMusicList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Status is refreshed before the busy check, as in the wrap view handler.
            ShowSelectedItemsStatus();
            if (_isWrokingThreading == true)
            {
                e.Handled = true;
                return;
            }

            if (!(sender as UIElement).IsFocused && (sender as ListView).SelectedItems.Count >= 1)
                (sender as UIElement).Focus();

            DataRowView rowView = ui_lsvMusicList.SelectedItem as DataRowView;
            // A null selection passes null on, which shows the guide only if the list is empty.
            ShowMusicInfoArea(rowView);

            ListView lsv = sender as ListView;

            if (lsv == null)
            {
                return;
            }

            // The header box is checked when every item is selected. For example, 5 items with 5
            // selected gives true, and an empty list with nothing selected also gives true.
            if (lsv.Items.Count == lsv.SelectedItems.Count)
            {
                HeaderCheckBoxSelection(true);
            }
            else
            {
                HeaderCheckBoxSelection(false);
            }
        }
        #endregion
        #endregion
    }
}
