/*
 * Manages the music list's columns and several checks and handlers on the music manager. Column
 * widths are clamped to per-column minimum and maximum bounds. The header context menu is built
 * once from a ContextMenuManager and wired to reset, auto-size or per-column show and hide
 * handlers. Header drags are blocked for columns marked not reorderable, and undone when a column
 * would land in the first two slots. Selected tracks are checked on disk, and a missing file is
 * deleted from the library before the view refreshes; other methods check sharing eligibility,
 * device authentication and genre artwork, and tear the view down on Close.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO;
using System.Windows.Shapes;
using System.Collections.Specialized;
using System.Diagnostics;

using CalleVex.Media;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;


namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Interaction logic for MusicManagerEx.xaml
    /// </summary>
    public partial class MusicManagerEx 
    {
        /// <summary>
        /// Clamps the column to its CustomListViewColumn minimum and maximum widths and returns how
        /// much the width changed. Example: ActualWidth 40 with minimum 60 sets Width to 60 and
        /// returns 20; ActualWidth 300 with maximum 200 returns -100; within bounds it returns 0.
        /// The minimum is tested first, so it wins if both bounds apply. A null column returns 0.
        /// </summary>
        private double SetRangeColumnToBounds(GridViewColumn column)
        {
            if (column == null)
            {
                return 0;
            }

            // The rendered ActualWidth is the base, and it is written back even when no bound
            // applies, so an auto-sized column ends up with a fixed Width equal to its current
            // size.
            double defaultWidth = column.ActualWidth;
            double? minWidth = CustomListViewColumn.GetMinWidth(column);
            double? maxWidth = CustomListViewColumn.GetMaxWidth(column);

            if (minWidth.HasValue && minWidth > defaultWidth)
            {
                column.Width = minWidth.Value;
            }
            else if (maxWidth.HasValue && maxWidth < defaultWidth)
            {
                column.Width = maxWidth.Value;
            }
            else
            {
                column.Width = defaultWidth;
            }

            return column.Width - defaultWidth;
        }

        /// <summary>
        /// Climbs visual parents from the given element, such as the source of a mouse event inside
        /// a header, and returns the Column of the first GridViewColumnHeader met; returns null if
        /// the tree root is reached first.
        /// </summary>
        private GridViewColumn FindParentColumn(DependencyObject element)
        {
            // Walk up the tree from the specified element until the column is found
            while (element != null)
            {
                if (element is GridViewColumnHeader)
                {
                    return (element as GridViewColumnHeader).Column;
                }

                element = VisualTreeHelper.GetParent(element);
            }

            // Nothing was found
            return null;
        }

        /// <summary>
        /// Runs its body only while _trackListContextManager is null, so the menu is built and
        /// handlers are attached once even if this is called again. Columns come from the registry
        /// when it holds a visible-column setting, otherwise the defaults are applied.
        /// </summary>
        private void InitListViewColumns()
        {
            if (_trackListContextManager == null)
            {
                _trackListContextManager = new ContextMenuManager(ui_lsvMusicList);
                _trackListContextManager.MainWnd = this;
                if (_trackListContextManager.IsVisibleColumnFromReg())
                {
                    _trackListContextManager.ResetColumnsByRegistry();
                }
                else
                {
                    _trackListContextManager.ResetColumns();
                }

                ((GridView)ui_lsvMusicList.View).ColumnHeaderContextMenu = new ContextMenu();              
                ((GridView)ui_lsvMusicList.View).ColumnHeaderContextMenu = _trackListContextManager.TrackListColumnMenu;
                
                // Items are split by header text: the reset and auto-size entries get a Click
                // handler, and every other MenuItem is treated as a column toggle with Checked and
                // Unchecked handlers. Non-MenuItem entries such as separators are skipped. Headers
                // are compared with the localized resource strings, so the match has to be exact.
                for (int i=0; i< ((GridView)ui_lsvMusicList.View).ColumnHeaderContextMenu.Items.Count; i++)
                {
                    object listViewMenuItem = ((GridView)ui_lsvMusicList.View).ColumnHeaderContextMenu.Items[i];
                    if (listViewMenuItem != null && listViewMenuItem is MenuItem)
                    {
                        if (((MenuItem)listViewMenuItem).Header.ToString().CompareTo(Res.CTM_ResetColumn) == 0 || ((MenuItem)listViewMenuItem).Header
                            .ToString().CompareTo(Res.CTM_AutoSizeColumn) == 0)
                        {
                            ((MenuItem)listViewMenuItem).Click += new RoutedEventHandler(MusicManagerEx_Click);
                        }
                        else
                        {
                            ((MenuItem)listViewMenuItem).Unchecked +=
                                new RoutedEventHandler(ui_cmnuColumnHeaderContexMenu_Unchecked);
                            ((MenuItem)listViewMenuItem).Checked +=
                                new RoutedEventHandler(ui_cmnuColumnHeaderContexMenu_Checked);
                        }
                    }
                }
                // Called only on this first initialization, after the menu and all its handlers
                // are in place.
                ui_lsvMusicListColumnPreviewMouseRightButtonDown();
            }
        }

        /// <summary>
        /// Places the header context menu using two screen points: the list's top-left corner, and
        /// the mouse position, which is taken relative to this control and converted to screen
        /// coordinates. The Y offset of 1 is passed through to the positioning helper.
        /// </summary>
        void MusicManagerEx_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            int _nYOffSet = 1; /*top match*/

            Point mouseLocation = ui_lsvMusicList.PointToScreen(new Point(0, 0));

            Point relativeMouseLocation = this.PointToScreen(Mouse.GetPosition(this));

            ContextMenuPositionCtrl objcontextMenuPositionCtrl = new ContextMenuPositionCtrl();
            objcontextMenuPositionCtrl.PositionCtrl(((GridView)ui_lsvMusicList.View).ColumnHeaderContextMenu, mouseLocation, relativeMouseLocation, _nYOffSet);
            objcontextMenuPositionCtrl = null;
        }
        
        #region Control drawer action

        #region CoverView
        /// <summary>
        /// Sets the selection on the VirtualizingCoverFlowPanel found in the horizontal list box's
        /// visual tree rather than on the list box itself.
        /// </summary>
        public void GoToIndexOfHorizontalViewListBox(int idx)
        {
            VirtualizingCoverFlowPanel svCoverViewPanel =
                    VisualTreeSearch.GetDescendantByType(ui_lbxCoverHorizontalView, typeof(VirtualizingCoverFlowPanel))
                    as VirtualizingCoverFlowPanel;

            svCoverViewPanel.SelectedIndex = idx;
        }

        #endregion

        /// <summary>
        /// Enables or disables the view-type radio buttons, the search controls and the toolbar
        /// buttons together. Pass false when a delete starts and true when it ends.
        /// </summary>
        public void SetControlStatusWhileDelete(bool isEnable)
        {
            ui_rdbAlbum.IsEnabled = isEnable;
            ui_rdbArtist.IsEnabled = isEnable;
            ui_rdbGenre.IsEnabled = isEnable;
            ui_rdbTrack.IsEnabled = isEnable;

            ui_serachTextBox.IsEnabled = isEnable;
            ui_cbbSearch.IsEnabled = isEnable;

            ui_btnAdd.IsEnabled = isEnable;
            ui_btnMusicUpdate.IsEnabled = isEnable;
            ui_btnCDBurning.IsEnabled = isEnable;
            ui_btnExportTo.IsEnabled = isEnable;

            // The working flag is the inverse of isEnable, so it stays true for as long as the
            // controls are disabled.
            _isWrokingThreading = !isEnable;
        }

        #region CheckFileExist

        /// <summary>
        /// Uses the default of showing the combined warning for a multi-selection.
        /// </summary>
        private bool CheckFileExist_SelectedFiles()
        {
            return CheckFileExist_SelectedFiles(true);
        }

        /// <summary>
        /// With one selected row, the row is checked with isMultiCheck false, so CheckFileExist
        /// shows its own per-file warning and isMsgBoxShow is ignored. With several rows, each is
        /// checked silently, and one combined warning is shown only if at least one file is missing
        /// and isMsgBoxShow is true. An empty selection returns true.
        /// </summary>
        private bool CheckFileExist_SelectedFiles(bool isMsgBoxShow)
        {
            bool allFilesExist = true;

            if (ui_lsvMusicList.SelectedItems.Count == 1)
            {
                return CheckFileExist((DataRowView)ui_lsvMusicList.SelectedItems[0], false);
            }
            else if (ui_lsvMusicList.SelectedItems.Count > 1)
            {
                // The selection is copied first because CheckFileExist deletes missing files and
                // refreshes the view, which can change SelectedItems while the loop runs.
                ArrayList tempArr = new ArrayList(ui_lsvMusicList.SelectedItems);
                foreach (DataRowView rowView in tempArr)
                {
                    // The loop keeps going after a miss, so every missing file in the selection is
                    // removed in a single pass.
                    if (!CheckFileExist(rowView, true))
                        allFilesExist = false;
                }

                if (!allFilesExist)
                {
                    if (isMsgBoxShow)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning,
                                                         Res.CTM_MSG_FileNotExistInSelectedFiles, Res.CMN_Confirm);
                        RefreshView();
                    }
                }
            }
            return allFilesExist;
        }

        /// <summary>
        /// Returns true only when the row's FilePath exists on disk. A missing file is removed
        /// through DeleteMusicFile, the play list table is written back and the view refreshed, and
        /// then false is returned. A null row returns false. isMultiCheck suppresses the per-file
        /// message so that the caller can show one summary instead.
        /// </summary>
        private bool CheckFileExist(DataRowView rowview, bool isMultiCheck)
        {
            if (rowview == null)
            {
                return false;
            }

            try
            {
                // If reading the row throws RowNotInTableException, the exception is written to
                // the console and false is returned without deleting anything.
                string filePath = rowview["FilePath"].ToString();

                if (!File.Exists(filePath))
                {
                    if (!isMultiCheck)
                    {
                        string message = String.Format(Res.CMN_FileNotExists, System.IO.Path.GetFileName(filePath));
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, message, Res.CMN_Confirm);
                    }
                    // The library area's currently selected play list is passed to DeleteMusicFile
                    // along with the path.
                    PlayListProperty currentPlayList = MainWnd.ui_ucLibraryArea.CurrentSelectedPlayList;
                    DeleteMusicFile(filePath, true, false, currentPlayList);
                    // The play list table is saved before the refresh so that the refreshed list
                    // already reflects the deletion.
                    DBManager.Instance.UpdateTable(DBManager._tableEnum.PlayListTable);
                    //Refresh UI
                    RefreshView();
                    return false;
                }
            }
            catch (RowNotInTableException ex)
            {
                Console.Write(ex.ToString());
                return false;
            }
       
            return true;
        }
        #endregion

        /// <summary>
        /// Marks Space and Enter as handled on the checkbox grid so those keys go no further along
        /// the event route; other keys pass through untouched.
        /// </summary>
        private void ui_checkBoxGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Finds the first ContentPresenter under the loaded element and centers it horizontally.
        /// </summary>
        private void ui_lbxCoverHorizontalView_ui_imageEditableTxtBlock_Loaded(object sender, RoutedEventArgs e)
        {
            //텍스트 가운데 정렬
            ContentPresenter presenter = VisualTreeSearch.GetDescendantByType(e.Source as Visual, typeof(ContentPresenter)) as ContentPresenter;
            presenter.SetValue(ContentPresenter.HorizontalAlignmentProperty, HorizontalAlignment.Center);
        }

        /// <summary>
        /// Uses the default in which a single selection is reported as not read-only without any
        /// checks.
        /// </summary>
        public bool IsSelectedFileAllReadOnly(FrameworkElement originalSource)
        {
            return IsSelectedFileAllReadOnly(originalSource, true);
        }
        /// <summary>
        /// Returns false as soon as one file exists on disk, has DRM type None and has a shareable
        /// media type; otherwise it returns true. The DataContext picks the set: a CoverViewItem's
        /// ContainedRows, or the list's selected rows for a DataRowView. When
        /// isShowWhenSingleSelected is true, a set of exactly one returns false at once. Any other
        /// DataContext type, or an empty set, returns true. Example: with a missing file, a
        /// DRM-protected file and an unprotected FLAC on disk, the loop returns false at the FLAC.
        /// </summary>
        public bool IsSelectedFileAllReadOnly(FrameworkElement originalSource, bool isShowWhenSingleSelected)
        {
            bool isAllReadOnly = true; 
            // A new DRMManager is created on every call to read the DRM type of each file.
            CalleVex.Media.DRM.DRMManager _drmManager = new CalleVex.Media.DRM.DRMManager();

            object source = originalSource.DataContext;
            if (source is CoverViewItem)
            {
                CoverViewItem item = source as CoverViewItem;
                DataRow[] dataRows = item.ContainedRows;
                if (dataRows != null && dataRows.Length > 0)
                {
                    if (isShowWhenSingleSelected == true && dataRows.Length == 1) return false;
					foreach (DataRow dr in dataRows)
                    {
                        string filepath = dr["FilePath"].ToString();
                        EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(filepath);
                        bool isMediaTypeShareable = (mediaType == EMediaType.FLAC
                                                           || mediaType == EMediaType.MP3
                                                           || mediaType == EMediaType.WAV -1);
                        // Because the existence test comes first, the DRM type is read only for
                        // files that exist.
                        if (File.Exists(filepath) && _drmManager.GetDRMType(filepath) == DataRowExtension.DRMFileType.None)
                        {
                            if (isMediaTypeShareable)
                            {
                                isAllReadOnly = false;
                                break;
                            }
                        }
                    }
                }
            }
            else if( source is DataRowView)
            {
                if (ui_lsvMusicList.SelectedItems != null && ui_lsvMusicList.SelectedItems.Count > 0)
                {
                    if (isShowWhenSingleSelected == true && ui_lsvMusicList.SelectedItems.Count == 1) return false;
                    foreach (DataRowView drv in ui_lsvMusicList.SelectedItems)
                    {
                        string filepath = drv["FilePath"].ToString();
                        EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(filepath);
                        bool isMediaTypeShareable = (mediaType == EMediaType.FLAC
                                                           || mediaType == EMediaType.MP3
                                                           || mediaType == EMediaType.WAV - 1);
                        if (File.Exists(filepath) && _drmManager.GetDRMType(filepath) == DataRowExtension.DRMFileType.None)
                        {
                            if (isMediaTypeShareable)
                            {
                                isAllReadOnly = false;
                                break;
                            }
                        }
                    }
                }
            }

            return isAllReadOnly;
        }
        #region User Interactions

        /// <summary>
        /// Undoes a header move when a column whose stored index is above 1 is dropped at position
        /// 0 or 1, by moving it back from NewStartingIndex to OldStartingIndex. Example: a column
        /// with index "4" dragged from slot 5 to slot 1 goes back to slot 5. Columns with index 0
        /// or 1 can move anywhere.
        /// </summary>
        private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                if (e.OldItems.Count > 0)
                {
                    GridViewColumn col = e.OldItems[0] as GridViewColumn;

                    // can be reordrded == false를 SET한 것만 제한
                    bool isMoveEnable = CustomListViewColumn.GetCanbeReordered(col);
                    
                    // Only reorderable columns are checked here, because dragging the others is
                    // stopped earlier in GridViewColumn_PreviewMouseMove.
                    if (isMoveEnable == true)
                    {
						//set first column index shoundn't changed
						string columnIndex = CustomListViewColumn.GetColumnIndex(col);
						// The test uses the column's stored index string, parsed to an int, not
						// its current position in the collection.
						int nColumnIndex = int.Parse(columnIndex);
						if (nColumnIndex > 1 && e.NewStartingIndex <= 1)
						{
							GridViewColumnCollection columns = sender as GridViewColumnCollection;
							columns.Move(e.NewStartingIndex,e.OldStartingIndex);
						}
					}
                }
            }
        }

        /// <summary>
        /// While the left button is down over the header of a column marked not reorderable, the
        /// mouse move is marked handled so the header drag does not start; other columns are left
        /// alone.
        /// </summary>
        private void GridViewColumn_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                GridViewColumn col = ((GridViewColumnHeader) sender).Column;

                // can be reordrded == false를 SET한 것만 제한
                bool isMoveEnable = CustomListViewColumn.GetCanbeReordered(col);

                if (isMoveEnable == false)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// After the splitter drag, the width of the center grid's first column is traced and saved
        /// to the registry as the rich-info width. Width.Value is the raw number whatever the unit
        /// type is.
        /// </summary>
        private void GridSplitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Trace.WriteLine(@"RichInfo Width = " + ui_grdCenter.ColumnDefinitions[0].Width.Value);
            RegistryManager.SetMusicRichInfoWidth(ui_grdCenter.ColumnDefinitions[0].Width.Value);
        }

        /// <summary>
        /// Checks authentication without telling the user anything.
        /// </summary>
        public bool CheckIsDeviceAuthenticated()
        {
            return CheckIsDeviceAuthenticated(DeviceAuthenticationInfoType.NotShow);
        }
        /// <summary>
        /// Reads the authentication flag from the registry. When the device is not authenticated,
        /// daInfoType picks the notice: guide text in the info area, a warning popup, or nothing.
        /// The method returns false whenever the device is not authenticated, whichever notice type
        /// is used.
        /// </summary>
        public bool CheckIsDeviceAuthenticated(DeviceAuthenticationInfoType daInfoType)
        {
            bool isReturnValue = true; 

            if (RegistryManager.IsDeviceAuthenticated() == false)
            {
                switch (daInfoType)
                {
                    case DeviceAuthenticationInfoType.ShowRichInfo:
                        this.ui_ucInfoArea.ShowInfoGuide(Res.CTM_DeviceAuthentication_RichInfo + "\n\n" + Res.CTM_DeviceAuthentication);
                        break;
                    case DeviceAuthenticationInfoType.ShowPopup:
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.CTM_DeviceAuthentication_GetTrackInfo + "\n\n" + Res.CTM_DeviceAuthentication, Res.CMN_Confirm);
                        break;
                    case DeviceAuthenticationInfoType.NotShow : 
                        break;
                }
                isReturnValue = false;
            }

            return isReturnValue;
        }
        #endregion

        /// <summary>
        /// Tears down in order: the layout is saved to the registry while the controls still hold
        /// their state, then row-changed events are detached, the music update is stopped and the
        /// info area unloaded. After that the cover item lists are cleared and nulled and the item
        /// sources are dropped. Call it once, since the cover collections are null afterwards.
        /// </summary>
        public void Close()
        {
            //Save config value
            SaveCurrentLayoutInfo2Registry();

            //Detach event on Datable
            DetachTableRowChangedEvents();

            MusicUpdateStop();
            InfoAreaUnloaded();
            ui_ucInfoArea.Content = null;

            _albumCoverViewItems.Clear();
            _artistCoverViewItems.Clear();
            _genreCoverViewItems.Clear();

            _albumCoverViewItems = null;
            _artistCoverViewItems = null;
            _genreCoverViewItems = null;

            ui_lbxCoverHorizontalView.ItemsSource = null;
            ui_lbxCoverWrapView.ItemsSource = null;

            ui_lsvMusicList.ContextMenu.Items.Clear();
            ui_lsvMusicList.ItemsSource = null;
        }

        #region Fast View Handling
        /// <summary>
        /// Releases capture as soon as the horizontal cover list box acquires it, so mouse input
        /// keeps going to whatever element is under the pointer.
        /// </summary>
        private void ui_lbxCoverHorizontalView_GotMouseCapture(object sender, MouseEventArgs e)
        {
            ((UIElement) sender).ReleaseMouseCapture();
        }

        #endregion

        /// <summary>
        /// Recomputes the cover scroll view every time the wrap grid is resized.
        /// </summary>
        private void ui_grdCoverWrapView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateCoverViewScrollView();
        }

        /// <summary>
        /// Resets ReservedBool1 to false on every managed music row where it is set, writing each
        /// row to the file table. If the selected play list is a folder play list, the rows of its
        /// own table are reset too, but in memory only. bRefresh then refreshes the list items so
        /// that the bound rows show the change.
        /// </summary>
        public void ResetMusicTablePlayStatus(bool bRefresh)
        {
            DataTable dt = ui_ucLibraryArea.GetLibraryInfo(EMediaType.MUSIC).AllPlayList.Table;
            if (dt == null)
            {
                return;
            }
            const string filter = @"IsManaged = true and ReservedBool1 = true ";
            // DataTable.Select returns an empty array when nothing matches, so in that case the
            // loop simply does nothing.
            DataRow[] imgTarrs = dt.Select(filter);
            if (imgTarrs == null)
            {
                return;
            }

            foreach (DataRow t in imgTarrs)
            {
                t["ReservedBool1"] = false;

                DBManager.Instance.UpdateTable(DBManager._tableEnum.FileTable, t);
            }

            // A folder play list holds rows in its own table, and those rows do not pick up the
            // reset made above.
            if (ui_ucLibraryArea.GetLibraryInfo(EMediaType.MUSIC).SelectedPlayList.PlayListType == (int)PlayListProperty.EPlayListType.FOLDER_PLAYLIST)
            {
                PlayListProperty playList = ui_ucLibraryArea.GetLibraryInfo(EMediaType.MUSIC).SelectedPlayList;
                imgTarrs = playList.Table.Select(filter);
                if (imgTarrs != null)
                {
                    foreach (DataRow t in imgTarrs)
                    {
                        t["ReservedBool1"] = false;
                    }
                }
            }

            //참고)Update all table by refresh
            if(bRefresh && ui_lsvMusicList!=null && ui_lsvMusicList.Items != null)
                ui_lsvMusicList.Items.Refresh();
           
        }

        /// <summary>
        /// Builds the tooltip from the preview view type. Album shows the name, the album artist
        /// and the track count; Artist and Genre show the name, the album count and the track
        /// count. Empty names fall back to resource placeholders, and other view types use only the
        /// cover name.
        /// </summary>
        private void ui_ImgThumbnail_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            Image img = sender as Image;
            if (img == null)
            {
                return;
            }
            CoverViewItem item = img.DataContext as CoverViewItem;

            if (item!=null)
            {
                string name = "";
                string extraInfo = "";
                string musicList = "";

                if (_previewSelectedViewType == SelectedCoverViewType.Album)
                {
                    name = string.IsNullOrEmpty(item.CoverName) ? Res.CTM_ETCAlbumName : item.CoverName;
                    extraInfo = string.IsNullOrEmpty(item.AlbumArtis) ? Res.CTM_ETCArtistName : item.AlbumArtis;
                    musicList = item.MusicCount;
                }
                else if (_previewSelectedViewType == SelectedCoverViewType.Artist)
                {
                    name = string.IsNullOrEmpty(item.CoverName) ? Res.CTM_ETCArtistName : item.CoverName;
                    extraInfo = item.AlbumCount;
                    musicList = item.MusicCount;
                }
                else if (_previewSelectedViewType == SelectedCoverViewType.Genre)
                {
                    name = string.IsNullOrEmpty(item.CoverName) ? Res.CTM_ETCGenreName : item.CoverName;
                    extraInfo = item.AlbumCount;
                    musicList = item.MusicCount;
                }
                else
                {
                    name = item.CoverName;
                }

                // The tooltip is set only when all three parts are non-empty, or when only the
                // name is; otherwise it stays as it was. Example: an Artist view with an empty
                // AlbumCount leaves the tooltip unchanged.
                if (name != "" && extraInfo != "" && musicList!="")
                {
                    img.ToolTip = string.Format("{0}\n{1}\n{2}", name, extraInfo, musicList);
                }
                else if (name != "" && extraInfo == "" && musicList == "")
                {
                    img.ToolTip = string.Format("{0}", name);
                }
            }
        }

        /// <summary>
        /// Rebuilds the device menu on every click: it creates or clears the menu, asks the main
        /// window to fill it, and opens it only if entries were added.
        /// </summary>
        private void ui_btnOpenDeviceBrowser_Click(object sender, RoutedEventArgs e)
        {
            if (ui_btnOpenDeviceBrowser.ContextMenu == null)
            {
                ui_btnOpenDeviceBrowser.ContextMenu = new ContextMenu();
            }
            else
            {
                ui_btnOpenDeviceBrowser.ContextMenu.Items.Clear();
            }

            MainWnd.GetOpenDeviceMenuItems(ui_btnOpenDeviceBrowser.ContextMenu);

            if (ui_btnOpenDeviceBrowser.ContextMenu.Items.Count > 0)
            {
                ui_btnOpenDeviceBrowser.ContextMenu.IsOpen = true;
            }
        }


        private void ui_changeGenreImageMenuClick(object sender, RoutedEventArgs e)
        {
            GenreImageChange(false);
        }
        
        private void ui_revertGenreImageMenuClick(object sender, RoutedEventArgs e)
        {
            GenreImageChange(true);
        }
       
        /// <summary>
        /// Acts only in the Genre cover view with exactly one item selected in the active layout,
        /// Wrap or All; otherwise it returns. A change stores the picked image, once PhotoInfo
        /// loads it, as custom artwork for the genre name. A revert deletes the custom artwork.
        /// </summary>
        public void GenreImageChange(bool isRevertToOriginalImage)
        {
            if (CurrentSelectedCoverViewType != SelectedCoverViewType.Genre)
            {
                return;
            }

            CoverViewItem item = null;
            if (CurrentCoverViewLayoutType == ToggleCoverViewType.Wrap)
            {
                if (ui_lbxCoverWrapView.SelectedItems.Count == 1)
                {
                    item = ui_lbxCoverWrapView.SelectedItems[0] as CoverViewItem;
                }
            }
            else if (CurrentCoverViewLayoutType == ToggleCoverViewType.All)
            {
                if (ui_lbxCoverHorizontalView.SelectedItems.Count == 1)
                {
                    item = ui_lbxCoverHorizontalView.SelectedItems[0] as CoverViewItem;
                }
            }

            if (item == null)
                return;
            if (!isRevertToOriginalImage)
            {
                string filePath = DialogHelper.ShowOpenFileDialogForGenreImage(this);
                //happen rule)edit db -> edit image -> edit memory
                if (filePath != null)
                {
                    PhotoInfo pi = new PhotoInfo(filePath);

                    if (_FileManager.GetPhotoInfo(ref pi))
                    {
                        DBManager.Instance.AddCustomGenreArtwork(item.CoverName, pi.Image);
                    }
                }
            }
            else
            {
                DBManager.Instance.DeleteGenreArtwork(item.CoverName);
            }
            //edit memory
            item.ArtWork =  MusicInfoPopup.GetGenreImage(item.CoverName);               
        }
        #endregion

        /// <summary>
        /// Trims leading and trailing whitespace from the search text just before the box loses
        /// keyboard focus.
        /// </summary>
        private void ui_serachTextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ui_serachTextBox.Text = ui_serachTextBox.Text.Trim();
        }
    }
}
