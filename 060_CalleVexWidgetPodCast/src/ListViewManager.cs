/*
 * Sorts a GridView-based ListView and lets the user reset, resize, hide, show and reorder its
 * columns. The constructor first records each column's starting index and width in a dictionary
 * keyed by header Name. Assigning ListViewControl then takes the items' default collection view
 * and applies the initial sort. For ChannelView and DownloadBox lists it also attaches a header
 * context menu whose three handlers read and update that dictionary. Each ColumnValue keeps a
 * column's default and current position, width and visibility, the two ColumnManage lists feed the
 * show/hide dialog, and the dialog and saved-settings paths only look at columns from index 3
 * onward.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.Widget.PodCast.Controls;
using CalleVex.Widget.PodCast.View.Popup;

namespace CalleVex.Widget.PodCast
{
    public class ListViewManager
    {
        #region [ 변수 선언 ] ----------------------------------------------------

        #region Sort
        /// <summary>
        /// 소팅할 Column
        /// </summary>
        private ListCollectionView _dataView;
        /// <summary>
        /// Name of the header element to sort by; set from the constructor and replaced with the
        /// clicked header's Name after every Sort, so DefaultSoting reapplies the latest choice.
        /// </summary>
        private String _sortColumnName;

        /// <summary>
        /// 현재 소팅된 Column      
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked;

        /// <summary>
        /// Sort된 방향
        /// </summary> 
        private ListSortDirection _lastSortDirection = ListSortDirection.Descending;

        /// <summary>
        /// Sort Icon (Up)
        /// </summary>
        private DataTemplate _headerTemplateArrowUp;

        /// <summary>
        /// Sort Icon (Down)
        /// </summary>
        private DataTemplate _headerTemplateArrowDown;
        #endregion

        /// <summary>
        /// 어느 리스트뷰인지
        /// </summary>
        private ListViewType _currentListViewType;

        /// <summary>
        /// ListView Column 정보
        /// </summary>
        private Dictionary<string, ColumnValue> _defaultColumnValue;

        /// <summary>
        /// 표시되는 Column
        /// </summary>
        private ObservableCollection<ColumnManage> _displayColumn;

        /// <summary>
        /// 숨겨진 Column
        /// </summary>
        private ObservableCollection<ColumnManage> _removeColumn;
        #endregion

        #region [ Propertyies ] --------------------------------------------------
        /// <summary>
        /// ListView 
        /// </summary>
        private ListView _listViewControl;
        public ListView ListViewControl
        {
            get { return _listViewControl; }
            set
            {
                _listViewControl = value;
                // The default view must be a ListCollectionView; if it is not, _dataView stays
                // null and Sort only swaps header arrows without reordering items.
                _dataView = CollectionViewSource.GetDefaultView(_listViewControl.ItemsSource) as ListCollectionView;
                // Every assignment reapplies the stored column and direction, which is Descending
                // the first time.
                DefaultSoting();

                // AllChannelView lists get no header context menu.
                if (_currentListViewType == ListViewType.ChannelView || _currentListViewType == ListViewType.DownloadBox)
                {
                    ContextMenuSetting();
                }
            }
        }
        #endregion

        /// <summary>
        /// Takes the ListView but stores nothing; the public constructor chains here and does all
        /// setup itself.
        /// </summary>
        private ListViewManager(ListView lv) { }

        /// <summary>
        /// ListView Control 용 생성자
        /// </summary>
        /// <param name="lv"></param>
        /// <param name="listViewType"></param>
        /// <param name="sortColumnName"></param>
        /// <param name="headerTemplateArrowUp"></param>
        /// <param name="headerTemplateArrowDown"></param>
        public ListViewManager(ListView lv, ListViewType listViewType, string sortColumnName,
            DataTemplate headerTemplateArrowUp, DataTemplate headerTemplateArrowDown)
            : this(lv)
        {
            _currentListViewType = listViewType;
            _sortColumnName = sortColumnName;
            _headerTemplateArrowUp = headerTemplateArrowUp;
            _headerTemplateArrowDown = headerTemplateArrowDown;

            // Columns are recorded from lv before the setter runs, because the context menu it
            // attaches works on the recorded dictionary and lists.
            SetColumnParameter(lv);
            this.ListViewControl = lv;    // ListViewControl, ContextMenu, DefaultSoting Setting
        }
        
        /// <summary>
        /// Defalut값 Setting
        /// </summary>
        /// <param name="lv"></param>
        private void SetColumnParameter(ListView lv)
        {
            _defaultColumnValue = new Dictionary<string, ColumnValue>();
            _displayColumn = new ObservableCollection<ColumnManage>();
            _removeColumn = new ObservableCollection<ColumnManage>();

            int count = 0;
            foreach (GridViewColumn gvc in (lv.View as GridView).Columns)
            {
                var gvcColumn = gvc.Header as GridViewColumnHeader;
                // count becomes the column's DefalutPosition, e.g. the third column gets 2, and
                // its ActualWidth at this moment becomes the default and minimum width. Headers
                // must be GridViewColumnHeader with distinct Names, since Dictionary.Add throws on
                // a repeated key.
                _defaultColumnValue.Add(gvcColumn.Name, new ColumnValue(gvc, count, gvc.ActualWidth));
                AddDisplayColumn(gvc);
                // Every header reports width changes so dateColumn_SizeChanged can hold the
                // recorded width as a floor.
                gvcColumn.SizeChanged += new SizeChangedEventHandler(dateColumn_SizeChanged);
                count++;
            }           
        }

        // 컬럼 너비 변경 이벤트
        void dateColumn_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var item = sender as GridViewColumnHeader;
            if (item != null)
            {
                // The recorded Width acts as a minimum: with a default of 120, dragging to 90
                // snaps the column back to 120 and stores 120, while dragging to 150 stores 150 as
                // ChangeWidth. The column is expected to be a GridViewColumnControl for the
                // snap-back.
                if (_defaultColumnValue[item.Name].Width > item.ActualWidth)
                {
                    _defaultColumnValue[item.Name].ChangeWidth = _defaultColumnValue[item.Name].Width;
                    (item.Column as GridViewColumnControl).Width = _defaultColumnValue[item.Name].Width;
                }
                else
                {
                    _defaultColumnValue[item.Name].ChangeWidth = item.ActualWidth;
                }
            }
        }

        /// <summary>
        /// Context Menu를 제작한다.
        /// </summary>
        private void ContextMenuSetting()
        {
            // Items are added in this order: reset columns, reset widths, open the column dialog;
            // the menu is set as the GridView's ColumnHeaderContextMenu, so it opens from the
            // headers.
            ContextMenu menu = new ContextMenu();

            MenuItem mi = new MenuItem();
            mi.Header = PodcastConstFactory.COLUMNINITIALIZATION;
            mi.Click += new RoutedEventHandler(OnColumnInitialization_Click);

            MenuItem mi2 = new MenuItem();
            mi2.Header = PodcastConstFactory.COLUMNWIDTHSETTING;
            mi2.Click += new RoutedEventHandler(OnColumnWidthSetting_Click);

            MenuItem mi3 = new MenuItem();
            mi3.Header = PodcastConstFactory.COLUMNSETTING;
            mi3.Click += new RoutedEventHandler(OnColumnSetting_Click);

            menu.Items.Add(mi);
            menu.Items.Add(mi2);
            menu.Items.Add(mi3);
            (_listViewControl.View as GridView).ColumnHeaderContextMenu = menu;
        }
  
        /// <summary>
        /// ListView의 Column을 가지고 온다.
        /// </summary>
        private void AddDisplayColumn(GridViewColumn gvc)
        {
            // Headers without content are skipped; the TITLE column is listed with IsEnabled false
            // and every other column with true.
            if (gvc.Header != null && (gvc.Header as GridViewColumnHeader).Content != null)
            {
                if ((gvc.Header as GridViewColumnHeader).Content.ToString() == PodcastConstFactory.TITLE)
                {
                    _displayColumn.Add(new ColumnManage((gvc.Header as GridViewColumnHeader).Content.ToString(), false));
                }
                else
                {
                    _displayColumn.Add(new ColumnManage((gvc.Header as GridViewColumnHeader).Content.ToString(), true));
                }
            }
        } 

        /// <summary>
        /// default Sort를 지정해준다.
        /// </summary>
        public void DefaultSoting()
        {
            // Looks up the header element by name in the visual tree and sorts by the property
            // named in its Tag, using the last direction.
            GridViewColumnHeader gvch = VisualTreeSearch.GetDescendantByName(ListViewControl, _sortColumnName) as GridViewColumnHeader;
            Sort(gvch, _lastSortDirection, gvch.Tag.ToString());
        }

        /// <summary>
        /// Header Click 시 Sorting을 한다.
        /// </summary>
        /// <param name="headerClicked"></param>
        public void ListViewSort(GridViewColumnHeader headerClicked)
        {
            // A click on the column that already holds the first sort description flips its
            // direction, and any other column starts Ascending. For example, sorted ascending by
            // Tag "Date", a second click on Date gives Descending and a click on another column
            // gives Ascending.
            ListSortDirection direction = ListSortDirection.Ascending;

            // The Padding header fills the space right of the last column and is ignored, as are
            // headers whose Tag is not a string.
            if ((headerClicked != null) && (headerClicked.Role != GridViewColumnHeaderRole.Padding))
            {
                string header = headerClicked.Tag as string;
                if (header != null && _dataView != null)
                {   
                    if (_dataView.SortDescriptions.Count > 0)
                    {
                        SortDescription sortDes = _dataView.SortDescriptions[0];
                        if (sortDes.PropertyName == header)
                        {
                            if (_dataView.SortDescriptions[0].Direction == ListSortDirection.Ascending)
                                direction = ListSortDirection.Descending;
                            else
                                direction = ListSortDirection.Ascending;
                        }
                    }

                    Sort(headerClicked, direction, header);
                }
            }
        }

        /// <summary>
        /// 헤더를 소팅한다.
        /// </summary>
        /// <param name="headerClicked"></param>
        /// <param name="direction"></param>
        /// <param name="header"></param>
        private void Sort(GridViewColumnHeader headerClicked, ListSortDirection direction, string header)
        {
            if (_dataView != null)
            {
                // Clearing first leaves exactly one sort description, so a new sort is never
                // combined with an earlier one; Refresh reorders the view.
                _dataView.SortDescriptions.Clear();
                _dataView.SortDescriptions.Add(new SortDescription(header, direction));
                _dataView.Refresh();
            }

            if (direction == ListSortDirection.Ascending)
            {
                headerClicked.Column.HeaderTemplate = _headerTemplateArrowUp;
            }
            else
            {
                headerClicked.Column.HeaderTemplate = _headerTemplateArrowDown;
            }

            // 선택된 다른 항목의 Icon을 없앤다.
            if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
            {
                _lastHeaderClicked.Column.HeaderTemplate = null;
            }

            // Stored state lets ListViewSort and DefaultSoting continue from this header and
            // direction.
            _lastHeaderClicked = headerClicked;
            _sortColumnName = headerClicked.Name;
            _lastSortDirection = direction;
        }

        #region ContextMenu Click event Handler
        /// <summary>
        ///  컬럼 초기화
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnColumnInitialization_Click(object sender, RoutedEventArgs e)
        {
            // Restores every recorded column to its default position, width and visibility, then
            // rebuilds the dialog lists so all columns count as displayed and none as removed.
            int index = 0;
            _displayColumn = new ObservableCollection<ColumnManage>();
            _removeColumn = new ObservableCollection<ColumnManage>();
            foreach (KeyValuePair<string, ColumnValue> item in _defaultColumnValue)
            {
                // The search starts at index, the number of entries already handled; when entries
                // come in default-position order, the slots before it already hold their columns,
                // so for the fourth entry only columns 3 onward are checked.
                for (int i = index; i < _defaultColumnValue.Count(); i++)
                {
                    var columnValue = item.Value; 
                    if (((ListViewControl.View as GridView).Columns[i].Header as GridViewColumnHeader).Name == item.Key)
                    {
                        if ((ListViewControl.View as GridView).Columns[i].Header != null)
                        {
                            ((ListViewControl.View as GridView).Columns[i].Header as GridViewColumnHeader).Visibility =
                            Visibility.Visible;
                            columnValue.ColumnVisible = Visibility.Visible;
                        }

                        // A column found away from its default slot is moved there; one already in
                        // place only gets its width and minimum width reset.
                        if (i != columnValue.DefalutPosition)
                        {
                            (ListViewControl.View as GridView).Columns.Move(i, columnValue.DefalutPosition);
                            (ListViewControl.View as GridView).Columns[columnValue.DefalutPosition].Width = columnValue.Width;
                            columnValue.ChangeWidth = columnValue.Width;
                            (((ListViewControl.View as GridView).Columns[i]) as GridViewColumnControl).MinWidth = columnValue.Width;
                        }
                        else
                        {
                            (ListViewControl.View as GridView).Columns[i].Width = columnValue.Width;
                            (((ListViewControl.View as GridView).Columns[i]) as GridViewColumnControl).MinWidth = columnValue.Width;
                            columnValue.ChangeWidth = columnValue.Width;
                        }
                        // The inner search stops at the first match, and index advances by one
                        // after each entry whether or not a match was found.
                        break;
                    }
                }
                index++;
            }
            // Rebuilt from the live columns, which are all visible now; _removeColumn stays empty.
            foreach (GridViewColumn gvc in (ListViewControl.View as GridView).Columns)
            {
                AddDisplayColumn(gvc);
            }
        }  

        /// <summary>
        /// 자동으로 컬럼 너비를 조절
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnColumnWidthSetting_Click(object sender, RoutedEventArgs e)
        {
            setAutoColumnWidth();
        }

        private void setAutoColumnWidth()
        {
            // Resets each visible column to its recorded default width and stores that as its
            // current width; hidden columns keep width 0. Every header Name must be a dictionary
            // key, as the indexer throws on an unknown one.
            foreach (GridViewColumn item in (ListViewControl.View as GridView).Columns)
            {
                GridViewColumnHeader temp = item.Header as GridViewColumnHeader;
                ColumnValue cv = _defaultColumnValue[temp.Name];
                if (cv != null && (item.Header as GridViewColumnHeader).Visibility == Visibility.Visible)
                {
                    item.Width = cv.Width;
                    cv.ChangeWidth = cv.Width;
                }
            }
        }

        /// <summary>
        /// 설정 파일로 부터 컬럼을 설정한다.
        /// </summary>
        internal void SetChangedColumn()
        {
            // Applies the stored ColumnValue states to the live columns: visible ones get their
            // minimum width, current width and position back, and hidden ones are set to width 0
            // and collapsed. Only columns from index 3 on are matched.
            GridViewColumnCollection collColum = (ListViewControl.View as GridView).Columns;
            foreach (KeyValuePair<string, ColumnValue> item in _defaultColumnValue)
            {
                for (int i = 3; i < collColum.Count(); i++)
                {
                    var header = collColum[i].Header as GridViewColumnHeader;
                    var columnValue = item.Value;

                    // Matching is by header Name against the column the entry was recorded with,
                    // so it holds however the live order has changed.
                    if (columnValue != null && header.Name == (columnValue.Column.Header as GridViewColumnHeader).Name)
                    {
                        if (columnValue.ColumnVisible == Visibility.Visible)
                        {
                            (collColum[i] as GridViewColumnControl).MinWidth = columnValue.Width;
                            collColum[i].Width = columnValue.ChangeWidth;
                            // Each entry rescans from index 3, so a column shifted by an earlier
                            // move is still found.
                            collColum.Move(i, columnValue.ChangePosition);
                        }
                        else
                        {
                            (collColum[i] as GridViewColumnControl).MinWidth = 0;
                            collColum[i].Width = 0;
                            header.Visibility = Visibility.Collapsed;
                        }
                        header.SizeChanged += new SizeChangedEventHandler(dateColumn_SizeChanged);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 옵션 Dialog를 띄워준다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnColumnSetting_Click(object sender, RoutedEventArgs e)
        {
            // The dialog gets the current lists; only on OK are they replaced and applied to the
            // columns.
            ColumnManageData result = ColumnManageDlg.Popup(PodCastWidget.GetMainFrame(), _displayColumn, _removeColumn);
            if (result.IsPopupCloseOk)
            {
                _displayColumn = result.DisplayColumn;
                _removeColumn = result.RemoveColumn;
                GridViewColumnCollection gvcc = (ListViewControl.View as GridView).Columns;

                int removeColumn = 0;
                int displayColumn = 0;

                #region 제외할 Column Hide
                // Hide pass: each removed entry's column, matched by header Content text, gets
                // width and minimum width 0, is collapsed, is marked Collapsed in the dictionary
                // and is moved to the end unless it already is last.
                for (int removeColum = 0; removeColum < _removeColumn.Count; removeColum++)
                {
                    for (int i = 3; i < gvcc.Count(); i++)
                    {
                        if ((gvcc[i].Header as GridViewColumnHeader).Content.ToString() == _removeColumn[removeColum].Header.ToString())
                        {
                            (gvcc[i] as GridViewColumnControl).MinWidth = 0;
                            gvcc[i].Width = 0;
                            (gvcc[i].Header as GridViewColumnHeader).Visibility = Visibility.Collapsed;
                            _defaultColumnValue[(gvcc[i].Header as GridViewColumnHeader).Name].ColumnVisible = Visibility.Collapsed;
                            removeColumn++;
                            if (i == gvcc.Count() - 1)
                                break; 
                            gvcc.Move(i, gvcc.Count() - 1);                            
                            break;
                        }
                    }
                }
                #endregion

                #region 표시할 Column Display
                // Display pass: the k-th displayed entry is made visible with its default width as
                // minimum and its current width, then moved to index k + 3; e.g. a display list
                // [A, B] puts A at 3 and B at 4, ahead of the hidden columns.
                for (int displayColum = 0; displayColum < _displayColumn.Count(); displayColum++)
                {
                    for (int i = 3; i < gvcc.Count(); i++)
                    {
                        if ((gvcc[i].Header as GridViewColumnHeader).Content != null && 
                            (gvcc[i].Header as GridViewColumnHeader).Content.ToString() == _displayColumn[displayColum].Header.ToString())
                        {
                            (gvcc[i].Header as GridViewColumnHeader).Visibility = Visibility.Visible;
                            _defaultColumnValue[(gvcc[i].Header as GridViewColumnHeader).Name].ColumnVisible = Visibility.Visible;
                            (gvcc[i] as GridViewColumnControl).MinWidth = _defaultColumnValue[(gvcc[i].Header as GridViewColumnHeader).Name].Width;
                            gvcc[i].Width = _defaultColumnValue[(gvcc[i].Header as GridViewColumnHeader).Name].ChangeWidth;
                            displayColumn += 1;
                            // Already at its target slot, so no move is needed.
                            if (i == (displayColum + 3))
                                break;
                            gvcc.Move(i, displayColum + 3);
                            break;
                        }
                    }
                }
                #endregion

                // Records each column's final index as ChangePosition so SetChangedColumn can
                // rebuild this order.
                for (int i = 3; i < gvcc.Count(); i++)
                {
                    _defaultColumnValue[(gvcc[i].Header as GridViewColumnHeader).Name].ChangePosition = i;
                }
            }
        }       
        #endregion

        #region Enum
        /// <summary>
        /// Chosen at construction; ChannelView and DownloadBox lists get the column context menu,
        /// while AllChannelView does not.
        /// </summary>
        public enum ListViewType
        {
            DownloadBox = 0,
            AllChannelView = 1,
            ChannelView = 2
        }
    }
    #endregion

    /// <summary>
    /// Per-column state: the default position and width are taken at construction, and the current
    /// position, width and visibility start equal to them and are changed by ListViewManager. Width
    /// doubles as the minimum the size handler enforces.
    /// </summary>
    public class ColumnValue
    {
        private Visibility _columnVisible;
        private int _changePosition;
        private int _defaluPosition;
        private double _width;
        private double _changeWidth;
        private GridViewColumn _column;

        public ColumnValue(GridViewColumn column, int defaluPosition, double width)
        {
            _column = column;
            _defaluPosition = defaluPosition;
            _changePosition = defaluPosition;
            _width = width;
            _changeWidth = width;
            _columnVisible = Visibility.Visible;
        }

        public Visibility ColumnVisible
        {
            get { return _columnVisible; }
            set { _columnVisible = value; }
        }

        public int ChangePosition
        {
            get { return _changePosition; }
            set { _changePosition = value; }
        }

        public int DefalutPosition
        {
            get { return _defaluPosition; }
            set { _defaluPosition = value; }
        }

        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public double ChangeWidth
        {
            get { return _changeWidth; }
            set { _changeWidth = value; }
        }

        public GridViewColumn Column
        {
            get { return _column; }
            set { _column = value; }
        }
    }

    /// <summary>
    /// One row of the show/hide dialog lists: the header text and whether it is enabled; the
    /// single-argument constructor leaves IsEnabled false.
    /// </summary>
    public class ColumnManage
    {
        private string _header;
        private bool _isEnabled;

        public ColumnManage(string header, bool isEnabled)
        {
            _header = header;
            _isEnabled = isEnabled;
        }

        public ColumnManage(string header)
        {
            _header = header;
        }

        public string Header
        {
            get { return _header; }
            set { _header = value; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }
    }
}
