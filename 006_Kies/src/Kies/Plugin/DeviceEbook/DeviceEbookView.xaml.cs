/*
 * A WPF user control that lists the e-books on a device in a sortable grid. It keeps the visible
 * column set, their widths and the last sort in application settings. When the control loads, it
 * rebuilds the shared grid view from those settings, restores the sort and binds three dependency
 * properties to the data context. Those properties let the view model ask for a refresh and
 * re-sort, choose the memory radio button, and move focus to the list after files are added.
 * Columns hidden through the header context menu are parked in `columnList` so they can be shown
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;

using Kies.Plugin.DeviceCommonLib;
using Kies.UI.Controls;
using Kies.Locale.Resources;
using System.Linq;






namespace Kies.Plugin.DeviceEbook
{
    public partial class DeviceEbookView : UserControl
    {
        /// <summary>
        /// Static, so every instance of the control shares one GridView. The getter creates an
        /// empty GridView only when none is set yet. InitDeviceEBookListView replaces it with the
        /// XAML resource on load.
        /// </summary>
        public static GridView view
        {
            get { return _view = _view ?? (GridView)(new GridView()); }
            set { _view = value; }
        }
        private static GridView _view;
        /// <summary>
        /// Columns taken out of the grid, either hidden by the user or not in the saved header
        /// list. AddListViewColumn finds a column here by its header text to show it again. Every
        /// column this class adds here has a non-null header.
        /// </summary>
        private List<SortableGridViewColumn> columnList = new List<SortableGridViewColumn>();

        /// <summary>
        /// The current sort. It is restored from settings on load, replaced by
        /// ui_lsvList_SortChangedEvent, written back by SaveEbookSortMember and applied by
        /// SortUpdate.
        /// </summary>
        private SortableListView.SortMember ListSortType;
        /// <summary>
        /// Position of the header that the context menu was opened on, set in
        /// ListViewHeader_ContextMenu_Opened. AddListViewColumn inserts a re-shown column right
        /// after this position.
        /// </summary>
        private int currentHederindex = 0;

        public DeviceEbookView()
        {
            InitializeComponent();
            // Setup waits for Loaded because it needs the XAML resources and the data context that
            // the bindings use.
            this.Loaded += DeviceEBookView_Loaded;
        }
        
        /// <summary>
        /// Stores the sort as exactly two entries: the direction text at index 0 and the sort name
        /// at index 1, for example ["Descending", "Author"]. DeviceEBookView_Loaded reads them back
        /// by these same indices.
        /// </summary>
        public void SaveEbookSortMember()
        {
            if(Properties.Settings.Default.DeviceEbookSortedItemListTemp == null)
            {
                Properties.Settings.Default.DeviceEbookSortedItemListTemp = new ArrayList();
            }
            else
            {
                // Clearing the existing list keeps it at exactly two entries, however many times
                // this runs.
                Properties.Settings.Default.DeviceEbookSortedItemListTemp.Clear();
            }
            Properties.Settings.Default.DeviceEbookSortedItemListTemp.Add(ListSortType.SortDirection.ToString());
            Properties.Settings.Default.DeviceEbookSortedItemListTemp.Add(ListSortType.SortName);
            Properties.Settings.Default.Save();
        }

        #region DependencyProperty

        /// <summary>
        /// Change callback for UIUpdate. It passes the change to the instance method, and only when
        /// the sender is this control type.
        /// </summary>
        private static void UIUpdateCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DeviceEbookView ctrl = o as DeviceEbookView;
            if (ctrl != null)
            {
                ctrl.UIUpdatetBack();
            }
        }

        public bool UIUpdate
        {
            get { return (bool)GetValue(UIUpdateProperty); }
            set { SetValue(UIUpdateProperty, value); }
        }
        public static readonly DependencyProperty UIUpdateProperty = DependencyProperty.Register("UIUpdate", typeof(bool), typeof(DeviceEbookView), new PropertyMetadata(false,new PropertyChangedCallback(UIUpdateCall)));
        /// <summary>
        /// Acts only when UIUpdate becomes true. It refreshes the items and layout, queues a
        /// re-sort at ContextIdle priority, then sets the flag back to false. Through the TwoWay
        /// binding, the false is written back to the source, so the next true raises the change
        /// again. The reset re-enters this method with false, which does nothing.
        /// </summary>
        public void UIUpdatetBack()
        {
            if (UIUpdate)
            {
                this.ui_listview.Items.Refresh();
                this.ui_listview.UpdateLayout();
                // Queuing the sort lets the refresh and layout finish first. SortUpdate itself
                // queues the actual sort again at the same priority.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(
                    () =>
                    {
                        this.SortUpdate();
                    }));
                UIUpdate = false;
            }
        }


        private static void UseViewEMemoryTypeCall(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DeviceEbookView ctrl = o as DeviceEbookView;
            if(ctrl != null)
            {
                ctrl.UseViewEMemoryTypeBack();
            }
        }

        /// <summary>
        /// Bound TwoWay to the data context's UseViewEMemoryType. Each change selects the matching
        /// radio button.
        /// </summary>
        public EMemoryType UseViewEMemoryType
        {
            get { return (EMemoryType)GetValue(UseViewEMemoryTypeProperty); }
            set { SetValue(UseViewEMemoryTypeProperty, value); }
        }

        public static readonly DependencyProperty UseViewEMemoryTypeProperty = DependencyProperty.Register("UseViewEMemoryType", typeof(EMemoryType), typeof(DeviceEbookView), new PropertyMetadata(EMemoryType.Total, new PropertyChangedCallback(UseViewEMemoryTypeCall)));

        /// <summary>
        /// Maps the memory type to its radio button. A button is checked only when its IsChecked is
        /// exactly false. So a button that is already checked is left alone, and a null
        /// (indeterminate) state is not changed either. Values outside the five cases change
        /// nothing.
        /// </summary>
        public void UseViewEMemoryTypeBack()
        {
            EMemoryType currentEMemoryType = UseViewEMemoryType;

            switch(currentEMemoryType)
            {
                case EMemoryType.Total:
                    if(ui_rdb_Total.IsChecked == false)
                    {
                        ui_rdb_Total.IsChecked = true;
                    }
                    break;
                case EMemoryType.Internal:
                    if(ui_rdb_Internal.IsChecked == false)
                    {
                        ui_rdb_Internal.IsChecked = true;
                    }
                    break;
                case EMemoryType.Internal_2:
                    if(ui_rdb_Internal_2.IsChecked == false)
                    {
                        ui_rdb_Internal_2.IsChecked = true;
                    }
                    break;
                case EMemoryType.Internal_3:
                    if(ui_rdb_Internal_3.IsChecked == false)
                    {
                        ui_rdb_Internal_3.IsChecked = true;
                    }
                    break;
                case EMemoryType.External:
                    if(ui_rdb_external_1.IsChecked == false)
                    {
                        ui_rdb_external_1.IsChecked = true;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// When DeviceEbookAddFinish turns true, this resets it to false and focuses the list.
        /// Through the TwoWay binding, the false also goes back to the source's AddFileFinished.
        /// The reset calls this callback again with false, which then does nothing.
        /// </summary>
        private static void DeviceEbookAddFinishPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DeviceEbookView ctrl = o as DeviceEbookView;
            if(ctrl != null)
            {
                if(ctrl.DeviceEbookAddFinish)
                {
                    ctrl.DeviceEbookAddFinish = false;
                    ctrl.ui_listview.Focus();
                }
            }
        }
        
        public bool DeviceEbookAddFinish
        {
            get { return (bool)GetValue(DeviceEbookAddFinishProperty); }
            set { SetValue(DeviceEbookAddFinishProperty, value); }
        }
        
        public static readonly DependencyProperty DeviceEbookAddFinishProperty = DependencyProperty.Register("DeviceEbookAddFinish", typeof(bool), typeof(DeviceEbookView), new PropertyMetadata(false, new PropertyChangedCallback(DeviceEbookAddFinishPropertyChanged)));
        #endregion






        /// <summary>
        /// The handler unsubscribes itself, so its setup runs on the first load only, even if the
        /// control later leaves the visual tree and loads again. It switches to list mode, builds
        /// the columns, restores the sort and creates the data-context bindings.
        /// </summary>
        private void DeviceEBookView_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                this.Loaded -= DeviceEBookView_Loaded;
            }

            ui_rdbList.IsChecked = true;

            InitDeviceEBookListView();
            // Title and Author are given to the list as its base sort columns.
            List<string> columnToSort = new List<string>() {
                "Title", "Author"
            };
            // Restores the sort saved by SaveEbookSortMember, so it expects at least two entries.
            // Index 0 equal to "Ascending" gives ascending order, and any other text gives
            // descending. A null sort name falls back to "Title". With no saved list at all, the
            // sort is Title, ascending.
            if (Properties.Settings.Default.DeviceEbookSortedItemListTemp != null)
            {
                if (Properties.Settings.Default.DeviceEbookSortedItemListTemp[0].ToString() == "Ascending")
                {
                    ListSortType.SortDirection = ListSortDirection.Ascending;
                }
                else
                {
                    ListSortType.SortDirection = ListSortDirection.Descending;
                }

                if (Properties.Settings.Default.DeviceEbookSortedItemListTemp[1] != null)
                {
                    ListSortType.SortName = Properties.Settings.Default.DeviceEbookSortedItemListTemp[1].ToString();

                }
                else
                {
                    ListSortType.SortName = "Title";
                }
            }
            else
            {
                ListSortType.SortDirection = ListSortDirection.Ascending;
                ListSortType.SortName = "Title";
            }
            ListSortType.SortLevel = SortKind.Level1;
            ListSortType.BaseSortList = columnToSort;


            // The bindings give only a path, so they resolve against the DataContext. TwoWay is
            // needed so the resets done in the change callbacks reach the source.
            Binding uiBinding = new Binding("UIUpdate");
            uiBinding.Mode = BindingMode.TwoWay;
            this.SetBinding(UIUpdateProperty, uiBinding);

            Binding uiMemoryBinding = new Binding("UseViewEMemoryType");
            uiMemoryBinding.Mode = BindingMode.TwoWay;
            this.SetBinding(UseViewEMemoryTypeProperty, uiMemoryBinding);

            // Note that the source property here is AddFileFinished, not the dependency property's
            // own name.
            Binding uiFinishBinding = new Binding("AddFileFinished");
            uiFinishBinding.Mode = BindingMode.TwoWay;
            this.SetBinding(DeviceEbookAddFinishProperty, uiFinishBinding);
        }




        #region Function

        /// <summary>
        /// Turns the saved resource key names into their localized header texts, keeping the saved
        /// order. Names not in the ten known keys are skipped. For example, ["Res.MSG_Ebook_Title",
        /// "Res.MNU_FileSize"] gives the localized Title and File Size texts.
        /// </summary>
        private ArrayList GetHeaders()
        {
            ArrayList Ebooklist = new ArrayList();
            foreach (object Item in Properties.Settings.Default.ColumnHeaders)
            {

                if (Item.ToString() == "Res.MSG_Ebook_Title")
                {
                    Ebooklist.Add(Res.MSG_Ebook_Title);
                }
                else if (Item.ToString() == "Res.MNU_FileName")
                {
                    Ebooklist.Add(Res.MNU_FileName);
                }
                else if (Item.ToString() == "Res.MSG_Ebook_Author")
                {
                    Ebooklist.Add(Res.MSG_Ebook_Author);
                }
                else if (Item.ToString() == "Res.MSG_Ebook_Category")
                {
                    Ebooklist.Add(Res.MSG_Ebook_Category);
                }
                else if (Item.ToString() == "Res.MSG_Ebook_ReadDate")
                {
                    Ebooklist.Add(Res.MSG_Ebook_ReadDate);
                }
                else if (Item.ToString() == "Res.MSG_Ebook_Publisher")
                {
                    Ebooklist.Add(Res.MSG_Ebook_Publisher);
                }
                else if (Item.ToString() == "Res.MSG_Ebook_PublishDate")
                {
                    Ebooklist.Add(Res.MSG_Ebook_PublishDate);
                }
                else if (Item.ToString() == "Res.MNU_FileSize")
                {
                    Ebooklist.Add(Res.MNU_FileSize);
                }
                else if (Item.ToString() == "Res.MSG_Ebook_Copyright")
                {
                    Ebooklist.Add(Res.MSG_Ebook_Copyright);
                }
                else if (Item.ToString() == "Res.MSG_Ebook_ISBN")
                {
                    Ebooklist.Add(Res.MSG_Ebook_ISBN);
                }
            }
            return Ebooklist;
        }

        /// <summary>
        /// The reverse of GetHeaders: it maps a localized header text to its resource key name, and
        /// returns an empty string for any other text.
        /// </summary>
        public string GetResourceName(string strHeaderInfo)
        {
            if (strHeaderInfo == Res.MSG_Ebook_Title)
            {
                return "Res.MSG_Ebook_Title";
            }
            else if (strHeaderInfo == Res.MNU_FileName)
            {
                return "Res.MNU_FileName";
            }
            else if (strHeaderInfo == Res.MSG_Ebook_Author)
            {
                return "Res.MSG_Ebook_Author";
            }
            else if (strHeaderInfo == Res.MSG_Ebook_Category)
            {
                return "Res.MSG_Ebook_Category";
            }
            else if (strHeaderInfo == Res.MSG_Ebook_ReadDate)
            {
                return "Res.MSG_Ebook_ReadDate";
            }
            else if (strHeaderInfo == Res.MSG_Ebook_Publisher)
            {
                return "Res.MSG_Ebook_Publisher";
            }
            else if (strHeaderInfo == Res.MSG_Ebook_PublishDate)
            {
                return "Res.MSG_Ebook_PublishDate";
            }
            else if (strHeaderInfo == Res.MNU_FileSize)
            {
                return "Res.MNU_FileSize";
            }
            else if (strHeaderInfo == Res.MSG_Ebook_Copyright)
            {
                return "Res.MSG_Ebook_Copyright";
            }
            else if (strHeaderInfo == Res.MSG_Ebook_ISBN)
            {
                return "Res.MSG_Ebook_ISBN";
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Loads the grid view resource and, when no columns are saved, saves a default column
        /// list. It then keeps only the saved columns, in saved order, and applies the saved
        /// widths.
        /// </summary>
        private void InitDeviceEBookListView()
        {
            view = this.FindResource("ui_lsvGridView") as GridView;

            if (Properties.Settings.Default.ColumnHeaders == null || Properties.Settings.Default.ColumnHeaders.Count <= 0)
            {
                Properties.Settings.Default.ColumnHeaders = new ArrayList();

                Properties.Settings.Default.ColumnHeaders.Add("Res.MSG_Ebook_Title");
                Properties.Settings.Default.ColumnHeaders.Add("Res.MNU_FileName");
                Properties.Settings.Default.ColumnHeaders.Add("Res.MSG_Ebook_Author");
                Properties.Settings.Default.ColumnHeaders.Add("Res.MSG_Ebook_Category");
                Properties.Settings.Default.ColumnHeaders.Add("Res.MSG_Ebook_ReadDate");
                Properties.Settings.Default.ColumnHeaders.Add("Res.MNU_FileSize");
            }

            if (Properties.Settings.Default.ColumnHeaderSize == null)
            {
                Properties.Settings.Default.ColumnHeaderSize = new ArrayList();
            }
            ArrayList HeaderList = GetHeaders();
            Dictionary<int, object> HeaderdicList = new Dictionary<int, object>();

            // Header-less columns, such as a check-box column, keep their XAML index. Each named
            // column is keyed by its saved position plus the number of header-less columns seen
            // before it. Example: XAML columns [null, Author, Title] with saved order [Title,
            // Author]. The null column gets key 0 and emptyCount becomes 1. Author gets 1 + 1 = 2
            // and Title gets 0 + 1 = 1. The final order is null, Title, Author.
            int emptyCount = 0;
            foreach (SortableGridViewColumn columnItem in view.Columns)
            {
                bool isvailed = false;

                if (columnItem.Header == null)
                {
                    int currentIndex = view.Columns.IndexOf(columnItem);
                    HeaderdicList.Add(currentIndex, columnItem);
                    emptyCount++;
                }
                else
                {
                    string headerName = columnItem.Header.ToString();
                    foreach (var item in HeaderList)
                    {
                        if (headerName.Equals(item.ToString()))
                        {
                            // ArrayList.IndexOf compares with Equals, so the header string finds
                            // its place among the localized strings.
                            int headerIndex = HeaderList.IndexOf(headerName);
                            HeaderdicList.Add(headerIndex + emptyCount, columnItem);
                            isvailed = true;
                            break;
                        }
                    }

                    // A column whose header is not in the saved list is parked in columnList, so
                    // it starts hidden but can still be shown from the menu.
                    if (!isvailed)
                    {
                        columnList.Add(columnItem);
                    }
                }
            }
            foreach (SortableGridViewColumn ele in columnList)
            {
                view.Columns.Remove(ele);
            }

            // The columns are rebuilt in key order from 0 up to the largest key. Missing keys are
            // skipped, so gaps do not leave empty slots.
            int headerCount = HeaderdicList.Count > 0 ? HeaderdicList.Keys.Max() + 1 : 0;
            view.Columns.Clear();

            for (int i = 0; i < headerCount; i++)
            {
                if (HeaderdicList.ContainsKey(i))
                {
                    view.Columns.Add(HeaderdicList[i] as SortableGridViewColumn);
                }
            }
            // With no saved widths, the current widths of the named columns are recorded in
            // display order. Otherwise each named column takes the saved width at its position
            // among the named columns.
            if (Properties.Settings.Default.ColumnHeaderSize.Count == 0)
            {
                foreach (var col in view.Columns)
                {
                    if ((col as SortableGridViewColumn).Header != null)
                    {
                        Properties.Settings.Default.ColumnHeaderSize.Add((col as SortableGridViewColumn).Width);
                    }
                }

            }
            else
            {
                emptyCount = 0;
                foreach (SortableGridViewColumn columnItem in view.Columns)
                {
                    if (columnItem.Header == null)
                    {
                        emptyCount++;
                    }
                    else
                    {
                        int currentIndex = view.Columns.IndexOf(columnItem);
                        // The saved width index is the column index minus emptyCount. When that
                        // index is past the end of the saved list or negative, the column keeps
                        // its current width and the counter is bumped, as it would be for a
                        // header-less column.
                        if (Properties.Settings.Default.ColumnHeaderSize.Count <= (currentIndex - emptyCount))
                        {
                            emptyCount++;
                        }
                        else if ((currentIndex - emptyCount) < 0)
                        {
                            emptyCount++;
                        }
                        else
                        {
                            // The saved entries must be boxed doubles for this unboxing cast to
                            // work.
                            columnItem.Width = (double)Properties.Settings.Default.ColumnHeaderSize[currentIndex - emptyCount];
                        }

                    }
                }
            }

        }
        #endregion
        #region SortableList

        /// <summary>
        /// Shows a hidden column again. It does nothing when there is no GridView, when a visible
        /// column already has this header text, or when no parked column matches.
        /// </summary>
        private void AddListViewColumn(string headerName)
        {
            GridView gridView = ui_listview.View as GridView;
            if (gridView == null)
                return;
            bool isExistHeader = false;
            foreach (SortableGridViewColumn column in gridView.Columns)
            {
                if ((column as GridViewColumn).Header != null && headerName.Equals((column as GridViewColumn).Header.ToString()))
                {
                    isExistHeader = true;
                    break;
                }
            }
            if (isExistHeader)
                return;

            SortableGridViewColumn removedItem = null;
            foreach (SortableGridViewColumn column in columnList)
            {
                if (headerName.Equals((column as GridViewColumn).Header.ToString()))
                {
                    removedItem = column;
                    break;
                }
            }

            if (removedItem != null)
            {
                if (double.IsNaN(removedItem.ActualWidth) == false && removedItem.ActualWidth > 0)
                {
                    // A column that was rendered before keeps its last rendered width. One never
                    // rendered reports ActualWidth 0 and gets 100 instead.
                    removedItem.Width = ((GridViewColumn)removedItem).ActualWidth;
                }
                else
                {
                    removedItem.Width = 100;
                }
                // An index of 0 means the menu was not opened on a matching column, so the column
                // is appended. Otherwise it goes after the clicked column. If that position is
                // past the end, Insert throws and the column is appended instead.
                if (currentHederindex == 0)
                {
                    gridView.Columns.Add(removedItem);
                }
                else
                {
                    try
                    {
                        gridView.Columns.Insert(currentHederindex + 1, removedItem);
                    }
                    catch
                    {
                        gridView.Columns.Add(removedItem);
                    }
                }

                columnList.Remove(removedItem);
            }
        }

        /// <summary>
        /// Moves the visible column with this header text from the grid into columnList, adding it
        /// there only once. Header-less columns never match.
        /// </summary>
        private void RemoveListViewColumn(string headerName)
        {
            GridView gridView = ui_listview.View as GridView;
            SortableGridViewColumn removedItem = null;
            foreach (SortableGridViewColumn column in gridView.Columns)
            {
                if ((column as GridViewColumn).Header != null && headerName.Equals((column as GridViewColumn).Header.ToString()))
                {
                    removedItem = column;
                    break;
                }
            }
            if (removedItem != null)
            {
                gridView.Columns.Remove(removedItem);
                if (!columnList.Contains(removedItem))
                {
                    columnList.Add(removedItem);
                }

            }
        }

        /// <summary>
        /// The menu item's header text must equal the column's header text, because that text is
        /// the only link between menu item and column.
        /// </summary>
        private void ListViewHeader_ContextMenu_Checked(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;

            if (item == null)
                return;

            string headerName = item.Header.ToString();

            if (string.IsNullOrEmpty(headerName))
                return;

            AddListViewColumn(headerName);
        }

        /// <summary>
        /// Refuses to hide a column once the grid has two columns or fewer, counting header-less
        /// ones. Example: a check-box column plus Title is 2, so Title stays. Re-checking the item
        /// raises Checked, and AddListViewColumn then returns early because Title is still shown.
        /// </summary>
        private void ListViewHeader_ContextMenu_Unchecked(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
                return;

            GridView gridView = ui_listview.View as GridView;
            if (gridView == null)
                return;

            if (gridView.Columns.Count <= 2)
            {
                item.IsChecked = true;
                return;
            }

            string headerName = item.Header.ToString();
            if (string.IsNullOrEmpty(headerName))
                return;

            RemoveListViewColumn(headerName);
        }

        /// <summary>
        /// The header check box selects every row when checked. When it is unchecked or
        /// indeterminate, it clears the selection.
        /// </summary>
        private void ListViewHeader_AllCheck_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            if (checkbox != null)
            {
                if (checkbox.IsChecked == true)
                {
                    ui_listview.SelectAll();
                }
                else
                {
                    ui_listview.UnselectAll();
                }
            }
        }

        /// <summary>
        /// First finds the position of the right-clicked header among the grid's columns, then sets
        /// each menu item's check mark to show whether a visible column has that header text.
        /// </summary>
        private void ListViewHeader_ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            GridView gridView = ui_listview.View as GridView;
            ContextMenu contextMenu = sender as ContextMenu;
            GridViewColumnHeader header = contextMenu.PlacementTarget as GridViewColumnHeader;
            currentHederindex = 0;
            foreach (SortableGridViewColumn columnItem in gridView.Columns)
            {

                // A header with no column, such as the filler area to the right of the last
                // column, gives position 0, so a column shown from there is appended.
                if (header.Column == null)
                {
                    currentHederindex = 0;
                    break;
                }

                // A header-less column on either side never matches and only moves the position
                // on. When the clicked column has no header, the position ends at the column
                // count, and AddListViewColumn falls back to appending.
                if (columnItem.Header == null || header.Column.Header == null)
                {
                    currentHederindex++;
                    continue;

                }
                else if (header.Column.Header.ToString() == columnItem.Header.ToString())
                {
                    break;
                }
                else
                {
                    currentHederindex++;
                }


            }
            if (gridView == null || contextMenu == null)
            {
                return;
            }

            bool isExist = false;
            for (int i = 0; i < contextMenu.Items.Count; i++)
            {
                MenuItem item = contextMenu.Items[i] as MenuItem;
                if (item != null)
                {
                    isExist = false;
                    foreach (SortableGridViewColumn column in gridView.Columns)
                    {
                        if (column.Header != null && !string.IsNullOrEmpty(column.Header.ToString()) &&
                            item.Header.ToString().Equals(column.Header.ToString()))
                        {
                            isExist = true;
                            break;
                        }
                    }
                    item.IsChecked = isExist;
                }
            }

        }

        /// <summary>
        /// Resets the column widths to fixed defaults chosen by header text. Header-less columns
        /// are checked through their header template: when its second child is a TextBlock showing
        /// the Title text, the column's current width is fixed in place. Any exception shows a
        /// message box instead of propagating.
        /// </summary>
        private void ui_autorow(object sender, RoutedEventArgs e)
        {
            GridView gridView = ui_listview.View as GridView;

            try
            {
                foreach (GridViewColumn columnItem in gridView.Columns)
                {
                    if (columnItem.Header == null)
                    {
                        DataTemplate template = columnItem.HeaderTemplate;
                        if (template != null)
                        {
                            DockPanel panel = template.LoadContent() as DockPanel;
                            if (panel != null && panel.Children.Count > 1)
                            {
                                TextBlock text = panel.Children[1] as TextBlock;
                                if (text != null && text.Text.Equals(Res.MSG_Ebook_Title))
                                {
                                    // Setting Width to ActualWidth turns an automatic width into a
                                    // fixed one of the same size.
                                    columnItem.Width = columnItem.ActualWidth;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(columnItem.Header.ToString()))
                        {
                            if (columnItem.Header.ToString() == Res.MSG_Ebook_Title)
                            {
                                columnItem.Width = 225;
                            }
                            else if (columnItem.Header.ToString() == Res.MSG_Ebook_Author)
                            {
                                columnItem.Width = 90;
                            }
                            else if (columnItem.Header.ToString() == Res.MNU_FileName)
                            {
                                columnItem.Width = 165;
                            }
                            else if (columnItem.Header.ToString() == Res.MSG_Ebook_Category)
                            {
                                columnItem.Width = 165;
                            }
                            else if (columnItem.Header.ToString() == Res.MSG_Ebook_ReadDate)
                            {
                                columnItem.Width = 165;
                            }
                            else if (columnItem.Header.ToString() == Res.MSG_Ebook_Publisher)
                            {
                                columnItem.Width = 90;
                            }
                            else if (columnItem.Header.ToString() == Res.MSG_Ebook_PublishDate)
                            {
                                columnItem.Width = 90;
                            }
                            else if (columnItem.Header.ToString() == Res.MNU_FileSize)
                            {
                                columnItem.Width = 90;
                            }
                            else if (columnItem.Header.ToString() == Res.MSG_Ebook_Copyright)
                            {
                                columnItem.Width = 90;
                            }
                            else if (columnItem.Header.ToString() == Res.MSG_Ebook_ISBN)
                            {
                                columnItem.Width = 90;
                            }
                        }
                    }

                }
            }
            catch (Exception)
            {
                MessageBox.Show("err");
            }





        }

        /// <summary>
        /// Restores the default layout. It resets the widths, clears the saved widths, writes the
        /// default six header keys and then rebuilds the shared view. It hides the columns outside
        /// that list and orders the rest by it, using the same key scheme as
        /// InitDeviceEBookListView.
        /// </summary>
        private void ui_InitializeColumn(object sender, RoutedEventArgs e)
        {// 정렬 초기화
            ui_autorow(new object(), new RoutedEventArgs());
            Properties.Settings.Default.ColumnHeaderSize.Clear();
            Properties.Settings.Default.ColumnHeaders.Clear();
            Properties.Settings.Default.ColumnHeaders.Add("Res.MSG_Ebook_Title");
            Properties.Settings.Default.ColumnHeaders.Add("Res.MNU_FileName");
            Properties.Settings.Default.ColumnHeaders.Add("Res.MSG_Ebook_Author");
            Properties.Settings.Default.ColumnHeaders.Add("Res.MSG_Ebook_Category");
            Properties.Settings.Default.ColumnHeaders.Add("Res.MSG_Ebook_ReadDate");
            Properties.Settings.Default.ColumnHeaders.Add("Res.MNU_FileSize");


            ArrayList HeaderList = GetHeaders();
            Dictionary<int, object> HeaderdicList = new Dictionary<int, object>();

            int emptyCount = 0;
            foreach (SortableGridViewColumn columnItem in view.Columns)
            {
                bool isvailed = false;

                if (columnItem.Header != null)
                {
                    string headerName = columnItem.Header.ToString();
                    foreach (var item in HeaderList)    // 추가해달라고 한 컬럼 리스트 확인
                    {
                        if (headerName.Equals(item.ToString()))
                        {
                            isvailed = true;
                            break;
                        }
                    }

                    if (!isvailed)
                    {
                        columnList.Add(columnItem);
                    }
                }

            }
            // Each parked column is taken out of the view, then added back at the end if its
            // header is in the default list. The next loop then places it at its proper position.
            foreach (SortableGridViewColumn ele in columnList) // 추가할 리스트 확인
            {
                view.Columns.Remove(ele);
                string headerName = ele.Header.ToString();
                foreach (var header in HeaderList)
                {
                    if (headerName.Equals(header))
                    {
                        view.Columns.Add(ele);
                    }
                }
            }

            foreach (SortableGridViewColumn columnItem in view.Columns)
            {
                if (columnItem.Header == null)
                {
                    int currentIndex = view.Columns.IndexOf(columnItem);
                    HeaderdicList.Add(currentIndex, columnItem);
                    emptyCount++;
                }
                else
                {
                    // Named columns are keyed by the position of their HeaderInfo in the localized
                    // header list, plus the header-less columns before them.
                    int headerIndex = HeaderList.IndexOf(columnItem.HeaderInfo);
                    HeaderdicList.Add(headerIndex + emptyCount, columnItem);
                }
            }

            int headerCount = HeaderdicList.Count > 0 ? HeaderdicList.Keys.Max() + 1 : 0;
            view.Columns.Clear();

            for (int i = 0; i < headerCount; i++)
            {
                if (HeaderdicList.ContainsKey(i))
                {
                    view.Columns.Add(HeaderdicList[i] as SortableGridViewColumn);
                }
            }
            if (Properties.Settings.Default.ColumnHeaders.Count == 0)
            {
                foreach (var col in view.Columns)
                {
                    if ((col as SortableGridViewColumn).Header != null)
                    {
                        Properties.Settings.Default.ColumnHeaders.Add((col as SortableGridViewColumn).Width);
                    }
                }

            }

        }
        #endregion

        #region SortChanged Event

        /// <summary>
        /// Sort changes with an empty sort name are ignored. Others are stored only while the list
        /// is in list view mode, so they are what SortUpdate and SaveEbookSortMember use.
        /// </summary>
        private void ui_lsvList_SortChangedEvent(object sender, SortableListView.SortMember e)
        {

            if (e.SortName.Length <= 0)
            {
                return;
            }
            if (ui_listview.CurrentViewType == Kies.UI.Util.ViewType.LIST_VIEW)
            {
                ListSortType = e;
            }
        }
        #endregion

        /// <summary>
        /// Focuses the list when it becomes enabled, but only if it is also visible.
        /// </summary>
        private void ui_List_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool && (bool)e.NewValue)
            {
                ListView ctrl = sender as ListView;
                if (ctrl != null && ctrl.IsVisible && ctrl.IsEnabled)
                {
                    ctrl.Focus();
                }
            }
        }
        
        /// <summary>
        /// Queues the stored sort at ContextIdle priority, so it runs after the dispatcher has
        /// finished higher-priority work such as the layout pass.
        /// </summary>
        private void SortUpdate()
        {
            

                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(
                        () =>
                        {
                            ui_listview.Sort(ListSortType, ui_listview);
                        }));

            
        }
    }
}
