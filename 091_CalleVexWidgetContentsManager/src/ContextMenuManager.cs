/*
 * Shows and hides the columns of a GridView-based ListView, and builds the checkable column menu
 * that toggles them. Hidden columns are kept in a second GridViewColumnCollection, and columns are
 * moved between it and the ListView. _columnsKey records each column's position at construction,
 * so a column that is shown again returns to its old place among the visible ones. Construction
 * moves every column out of the ListView, so columns appear only once ResetColumns or
 * ResetColumnsByRegistry bring some back. The visible set can be saved to and restored from the
 * registry as a semicolon-separated list of column index strings.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Documents;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.ContentsManager
{
    public class ContextMenuManager
    {
        /// <summary>
        /// The ListView's live column collection: every Add, Insert or Remove on it changes what is
        /// on screen.
        /// </summary>
        private GridViewColumnCollection _listColumns;
        /// <summary>
        /// Setting this moves every column out of the given collection into _backupColumns, last
        /// first, so _backupColumns ends up in reverse order. It records each column's index string
        /// against its original position i in _columnsKey, then rebuilds the menu. Example: columns
        /// A, B, C with index strings "x", "y", "z" give _backupColumns C, B, A and _columnsKey {z:
        /// 2, y: 1, x: 0}.
        /// </summary>
        private GridViewColumnCollection BackupColumns
        {
            get { return _backupColumns; }
            set
            {
                // The field initializer has already created _backupColumns when the constructor
                // assigns this property, so this branch runs; the constructor passes the
                // ListView's own collection, which is left empty.
                if (_backupColumns != null)
                {
                    GridViewColumnCollection backupCollection = value;
                    _backupColumns.Clear();
                    _columnsKey.Clear();
                    for (int i = backupCollection.Count - 1; i >= 0; i--)
                    {
                        GridViewColumn item = backupCollection[i];
                        backupCollection.RemoveAt(i);
                        _backupColumns.Add(item);
                        // Dictionary.Add throws if two columns share the same index string.
                        _columnsKey.Add(CustomListViewColumn.GetColumnIndex(item), i);
                    }
                    ComposeContextMenu();
                }
            }
        }

        /// <summary>
        /// Maps a column's index string to its position in the ListView when this manager was
        /// built; InsertColumn uses it to order columns that are shown again.
        /// </summary>
        private Dictionary<string, int> _columnsKey = new Dictionary<string, int>();
        /// <summary>
        /// Holds the columns currently hidden from the ListView.
        /// </summary>
        private GridViewColumnCollection _backupColumns = new GridViewColumnCollection();
        private CustomContextMenu _columnContextMenu = new CustomContextMenu();
        private ListView _lsvCtrl;

        /// <summary>
        /// The column-selection menu built by ComposeContextMenu; the reset methods keep its check
        /// marks in step with the visible columns.
        /// </summary>
        public CustomContextMenu TrackListColumnMenu
        {
            get { return _columnContextMenu; }
        }

        public ContextMenuManager(ListView lsvCtrl)
        {
            _lsvCtrl = lsvCtrl;
            _listColumns = (_lsvCtrl.View as GridView).Columns;
            // After this line the ListView has no columns.
            BackupColumns =_listColumns;
        }

        /// <summary>
        /// Source of the thumb mouse handlers that RegisterChildEvent hooks up; it must be set
        /// before that runs.
        /// </summary>
        public MusicManagerEx MainWnd { get; set; }

        /// <summary>
        /// Hides the visible column whose header text equals the menu item's header by moving it to
        /// _backupColumns. The No, Title and Lyrics columns are never hidden, and their menu item
        /// is forced back to checked so its mark still shows them as visible.
        /// </summary>
        public void DetachColumn(MenuItem menuItem)
        {
            string header = null;
            foreach (GridViewColumn column in _listColumns)
            {
                header = GetColumnHeaderString(column.Header);
                if (!string.IsNullOrEmpty(header) && header.Equals(menuItem.Header.ToString()) && !IsDefaultMenu(header))
                {

                    GridViewColumn detachColumn = column;
                    // The loop breaks right after this Remove, so the enumerator is not advanced
                    // over the changed collection.
                    _listColumns.Remove(column);
                    _backupColumns.Add(detachColumn);
                    break;
                }
            }

            if (IsDefaultMenu(menuItem.Header.ToString()))
            {
                menuItem.IsChecked = true;
            }
        }

        /// <summary>
        /// Shows a hidden column by its header text. Nothing happens when a visible column already
        /// has that header or no hidden column matches. Otherwise the first match is taken out of
        /// _backupColumns and placed by InsertColumn, and UpdateLayout makes the ListView lay out
        /// the new column at once.
        /// </summary>
        public void AttachColumn(string header)
        {
            bool isExist = false;
            string name = null;
            foreach (GridViewColumn column in _listColumns)
            {
                name = GetColumnHeaderString(column.Header);
                if (!string.IsNullOrEmpty(name) && name.Equals(header))
                {
                    isExist = true;
                    break;
                }

            }

            if (!isExist)
            {
                foreach (GridViewColumn column in _backupColumns)
                {
                    name = GetColumnHeaderString(column.Header);
                    if (!string.IsNullOrEmpty(name) && name.Equals(header))
                    {
                        GridViewColumn attachColumn = column;
                        _backupColumns.Remove(attachColumn);
                        InsertColumn(column);
                        _lsvCtrl.UpdateLayout();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Headers may be plain strings or GridViewColumnHeader controls, and either gives its
        /// text. Anything else, including null or a header with no content, gives an empty string,
        /// which callers treat as no match.
        /// </summary>
        private string GetColumnHeaderString(object columnHeader)
        {
            if (columnHeader is string)
            {
                return columnHeader as string;
            }
            else if (columnHeader != null && columnHeader is GridViewColumnHeader && (columnHeader as GridViewColumnHeader).Content != null)
            {
                return (columnHeader as GridViewColumnHeader).Content.ToString();
            }
            return String.Empty;
        }

        /// <summary>
        /// Places col by original position. It collects the original positions of the visible
        /// columns in on-screen order, inserts col before the first one that is larger, and appends
        /// it when none is. Example: visible positions 0, 2, 5 and col at 3 insert at index 2,
        /// giving 0, 2, 3, 5; col at 7 is appended. A column whose index string is missing from
        /// _columnsKey makes the lookup throw KeyNotFoundException.
        /// </summary>
        private void InsertColumn(GridViewColumn col)
        {
            int orgIndex = _columnsKey[CustomListViewColumn.GetColumnIndex(col)];
            int[] refIndex = new int[_listColumns.Count];
            for(int i = 0; i < _listColumns.Count; i++)
            {
                refIndex[i] = _columnsKey[CustomListViewColumn.GetColumnIndex(_listColumns[i])];
            }

            for (int i = 0; i < refIndex.Length; i++)
            {
                if (orgIndex < refIndex[i])
                {
                    _listColumns.Insert(i, col);
                    return;
                }

                if (i == refIndex.Length - 1)
                {
                    _listColumns.Add(col);
                }
            }
        }

        /// <summary>
        /// Restores the default column set. Every visible column goes back to _backupColumns. Then
        /// the columns with index strings 0, 1, 2, 3, 4, 6, 11 and 13 move to the ListView with
        /// their default widths and their menu items checked. Finally every menu check mark is
        /// matched to the visible columns.
        /// </summary>
        public void ResetColumns()
        {
            // Walks from the end so RemoveAt(i) does not shift the positions still to be visited.
            for (int i = _listColumns.Count -1; i >= 0; i--)
            {
				GridViewColumn column = _listColumns[i];
                _listColumns.RemoveAt(i);
                _backupColumns.Add(column);
            }

            GridViewColumn[] tempColumns = new GridViewColumn[_backupColumns.Count];
            int tempColumnsIndex = tempColumns.Length;
            foreach (GridViewColumn column in _backupColumns)
            {
                tempColumnsIndex--;
                tempColumns[tempColumnsIndex] = column;
            }

            _backupColumns.Clear();
            for (int i = tempColumns.Length - 1; i >= 0; i--)
            {
                _backupColumns.Add(tempColumns[i]);
            }

            // Columns are appended in the order they are met walking _backupColumns from its end.
            // On a first call after construction, when _backupColumns holds the columns in
            // reverse, this gives their original left-to-right order.
            for (int i = _backupColumns.Count - 1; i >= 0; i--)
            {
                string columnIndex = CustomListViewColumn.GetColumnIndex(_backupColumns[i]);
                if (columnIndex.CompareTo("0") == 0 || columnIndex.CompareTo("1") == 0 || columnIndex.CompareTo("2") == 0 || columnIndex.CompareTo("3") == 0 || columnIndex.CompareTo("4") == 0 || columnIndex.CompareTo("6") == 0 || columnIndex.CompareTo("11") == 0 || columnIndex.CompareTo("13") == 0)
                {
                    GridViewColumn temp = _backupColumns[i];
                    _backupColumns.RemoveAt(i);
                    temp.Width = CustomListViewColumn.GetDefaultWidth(temp);
                    _listColumns.Add(temp);
                    ChangeMeuItemStatus(temp.Header.ToString(), true);
                }
            }
            // ChangeMeuItemStatus only turns marks on; this pass also clears the marks of columns
            // that stayed hidden.
            MatchMenuItemStatusWithColumn();
        }

        /// <summary>
        /// Rebuilds the visible columns from the saved list. All visible columns except the first
        /// move to _backupColumns. Then each saved index string in turn pulls its column from
        /// _backupColumns and appends it, so the saved order becomes the on-screen order. Index
        /// strings with no hidden column, such as that of the kept first column, are skipped.
        /// </summary>
        public void ResetColumnsByRegistry()
        {
            string[] columnNumbers = GetVisibleColumnFromReg();
            if (columnNumbers == null)
            {
                return;
            }
            // The bound is i > 0, so the column at index 0 stays in the ListView.
            for (int i = _listColumns.Count - 1; i > 0; i--)
            {
                GridViewColumn temp = _listColumns[i];
                _listColumns.RemoveAt(i);
                _backupColumns.Add(temp);
            }

            foreach (string columnNum in columnNumbers)
            {
                for (int i = _backupColumns.Count - 1; i >= 0; i--)
                {
                    string columnIndex = CustomListViewColumn.GetColumnIndex(_backupColumns[i]);
                    if (columnIndex.CompareTo(columnNum) == 0)
                    {
                        GridViewColumn temp = _backupColumns[i];
                        _backupColumns.RemoveAt(i);
                        _listColumns.Add(temp);
                        ChangeMeuItemStatus(temp.Header.ToString(), true);
                        break;
                    }
                }
            }
            MatchMenuItemStatusWithColumn();
        }

        /// <summary>
        /// Sets each visible column back to its default width from CustomListViewColumn; hidden
        /// columns keep theirs.
        /// </summary>
        public void AutoSizeColumnsWidth()
        {
            foreach (GridViewColumn column in _listColumns)
            {
                column.Width = CustomListViewColumn.GetDefaultWidth(column);
            }
        }

        /// <summary>
        /// Saves the visible columns as their index strings in on-screen order, each followed by a
        /// semicolon; columns with indices 0, 2 and 5 are saved as "0;2;5;".
        /// </summary>
        public void SetVisibleColumn2Reg()
        {
            string regItem = "";
            foreach (GridViewColumn column in _listColumns)
            {
                regItem += CustomListViewColumn.GetColumnIndex(column) + ";";
            }
            RegistryManager.SetVisibleColumns(regItem, EContentsType.MusicMan);
        }

        private string[] GetVisibleColumnFromReg()
        {
            string[] charSeparators = new string[] { ";" };
            // RemoveEmptyEntries drops the empty piece after the trailing semicolon, so "0;2;5;"
            // reads back as 0, 2, 5.
            return RegistryManager.GetVisibleColumns(EContentsType.MusicMan).Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Reports whether a non-empty visible-column list has been saved for the MusicMan contents
        /// type.
        /// </summary>
        public bool IsVisibleColumnFromReg()
        {
            string regItem = RegistryManager.GetVisibleColumns(EContentsType.MusicMan);
            if (regItem == null)
            {
                return false;
            }
            else
            {
                return regItem.Length > 0;
            }
        }

        /// <summary>
        /// Finds a MenuItem in menu by Name, looking at top-level items and at the direct children
        /// of top-level items that have children. It can clear that item's children, then appends
        /// addItems to it and returns it. The search stops after the first top-level item holding a
        /// match; within that item a matching child replaces a matching parent, and the last
        /// matching child wins. Any exception inside is shown in a message box and null is
        /// returned.
        /// </summary>
        public static MenuItem AddSubItem(ContextMenu menu, string name, bool isOverWrite, List<MenuItem> addItems)
        {
            try
            {
                MenuItem returnItem = null;
                bool isAlreadyExist = false;
                foreach (object obj in menu.Items)
                {
                    if (obj is MenuItem)
                    {
                        if ((obj as MenuItem).HasItems)
                        {
                            if (((obj as MenuItem).Name.ToString().CompareTo(name) == 0))
                            {
                                returnItem = (MenuItem)obj;
                                isAlreadyExist = true;
                            }
                            foreach (object subObj in (obj as MenuItem).Items)
                            {
                                if (subObj is MenuItem)
                                {
                                    if ((subObj as MenuItem).Name.ToString().CompareTo(name) == 0)
                                    {
                                        returnItem = ((MenuItem)subObj);
                                        isAlreadyExist = true;
                                    }
                                }

                            }
                        }
                        else
                        {
                            if (((MenuItem)obj).Name.ToString().CompareTo(name) == 0)
                            {
                                returnItem = (MenuItem)obj;
                                isAlreadyExist = true;
                            }
                        }

                        if (isAlreadyExist)
                            break;
                    }
                }

                if (isOverWrite && returnItem != null)
                {
                    for (int i = returnItem.Items.Count - 1; i >= 0; i--)
                    {
                        returnItem.Items.RemoveAt(i);
                    }
                }

                foreach (MenuItem addItem in addItems)
                {
                    returnItem.Items.Add(addItem);
                }
                return returnItem;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Sets each top-level menu item's check mark to whether some visible column has the same
        /// header text, so items for hidden columns are cleared and items without a header end up
        /// unchecked.
        /// </summary>
        private void MatchMenuItemStatusWithColumn()
        {
            foreach (object obj in TrackListColumnMenu.Items)
            {
                if (obj is MenuItem)
                {
                    MenuItem menu = (MenuItem)obj;
                    bool isVisible = false;
                    foreach (GridViewColumn column in _listColumns)
                    {
                        if (menu.Header != null && column.Header != null && menu.Header.ToString().CompareTo(column.Header.ToString()) == 0)
                        {
                            isVisible = true;
                            break;
                        }
                    }
                    menu.IsChecked = isVisible;
                }
            }
        }

        /// <summary>
        /// Sets IsChecked on every top-level menu item whose header text equals header; entries
        /// that are not MenuItems, such as the separator, are skipped.
        /// </summary>
        private void ChangeMeuItemStatus(string header, bool isChecked)
        {
            foreach (object obj in _columnContextMenu.Items)
            {
                if (obj != null && obj is System.Windows.Controls.MenuItem && ((System.Windows.Controls.MenuItem)obj).Header.ToString() == header)
                {
                    ((System.Windows.Controls.MenuItem)obj).IsChecked = isChecked;
                }
            }
        }
        /// <summary>
        /// The No, Title and Lyrics headers mark the columns that DetachColumn refuses to hide.
        /// </summary>
        private bool IsDefaultMenu(string header)
        {
            if (header.CompareTo(Res.CTM_No) == 0 ||
                header.CompareTo(Res.CMN_Title) == 0 ||
                header.CompareTo(Res.CMN_Lyrics) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the menu from scratch: Reset and Auto-size entries, a separator, then one
        /// checkable, unchecked item per column in _backupColumns. The columns are read from the
        /// end, so right after construction they follow the ListView's original order. Columns with
        /// index strings 0 or 1, and those whose header equals the Lyrics, Title, Mood or Theme
        /// resource string, get no item and cannot be toggled from this menu.
        /// </summary>
        private void ComposeContextMenu()
        {
            for (int i = _columnContextMenu.Items.Count - 1; i >= 0; i--)
            {
                _columnContextMenu.Items.RemoveAt(i);
            }

            MenuItem resetColumn = new MenuItem();
            resetColumn.Header = Res.CTM_ResetColumn;
            _columnContextMenu.Items.Add(resetColumn);

            MenuItem autoSizeColumn = new MenuItem();
            autoSizeColumn.Header = Res.CTM_AutoSizeColumn;
            _columnContextMenu.Items.Add(autoSizeColumn);

            Separator separator = new Separator();
            _columnContextMenu.Items.Add(separator);

            for (int i = _backupColumns.Count - 1; i >= 0; i--)
            {
                MenuItem item = new MenuItem();
                if (_backupColumns[i].Header != null)
                {
                    string header = _backupColumns[i].Header.ToString();
                    string colIdx = CustomListViewColumn.GetColumnIndex(_backupColumns[i]);

                    // Renaming to the Except marker sends columns 0 and 1 into the exclusion test
                    // below.
                    if (colIdx == "0" || colIdx == "1")
                    {
                        header = "Except";
                    }

                    if (header.CompareTo("Except") != 0 && header.CompareTo(Res.CMN_Lyrics) != 0 && header.CompareTo(Res.CMN_Title) != 0 && header.CompareTo(Res.CTM_Mood) != 0 && header.CompareTo(Res.CMN_Theme) != 0)
                    {
                        item.Header = header;
                        item.IsCheckable = true;                        
                        item.IsChecked = false;
                        _columnContextMenu.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Hooks MainWnd's thumb handlers to each Thumb that is a direct visual child of sender;
        /// deeper descendants are not searched. MainWnd must be set, since the handlers are read
        /// from it.
        /// </summary>
        private void RegisterChildEvent(DependencyObject sender)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(sender); ++i)
            {
                Visual child = VisualTreeHelper.GetChild(sender, i) as Visual;

                if (child is System.Windows.Controls.Primitives.Thumb)
                {
                    System.Windows.Controls.Primitives.Thumb thumb = child as System.Windows.Controls.Primitives.Thumb;
                    thumb.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(MainWnd.thumb_PreviewMouseLeftButtonDown);
                    thumb.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(MainWnd.thumb_PreviewMouseMove);
                }
            }
        }

        /// <summary>
        /// A new delegate built from the same target and method compares equal, so -= removes the
        /// handler added earlier; the loop stops at the first direct-child Thumb.
        /// </summary>
        private void UnRegisterChildEvent(DependencyObject sender)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(sender); ++i)
            {
                Visual child = VisualTreeHelper.GetChild(sender, i) as Visual;

                if (child is System.Windows.Controls.Primitives.Thumb)
                {
                    System.Windows.Controls.Primitives.Thumb thumb = child as System.Windows.Controls.Primitives.Thumb;
                    thumb.PreviewMouseLeftButtonDown -= new System.Windows.Input.MouseButtonEventHandler(MainWnd.thumb_PreviewMouseLeftButtonDown);
                    thumb.PreviewMouseMove -= new System.Windows.Input.MouseEventHandler(MainWnd.thumb_PreviewMouseMove);
                    return;
                }
            }
        }
    }
}
