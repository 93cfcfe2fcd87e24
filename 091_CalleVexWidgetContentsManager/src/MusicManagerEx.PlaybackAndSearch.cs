/*
 * Drives the music list of the contents manager: it fills the send-to-device submenu, starts
 * playback after file and DRM license checks, enables context-menu entries by media type and
 * read-only flags, and filters the list and cover views by search text. Search builds a DataView
 * RowFilter from the smart filter (or IsManaged = true) joined with LIKE clauses, and in the All
 * layout it also restricts rows to the selected cover. Play status and play counts are written
 * into the all-songs playlist table and saved through DBManager. They are mirrored into the
 * selected playlist when it is of the All type, and then the list's collection view is refreshed.
 * Several handlers return early while _isWrokingThreading is set. _isSearching is raised for the
 * span of a search and lowered again on each path that leaves SearchList after it was set.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using AMG.Lasso;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Media.DRM;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.ContentsManager;
using Application = System.Windows.Application;
using Bitmap = System.Drawing.Bitmap;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Button = System.Windows.Controls.Button;
using Cursors = System.Windows.Input.Cursors;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using Screen = System.Windows.Forms.Screen;
using Size = System.Windows.Size;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
#endregion

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// MusicManager_EX.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MusicManagerEx : UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// Fills the send-to-device item of the given context menu from DeviceDownloadHelper's
        /// device list. With no device the item is disabled. With exactly one device, the item
        /// itself carries a Send2DeviceCmdParam, or is disabled if that device disallows all files.
        /// With several devices, each one becomes a child entry whose Click handler depends on
        /// whether the menu is the album-image menu or the list menu.
        /// </summary>
        private void AddDeviceList2Menu(ContextMenu targetmenu, ContextMenuType type, List<MenuItem> addMenuItems)
        {
            MenuItem menuItem = MainWnd.GetSendToDeviceMenuItem(targetmenu);
            // Children from an earlier opening are cleared and the item is re-enabled, so devices
            // are not listed twice and a previous disable does not carry over.
            menuItem.Items.Clear();
            menuItem.IsEnabled = true;

            // The result of the as-cast is used without a null check, so GetDeviceList must return
            // a List<DeviceItemMgr> here.
            List<DeviceItemMgr> DeviceList = DeviceDownloadHelper.GetDeviceList() as List<DeviceItemMgr>;

            if (DeviceList.Count <= 0)
            {
                menuItem.IsEnabled = false;
            }
            else if (DeviceList.Count == 1)
            {
                if (menuItem != null)
                {
                    if (DeviceList[0].DeviceConnection.IsDisableAllFiles)
                    {
                        menuItem.IsEnabled = false;
                    }
                    else
                    {
                        // With a single device there is no submenu; the command parameter alone
                        // carries the target connection and the menu type.
                        menuItem.CommandParameter = new Send2DeviceCmdParam(DeviceList[0].DeviceConnection, type);
                    }
                }
            }
            else
            {
                foreach (DeviceItemMgr dev in DeviceList)
                {
                    MenuItem item = new MenuItem();
                    item.Header = dev.DisplayName;
                    if (!dev.DeviceConnection.IsDisableAllFiles)
                    {
                        // The album-image menu and the list menu route clicks to different
                        // handlers, chosen by the ContextMenuType passed in.
                        if (type == ContextMenuType.MusicAlbumImageType)
                        {
                            item.Click += new RoutedEventHandler(ui_cmnuImageContexMenu_Click);
                        }
                        else
                        {
                            item.Click += new RoutedEventHandler(ui_cmnuListViewContexMenu_Click);
                        }
                        // Tag and Name are set only on enabled entries; a device that disallows
                        // all files still appears in the submenu, but greyed out and with no
                        // handler.
                        item.Tag = dev.DeviceConnection;
                        item.Name = "ui_sendDeviceMenuItem";
                    }
                    else
                    {
                        item.IsEnabled = false;
                    }
                    menuItem.Items.Add(item);
                }
                if (this.CurrentCoverViewLayoutType != ToggleCoverViewType.OnlyTrack)
                {
                    ItemCollection sendMusics = ui_lsvMusicList.Items;
                }
                else
                {
                    IList sendMusics = ui_lsvMusicList.SelectedItems;
                }
            }
        }

        #region Playback
        /// <summary>
        /// Selects every list row when the command came from the library area, the wrap view or the
        /// horizontal view. Any other trigger place, such as InMusicListView, keeps the user's
        /// current selection.
        /// </summary>
        private void SelectMusicsToPlayback(PlayMusicTriggerType playbackCmdPlace)
        {
            switch (playbackCmdPlace)
            {
                default:
                    break;

                case PlayMusicTriggerType.InLibraryArea:
                case PlayMusicTriggerType.InWrapView:
                case PlayMusicTriggerType.InHorizontalView:
                    ui_lsvMusicList.SelectAll();
                    break;
            }
        }

        /// <summary>
        /// Playback Music in MusicList
        /// </summary>
        public void PlaybackMusics()
        {
            // In the AlbumTrack layout playback is treated as coming from the wrap view, which
            // plays all shown tracks; otherwise it is treated as coming from the list view, which
            // plays only the selection.
            if (CurrentCoverViewLayoutType == ToggleCoverViewType.AlbumTrack)
                PlaybackMusics(PlayMusicTriggerType.InWrapView);
            else
                PlaybackMusics(PlayMusicTriggerType.InMusicListView);
        }

        /// <summary>
        /// Playback Music in MusicList
        /// </summary>     
        public void PlaybackMusics(PlayMusicTriggerType playbackCmdPlace)
        {
            // Wrap and horizontal triggers select all tracks first, so the checks below look at
            // the first track the view shows.
            if (playbackCmdPlace == PlayMusicTriggerType.InWrapView || playbackCmdPlace == PlayMusicTriggerType.InHorizontalView)
            {
                ui_lsvMusicList.SelectAll();
            }
            else if (playbackCmdPlace == PlayMusicTriggerType.InLibraryArea)
            {
                // From the library area in the AlbumTrack layout, every cover in the wrap view is
                // selected as well as every track.
                if (CurrentCoverViewLayoutType == ToggleCoverViewType.AlbumTrack)
                {
                    ui_lbxCoverWrapView.SelectAll();
                }
                ui_lsvMusicList.SelectAll();
            }
            // This runs before any of the checks below, so it takes effect even when playback is
            // refused afterwards.
            ResetMusicTablePlayStatus(false);
            // An empty selection, for example after a search that matched nothing, shows an error
            // popup and plays nothing.
            if (ui_lsvMusicList.SelectedItems.Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Error, CalleVex.Common.Resources.Res.IVW_Message_NotFineFile, CalleVex.Common.Resources.Res.CMN_Error, CalleVex.UI.Dialogs.MessageBoxOption.OkButton);
                return;
            }
            // Only the first selected row is checked for a missing file and for DRM; the other
            // selected rows are not examined here.
            DataRowView data = (DataRowView)ui_lsvMusicList.SelectedItems[0];
            if (data != null)
            {
                if (!File.Exists(data["FilePath"].ToString()))
                {

                    // A row whose file no longer exists on disk is deleted from the database by
                    // its NID, and playback stops.
                    DBManager.Instance.DeleteMusic(Int64.Parse(data["NID"].ToString()));
                    WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Alert, CalleVex.Common.Resources.Res.CTM_NotExistFile, CalleVex.Common.Resources.Res.CTM_CannotPlay, CalleVex.UI.Dialogs.MessageBoxOption.OkButton);
                    return;

                }
            }

            DRMManager drmManager = new DRMManager();

            if (data != null)
            {
                // EDRM.UNDEFINED marks a file without DRM, so only protected files go through the
                // license check.
                if (drmManager.GetDRMType(data["FilePath"].ToString()) != EDRM.UNDEFINED)
                {
                    bool bLicenseExist = drmManager.IsLicenseExist(data["FilePath"].ToString());
                    // A file counts as expired when it has no license. The stored IsLicenseExpired
                    // flag is updated and saved only when it differs from this. For example,
                    // stored False with the license gone gives a mismatch: the row is marked
                    // expired, the buy button is shown and playback is refused. Stored True with a
                    // license now present clears the flag, saves it and lets playback go on.
                    bool bLicenseExpired2 = !bLicenseExist;
                    bool bLicenseExpired = false;
                    // TryParse leaves false on a blank or malformed value, so such a row counts as
                    // not expired.
                    bool.TryParse(data["IsLicenseExpired"].ToString(), out bLicenseExpired);
                    if (bLicenseExpired2 != bLicenseExpired)
                    {
                        data["IsLicenseExpired"] = bLicenseExpired2;
                        DBManager.Instance.UpdateTable(DBManager._tableEnum.LeftListDelLinkList);

                        if (bLicenseExpired2) // it is expired
                        {
                            SetBuyButtonStatus(data);
                            WidgetEventAgent.MessageBoxPopup(this, CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.Alert, CalleVex.Common.Resources.Res.CTM_ExpiredDRMFile, CalleVex.Common.Resources.Res.CTM_CannotPlay, CalleVex.UI.Dialogs.MessageBoxOption.OkButton);
                            return;
                        }
                    }
                }
            }

            // 재생한 파일이 아닌 새로운 파일을 선택해 재생 시
            SelectMusicsToPlayback(playbackCmdPlace);
            // The selection is adjusted once more for the trigger place, just before the player
            // area is told to play.
            MainWnd._PlayerArea.Playback();
        }

        /// <summary>
        /// Copies every row of the list's ItemsSource into a new list, whatever is selected. The
        /// foreach casts each item, so ItemsSource must hold only DataRowView items.
        /// </summary>
        private List<DataRowView> GetPlayCheckedItems()
        {
            List<DataRowView> retList = new List<DataRowView>();
            foreach (DataRowView data in ui_lsvMusicList.ItemsSource)
            {
                retList.Add(data);
            }

            return retList;
        }
        #endregion


        /// <summary>
        /// While background work runs, right-button presses are swallowed so the selection does not
        /// change under the menu.
        /// </summary>
        private void ui_lsvMusicList_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_isWrokingThreading == true)
            {
                e.Handled = true;
            }
        }


        /// <summary>
        /// Decides whether the list's context menu may open and, if it may, positions it and
        /// enables its entries for the current selection. The menu is suppressed (Handled = true)
        /// while background work runs, for clicks on a scrollbar, for clicks on a row or the empty
        /// area while nothing is selected, and when a selected file is missing.
        /// </summary>
        private void ui_lsvMusicList_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isWrokingThreading == true)
            {
                e.Handled = true;
                return;
            }
            DependencyObject targetScrollerObj = VisualTreeSearch.FindByParentType(e.OriginalSource as UIElement, typeof(ScrollBar));

            if (targetScrollerObj != null)
            {
                e.Handled = true;
                return;
            }

            // Both stay null when the click lands outside any row and outside the bare scroll
            // viewer, and then the selection and file checks below are skipped.
            ListViewItem container = VisualTreeSearch.FindByParentType(e.OriginalSource as DependencyObject, typeof(ListViewItem)) as ListViewItem;
            ScrollViewer scroll = e.OriginalSource as ScrollViewer;
            // 아이템리스트에 아이템이 없을 때
            if (ui_lsvMusicList.SelectedItems.Count == 0 && (container != null || scroll != null))
            {
                /// 컨텍스트 메뉴 팝업을 호출하지 않는다.
                e.Handled = true;
                return;
            }
            // 2개 이상의 아이템이 선택된 상태(아이템 유무에 관계없음)
            else
            {
                // With a selection, a click on a row or on the empty area requires every selected
                // file to still exist before the menu may open.
                if ((container != null || scroll != null))
                {
                    if (!CheckFileExist_SelectedFiles())
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            ContextMenu selectedContextMenu = ui_lsvMusicList.ContextMenu;

            // contect menu 위치 조정
            Point screenPoint = ((Visual)ui_lsvMusicList).PointToScreen(new Point(0, 0));
            // Both the list origin and the mouse position are in screen coordinates.
            // menuResizeType is 2 when more than one row is selected and 1 otherwise, and
            // ContextMenuPositionCtrl uses it to place the menu.
            Point mousePoint = this.PointToScreen(Mouse.GetPosition(this));
            int menuResizeType = 1;
            if (ui_lsvMusicList.SelectedItems.Count > 1)
            {
                menuResizeType = 2;
            }

            ContextMenuPositionCtrl posCtrl = new ContextMenuPositionCtrl();
            posCtrl.PositionCtrl(selectedContextMenu, screenPoint, mousePoint, menuResizeType);
            posCtrl = null;

            // Dynamic entries are added before the enable loops below, so those loops also see and
            // adjust them.
            AddDynamicListViewContextMenuItem(ui_lsvMusicList.ContextMenu, ContextMenuType.MusicListType);

            #region Setting Context Menu
            // With a single selection, entries are enabled from that row's MediaType and
            // IsReadOnly columns.
            if (ui_lsvMusicList.SelectedItems.Count == 1)
            {
                DataRowView selectedData = ui_lsvMusicList.SelectedItems[0] as DataRowView;

                if (selectedData == null)
                    return;

                DataRow selectedRow = selectedData.Row;
                // MediaType is stored as integer text and IsReadOnly as boolean text; int.Parse
                // and bool.Parse throw on blank or malformed values.
                EMediaType itemMediaType = (EMediaType)int.Parse(selectedRow["MediaType"].ToString());

                bool isReadOnlyFile = bool.Parse(selectedRow["IsReadOnly"].ToString());
                foreach (var child in ui_lsvMusicList.ContextMenu.Items)
                {
                    if (child is MenuItem)
                    {
                        MenuItem menuItem = child as MenuItem;
                        // 서브 메뉴가 있는 경우
                        if (menuItem.HasItems)
                        {
                            // 가사동기화
                            if (menuItem.Name.ToString().CompareTo("ui_cmnuListComposeSyncLyric") == 0)
                            {
                                // Lyric sync is offered only for MEDIA_AUDIO, MEDIA_XVLM and
                                // MEDIA_XVLS. For any other type the submenu is disabled, and
                                // continue moves on to the next menu item.
                                switch (itemMediaType)
                                {
                                    case EMediaType.MEDIA_AUDIO:
                                    case EMediaType.MEDIA_XVLM:
                                    case EMediaType.MEDIA_XVLS:
                                        break;

                                    default:
                                        {
                                            menuItem.IsEnabled = false;
                                            continue;
                                        }
                                }
                                // The submenu and all its children are re-enabled on each opening,
                                // because an earlier opening may have disabled them.
                                menuItem.IsEnabled = true;
                                foreach (MenuItem subMenu in menuItem.Items)
                                {
                                    subMenu.IsEnabled = true;

                                    // For a read-only file, the insert, delete, selected-song-word
                                    // and edit lyric entries are turned off, while the other lyric
                                    // entries stay enabled.
                                    if (isReadOnlyFile)
                                    {
                                        // 편집권한 없음
                                        if (subMenu.Name.ToString().Equals("ui_cmnuInsertLyrics")
                                            || subMenu.Name.ToString().Equals("ui_cmnuDelete_Lyric")
                                            || subMenu.Name.ToString().Equals("ui_cmnuSelectedSongWord")
                                            || subMenu.Name.ToString().Equals("ui_cmnuEditLyrics"))
                                        {
                                            subMenu.IsEnabled = false;
                                        }
                                    }
                                }
                            }
                        }
                        // 서브 메뉴가 없는 경우
                        else
                        {
                            // The info entry is enabled only when the selected file is writable.
                            if (menuItem.Name.ToString().CompareTo("ui_cmnuListGetInfo") == 0)
                            {
                                // 편집권한 없음
                                if (isReadOnlyFile)
                                {
                                    menuItem.IsEnabled = false;
                                }
                                else
                                {
                                    menuItem.IsEnabled = true;
                                }
                            }
                        }
                    }
                }
            }
            else if (ui_lsvMusicList.SelectedItems.Count > 1)
            {
                // bAllReadOnly stays true only if every selected row is read-only. bAllocated
                // stays true only while no selected row is audio, XVLM or XVLS. For example, a
                // writable audio row plus a read-only row of another type gives bAllocated false
                // and bAllReadOnly false, so the lyric submenu is enabled.
                bool bAllReadOnly = true;
                bool bAllocated = true;
                foreach (DataRowView dr in ui_lsvMusicList.SelectedItems)
                {
                    DataRow selectedRow = dr.Row;
                    EMediaType itemMediaType = (EMediaType)int.Parse(selectedRow["MediaType"].ToString());
                    // 편집권한 없음
                    bool bReadOnlyItem = bool.Parse(selectedRow["IsReadOnly"].ToString());

                    switch (itemMediaType)
                    {
                        case EMediaType.MEDIA_AUDIO:
                        case EMediaType.MEDIA_XVLM:
                        case EMediaType.MEDIA_XVLS:
                            bAllocated = false;
                            break;

                        default:
                            break;
                    }

                    // AND-accumulation: a single writable row turns bAllReadOnly false for the
                    // whole selection.
                    bAllReadOnly &= bReadOnlyItem;
                }

                foreach (var child in ui_lsvMusicList.ContextMenu.Items)
                {
                    if (child is MenuItem)
                    {
                        MenuItem menuItem = child as MenuItem;
                        {
                            // 서브 메뉴가 있는 경우
                            if (menuItem.HasItems)
                            {
                                // 가사동기화
                                if (menuItem.Name.ToString().CompareTo("ui_cmnuListComposeSyncLyric") == 0)
                                {
                                    menuItem.IsEnabled = true;
                                    // The lyric submenu is disabled when no selected row supports
                                    // lyrics or when every row is read-only. Otherwise only the
                                    // selected-song-word, view and edit entries are turned off for
                                    // a multi-row selection.
                                    if (bAllocated || bAllReadOnly)
                                    {
                                        menuItem.IsEnabled = false;
                                    }
                                    else
                                    {
                                        foreach (MenuItem subMenu in menuItem.Items)
                                        {
                                            // 편집권한 없음
                                            if (subMenu.Name.ToString().Equals("ui_cmnuSelectedSongWord")
                                            || subMenu.Name.ToString().Equals("ui_cmnuViewLyrics")
                                            || subMenu.Name.ToString().Equals("ui_cmnuEditLyrics"))
                                            {
                                                subMenu.IsEnabled = false;
                                            }
                                        }
                                    }
                                }
                            }
                            // 서브 메뉴가 없는 경우
                            else
                            {
                                // With several rows, the info entry stays enabled unless every
                                // selected row is read-only.
                                if (menuItem.Name.ToString().CompareTo("ui_cmnuListGetInfo") == 0)
                                {
                                    // 편집권한 없음
                                    if (bAllReadOnly)
                                    {
                                        menuItem.IsEnabled = false;
                                    }
                                    else
                                    {
                                        menuItem.IsEnabled = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion
        }




        #region Search
        /// <summary>
        /// The combobox index is cast straight to SearchType, so the combobox entries must follow
        /// the enum order. Changing the search type re-runs the search only when the text box
        /// already holds text.
        /// </summary>
        private void ui_cbbSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ui_cbbSearch.SelectedIndex > -1)
            {
                SearchType type = (SearchType)ui_cbbSearch.SelectedIndex;
                if (ui_serachTextBox != null && ui_serachTextBox.Text.Length > 0)
                {
                    SearchList(type);
                }
            }
        }

        /// <summary>
        /// Builds the list's RowFilter from the search text and type. For example, the text "Love"
        /// with ByTitle and no smart filter gives "IsManaged = true AND (Title LIKE '%Love%')". The
        /// text is trimmed and escaped through EscapeRowFilterString before it goes between the
        /// quotes.
        /// </summary>
        private void SearchList(SearchType type)
        {
            // An empty table returns at once, before _isSearching is set, and leaves the current
            // filter untouched.
            DataTable orginDataSource = ((DataView)ui_lsvMusicList.ItemsSource).Table;
            if (orginDataSource != null && orginDataSource.Rows.Count == 0)
            {
                return;
            }

            _isSearching = true;

            DataView table = ui_lsvMusicList.ItemsSource as DataView;

            // The filter is reset first. If the All-layout path below finds no selected cover,
            // this reset is the filter left in place.
            table.RowFilter = "IsManaged = true";

            string searchKey = string.Format("LIKE '%{0}%'", ContentsManagerData.EscapeRowFilterString(ui_serachTextBox.Text.Trim()));
            string searchByTitle = string.Format("{0} {1}", "Title", searchKey);
            string searchByArtist = string.Format("{0} {1}", "Artist", searchKey);
            string searchByAlbum = string.Format("{0} {1}", "Album", searchKey);
            string searchByGenre = string.Format("{0} {1}", "Genre", searchKey);
            // The smart-filter string, when present, replaces the plain managed-rows condition as
            // the base. The appended " AND " makes the text clause narrow that base further.
            string searchCase = !string.IsNullOrEmpty(_smartFilterString) ? _smartFilterString : "IsManaged = true";

            searchCase += " AND ";

            string resultMapping = "";
            if (type == SearchType.ByAllCloumn)
            {
                // ByAllCloumn matches the text in any of the title, album, artist or genre
                // columns.
                string searchByAllyColumns = string.Format("{0} OR {1} OR {2} OR {3}", searchByTitle, searchByAlbum, searchByArtist, searchByGenre);
                resultMapping = searchCase + "(" + searchByAllyColumns + ")";
            }
            else if (type == SearchType.ByTitle)
            {
                resultMapping = searchCase + "(" + searchByTitle + ")";
            }
            else if (type == SearchType.ByArtist)
            {
                resultMapping = searchCase + "(" + searchByArtist + ")";
            }
            else if (type == SearchType.ByAlbum)
            {
                resultMapping = searchCase + "(" + searchByAlbum + ")";
            }
            else if (type == SearchType.ByGenre)
            {
                resultMapping = searchCase + "(" + searchByGenre + ")";
            }

            // Horizontal View에서 Search를 할 경우 선택한 Cover View에 대해서만 filter 적용되도록
            if (this.CurrentCoverViewLayoutType == ToggleCoverViewType.All)
            {
                // In the All layout the filter also requires the current cover-category column to
                // equal the selected cover's name, with single quotes escaped. Without a selected
                // cover the search is abandoned.
                CoverViewItem selectedCover = ui_lbxCoverHorizontalView.SelectedItem as CoverViewItem;
                if (selectedCover == null)
                {
                    _isSearching = false;
                    return;
                }
                table.RowFilter = resultMapping + string.Format(" AND {0} = '{1}'", CurrentSelectedCoverViewTypeString, ContentsManagerData.EscapeSinglequotationMark(selectedCover.CoverName));

                // This path only refreshes the list and returns; it does not rebind cover data,
                // clear selections or scroll.
                RefreshMusicListCollectionView();
                _isSearching = false;
                return;
            }

            table.RowFilter = resultMapping;

            // For cover types other than Track, the wrap view's default collection view is
            // filtered by cover name through CoverWrapViewFilter.
            if (ui_lbxCoverHorizontalView != null && CurrentSelectedCoverViewType != SelectedCoverViewType.Track)
            {
                ICollectionView collView = CollectionViewSource.GetDefaultView(ui_lbxCoverWrapView.ItemsSource);
                if (collView != null)
                {
                    collView.Filter = new Predicate<object>(CoverWrapViewFilter);
                }
            }

            // After the filter is applied, cover data is rebound, the list refreshed, all three
            // views cleared of selection, and the cover and track view scrolled to the top.
            BindCoverViewData(false, false);
            RefreshMusicListCollectionView();
            if (ui_lsvMusicList != null)
            {
                ui_lsvMusicList.UnselectAll();
            }
            if (ui_lbxCoverHorizontalView != null)
            {
                ui_lbxCoverHorizontalView.UnselectAll();
            }
            if (ui_lbxCoverWrapView != null)
            {
                ui_lbxCoverWrapView.UnselectAll();
            }

            _isSearching = false;
            ScrollToTopCoverTrackView();
        }

        /// <summary>
        /// Keeps a cover when its name contains the trimmed search text, ignoring case; for example
        /// "ros" keeps "Roses". Objects that are not CoverViewItem are dropped. Empty text keeps
        /// every cover, because Contains("") is true.
        /// </summary>
        private bool CoverWrapViewFilter(object coverViewItem)
        {
            CoverViewItem item = coverViewItem as CoverViewItem;
            if (item != null)
            {
                string userText = ui_serachTextBox.Text.Trim();
                return item.CoverName.ToUpper().Contains(userText.ToUpper());
            }
            return false;
        }
        private void GetRowFilterInHorizontalView()
        {
        }
        /// <summary>
        /// Chooses which row to show in the info area. In the AlbumTrack and All layouts it is the
        /// first list row whose cover-category column equals the selected cover's name, taken from
        /// the wrap or horizontal view. In other layouts it is simply the first row. Nothing is
        /// shown when there is no match, no selected cover or an empty list.
        /// </summary>
        private void ShowMusicInfoAreaBySearch()
        {
            DataRowView musicInfoTarget = null, firstRowView = null;
            CoverViewItem selectedCoverItem = null;
            string sCoverCategory = this.GetMusicCoverCategoryName();

            if (ui_lsvMusicList.Items.Count > 0)
                firstRowView = ui_lsvMusicList.Items[0] as DataRowView; ;

            if (this.CurrentCoverViewLayoutType == ToggleCoverViewType.AlbumTrack || this.CurrentCoverViewLayoutType == ToggleCoverViewType.All)
            {
                selectedCoverItem = this.CurrentCoverViewLayoutType == ToggleCoverViewType.AlbumTrack ? ui_lbxCoverWrapView.SelectedItem as CoverViewItem : ui_lbxCoverHorizontalView.SelectedItem as CoverViewItem;

                if (selectedCoverItem != null)
                {
                    foreach (DataRowView dr in ui_lsvMusicList.Items)
                    {
                        // CompareTo == 0 is an exact, case-sensitive match, unlike the
                        // case-insensitive CoverWrapViewFilter.
                        if (dr[sCoverCategory].ToString().CompareTo(selectedCoverItem.CoverName) == 0)
                        {
                            musicInfoTarget = dr;
                            break;
                        }
                    }
                }
            }
            else
            {
                musicInfoTarget = firstRowView;
            }

            if (musicInfoTarget != null)
            {
                ShowMusicInfoArea(musicInfoTarget);
            }
        }
        #endregion

        #region Search Area Function
        /// <summary>
        /// The text is cleared before the combobox is reset. Because of that, a selection-changed
        /// event raised by setting index 0 finds empty text and does not start a new search.
        /// </summary>
        public void ClearSearchCondition(bool isInitCombobox)
        {
            if (ui_serachTextBox.Text.Length > 0)
            {
                ui_serachTextBox.Text = "";
            }
            EnableSearchCondition(true);
            if (isInitCombobox != false)
            {
                ui_cbbSearch.SelectedIndex = 0;
            }
        }

        public void EnableSearchCondition(bool bEnable)
        {
            // The grid, text box and clear button are always switched together, so the search area
            // is never left partly usable.
            ui_grd.IsEnabled = bEnable;
            ui_serachTextBox.IsEnabled = bEnable;
            ui_btnSearchDelete.IsEnabled = bEnable;
        }
        #endregion

        #region Play Duration

        /// <summary>
        /// Set the playing status
        /// </summary>
        /// <param name="filePath">Music file</param>
        /// <param name="isPlay">Is it playing</param>
        /// <param name="isRefresh">Is there a need to refresh</param>
        public void SetPlayingStatus(string filePath, bool isPlay, bool isRefresh)
        {
            // Finds the row for filePath in the all-songs playlist table, where ReservedBool1
            // holds the playing flag. The flag is written and saved only when it changes. The
            // change is mirrored into the selected playlist when that playlist is of the All type,
            // and the list view is then refreshed.
            DataRow row = null;
            bool bPlay = false;
            CalleVex.Common.Data.PlayListProperty playList = ui_ucLibraryArea.GetLibraryInfo(EMediaType.MEDIA_MUSIC).AllPlayList;

            // Rows.Find searches by the table's primary key, so filePath must be that key. A path
            // not in the table yields null, and the next line then throws.
            row = playList.Table.Rows.Find(filePath);
            // A blank ReservedBool1 is treated as not playing.
            if (row["ReservedBool1"].ToString() != "")
            {
                bPlay = bool.Parse(row["ReservedBool1"].ToString());
            }

            // For example, a stored "True" with isPlay false means the row is set to false and
            // saved. A stored "True" with isPlay true writes nothing.
            if (bPlay != isPlay)
            {
                row = playList.Table.Rows.Find(filePath);
                row.BeginEdit();
                row["ReservedBool1"] = isPlay;
                row.EndEdit();

                DBManager.Instance.UpdateTable(DBManager._tableEnum.LeftListDelLinkList, row);
            }

            playList = ui_ucLibraryArea.GetLibraryInfo(EMediaType.MEDIA_MUSIC).SelectedPlayList;
            if (playList != null && playList.PlayListType == (int)PlayListProperty.EPlayListType.All)
            {
                row = playList.Table.Rows.Find(filePath);
                // bPlay is still the value read before the update, so the mirrored row changes
                // exactly when the main row did. The mirrored row is only edited, not saved
                // through DBManager.
                if (row != null && bPlay != isPlay)
                {
                    row.BeginEdit();
                    row["ReservedBool1"] = isPlay;
                    row.EndEdit();
                }
            }
            // The as-cast assumes the list is bound to a DataView-backed source; a refresh redraws
            // the play indicator.
            BindingListCollectionView view = CollectionViewSource.GetDefaultView(ui_lsvMusicList.ItemsSource) as BindingListCollectionView;
            view.Refresh();
        }

        /// <summary>
        /// Set the playing item information
        /// </summary>
        /// <param name="filePath">Music file</param>
        public void SetPlayItemInfo(string filePath)
        {
            // Adds one to PlayCount and sets DateLastPlayed to now in the all-songs table, then
            // saves that row. The same values are copied into the selected playlist when it is of
            // the All type, and the list is refreshed. For example, a PlayCount of "4" becomes 5
            // in both tables. Rows.Find has the same primary-key precondition as in
            // SetPlayingStatus.
            DataRow row = null;
            CalleVex.Common.Data.PlayListProperty playList = ui_ucLibraryArea.GetLibraryInfo(EMediaType.MEDIA_MUSIC).AllPlayList;

            row = playList.Table.Rows.Find(filePath);

            int iPlayCount = Int32.Parse(row["PlayCount"].ToString());
            // One timestamp is taken and used for both tables so their DateLastPlayed values
            // match; it is stored as text in the current culture's format.
            DateTime dtNow = DateTime.Now;
            row.BeginEdit();
            row["PlayCount"] = iPlayCount + 1;
            row["DateLastPlayed"] = dtNow.ToString();
            row.EndEdit();

            DBManager.Instance.UpdateTable(DBManager._tableEnum.LeftListDelLinkList, row);

            playList = ui_ucLibraryArea.GetLibraryInfo(EMediaType.MEDIA_MUSIC).SelectedPlayList;
            if (playList != null && playList.PlayListType == (int)PlayListProperty.EPlayListType.All)
            {
                row = playList.Table.Rows.Find(filePath);
                if (row != null)
                {
                    row.BeginEdit();
                    row["PlayCount"] = iPlayCount + 1;
                    row["DateLastPlayed"] = dtNow.ToString();
                    row.EndEdit();
                }
            }
            BindingListCollectionView view = CollectionViewSource.GetDefaultView(ui_lsvMusicList.ItemsSource) as BindingListCollectionView;
            view.Refresh();
        }
        #endregion

        #region Lyrics
        private void ui_btnLyrics_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ui_btnLyrics_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The button's Tag carries its row. The row is selected first so the list matches the
            // row whose lyrics open, and only a button named ui_btnLyrics acts.
            Button btn = (Button)sender;

            DataRowView rowView = (DataRowView)btn.Tag;

            ui_lsvMusicList.SelectedItem = rowView;

            switch (btn.Name)
            {
                case "ui_btnLyrics":
                    ViewLyrics(rowView["NID"].ToString());
                    break;
            }
        }
        #endregion
        #region DRM License ReIssue
        private void ui_btnDRM_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag carries the row, whose FilePath selects the file for license
            // reissue.
            Button btn = (Button)sender;
            DataRowView rowView = (DataRowView)btn.Tag;

            string filepath = rowView["FilePath"].ToString();

            // CCS-930 Thunder 클라이언트에서, 로우 키로 재발급 기능 개발
            LicenseWindow win = new LicenseWindow(filepath);
            // The window and the frame refer to each other: the frame wraps the window, and the
            // window's SubFrameInstance points back at the frame.
            SubFrame subWin = new MessageBoxFrame(win, CalleVex.Common.Resources.Res.CMN_License);
            win.SubFrameInstance = subWin;
            WidgetEventAgent.PopupSubFrame(this, subWin, true);
        }
        #endregion

        #region Stars
        private void ui_lsvMusicList_LostFocus(object sender, RoutedEventArgs e)
        {
            // The star rating is applied on focus loss only when at most one row is selected.
            if (ui_lsvMusicList.SelectedItems.Count > 1)
            {
                return;
            }
            ApplyStarHolderChangedValue();
        }
        #endregion

        #region Equalizer
        private void ui_equalizerCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes made while background work runs, or while the music info popup sets values,
            // are ignored so they are not written back.
            if (_isWrokingThreading || _bCallByMusicInfoPopup)
            {
                return;
            }

            ComboBox currentCbb = sender as ComboBox;
            MultiDragListViewItem container = VisualTreeSearch.FindParentControlOfType(sender as UIElement, typeof(MultiDragListViewItem)) as MultiDragListViewItem;
            if (container == null)
            {
                return;
            }

            // Only a change from one preset to another is saved. A first selection from nothing
            // has no removed items and is skipped.
            if (e.AddedItems.Count > 0 && e.RemovedItems.Count > 0)
            {
                DataRow dr = GetDataRowFromMusicTable(((DataRowView)container.Content)["FilePath"].ToString());

                if (dr != null)
                {
                    // Both the preset index and its display name are stored on the row and saved.
                    // If this file is the one now playing, the preset is applied to the player at
                    // once.
                    dr["Equalizer"] = currentCbb.SelectedIndex;
                    dr["EqualizerName"] = GetEqualizerStringFromIndex(currentCbb.SelectedIndex);
                    DBManager.Instance.UpdateTable(DBManager._tableEnum.LeftListDelLinkList);

                    if (MainWnd._PlayerArea.CurrentPlayItem != null && MainWnd._PlayerArea.CurrentPlayItem["FilePath"].ToString().Equals(dr["FilePath"].ToString()) && currentCbb.SelectedIndex >= 0)
                    {
                        MainWnd._PlayerArea.SetPreset(currentCbb.SelectedIndex);
                    }
                }
            }
        }
        #endregion

        #region BUY Button
        /// <summary>
        /// Shows the row's buy button when IsLicenseExpired is true and hides it otherwise, then
        /// returns true. It returns false without changing anything when data is null, the music
        /// store is unavailable, no container has been generated for the row, or the container
        /// holds no ui_btnBuy. The (bool) cast needs IsLicenseExpired to hold a real boolean, not
        /// DBNull.
        /// </summary>
        bool SetBuyButtonStatus(DataRowView data)
        {
            if (data == null)
            {
                return false;
            }

            if (!RegistryManager.IsMusicStoreAvailable())
            {
                return false;
            }

            ListViewItem listViewItem = (ListViewItem)(ui_lsvMusicList.ItemContainerGenerator.ContainerFromItem(data));
            Button curButton = null;
            if (listViewItem != null)
            {
                curButton = VisualTreeSearch.GetDescendantByName(listViewItem, "ui_btnBuy") as Button;
            }

            if (curButton == null)
            {
                return false;
            }

            if ((bool)data["IsLicenseExpired"])
            {
                curButton.Visibility = Visibility.Visible;
            }
            else
            {
                curButton.Visibility = Visibility.Collapsed;
            }

            return true;
        }

        private void ui_btnBuy_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected row there is no title to pass, so nothing happens.
            if (ui_lsvMusicList.SelectedItem == null)
            {
                return;
            }

            SpecialPageNavigateEventArgs navigateArgs = new SpecialPageNavigateEventArgs();
            navigateArgs.EventName = WidgetEventName.NaviToStore;
            navigateArgs.Destination = WidgetEventDestination.MainFrame;
            // Only the title of the selected row is sent along with the store navigation request
            // to the main frame.
            navigateArgs.SongTitle = ((DataRowView)ui_lsvMusicList.SelectedItem)["Title"].ToString();
            WidgetEventAgent.CallEvent(this, navigateArgs);
        }
        #endregion
        #region EditableTextBlcok Event
        /// <summary>
        /// ListView(MusicList) Title EditTextBlock Cell 편집 관련 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_EditableTxtBlock_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            // Only a changed value inside a row is handled. A value that is blank after trimming
            // is rejected, and the old text is put back. A non-blank value is saved as typed,
            // without trimming, because the trim is used only for the blank check.
            ListViewItem container = VisualTreeSearch.FindByParentType(sender as Control, typeof(ListViewItem)) as ListViewItem;

            if (e.NewValue.CompareTo(e.OldValue) != 0 && container != null)
            {
                string editedValue = e.NewValue.Trim();
                if (editedValue.Length > 0)
                {
                    SetMusicInfoItem(container.Content as DataRowView, "Title", e.NewValue);
                }
                else
                {
                    e.NewValue = e.OldValue;
                    ((EditableTextBlock)sender).Text = e.NewValue;
                }
            }
        }

        private void ImageEditableTxtBlock_EditableTextChanging(object sender, RoutedEventArgs e)
        {
            // Works on the cover selected in the horizontal view; without a selection the edit
            // goes ahead unchanged.
            CoverViewItem currentSelectedItem = (CoverViewItem)(ui_lbxCoverHorizontalView.SelectedItem);
            if (currentSelectedItem == null)
            {
                return;
            }

            DataRow[] datarows = currentSelectedItem.ContainedRows;
            if (datarows != null && datarows.Length > 0)
            {
                // Editing is cancelled when every row of the cover is read-only. Rows whose
                // IsReadOnly does not parse are skipped. For example, rows with "True" and ""
                // leave bReadOnly true, so edit mode is switched off.
                bool bReadOnly = true;
                foreach (DataRow dr in datarows)
                {
                    bool bReadOnlyFlag = false;
                    if (bool.TryParse(dr["IsReadOnly"].ToString(), out bReadOnlyFlag))
                    {
                        bReadOnly &= bReadOnlyFlag;
                    }
                }

                if (bReadOnly)
                {
                    EditableTextBlock etb = sender as EditableTextBlock;
                    if (etb != null)
                        etb.IsInEditMode = false;
                    return;
                }
            }

            // A cover with no name starts editing from empty text.
            if (currentSelectedItem.CoverName == null || currentSelectedItem.CoverName == "")
            {
                EditableTextBlock etb = sender as EditableTextBlock;
                if (etb != null)
                    etb.Text = "";
            }
        }

        /// <summary>
        /// ComboxList(Coverview) Title, Albumn, Artist EditTextBlock Cell 편집 관련 이벤트     
        /// Cover View의 Image 제어 Item EditableTextChanged new/old 값이 같으면
        /// old로 변경
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_imageEditableTextBlock_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            // The trimmed new value is compared with the old one ignoring case. A match, such as
            // "abc" edited to " ABC ", restores the old text and renames nothing. Any other value
            // renames the cover through EditCoverViewItemName and then reselects it in the
            // horizontal view under its new name.
            string newEditedValue = e.NewValue.Trim();
            if (newEditedValue.ToUpper().CompareTo(e.OldValue.ToUpper()) == 0)
            {
                ((EditableTextBlock)sender).Text = e.OldValue;
            }
            else
            {
                EditCoverViewItemName(e.OldValue, newEditedValue);

                CoverViewItem item = GetCoverViewItemByCoverName(newEditedValue);
                if (item != null)
                {
                    ui_lbxCoverHorizontalView.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// Returns the first horizontal-view cover whose name equals sCoverName exactly,
        /// case-sensitive, or null when none matches.
        /// </summary>
        private CoverViewItem GetCoverViewItemByCoverName(string sCoverName)
        {
            foreach (CoverViewItem item in ui_lbxCoverHorizontalView.Items)
            {
                if (item.CoverName == sCoverName)
                    return item;
            }
            return null;
        }
        #endregion
    }
}
