/*
 * Code-behind for the MyComputer disk browser control. It sets up the control on load, switches
 * the file list between thumbnail and list layouts, and highlights folders while something is
 * dragged over them. It also shows and hides the folder tree pane, reports total drive space,
 * filters the list to media files and sorts it from column-header clicks. Loading restores the
 * saved view mode, hooks the host SubFrame, then hands template-dependent setup to an idle
 * dispatcher callback that also starts the timer which loads the root folders. LsvFileList_Click
 * records the clicked header and direction in _lastHeaderClicked and _lastDirection, and ApplySort
 * reads them back to repeat that sort. Both view-mode handlers write
 * RegistryManager.IsMyComputerThumbnailView, which the next load reads.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.DataGrid;
using ListSortDirection = System.ComponentModel.ListSortDirection;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.MainStage.DiskBrowser
{
    /// <summary>
    /// Interaction logic for MyComputer.xaml
    /// </summary>
    public partial class MyComputer : UserControl
    {
        /// <summary>
        /// Runs the one-time setup when the control is first loaded: restores the view mode, hooks
        /// the host frame, assigns drop targets and defers the rest until the dispatcher is idle.
        /// </summary>
        private void MyComputer_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself first because WPF raises Loaded again whenever the
            // control re-enters the visual tree. Without this, menus and frame handlers would be
            // attached a second time.
            this.Loaded -= new RoutedEventHandler(MyComputer_Loaded);
            if (RegistryManager.IsMyComputerThumbnailView)
            {
                // The stored mode is applied by calling the same handlers the radio buttons use.
                // Passing null args works because neither handler reads its event args.
                this.RdbThumbnailView_Click(sender, null);
                
            }
            else
            {
                this.RdbListView_Click(sender, null);
                // The list radio button is checked here so its visual state matches the layout
                // just applied.
                this.ui_rdbListView.IsChecked = true;
            }

            // The host SubFrame comes from an inherited dependency property and is null when the
            // control is not inside one. In that case no close, preview-close or key handlers are
            // attached.
            SubFrame sub = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if (sub != null)
            {
                sub.Closed += new SubFrameCloseEventHandler(SubFrame_Closed);
                sub.PreviewClose += new FeedbackEventHandler(subFrame_PreviewClose);
                sub.KeyDown += new KeyEventHandler(subFrame_KeyDown);
            }

            // This drop advisor is only in effect until the idle callback below sets the same
            // property on the list to an XceedGridDropTargetAdvisor.
            this.ui_lsvFileList.SetValue(DragDropManager.DropTargetProperty, new ListDropTargetAdvisor(){_isMyComputerMode = true});

            // SystemIdle priority runs this after the dispatcher's higher-priority work, including
            // layout. That gives the templated parts searched for below a chance to exist first.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
            {
                // The loading view is shown before the one-second timer starts, so it stays
                // visible until RootFolderInit runs on the first Tick.
                this.SetLoadingView(true);
                // 폴더 로딩시 TreeViewItem_Collapsed 함수가 호출될 수 있으므로 비동기로 로딩
                _tm = new DispatcherTimer();
                _tm.Interval = TimeSpan.FromMilliseconds(1000);
                _tm.Tick += new EventHandler(RootFolderInit);
                _tm.Start();

                // The first TextBox inside the URL combo box is retemplated with the ui_tmpCbUrl
                // resource. Each named or typed lookup below is skipped quietly when nothing is
                // found.
                TextBox ui_txtUrl = VisualTreeSearch.GetDescendantByType(ui_cbUrl, typeof(TextBox)) as TextBox ;
                if (ui_txtUrl != null)
                {
                    ui_txtUrl.Template = (ControlTemplate)FindResource("ui_tmpCbUrl");
                }

                TextBox ui_txtCbUrlText = VisualTreeSearch.GetDescendantByName(ui_cbUrl, "ui_cbUrlText") as TextBox;
                if (ui_txtCbUrlText != null)
                {
                    // The menu items set no Header, so WPF takes each item's text from its
                    // command. TextBox already handles Copy, Cut and Paste itself, so these items
                    // need no extra bindings.
                    ui_txtCbUrlText.ContextMenu = new ContextMenu();
                    ui_txtCbUrlText.ContextMenu.Width = 210;

                    MenuItem ui_miCopyPath = new MenuItem();
                    ui_miCopyPath.Command = ApplicationCommands.Copy;
                    ui_txtCbUrlText.ContextMenu.Items.Add(ui_miCopyPath);

                    MenuItem ui_miCutPath = new MenuItem();
                    ui_miCutPath.Command = ApplicationCommands.Cut;
                    ui_txtCbUrlText.ContextMenu.Items.Add(ui_miCutPath);

                    MenuItem ui_miPastePath = new MenuItem();  // 붙이기
                    ui_miPastePath.Command = ApplicationCommands.Paste;
                    ui_txtCbUrlText.ContextMenu.Items.Add(ui_miPastePath);
                }

                // Only the TreeViewItem returned by this search gets the right-click handler and
                // the folder context menu; other tree items are not touched here.
                TreeViewItem item = VisualTreeSearch.GetDescendantByType(ui_trvFolderList, typeof(TreeViewItem)) as TreeViewItem;
                if (item != null)
                {
                    item.PreviewMouseDown += new MouseButtonEventHandler(item_PreviewMouseDown);

                    item.ContextMenu = new ContextMenu();
                    item.ContextMenu.Width = 210;

                    MenuItem ui_miCopyFolder = new MenuItem();  // 폴더 복사
                    ui_miCopyFolder.Command = FSCommands.Copy;
                    // Of all the items in this menu, only the copy item carries its own
                    // CommandBinding, taken from the cmdBindingCopy resource. The other FSCommands
                    // items depend on bindings reached through normal command routing.
                    ui_miCopyFolder.CommandBindings.Add((CommandBinding)this.Resources["cmdBindingCopy"]);
                    item.ContextMenu.Items.Add(ui_miCopyFolder);

                    MenuItem ui_miCutFolder = new MenuItem();  // 폴더 이동
                    ui_miCutFolder.Command = FSCommands.Cut;
                    item.ContextMenu.Items.Add(ui_miCutFolder);

                    MenuItem ui_miPasteFolder = new MenuItem();  // 붙이기
                    ui_miPasteFolder.Command = FSCommands.Paste;
                    item.ContextMenu.Items.Add(ui_miPasteFolder);

                    MenuItem ui_miDeleteFolder = new MenuItem();  // 폴더 삭제
                    ui_miDeleteFolder.Command = FSCommands.Delete;
                    item.ContextMenu.Items.Add(ui_miDeleteFolder);

                    MenuItem ui_miRenameFolder = new MenuItem();  // 폴더 이름 바꾸기
                    ui_miRenameFolder.Command = FSCommands.Rename;
                    item.ContextMenu.Items.Add(ui_miRenameFolder);

                    MenuItem ui_miNewFolder = new MenuItem();  // 새 폴더 만들기
                    ui_miNewFolder.Command = FSCommands.NewFolder;
                    item.ContextMenu.Items.Add(ui_miNewFolder);

                    MenuItem ui_miRefreshFolder = new MenuItem();  // 새로 고치기
                    ui_miRefreshFolder.Command = FSCommands.Refresh;
                    item.ContextMenu.Items.Add(ui_miRefreshFolder);

                    MenuItem ui_miSelectAllFolder = new MenuItem();  // 모두 선택
                    ui_miSelectAllFolder.Command = FSCommands.SelectAll;
                    item.ContextMenu.Items.Add(ui_miSelectAllFolder);

                    MenuItem ui_miUnSelectAllFolder = new MenuItem();  // 모두 선택 취소
                    ui_miUnSelectAllFolder.Command = FSCommands.UnSelectAll;
                    item.ContextMenu.Items.Add(ui_miUnSelectAllFolder);

                    MenuItem ui_miPropertyFolder = new MenuItem();  // 속성
                    ui_miPropertyFolder.Command = FSCommands.Property;
                    item.ContextMenu.Items.Add(ui_miPropertyFolder);
                }

                // The tree and the list get identical advisors. SupportedFormats is a single
                // comma-separated string naming the drag sources they accept.
                this.ui_trvFolderList.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor()
                {
                    SupportedFormats = "MusicManager,PhotoManager,VideoManager,MusicPlayer,MusicPlayerAlbum,VideoPlayer,VideoViewArea,ImageViewer",
                    _isMyComputerMode = true
                });
                this.ui_lsvFileList.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor()
                {
                    SupportedFormats = "MusicManager,PhotoManager,VideoManager,MusicPlayer,MusicPlayerAlbum,VideoPlayer,VideoViewArea,ImageViewer",
                    _isMyComputerMode = true
                });
} ));

            // This runs synchronously, before the deferred callback above has executed.
            UpdateExplorerLayout();
        }

        /// <summary>
        /// The current path is captured during the frame's preview-close stage, while CurrentPath
        /// is still readable, and is kept in _lastPath.
        /// </summary>
        private void subFrame_PreviewClose(object obj, FeedbackEventArgs args)
        {
            _lastPath = this.CurrentPath;
        }

        private void item_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A right-click first selects the tree node under the pointer, so the context menu's
            // commands act on that node rather than on the previous selection.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                // html의 treeview에서 우측 버튼 눌렀을 때 오른쪽 마우스에서 Select 발생 방지 후처리
                object hitObject = this.FindTreeItemUnderMouse(this.ui_trvFolderList);
                if (hitObject != null)
                {
                    // FindTreeItemUnderMouse is expected to return a LocalFolder_. Any other non-null
                    // type would make this cast throw.
                    this.ui_trvFolderList.SetSelectedItem(((LocalFolder_)hitObject).TreePath);
                }

                // Focus moves to the tree even when no node was hit, so routed commands start from
                // the tree.
                this.ui_trvFolderList.Focus();
            }
        }

        /// <summary>
        /// Detaches this control's two handlers from _fileService when the host frame closes, so
        /// later create and delete notifications no longer reach it.
        /// </summary>
        private void SubFrame_Closed(object sender, EventArgs args)
        {
            this._fileService.FSObjectCreatedForMyComputer -= new EventHandler<FSObjectEventArgs>(_fileService_FSObjectCreatedForMyComputer);
            this._fileService.FSObjectDeletedForMyComputer -= new EventHandler<FSObjectEventArgs>(_fileService_FSObjectDeletedForMyComputer);
        }

        /// <summary>
        /// Switches the file list to a wrap-panel thumbnail layout, styles the background, hides
        /// the column headers and saves the mode for the next load.
        /// </summary>
        private void RdbThumbnailView_Click(object sender, RoutedEventArgs e)
        {
            this.ui_lsvFileList.ItemsPanel = this.FindResource("ui_tplWrapPanel") as ItemsPanelTemplate;
            this.ui_lsvFileList.ItemContainerStyle = this.FindResource("ui_stlThumbnailView") as Style;

            // ListBox에 적용
            Grid ui_grdBg = VisualTreeSearch.GetDescendantByName(this.ui_lsvFileList, "ui_grdListViewBG") as Grid;
            if (ui_grdBg != null)
            {
                ui_grdBg.Background = this.FindResource("ListRowBackground") as Brush;
            }

            ScrollViewer ui_scvTemplate = VisualTreeSearch.GetDescendantByName(this.ui_lsvFileList, "ui_scvTemplate") as ScrollViewer;
            if (ui_scvTemplate != null)
            {
                // Horizontal scrolling must be disabled for the wrap panel to wrap. With it
                // enabled, the panel is measured with unlimited width and lays every thumbnail out
                // in one row.
                ui_scvTemplate.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }

            GridViewHeaderRowPresenter ui_grhHeader = VisualTreeSearch.GetDescendantByType(this.ui_lsvFileList, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;
            if (ui_grhHeader != null)
            {
                // In thumbnail mode the GridView column headers would have no columns under them,
                // so they are collapsed.
                ui_grhHeader.Visibility = Visibility.Collapsed;
            }
            RegistryManager.IsMyComputerThumbnailView = true;
        }

        /// <summary>
        /// This variant finds the template parts through Template.FindName instead of a visual tree
        /// search. Unlike RdbThumbnailView_Click, it neither hides the header row nor saves the
        /// view mode.
        /// </summary>
        private void RdbThumbnailView_Click1(object sender, RoutedEventArgs e)
        {
            this.ui_lsvFileList.ItemsPanel = this.FindResource("ui_tplWrapPanel") as ItemsPanelTemplate;
            this.ui_lsvFileList.ItemContainerStyle = this.FindResource("ui_stlThumbnailView") as Style;

            // ListBox에 적용
            Grid ui_grdBg = this.ui_lsvFileList.Template.FindName("ui_grdListViewBG", this.ui_lsvFileList) as Grid;
            if (ui_grdBg != null)
            {
                ui_grdBg.Background = this.FindResource("ListRowBackground") as Brush;
            }

            ScrollViewer ui_scvTemplate = this.ui_lsvFileList.Template.FindName("ui_scvTemplate", this.ui_lsvFileList) as ScrollViewer;
            if (ui_scvTemplate != null)
            {
                ui_scvTemplate.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
        }

        /// <summary>
        /// Switches the list back to a stack-panel row layout and restores what thumbnail mode
        /// changed: background brush, automatic horizontal scrolling, a visible header row and the
        /// saved mode flag.
        /// </summary>
        private void RdbListView_Click(object sender, RoutedEventArgs e)
        {
            if (this.ui_lsvFileList != null)
            {
                this.ui_lsvFileList.ItemsPanel = this.FindResource("ui_tplStackPanel") as ItemsPanelTemplate;
                this.ui_lsvFileList.ItemContainerStyle = this.FindResource("ui_stlLviMyComputer") as Style;

                // ListBox에 적용
                Grid ui_grdBg = VisualTreeSearch.GetDescendantByName(this.ui_lsvFileList, "ui_grdListViewBG") as Grid;
                if (ui_grdBg != null)
                {
                    ui_grdBg.Background = this.FindResource("ui_brsListViewBg") as Brush;
                }

                ScrollViewer ui_scvTemplate = VisualTreeSearch.GetDescendantByName(this.ui_lsvFileList, "ui_scvTemplate") as ScrollViewer;
                if (ui_scvTemplate != null)
                {
                    // Rows can be wider than the viewport in list mode, so horizontal scrolling
                    // returns to Auto.
                    ui_scvTemplate.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                }

                GridViewHeaderRowPresenter ui_grhHeader = VisualTreeSearch.GetDescendantByType(this.ui_lsvFileList, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;
                if (ui_grhHeader != null)
                {
                    ui_grhHeader.Visibility = Visibility.Visible;
                }
                RegistryManager.IsMyComputerThumbnailView = false;
            }
        }

        /// <summary>
        /// Drop only clears the row highlight by reusing the leave handler; the drop itself is
        /// processed elsewhere.
        /// </summary>
        private void ListView_Drop(object sender, DragEventArgs e)
        {
            ListView_DragLeave(sender, null);
        }

        private void ListView_DragEnter(object sender, DragEventArgs e)
        {
            Border ui_bdrListViewItem = sender as Border;
            if (ui_bdrListViewItem != null)
            {
                ListViewItem item = VisualTreeSearch.FindByParentType(ui_bdrListViewItem, typeof(ListViewItem)) as ListViewItem;
                // Only rows bound to a folder are highlighted, because folders are the items that
                // can receive a drop. File rows stay unchanged.
                if (item != null && item.DataContext is IFolder_)
                {
                    // The alpha byte 0xAF makes this fill partly transparent over the row.
                    ui_bdrListViewItem.Background = new SolidColorBrush(Color.FromArgb(0xAF, 0xC2, 0xDA, 0xF8));                  
                }
            }
        }

        private void ListView_DragLeave(object sender, DragEventArgs e)
        {
            Border ui_bdrListViewItem = sender as Border;
            if (ui_bdrListViewItem != null)
            {
                ui_bdrListViewItem.Background = null;
            }
        }
        /// <summary>
        /// As with the list rows, Drop only removes the thumbnail highlight.
        /// </summary>
        private void ThumbNail_Drop(object sender, DragEventArgs e)
        {
            ThumbNail_DragLeave(sender, null);
        }

        private void ThumbNail_DragEnter(object sender, DragEventArgs e)
        {
            Border ui_bdrListViewItem = sender as Border;
            if (ui_bdrListViewItem != null)
            {
                ListViewItem item = VisualTreeSearch.FindByParentType(ui_bdrListViewItem, typeof(ListViewItem)) as ListViewItem;
                if (item != null && item.DataContext is IFolder_)
                {
                    // A thumbnail folder gets both an opaque fill and a border.
                    // ThumbNail_DragLeave clears both back to null.
                    ui_bdrListViewItem.Background = new SolidColorBrush(Color.FromArgb((byte)0XFF, (byte)0XEF, (byte)0XF3, (byte)0XF8));
                    ui_bdrListViewItem.BorderBrush = new SolidColorBrush(Color.FromArgb((byte)0XFF, (byte)0XC2, (byte)0XDA, (byte)0XF0));
                }
            }
        }

        private void ThumbNail_DragLeave(object sender, DragEventArgs e)
        {
            Border ui_bdrListViewItem = sender as Border;
            if (ui_bdrListViewItem != null)
            {
                ui_bdrListViewItem.Background = null;
                ui_bdrListViewItem.BorderBrush = null;
            }
        }

        /// <summary>
        /// Shows the tree pane again, restoring the column width saved by RdbTreeVewHidden_Click
        /// and the TreeAreaMinWidth minimum.
        /// </summary>
        private void RdbTreeVewVisible_Click(object sender, RoutedEventArgs e)
        {
            this.ui_gdsSplitter.Visibility = Visibility.Visible;
            this.ui_trvFolderList.Visibility = Visibility.Visible;
            this.ui_grdFileExplorer.ColumnDefinitions[0].Width = this.OldColumnWidth;
            this.ui_grdFileExplorer.ColumnDefinitions[0].MinWidth = TreeAreaMinWidth;
        }

        private void RdbTreeVewHidden_Click(object sender, RoutedEventArgs e)
        {
            this.ui_gdsSplitter.Visibility = Visibility.Collapsed;
            this.ui_trvFolderList.Visibility = Visibility.Collapsed;
            // The width is saved before it is zeroed; saving it afterwards would store 0 and the
            // pane would reopen collapsed. MinWidth is cleared first because a column's MinWidth
            // overrides a smaller Width, which would keep the pane from collapsing to 0.
            this.OldColumnWidth = this.ui_grdFileExplorer.ColumnDefinitions[0].Width;
            this.ui_grdFileExplorer.ColumnDefinitions[0].MinWidth = 0;
            this.ui_grdFileExplorer.ColumnDefinitions[0].Width = new GridLength(0);

            // view 초기화 scrollbar가 이상하게 뜨는 현상
            try
            {
                // This assumes the list's template root is a Decorator whose child is a Grid, and
                // scrolls every ScrollViewer among that Grid's direct children to the top. A
                // missing Decorator ends in the general catch below and returns quietly. A
                // non-Grid child raises InvalidOperationException, which shows a message and is
                // rethrown.
                Decorator decorator = VisualTreeHelper.GetChild(ui_lsvFileList, 0) as Decorator;

                Grid grid = decorator.Child as Grid;
                if (grid == null)
                {
                    throw new InvalidOperationException();
                }
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(grid); i++)
                {
                    DependencyObject dpo = VisualTreeHelper.GetChild(grid, i);
                    ScrollViewer scroll = dpo as ScrollViewer;
                    if(scroll != null)
                        scroll.ScrollToTop();
                }
            }
            catch (InvalidOperationException ex)
            {
                MessageBox.Show("Error : MultiDragListView 변경되었음 -> MyComputer, DeviceBrowser 코드 수정!!");
                throw ex;
            }
            catch (Exception) //캐스팅에 실패하면 발생하는 에러는 무시
            {
                return;
            }
        }

        /// <summary>
        /// Adds up free and total space over all drives and shows them in the device information
        /// popup.
        /// </summary>
        private void BtnShowInfo_Click(object sender, RoutedEventArgs e)
        {
            DeviceInfoPanel.DeviceInfo di = new DeviceInfoPanel.DeviceInfo();

            DriveInfo[] localDrives = System.IO.DriveInfo.GetDrives();
            double free = 0;
            double total = 0;

            foreach (DriveInfo drive in localDrives)
            {
                // Drives that are not ready are skipped, since reading their sizes throws. An
                // empty optical drive, for example, adds nothing.
                if (drive.IsReady == true)
                {
                    free = free + drive.TotalFreeSpace;
                    total = total + drive.TotalSize;
                }
            }
            // Byte counts are divided by 1024^3 = 1,073,741,824 to give GiB. For example,
            // 536,870,912,000 free bytes becomes 500.0.
            free = (double)((double)free / (double)(1024*1024*1024));
            total = (double)((double)total / (double)(1024 * 1024 * 1024));

            di.Free = free;
            di.Total = total;

            WidgetEventAgent.DeviceInformationPopup(this, null, di);
        }

        /// <summary>
        /// Limits the file list's default view to audio, image and video files. Directories are
        /// always excluded, and each file is matched by its lowercased extension.
        /// </summary>
        private int ApplyFileFilter()
        {
            int retCount = 0;
            if (this.ui_lsvFileList != null)
            {
                // Global ICollectionView에서 DefaultView가 적용됨.
                ICollectionView defaultView = System.Windows.Data.CollectionViewSource.GetDefaultView(this.ui_lsvFileList.ItemsSource);
                // With no default view there is nothing to filter, and 0 is returned.
                if (defaultView == null)
                {
                    return retCount;
                }

                // The predicate runs once per item each time the view refreshes, and the count is
                // read when this method returns, before any item has been tested. It also assumes
                // every item is an IFileSystemObject_, so any other item type in the source would throw
                // here.
                defaultView.Filter = cb => {
                    IFileSystemObject_ file = cb as IFileSystemObject_;
                    if (file.FileInfo.IsDirectory == true)
                    {
                        return false;
                    }

                    // Path.GetExtension returns only the last extension with its dot. For
                    // "Clip.Final.MKV" it returns ".MKV", lowercased to ".mkv", which the video
                    // switch accepts. A name with no extension gives an empty string, so it
                    // reaches the final return false.
                    string ext = System.IO.Path.GetExtension(file.FullPath).ToLower();

                    switch (ext)
                    {
                        case ".mp3":
                        case ".wav":
                        case ".wma":
                        case ".ogg":
                        case ".flac":
                        case ".aac":
                        case ".m4a":
                        // ".mp4" appears in both the audio and the video switch, but the audio
                        // switch always matches it first, so the video case for it is never
                        // reached.
                        case ".mp4":
                            retCount++;
                            return true;
                    }
                    switch (ext)
                    {
                        case ".jpg":
                        case ".jpeg":
                        case ".jpe":
                        case ".bmp":
                        case ".gif":
                        case ".tif":
                        case ".tiff":
                        case ".png":
                            retCount++;
                            return true;
                    }
                    switch (ext)
                    {
                        case ".asf":
                        case ".avi":
                        case ".ts":
                        case ".tp":
                        case ".trp":
                        case ".mpg":
                        case ".mpeg":
                        case ".h264":
                        case ".mov":
                        case ".divx":
                        case ".wmv":
                        case ".xvid":
                        case ".flv":
                        case ".vob":
                        case ".mkv":
                        case ".mp4":
                        case ".m4v":
                            retCount++;
                            return true;
                    }

                    return false;
                };
            }
            return retCount;
        }

        /// <summary>
        /// Every filter radio button applies the same media filter; the sender is not used to
        /// choose a different one.
        /// </summary>
        private void FilterRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            this.ApplyFileFilter();
        }

        /// <summary>
        /// Re-applies the last header sort, for example after the list is repopulated. It does
        /// nothing when no header has been clicked yet or the stored header has lost its column.
        /// </summary>
        private void ApplySort()
        {
            // this._lastHeaderClicked is out of scope in this function. after setting directory of treeviewitem.
            // this._lastHeaderClicked - not null .... this._lastHeaderClicked.Column - null
            if (this._lastHeaderClicked == null || (this._lastHeaderClicked != null && this._lastHeaderClicked.Column == null))
                return;

            string header = this._lastHeaderClicked.Column.Header as string;
            if (header == null)
            {
                // A column header may be a plain string or a GridViewColumnHeader whose Content is
                // the string. The cast assumes one of those two forms.
                header = (string)((GridViewColumnHeader)this._lastHeaderClicked.Column.Header).Content;
            }
            this.Sort(header, this._lastDirection);
        }

        /// <summary>
        /// Handles clicks on the file list's column headers, choosing a sort direction, sorting,
        /// and moving the arrow template to the clicked header.
        /// </summary>
        private void LsvFileList_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            ListSortDirection direction = ListSortDirection.Ascending;

            if (headerClicked != null) {
                // The Padding role is the filler header to the right of the last column. Clicks
                // there are ignored.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    string header = headerClicked.Column.Header as string;
                    if (header == null)
                    {
                        header = (string)((GridViewColumnHeader)headerClicked.Column.Header).Content;
                    }
                    if (headerClicked != this._lastHeaderClicked)
                    {
                        // On a new header, Name starts ascending and size or time columns start
                        // descending, so the largest or newest come first. Any other column starts
                        // ascending. Clicking the same header again toggles the direction: Size
                        // goes Descending, then Ascending, then Descending again.
                        if (header == Res.SBR_Name)
                        {
                            direction = ListSortDirection.Ascending;
                        }
                        else if (header == Res.SBR_Size ||
                            header == Res.SBR_CreationTime ||
                            header == Res.SBR_Last_AccessedTime ||
                            header == Res.SBR_ModifiedTime)
                        {
                            direction = ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                        }
                    }
                    else
                    {
                        if (this._lastDirection == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                        }
                    }

                    this.Sort(header, direction);

                    {
                        if (direction == ListSortDirection.Ascending)
                        {
                            headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                        }
                        else
                        {
                            headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                        }
                        // The previous header's arrow is removed only when a different header was
                        // clicked. Re-clicking the same header keeps the template just assigned
                        // above.
                        if (this._lastHeaderClicked != null && this._lastHeaderClicked != headerClicked)
                        {
                            this._lastHeaderClicked.Column.HeaderTemplate = null;
                        }
                        this._lastHeaderClicked = headerClicked;
                    }
                    this._lastDirection = direction;
                }
            }
        }

        /// <summary>
        /// Sorts the list's default view by the given header text, using a comparer for known
        /// columns and a property-name sort for any other header.
        /// </summary>
        private void Sort(string header, ListSortDirection direction)
        {
            // The cast requires the default view to be a ListCollectionView. A view of any other
            // type would throw here.
            ListCollectionView file = (ListCollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(this.ui_lsvFileList.ItemsSource);
            if (file != null)
            {
                if (header == Res.SBR_Name)
                {
                    // Setting CustomSort replaces any SortDescriptions on a ListCollectionView and
                    // re-sorts it, so these branches need no explicit Refresh.
                    file.CustomSort = new ListNameSort(direction);
                }
                else if (header == Res.SBR_Size)
                {
                    file.CustomSort = new ListSizeSort(direction);
                }
                else if (header == Res.SBR_CreationTime)
                {
                    file.CustomSort = new ListTimeSort(ListTimeSort.TimeType.Creation, direction);
                }
                else if (header == Res.SBR_Last_AccessedTime)
                {
                    file.CustomSort = new ListTimeSort(ListTimeSort.TimeType.LastAccess, direction);
                }
                else if (header == Res.SBR_ModifiedTime)
                {
                    file.CustomSort = new ListTimeSort(ListTimeSort.TimeType.LastWrite, direction);
                }
                else if (header == Res.ASW_PropFileType)
                {
                    file.CustomSort = new ListExtensionSort(direction);
                }
                else
                {
                    // For unrecognised headers, the header text is used as the property name to
                    // sort on. Existing descriptions are cleared first so only one sort key
                    // applies.
                    file.SortDescriptions.Clear();
                    file.SortDescriptions.Add(new SortDescription(header, direction));
                    file.Refresh();
                }
            }
        }

        /// <summary>
        /// Every drag entering the list is offered as a copy, whatever data it carries.
        /// </summary>
        private void LsvFileList_DragEnter(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Copy;
        }

        /// <summary>
        /// Drops onto the list go to the drive or folder under the pointer. When neither is there,
        /// they go to the folder selected in the tree.
        /// </summary>
        private void LsvFileList_Drop(object sender, DragEventArgs e)
        {
            object dropTarget = this.FindListItemUnderMouse(this.ui_lsvFileList);
            if (dropTarget != null)
            {
                if (dropTarget is IDrive_)
                {
                    this.ProcessDrop((IDrive_)dropTarget, e);
                    return;
                }
                else if (dropTarget is IFolder_)
                {
                    this.ProcessDrop((IFolder_)dropTarget, e);
                    return;
                }
            }
            // When the tree's selection is the My Computer root, the drop is ignored. A selection
            // that is neither the root nor a folder is ignored as well.
            if (this.ui_trvFolderList.SelectedItem is IMyComputer_)
            {
                return;
            }
            else if (this.ui_trvFolderList.SelectedItem is IFolder_)
            {
                this.ProcessDrop((IFolder_)this.ui_trvFolderList.SelectedItem, e);
            }
        }
    }
}
