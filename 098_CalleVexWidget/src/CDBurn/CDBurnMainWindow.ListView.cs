/*
 * Drives the burn window's file list. Column visibility and widths are kept as '@'-separated short
 * keys that TransUI maps to named GridView columns, header clicks pick a sort direction,
 * double-clicks open folders or launch files, and thumb events keep columns from shrinking below a
 * minimum. In audio CD mode rows can be reordered by dragging: SelectionChanged stores nIndex,
 * MouseMove inserts a blank placeholder and builds the drag preview from the selected rows (taking
 * them out of _FileSystemForAudio), DragOver moves the placeholder through ItemUnderDragCursor,
 * and after DoDragDrop returns the saved rows replace the placeholder. The counter g_int blocks a
 * second drag until FinishDragOperation runs.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CDBurnData;

#endregion

namespace CalleVex.Widget.CDBurn
{
    public partial class CDBurnMainWindow
    {
        #region listview header functionality
        /// <summary>
        /// Serializes the current widths into one flat string with a ",columnName,width," chunk per
        /// key, shown keys first and then hidden ones. For example, ShowColumn "name@size" with
        /// widths 120 and 80 gives ",ui_NameColumn,120,,ui_SizeColumn,80,".
        /// </summary>
        private string HeaderSize(ListViewHeaderSetUp show)
        {
            var headers = "";
            // RemoveEmptyEntries drops the empty pieces left by leading, trailing or doubled '@'
            // separators.
            string[] showHeaders = show.ShowColumn.Split(new[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
            var view = ui_listviewFileList.View;
            GridViewColumn Header = null;
            foreach (var s in showHeaders)
            {
                Header = (GridViewColumn)FindName(TransUI(s));
                headers += ("," + TransUI(s) + "," + Header.ActualWidth + ",");
            }

            string[] hideHeaders = show.HideColumn.Split(new[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var s in hideHeaders)
            {
                Header = (GridViewColumn)FindName(TransUI(s));
                // A hidden key whose column FindName can't find still gets a chunk, with the width
                // left empty, as in ",ui_TypeColumn,,".
                if (Header == null)
                {
                    headers += ("," + TransUI(s) + ",,");
                }
                else
                {
                    headers += ("," + TransUI(s) + "," + Header.ActualWidth + ",");
                }
            }

            return headers;
        }

        /// <summary>
        /// 각각의 header에 맞춰서 index위치를 정하고 column을 다시 넣어줌
        /// </summary>
        private void ShowHead(string currentColumn, ListViewHeaderSetUp show)
        {
            var currentHeaders = currentColumn.Split(new[] { '@' }, StringSplitOptions.RemoveEmptyEntries);

            if (!show.Equals(""))
            {
                //column을 넣어줌
                GridView gv = ui_listviewFileList.View as GridView;
                string[] showList = show.ShowColumn.Split(new[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                // Each listed column is removed and appended again, so after the loop the listed
                // columns sit at the end in ShowColumn order. For example, columns
                // [name,date,size] with ShowColumn "size@name" become [date,size,name].
                foreach (var s in showList)
                {
                    if (!s.Equals(""))
                    {
                        GridViewColumn Header = (GridViewColumn)FindName(TransUI(s));
                        // Shown columns are reset to width 100, which undoes the width 0 that
                        // HideHead uses to hide them.
                        Header.Width = 100;
                        gv.Columns.Remove(Header);
                        gv.Columns.Add(Header);
                    }
                }
            }
        }

        /// <summary>
        /// header명칭 변환
        /// </summary>
        private string TransUI(string header)
        {
            // Maps a short key to the x:Name of its GridViewColumn for FindName. Keys are
            // case-sensitive, and any unknown key yields an empty string.
            if (header.Equals("name"))
            {
                return "ui_NameColumn";
            }
            else if (header.Equals("date"))
            {
                return "ui_DateColumn";
            }
            else if (header.Equals("size"))
            {
                return "ui_SizeColumn";
            }
            else if (header.Equals("track"))
            {
                return "ui_TrackColumn";
            }
            else if (header.Equals("trackLen"))
            {
                // The key "trackLen" maps to the runtime column.
                return "ui_RuntimeColumn";
            }
            else if (header.Equals("type"))
            {
                return "ui_TypeColumn";
            }
            else if (header.Equals("artist"))
            {
                return "ui_ArtistColumn";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 각헤더를 width 0
        /// </summary>
        private void HideHead(string hide)
        {
            // Columns are hidden by width 0 rather than removed, so they keep their place and
            // GetVisibleHeader can later tell visible from hidden by width alone.
            if (!hide.Equals(""))
            {
                var gv = ui_listviewFileList.View;
                // This split keeps the empty pieces from leading or trailing '@', and the check
                // below skips them.
                string[] hideList = hide.Split('@');
                foreach (var s in hideList)
                {
                    if (!s.Equals(""))
                    {
                        GridViewColumn Header = (GridViewColumn)FindName(TransUI(s));
                        Header.Width = 0;
                    }
                }
            }
        }


        /// <summary>
        /// 현재 listview에 보여지고 있는 column을 체크함
        /// 보여지는 header : show에 저장 
        /// 보여지지 않는 header : hide에 저장
        /// </summary>
        public void GetVisibleHeader(ref string show, ref string hide)
        {
            // hide starts as every key of the current mode's column set, each followed by '@'.
            // Each visible column then blanks its own key out of that list.
            GridView view = ui_listviewFileList.View as GridView;
            if (_burnMode == BurnMode.DATACD)
            {
                hide = "name@date@size@type@";
            }
            else
            {
                hide = "name@artist@track@trackLen@";
            }

            for (int i = 0; i < view.Columns.Count; i++)
            {
                if (view.Columns[i].Width != 0)
                {
                    // The column's ToString text is split on ": " and its second piece is compared
                    // with the localized header captions. A caption that matches none of them adds
                    // nothing to show.
                    string[] colum = view.Columns[i].ToString().Split(new[] { ": " }, StringSplitOptions.RemoveEmptyEntries);

                    if (colum[1].Equals(Res.CDB_HEADER_NAME))
                    {
                        // show is appended to, not reset, so the caller's starting value is kept.
                        // For example, in DATACD with name and size visible, show gains
                        // "@name@size" and hide goes from "name@date@size@type@" to
                        // "@date@@type@", whose empty pieces the readers split away.
                        show += "@name";
                        hide = hide.Replace("name@", "@");
                    }
                    else if (colum[1].Equals(Res.CDB_HEADER_DATE))
                    {
                        show += "@date";
                        hide = hide.Replace("date@", "@");
                    }
                    else if (colum[1].Equals(Res.CDB_HEADER_SIZE))
                    {
                        show += "@size";
                        hide = hide.Replace("size@", "@");
                    }
                    else if (colum[1].Equals(Res.CDB_HEADER_TRACK))
                    {
                        show += "@track";
                        // Replacing "track@" leaves "trackLen@" untouched, because the '@' must
                        // follow "track" directly.
                        hide = hide.Replace("track@", "@");
                    }
                    else if (colum[1].Equals(Res.CDB_HEADER_TRACKLENGTH))
                    {
                        show += "@trackLen";
                        hide = hide.Replace("trackLen@", "@");
                    }
                    else if (colum[1].Equals(Res.CDB_HEADER_TYPE))
                    {
                        show += "@type";
                        hide = hide.Replace("type@", "@");
                    }
                    else if (colum[1].Equals(Res.CMN_Artist))
                    {
                        show += "@artist";
                        hide = hide.Replace("artist@", "@");
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same scan as GetVisibleHeader, but picks the starting hide list the other way
        /// round. AUDIOCD starts from "name@date@size@type@", which GetVisibleHeader uses for
        /// DATACD, and every other mode starts from the audio keys.
        /// </summary>
        public void GetVisibleHeaderSave(ref string show, ref string hide)
        {
            GridView view = ui_listviewFileList.View as GridView;
            if (_burnMode == BurnMode.AUDIOCD)
            {
                hide = "name@date@size@type@";
            }
            else
            {
                hide = "name@artist@track@trackLen@";
            }

            for (int i = 0; i < view.Columns.Count; i++)
            {
                if (view.Columns[i].Width != 0)
                {
                    string[] colum = view.Columns[i].ToString().Split(new[] { ": " }, StringSplitOptions.RemoveEmptyEntries);

                    if (colum[1].Equals(Res.CDB_HEADER_NAME))
                    {
                        show += "@name";
                        hide = hide.Replace("name@", "@");
                    }
                    else if (colum[1].Equals(Res.CDB_HEADER_SIZE))
                    {
                        show += "@size";
                        hide = hide.Replace("size@", "@");
                    }
                    else if (colum[1].Equals(Res.CDB_HEADER_TRACK))
                    {
                        show += "@track";
                        hide = hide.Replace("track@", "@");
                    }
                    else if (colum[1].Equals(Res.CDB_HEADER_TRACKLENGTH))
                    {
                        show += "@trackLen";
                        hide = hide.Replace("trackLen@", "@");
                    }
                    else if (colum[1].Equals(Res.CDB_HEADER_TYPE))
                    {
                        show += "@type";
                        hide = hide.Replace("type@", "@");
                    }
                    else if (colum[1].Equals(Res.CDB_HEADER_DATE))
                    {
                        show += "@date";
                        hide = hide.Replace("date@", "@");
                    }
                    else if (colum[1].Equals(Res.CMN_Artist))
                    {
                        show += "@artist";
                        hide = hide.Replace("artist@", "@");
                    }
                }
            }
        }

        #endregion

        #region declare event
        /// <summary>
        /// Lets the header command run in every state.
        /// </summary>
        private void ListHeaderCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Items.CurrentItem is the collection view's current position, which may differ from the
        /// clicked row. The context menu is rebuilt only when that item is a FileItem marked
        /// IsSelected.
        /// </summary>
        private void ui_listviewFileList_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //implement for delete multi item
            var file = (ui_listviewFileList.Items.CurrentItem) as FileItem;
            if ((file != null) && file.IsSelected)
            {
                ui_listviewFileList.ContextMenu = GetContextMenu(true, file.IsSelected);
            }
        }

        private void ui_listviewFileList_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// Rebuilding the menu on the preview down event, before the context menu opens, makes it
        /// reflect the current item's selection state.
        /// </summary>
        private void ui_listviewFileList_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var file = (ui_listviewFileList.Items.CurrentItem) as FileItem;
            if (file != null)
            {
                ui_listviewFileList.ContextMenu = GetContextMenu(true, file.IsSelected);
            }

        }
        private void ui_listviewFileList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == e.LeftButton)
            {
                var ui = sender as ListView;
                var selectedItem = (FileItem)ui.SelectedItem;

                if (selectedItem != null)
                {
                    if (!selectedItem.IsSelected)
                    {
                        if (selectedItem.DestinationPath.EndsWith(@"\"))
                        {
                            var moduleFile = selectedItem.DestinationPath;
                        }
                        else
                        {
                            var moduleFile = selectedItem.DestinationPath;
                        }
                    }

                    // A directory opens in place: ItemsSource switches to its children,
                    // CurrentItem follows, and the CD directory tree is refreshed. If
                    // CheckItemExist returns false, the navigation is cancelled.
                    if (selectedItem.IsDirectory && !selectedItem.IsMoveUp)
                    {
                        if (!CheckItemExist())
                        {
                            return;
                        }
                        ui_listviewFileList.ItemsSource = selectedItem.FileList;
                        CurrentItem = selectedItem;
                        InitCD_DirectoryList(CurrentItem);
                    }
                    // The move-up entry returns to the parent of the folder being shown. If
                    // GetParent gives null, the view stays where it is.
                    if (selectedItem.IsMoveUp && _CurrentItem != null)
                    {
                        var parent = _CurrentItem.GetParent();
                        if (parent != null)
                        {
                            ui_listviewFileList.ItemsSource = parent.FileList;
                            CurrentItem = parent;
                            InitCD_DirectoryList(CurrentItem);
                        }
                    }

                    // Files are routed by media type to the music, picture or video widget through
                    // widget events, with the source path as the only argument. Other types are
                    // opened by the shell, and a Win32Exception from that launch shows a warning
                    // instead of propagating.
                    if (!selectedItem.IsDirectory)
                    {
                        var fileType = GetFileType(selectedItem.FullSourcePath);
                        string[] args = { selectedItem.FullSourcePath };
                        switch (fileType)
                        {
                            case FileType.MT_AUDIO:
                                RaiseWidgetEvent(WidgetEventName.WidgetStarted, WidgetEventDestination.Music, args);
                                break;
                            case FileType.MT_IMAGE:
                                RaiseWidgetEvent(WidgetEventName.LaunchImage, WidgetEventDestination.Picture, args);
                                break;
                            case FileType.MT_VIDEO:
                                RaiseWidgetEvent(WidgetEventName.HDU_VideoLaunch, WidgetEventDestination.Video, args);
                                break;
                            default:
                                try { System.Diagnostics.Process.Start(selectedItem.FullSourcePath); }
                                catch (System.ComponentModel.Win32Exception) { MessageBoxPopupSayOk(TypedMessagePanel.MessageType.WARNING, Res.CDB_NOT_EXECUTE); }
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        #region listview event
        /// <summary>
        /// listview의 header를 클릭했을때
        /// </summary>
        private void ui_listviewFileList_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            ListSortDirection direction = ListSortDirection.Ascending;
            // Padding is the filler header past the last column. It is ignored, and so are headers
            // without text.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                string header = headerClicked.Column.Header as string;
                // A header set as a GridViewColumnHeader instead of a string supplies its text
                // through Content.
                if (header == null && headerClicked.Column.Header != null)
                {
                    header =
                        (string)((GridViewColumnHeader)headerClicked.Column.Header).Content;
                }
                else if (string.IsNullOrEmpty(header))
                {
                    return;
                }

                // A newly clicked header starts from its own default: name and type sort
                // ascending, track, size, date, artist and length sort descending, and any other
                // caption sorts ascending through the initial value. Clicking the same header
                // again flips the last direction. For example, Size sorts descending on the first
                // click and ascending on the second.
                if (headerClicked != _lastHeaderClicked)
                {
                    if (header == Res.CDB_HEADER_NAME)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    else if (header == Res.CDB_HEADER_TRACK || header == Res.CDB_HEADER_SIZE
                        || header == Res.CDB_HEADER_DATE || header == Res.CMN_Artist || header == Res.CDB_HEADER_TRACKLENGTH)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else if (header == Res.CDB_HEADER_TYPE)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }
                else
                {
                    if (_lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }

                Sort(header, direction);
                // The arrow template shows the direction just applied. The previous header's arrow
                // is cleared below, so only one column shows an arrow.
                if (direction == ListSortDirection.Ascending)
                {
                    headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                }
                else
                {
                    headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                }

                //remove arrow from previously sorted header
                if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                {
                    _lastHeaderClicked.Column.HeaderTemplate = null;
                }

                // These two fields carry state to the next click, so they are updated only after
                // the comparisons above have used the old values.
                _lastHeaderClicked = headerClicked;
                _lastDirection = direction;
            }
        }
        #endregion

        #region selectionchange, drag event
        /// <summary>
        /// Stores the selected index for the drag logic in MouseMove (-1 when nothing is selected)
        /// and marks the event handled so it doesn't bubble further.
        /// </summary>
        private void ui_listviewFileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ui_btnRemoveFileList.IsEnabled = IsDeletable();
            nIndex = ui_listviewFileList.SelectedIndex;
            e.Handled = true;
        }

        private void ui_listviewFileList_MouseMove(object sender, MouseEventArgs e)
        {
            var selectedIndex = ui_listviewFileList.SelectedItem as FileItem;
            var itemUnderDragCursors = ui_listviewFileList.ItemContainerGenerator.ContainerFromItem(selectedIndex) as ListViewItem;

            // The template's editable labels are looked up inside the selected row's container,
            // because a row that is being edited must not start a drag.
            var trackNumItemLabel = VisualTreeSearch.GetDescendantByName(itemUnderDragCursors, "ui_EditableTxtBlock") as CalleVex.UI.Controls.EditableTextBlock;
            var artistNameItemLabel = VisualTreeSearch.GetDescendantByName(itemUnderDragCursors, "ui_EditableTxtBlock_Artist") as CalleVex.UI.Controls.EditableTextBlock;
            // No drag starts while one is running (g_int above zero), in data CD mode, or when
            // either editable label can't be found in the selected row.
            if (g_int > 0 || _burnMode == BurnMode.DATACD || (trackNumItemLabel == null || artistNameItemLabel == null)) return;
            if (g_int == 0 && nIndex > -1)
            {
                if ((e.LeftButton == MouseButtonState.Pressed) && !trackNumItemLabel.IsInEditMode && !artistNameItemLabel.IsInEditMode)
                {
                    g_int++;
                    FileItem FileItemDummy;
                    FileItemDummy = new FileItem();
                    nIndex = afterIndex;
                    // nIndex is reused to hold afterIndex, the last row index DragOver recorded.
                    // The blank entry goes just after it and marks where the dragged rows will
                    // land.
                    _FileSystemForAudio.FileList.Insert(nIndex + 1, FileItemDummy);
                    // These three calls must run in this order. InitializeAdornerLayer takes the
                    // selected rows out of the list and builds the preview, PerformDragOperation
                    // blocks in DoDragDrop and then reinserts the rows at the placeholder, and
                    // FinishDragOperation releases the counter and the adorner.
                    AdornerLayer adornerLayer = InitializeAdornerLayer();
                    PerformDragOperation();
                    FinishDragOperation(adornerLayer);
                }
            }

            // nIndex is cleared on every move that passes the first check. A drag can therefore
            // start only while SelectionChanged has just stored an index, not on later moves over
            // a row that is already selected.
            nIndex = -1;
            _isDragging = false;
        }

        public bool IsDragInProgress { get; set; }
        /// <summary>
        /// Scans the rows linearly and returns the first one whose bounds contain the mouse, or -1
        /// when none does. This runs on every DragOver, so its cost grows with the row count.
        /// </summary>
        int IndexUnderDragCursor
        {
            get
            {
                int index = -1;

                for (int i = 0; i < ui_listviewFileList.Items.Count; ++i)
                {
                    var item = GetListViewItem(i);
                    if (IsMouseOver(item)) { index = i; break; }
                }

                return index;
            }
        }

        /// <summary>
        /// Places the preview around the mouse, relative to the list: X is shifted left by half the
        /// window's Width, and Y is shifted up by half the height of the row at nIndex.
        /// </summary>
        void UpdateDragAdornerLocation()
        {
            if (dragAdorner != null)
            {
                Point ptMouse = MouseUtilities.GetMousePosition(ui_listviewFileList);
                ListViewItem listViewItem = GetListViewItem(nIndex);
                listViewItem.TranslatePoint(new Point(0, 0), this);
                ptMouse.X = ptMouse.X - Width / 2;
                ptMouse.Y = ptMouse.Y - listViewItem.Height / 2;
                dragAdorner.SetOffsets(ptMouse.X, ptMouse.Y);
            }
        }

        public void ui_listviewFileList_DragEnter(object sender, DragEventArgs e)
        {
            if (dragAdorner != null)
            {
                // The adorner is positioned before it is made visible, so it doesn't appear at a
                // stale offset when the drag re-enters the list.
                if (dragAdorner.Visibility != Visibility.Visible)
                {
                    UpdateDragAdornerLocation();
                    dragAdorner.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Runs repeatedly during DoDragDrop. It always reports Move, records the row under the
        /// cursor in afterIndex, and hands that row to ItemUnderDragCursor, which moves the
        /// placeholder.
        /// </summary>
        private void listView_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Move;
            if (_isDragging) UpdateDragAdornerLocation();
            var index = IndexUnderDragCursor;
            afterIndex = index;
            ItemUnderDragCursor = index < 0 ? null : ui_listviewFileList.Items[index] as FileItem;
        }

        FileItem ItemUnderDragCursor
        {
            get { return itemUnderDragCursor; }
            set
            {
                // Setting the same item again does nothing, so the placeholder work runs only when
                // the cursor reaches a different row.
                if (itemUnderDragCursor == value) return;

                // Makes two passes: pass 0 handles the old item, and pass 1 stores and handles the
                // new one. Each pass that finds a generated container marks it as under the drag
                // cursor.
                for (int i = 0; i < 2; ++i)
                {
                    if (i == 1) itemUnderDragCursor = value;
                    if (itemUnderDragCursor != null)
                    {
                        var container = GetListViewItem(itemUnderDragCursor);
                        if (container != null)
                        {

                            // DragOver sets afterIndex before calling this setter, so the first
                            // pass that gets here moves the placeholder and updates beforeIndex,
                            // and the second pass skips it. Every blank entry is removed and one
                            // new blank is inserted at afterIndex. For example, a blank at 3 with
                            // the cursor on row 5 ends as a single blank at index 5.
                            if (beforeIndex != afterIndex && afterIndex > -1)
                            {
                                var d = new FileItem();
                                // ToList copies the list so entries can be removed while iterating
                                // over it.
                                foreach (var v in _FileSystemForAudio.FileList.ToList())
                                {
                                    if (v.Name.Equals(""))
                                    {
                                        _FileSystemForAudio.FileList.Remove(v);
                                    }
                                }
                                _FileSystemForAudio.FileList.Insert(afterIndex, d);
                                beforeIndex = afterIndex;
                            }
                            ListViewItemDragState.SetIsUnderDragCursor(container, true);
                        }
                    }
                }
            }
        }

        public void ui_listviewFileList_DragLeave(object sender, DragEventArgs e)
        {
            // Hides the preview only when IsMouseOver still finds the pointer inside the list's
            // bounds.
            if (IsMouseOver(ui_listviewFileList))
            {
                if (dragAdorner != null) dragAdorner.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Compares in the target's own coordinate space: the bounds of the target and all its
        /// descendants against the mouse position relative to that same element.
        /// </summary>
        bool IsMouseOver(Visual target)
        {
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            Point mousePos = MouseUtilities.GetMousePosition(target);
            return bounds.Contains(mousePos);
        }

        void FinishDragOperation(AdornerLayer adornerLayer)
        {
            // Decrementing g_int here is what lets the next MouseMove start a drag. The adorner
            // field is nulled so UpdateDragAdornerLocation and DragEnter stop using it.
            g_int--;
            IsDragInProgress = false;

            if (adornerLayer != null)
            {
                if (dragAdorner != null) adornerLayer.Remove(dragAdorner);
                dragAdorner = null;
            }
        }

        private void PerformDragOperation()
        {
            var selectedItems = ui_listviewFileList.SelectedItem as FileItem;
            DragDropEffects allowedEffects = DragDropEffects.Move | DragDropEffects.Link;

            if (selectedItems == null)
            {
                return;
            }

            // DoDragDrop blocks until the drop or cancel, while DragOver moves the placeholder.
            // Only the primary selected item is passed as the drag data; the rows actually moved
            // come from dragDropItem.
            DragDrop.DoDragDrop(ui_listviewFileList, selectedItems, allowedEffects);
            // j ends at the first blank entry, or at Count when none remains, in which case the
            // rows are appended. For example, [A,B,blank,C] with dragged rows [X,Y] becomes
            // [A,B,X,Y,C].
            var j = 0;
            for (; j < _FileSystemForAudio.FileList.Count; j++)
            {
                if (_FileSystemForAudio.FileList[j].Name.Equals(""))
                {
                    break;
                }
            }

            if (j < _FileSystemForAudio.FileList.Count)
            {
                _FileSystemForAudio.FileList.RemoveAt(j);
            }

            // InitializeAdornerLayer already removed the dragged rows, so reinserting them here
            // doesn't duplicate them. Incrementing j keeps their relative order.
            foreach (var item in dragDropItem.FileList)
            {
                _FileSystemForAudio.FileList.Insert(j, item);
                j++;
            }
            ui_listviewFileList.UnselectAll();
            // Runs after the reordering, so SortTrackNumber works on the final order.
            SortTrackNumber();
        }

        private void InitializeDragOperation(ListViewItem itemToDrag)
        {
            IsDragInProgress = true;
        }

        /// <summary>
        /// Builds the drag preview and detaches the dragged rows. Selected items are gathered in
        /// list order, not click order, because the outer loop walks _FileSystemForAudio.
        /// </summary>
        AdornerLayer InitializeAdornerLayer()
        {
            System.Windows.Controls.ListView temp = new System.Windows.Controls.ListView();
            System.Windows.Controls.ListViewItem tempItem = new System.Windows.Controls.ListViewItem();

            int k = 0;
            dragDropItem.FileList.Clear();
            foreach (var item in _FileSystemForAudio.FileList)
            {
                foreach (FileItem selected in ui_listviewFileList.SelectedItems)
                {
                    if (selected.Equals(item))
                    {
                        dragDropItem.FileList.Add(selected);
                        break;
                    }
                }
            }
            for (k = 0; k < dragDropItem.FileList.Count; k++)
            {
                // Each row's container is fetched while its item is still in the list and added to
                // a throwaway ListView, which the VisualBrush paints.
                tempItem = GetListViewItem(dragDropItem.FileList[k]);
                temp.Items.Add(tempItem);
                _FileSystemForAudio.FileList.Remove(dragDropItem.FileList[k]);
            }
            VisualBrush brush = new VisualBrush(temp);

            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(ui_listviewFileList);
            // The preview height is the last row's rendered height times one more than the row
            // count; for example, two rows of height 20 give 60. With nothing selected, tempItem
            // is the unattached ListViewItem created above, so its RenderSize is zero.
            Size measureSize = tempItem.RenderSize;
            measureSize.Height = measureSize.Height * (k + 1);
            dragAdorner = new DragAdorner(ui_listviewFileList, measureSize, brush);
            dragAdorner.Opacity = 0.5;
            adornerLayer.Add(dragAdorner);

            return adornerLayer;
        }
        #endregion

        #region columnwidth and column settung

        /// <summary>
        /// 너비 조절
        /// </summary>
        private void ui_listviewFileList_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // When the user finishes dragging a column splitter, a column left narrower than its
            // minimum is widened back to that minimum.
            Thumb thumb = e.OriginalSource as Thumb;
            GridViewColumnHeader column = thumb.TemplatedParent as GridViewColumnHeader;
            double colWidth = 0;

            if (column == null) return;
            // A header with no Content is the filler column, and it returns to DefaultWidth.
            if (column.Content == null)
            {
                colWidth = DefaultWidth;
            }
            else if (column.Content.ToString().Equals("track"))
            {
                colWidth = GetWidth(TrackWidth, column.ActualWidth);
            }
            else if (column.Content.ToString().Equals("name"))
            {
                colWidth = GetWidth(NameWidth, column.ActualWidth);
            }
            else if (column.Content.ToString().Equals("size"))
            {
                colWidth = GetWidth(SizeWidth, column.ActualWidth);
            }
            else if (column.Content.ToString().Equals("type"))
            {
                colWidth = GetWidth(TypeWidth, column.ActualWidth);
            }
            else if (column.Content.ToString().Equals("date"))
            {
                colWidth = GetWidth(DateWidth, column.ActualWidth);
            }
            else if (column.Content.ToString().Equals("trackLen"))
            {
                colWidth = GetWidth(LengthWidth, column.ActualWidth);
            }
            // GetWidth returns 0 when the column is wide enough, and 0 here means the user's width
            // is kept. Captions not listed above, such as the artist column, also stay at 0.
            if (colWidth > 0)
            {
                column.Column.Width = colWidth;
            }
        }

        /// <summary>
        /// column크기조절시에 크기를 못줄일경우 배경색 생김
        /// </summary>
        private void ui_listviewFileList_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thumb = e.OriginalSource as Thumb;
            GridViewColumnHeader column = thumb.TemplatedParent as GridViewColumnHeader;

            if (column == null) return;

            // While the splitter moves, the filler column without content is held at width 31 on
            // every delta.
            if (column.Content == null)
            {
                column.Column.Width = 31;
            }
        }

        //scrollview이므로 concatManager의 scrollwidth가 0일때는 GridViewHeader에  column이 null임 이경우에 resizing mode 설정하기
        private void ui_listviewFileList_DragStart(object sender, DragStartedEventArgs e)
        {
            Thumb thumb = e.OriginalSource as Thumb;
            GridViewColumnHeader column = thumb.TemplatedParent as GridViewColumnHeader;

            // Headers without content, or with empty content text, leave the event marked
            // unhandled so it keeps routing.
            if (column == null || column.Content == null)
            {
                e.Handled = false;
                return;
            }
            if (string.IsNullOrEmpty(column.Content.ToString()))
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Returns the minimum when width is below it and 0 otherwise, so callers read 0 as "no
        /// change". For example, a minimum of 50 with width 30 gives 50, and width 80 gives 0.
        /// </summary>
        private double GetWidth(double defaultWidth, double width)
        {
            double result = 0;
            if (width < defaultWidth)
            {
                result = defaultWidth;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Hit-tests at a point in the list's coordinates and returns the FileItem bound to the
        /// element hit. It returns null when that element's DataContext is something else.
        /// </summary>
        private FileItem GetItemAtLocation(Point location)
        {
            FileItem item = null;

            HitTestResult result = VisualTreeHelper.HitTest(ui_listviewFileList, location);
            if (result.VisualHit is FrameworkElement)
            {
                object obj = ((FrameworkElement)result.VisualHit).DataContext;
                if (obj is FileItem)
                {
                    item = (FileItem)obj;
                }
            }
            return item;
        }

        #region burn help btn click-> easyguide popup

        private void ui_btnBurnHelp_Click(object sender, RoutedEventArgs e)
        {
            PopupEasyGuideArgs easyGuideArgs = new PopupEasyGuideArgs();
            // The guide popup is requested by event: the assembly name identifies this widget to
            // the home launcher, which receives the show-start event through WidgetEventAgent.
            easyGuideArgs.WidgetNamespace = Assembly.GetAssembly(GetType()).GetName().Name;
            easyGuideArgs.EventName = WidgetEventName.EasyGuideWidget_ShowStart;
            easyGuideArgs.Destination = WidgetEventDestination.HomeLauncher;

            WidgetEventAgent.CallEvent(this, easyGuideArgs);
        }

        #endregion

        /// <summary>
        /// Rebuilds the audio list in the order the rows appear on screen, matching rows to entries
        /// by Name. A name shared by several entries adds all of them for each matching row.
        /// </summary>
        private void SortList()
        {
            FileItem itemForAudioTemp = new FileItem();
            // The row count is taken once before the loop, from the list that is being reordered.
            var itemCount = _FileSystemForAudio.FileList.Count;

            for (int i = 0; i < itemCount; i++)
            {
                var item = GetListViewItem(i);
                for (int j = 0; j < _FileSystemForAudio.FileList.Count; j++)
                {
                    if (item.Content.ToString().Equals(_FileSystemForAudio.FileList[j].Name))
                    {
                        itemForAudioTemp.FileList.Add(_FileSystemForAudio.FileList[j]);
                    }
                }
            }
            // The old list is emptied before the field is replaced. ItemsSource is then rebound to
            // the new holder's list so the view shows it.
            _FileSystemForAudio.FileList.Clear();
            _FileSystemForAudio = itemForAudioTemp;
            ui_listviewFileList.ItemsSource = _FileSystemForAudio.FileList;
        }
    }

}
