/*
 * Drives the content list: LV_FILE is bound to the sub-elements of the ContentListViewModel
 * singleton's root element, and the constructor registers this control with that view model, binds
 * close-button and no-item visibility and restores the column layout. Folder menu handlers climb
 * from the clicked MenuItem through its ContextMenu, the DockPanel it opened on and that panel's
 * Expander to reach the folder's CollectionViewGroup, then call the view model. Header clicks keep
 * a per-header direction and arrow, and InitListViewHeader and SaveListViewHeader round-trip
 * column names and widths through Global as semicolon-separated strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections;
using System.Windows.Automation.Peers;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;

using CalleVex.Widget.DLNA.ViewModels;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.DLNA.View
{
    public partial class ContentListView : UserControl
    {

        #region Dependency Property for Close Btn check

        #region CloseBtnVisibility
        /// <summary>
        /// The constructor binds this to the view model's CloseBtnVisibility with an explicit
        /// Source, so it follows the singleton even while DataContext changes.
        /// </summary>
        public Visibility CloseBtnVisibility
        {
            get { return (Visibility)this.GetValue(CloseBtnVisibilityProperty); }
            set { this.SetValue(CloseBtnVisibilityProperty, value); }
        }
        /// <summary>
        /// Registered with no metadata, so it has no default-value override and no change callback.
        /// </summary>
        public static readonly DependencyProperty CloseBtnVisibilityProperty =
            DependencyProperty.Register("CloseBtnVisibility", typeof(Visibility), typeof(ContentListView), null);
        #endregion CloseBtnVisibility

        #region NoItemVisibility

        /// <summary>
        /// The wrapper has no setter, but the property itself is writable; its value comes from the
        /// path binding set in the constructor against the DataContext.
        /// </summary>
        public Visibility NoItemVisibility
        {
            get { return (Visibility)GetValue(NoItemVisibilityProperty); }
        }
        public static readonly DependencyProperty NoItemVisibilityProperty =
            DependencyProperty.Register("NoItemVisibility", typeof(Visibility), typeof(ContentListView), new PropertyMetadata(OnNoItemVisibilityChanged));
        /// <summary>
        /// Only matters in icon view: while the "no item" content is shown the vertical scrollbar
        /// is hidden, otherwise it goes back to Auto.
        /// </summary>
        private static void OnNoItemVisibilityChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            // Skips non-ContentListView senders, a not-yet-created LV_FILE and list view, where
            // the scrollbar is left as it is.
            if (dobj == null
                || !(dobj is ContentListView)
                || ((dobj as ContentListView).LV_FILE == null)
                || !(dobj as ContentListView).IsIconView)
                return;


            // The ScrollViewer lives inside the ListView template, so it is searched for in the
            // visual tree; before the template is applied none is found and the method returns.
            ScrollViewer viewer = VisualTreeSearch.GetDescendantByType((dobj as ContentListView).LV_FILE, typeof(ScrollViewer)) as ScrollViewer;
            if (viewer == null) return;

            // Only Visible hides the bar; Hidden and Collapsed both restore Auto.
            if ((Visibility)e.NewValue == Visibility.Visible)
                viewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            else
                viewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
        #endregion NoItemVisibility

        #endregion // Dependency Property for Close Btn check

        // 按當前排序順序，記錄各columnheader 的方向
        // key is the header, and value is the lastDirection for clicking
        private Hashtable LastSortDrections;

        /// <summary>
        /// 記錄上一次排序的方向
        /// </summary>
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        /// <summary>
        /// ListHeader_Click loads the clicked header's stored direction into this before flipping
        /// it, so after a click it holds the direction the header had before that click.
        /// </summary>
        public System.ComponentModel.ListSortDirection LastDirection
        {
            get { return _lastDirection; }
            set { _lastDirection = value; }
        }

        /// <summary>
        /// 記錄上一次排序的HEADER
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        /// <summary>
        /// The header that currently shows an arrow template; the next click on a different header
        /// clears that header's template.
        /// </summary>
        public GridViewColumnHeader LastHeaderClicked
        {
            get { return _lastHeaderClicked; }
            set { this._lastHeaderClicked = value; }
        }

        /// <summary>
        /// True from the moment a scrollbar's own context menu opens until its Closed event runs
        /// ContextMenu_Closed.
        /// </summary>
        private bool bSystemMenuOpen = false;
        /// <summary>
        /// InitializeComponent must come first so that LV_FILE and CM_HEADER exist for the
        /// bindings, handlers and InitListViewHeader below.
        /// </summary>
        public ContentListView()
        {
            // 所有XAML中統一的initResource 的 Initialize Call InitializeComponent
            this.InitializeComponent();
            // Must exist before the first header click, which reads and writes it.
            LastSortDrections = new Hashtable();

            // databinding 到  單一的 Contentlist
            LV_FILE.ItemsSource = ContentListViewModel.Instance.RootElement.SubElement;

            // Passes this control to the view model through a static field before InitViewModel
            // runs.
            ContentListViewModel.contentsList = this;

            // Initializes the singleton for the MediaEtc media type and then makes it the
            // DataContext.
            ContentListViewModel.Instance.InitViewModel(Global._enumMediaType.MediaEtc);
            this.DataContext = ContentListViewModel.Instance;

            #region bind close button visibility
            // Explicit Source, so this binding does not depend on the DataContext line above.
            Binding binding = new Binding("CloseBtnVisibility");
            binding.Source = ContentListViewModel.Instance;
            this.SetBinding(CloseBtnVisibilityProperty, binding);
            // A path-only binding, so it resolves NoItemVisibility on the DataContext set above;
            // each change runs OnNoItemVisibilityChanged.
            this.SetBinding(NoItemVisibilityProperty, "NoItemVisibility");
            #endregion

            //Context Menu 的 BUG FIX
            //BUG:在清單上右鍵時會跳出兩次菜單
            LV_FILE.ContextMenuOpening += new ContextMenuEventHandler(LV_FILE_ContextMenuOpening);
            // Together with ContextMenuOpening this limits the menus that open when right-clicking
            // over a scrollbar inside the list.
            LV_FILE.PreviewMouseRightButtonUp += new MouseButtonEventHandler(LV_FILE_PreviewMouseRightButtonUp);

            // #change# - integrate device list into context menu
            this.CommandBindings.Add(ContentListViewModel.Instance.cb_CONTENTS_PLAY_DEVICE);

            // Needs the CM_HEADER items created by InitializeComponent and the view model
            // initialized above.
            InitListViewHeader();
        }

        // ContextMenu bug fix
        void LV_FILE_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Null unless the element under the mouse sits inside a ScrollBar, so a right-click on
            // list items does nothing here.
            ScrollBar source = VisualTreeSearch.FindParentControlOfType(Mouse.DirectlyOver, typeof(ScrollBar)) as ScrollBar;
            // Acts only while a scrollbar menu recorded by LV_FILE_ContextMenuOpening is open.
            if (source != null && bSystemMenuOpen)
            {
                if (source.ContextMenu != null)
                {
                    // Closes the open scrollbar menu, then reassigns the menu read through
                    // ContextMenuService to the scrollbar.
                    source.ContextMenu.IsOpen = false;
                    source.ContextMenu = ContextMenuService.GetContextMenu(source);
                }
            }
        }

        void LV_FILE_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Same scrollbar lookup as the mouse-up handler; right-clicks outside a scrollbar fall
            // through to the normal menu.
            ScrollBar source = VisualTreeSearch.FindParentControlOfType(Mouse.DirectlyOver, typeof(ScrollBar)) as ScrollBar;
            if (source != null)
            {
                if (source.ContextMenu == null)
                {
                    // A scrollbar without a menu of its own marks the event handled, so no context
                    // menu opens from that click.
                    e.Handled = true;
                }
                else
                {
                    // Records that the scrollbar menu is open and arranges for the flag to be
                    // reset when that menu closes.
                    bSystemMenuOpen = true;
                    source.ContextMenu.Closed += new RoutedEventHandler(ContextMenu_Closed);
                }
            }
        }

        void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            // Lets LV_FILE_PreviewMouseRightButtonUp stop acting on scrollbar clicks.
            bSystemMenuOpen = false;
        }

        #region 檢視清單選單
        /// <summary>
        /// Both flags start false, so the first click on either view button always applies its
        /// style; after a switch exactly one is true.
        /// </summary>
        bool IsListView { get; set; }
        bool IsIconView { get; set; }

        /// <summary>
        /// 改為 列表式
        /// </summary>
        private void ListView_Click(object sender, RoutedEventArgs e)
        {
            // Repeated clicks on the active view do nothing.
            if (!IsListView)
            {
                // Takes the style the current one is based on, so the list look depends on what
                // the card style's BasedOn points to.
                LV_FILE.Style = LV_FILE.Style.BasedOn;
                LV_FILE.ItemContainerStyle = this.FindResource("ui_stlLviSelectedWithUnderline") as Style;
                // Index 0 requires at least one GroupStyle on LV_FILE; the panel used inside each
                // folder group is swapped along with the styles.
                LV_FILE.GroupStyle[0].Panel = this.FindResource("ui_vspListView") as ItemsPanelTemplate;
                // Horizontal scrolling is allowed in list view and disabled in card view.
                ScrollViewer.SetHorizontalScrollBarVisibility(LV_FILE, ScrollBarVisibility.Auto);
                // List view clears the local background; card view sets it to white.
                LV_FILE.Background = null;
                IsListView = true;
                IsIconView = false;
            }
        }

        /// <summary>
        ///改為 矩陣式
        /// </summary>
        private void IconView_Click(object sender, RoutedEventArgs e)
        {


            // Repeated clicks on the active view do nothing.
            if (!IsIconView)
            {
                LV_FILE.Style = this.FindResource("ui_lsvCardView") as Style;
                LV_FILE.ItemContainerStyle = this.FindResource("ui_lviCardView") as Style;
                LV_FILE.GroupStyle[0].Panel = this.FindResource("ui_wplListView") as ItemsPanelTemplate;
                ScrollViewer.SetHorizontalScrollBarVisibility(LV_FILE, ScrollBarVisibility.Disabled);
                LV_FILE.Background = System.Windows.Media.Brushes.White;
                IsIconView = true;
                IsListView = false;
            }
        }
        #endregion

        #region 標頭排序功能
        // private event, sorting 
        private void ListHeader_Click(object sender, RoutedEventArgs e)
        {
            // Null when the click did not originate on a column header, in which case nothing
            // changes.
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;

            //要強制轉換一下，Content才是string類型
            ListSortDirection direction = ListSortDirection.Ascending;

            //要轉換過後才能取出來Column，不然會出現引用物件為空的問題
            if (header != null)
            {
                // The padding header fills the space right of the last column and has no column,
                // so it is skipped.
                if (header.Role != GridViewColumnHeaderRole.Padding)
                {
                    // Column.Header may be a plain string or a GridViewColumnHeader whose Content
                    // is then cast to string.
                    string headerName = header.Column.Header as string;
                    if (headerName == null)
                    {
                        headerName = (string)((GridViewColumnHeader)(header.Column.Header)).Content;
                    }
                    // A header's first click seeds Descending so it flips to Ascending: first
                    // click shows the up arrow and stores Ascending, second shows down and stores
                    // Descending.
                    if (!LastSortDrections.Contains(header.Column.Header))
                    {
                        LastSortDrections.Add(header.Column.Header, ListSortDirection.Descending);
                    }

                    // Keys are the Column.Header objects themselves, so each column keeps its own
                    // direction across clicks on other columns.
                    _lastDirection = (ListSortDirection)LastSortDrections[header.Column.Header];

                    if (_lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }

                    //添加HeaderTemplate
                    if (direction == ListSortDirection.Ascending)
                        header.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    else
                        header.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;

                    //移除上次點擊的HEADER的箭頭
                    if (_lastHeaderClicked != null && _lastHeaderClicked != header)
                    {
                        // The previous header loses its arrow, but its entry in LastSortDrections
                        // stays, so clicking it again continues from its last direction.
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    // This handler only records directions and swaps arrow templates.
                    _lastHeaderClicked = header;
                    LastSortDrections[header.Column.Header] = direction;

                }
            }
        }
        #endregion

        /// <summary>
        /// 在ContextMenu彈出來時，根據現在選中的InputDevice動態更新右鍵菜單
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Folder_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Menu entries are reached by fixed positions 1, 3, 4 and 9, so reordering the XAML
            // menu changes which items these lines touch; any failure, such as a missing item, is
            // logged.
            try
            {
                // The sender is the DockPanel in the Expander header; other senders leave the menu
                // unchanged.
                DockPanel currentDP = sender as DockPanel; //DockPanel 是在Expander 的Header裡面定義的.           

                if (currentDP != null)
                {
                    // Positions 1 and 3 are both passed to SetAddToDeviceList.
                    MenuItem currentPlayMI = currentDP.ContextMenu.Items[1] as MenuItem;
                    ContentListViewModel.Instance.SetAddToDeviceList(currentPlayMI);

                    MenuItem currentUnselectAllMI = currentDP.ContextMenu.Items[3] as MenuItem;
                    ContentListViewModel.Instance.SetAddToDeviceList(currentUnselectAllMI);

                    //下載到本機
                    MenuItem currentDownloadToLocalMenu = currentDP.ContextMenu.Items[4] as MenuItem;

                    // 刪除
                    MenuItem currentDeleteMediaMenu = currentDP.ContextMenu.Items[9] as MenuItem;


                    //設定SelectAll及Downloadtolocal的disable條件
                    if (string.IsNullOrEmpty(ContentListViewModel.Instance.DmsUDN))  // DMR context list 轉換
                    {
                        // An empty DmsUDN shows item 3 and Delete and hides download; any other
                        // value reverses all three.
                        currentUnselectAllMI.IsEnabled = true;
                        currentUnselectAllMI.Visibility = Visibility.Visible;
                        currentDownloadToLocalMenu.IsEnabled = false;
                        currentDownloadToLocalMenu.Visibility = Visibility.Collapsed;

                        // Delete
                        currentDeleteMediaMenu.IsEnabled = true;
                        currentDeleteMediaMenu.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        currentUnselectAllMI.IsEnabled = false;
                        currentUnselectAllMI.Visibility = Visibility.Collapsed;
                        currentDownloadToLocalMenu.IsEnabled = true;
                        currentDownloadToLocalMenu.Visibility = Visibility.Visible;   // set only DmsUdn valid

                        // Delete
                        currentDeleteMediaMenu.IsEnabled = false;
                        currentDeleteMediaMenu.Visibility = Visibility.Collapsed;
                    }
                }

            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        #region 右鍵菜單的 播放功能
        /// <summary>
        /// [播放這個 Folder]選項
        /// </summary>
        private void Play_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The chain MenuItem, ContextMenu, its PlacementTarget DockPanel, that panel's
                // Expander and the Expander's CollectionViewGroup identifies the folder; a break
                // anywhere leaves nothing played.
                MenuItem currentMI = sender as MenuItem;
                if (currentMI != null)
                {
                    ContextMenu mainMenu = currentMI.Parent as ContextMenu;
                    if (mainMenu != null)
                    {
                        DockPanel dockPanel = mainMenu.PlacementTarget as DockPanel;
                        if (dockPanel != null)
                        {
                            Expander parentExpander = dockPanel.Parent as Expander;
                            if (parentExpander != null)
                            {
                                CollectionViewGroup currentGroup = parentExpander.DataContext as CollectionViewGroup;
                                if (currentGroup != null)
                                {
                                    // Only the group's first item is handed to PlayListItem; an
                                    // empty folder plays nothing.
                                    if (currentGroup.Items.Count > 0)
                                    {
                                        ContentListViewModel.Instance.PlayListItem(currentGroup.Items[0] as MediaElement);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
        #endregion

        #region 右鍵菜單的 全選、取消全選、本機下載

        #region 全選、取消全選
        private void SelectAll_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Selects every item in the list, across all folder groups.
            LV_FILE.SelectAll();
        }

        private void UnSelectAll_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Clears the whole selection, not just one folder.
            LV_FILE.UnselectAll();
        }
        #endregion

        #region CollectionViewGroup的 全選、取消全選
        /// <summary>
        /// [刪除]選項
        /// </summary>
        private void FolderDelete_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same MenuItem-to-Expander climb as the play entry and passes the Expander
            // to DeleteFolder, like btnClose_Click; this handler has no try/catch.
            MenuItem currentMI = sender as MenuItem;
            if (currentMI != null)
            {
                ContextMenu mainMenu = currentMI.Parent as ContextMenu;
                if (mainMenu != null)
                {
                    DockPanel dockPanel = mainMenu.PlacementTarget as DockPanel;
                    if (dockPanel != null)
                    {
                        Expander parentExpander = dockPanel.Parent as Expander;
                        if (parentExpander != null)
                        {
                            ContentListViewModel.Instance.DeleteFolder(parentExpander);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// [選取這個Folder]選項
        /// </summary>
        private void SelectFolder_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Adds every item of the folder's group to the existing selection rather than
            // replacing it.
            MenuItem currentMI = sender as MenuItem;
            if (currentMI != null)
            {
                ContextMenu mainMenu = currentMI.Parent as ContextMenu;
                if (mainMenu != null)
                {
                    DockPanel dockPanel = mainMenu.PlacementTarget as DockPanel;
                    if (dockPanel != null)
                    {
                        Expander parentExpander = dockPanel.Parent as Expander;
                        if (parentExpander != null)
                        {
                            CollectionViewGroup currentGroup = parentExpander.DataContext as CollectionViewGroup;
                            if (currentGroup != null)
                            {
                                // The foreach casts each group item to MediaElement, so every item
                                // in a group is expected to be one.
                                foreach (MediaElement item in currentGroup.Items)
                                {
                                    this.LV_FILE.SelectedItems.Add(item);
                                }

                                // Enables the entry right after this one; with this entry at index
                                // 6 that is item 7, the same item ItemsPresenter_Unselected
                                // disables.
                                int idx = mainMenu.Items.IndexOf(currentMI) + 1;
                                MenuItem menuSender = mainMenu.Items[idx] as MenuItem;
                                menuSender.IsEnabled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// [取消選取這個Folder]選項
        /// </summary>
        private void UnSelectFolder_MenuItem_Click(object sender, RoutedEventArgs e)
        {
         
            // Removes only this folder's items from the selection, then disables the clicked entry
            // until the folder is selected again.
            MenuItem currentMI = sender as MenuItem;
            if (currentMI != null)
            {
                ContextMenu mainMenu = currentMI.Parent as ContextMenu;
                if (mainMenu != null)
                {
                    DockPanel dockPanel = mainMenu.PlacementTarget as DockPanel;
                    if (dockPanel != null)
                    {
                        Expander parentExpander = dockPanel.Parent as Expander;
                        if (parentExpander != null)
                        {
                            CollectionViewGroup currentGroup = parentExpander.DataContext as CollectionViewGroup;
                            if (currentGroup != null)
                            {
                                foreach (MediaElement item in currentGroup.Items)
                                {
                                    this.LV_FILE.SelectedItems.Remove(item);
                                }
                                currentMI.IsEnabled = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 容器內沒有選中項時，禁用[取消選取這個Folder]項
        /// </summary>
        private void ItemsPresenter_Unselected(object sender, RoutedEventArgs e)
        {
            // Reacts to each Unselected event raised within this folder's items and disables menu
            // item 7 without counting the items still selected.
            try
            {
                ItemsPresenter currentIP = sender as ItemsPresenter;
                if (currentIP != null)
                {
                    Expander parentExpander = currentIP.Parent as Expander;
                    if (parentExpander != null)
                    {
                        DockPanel currentDP = parentExpander.Header as DockPanel;
                        if (currentDP != null)
                        {
                            // Relies on the folder menu keeping its unselect entry at position 7;
                            // errors such as a missing menu are logged.
                            MenuItem currentUFMI = currentDP.ContextMenu.Items[7] as MenuItem;
                            if (currentUFMI != null)
                            {
                                currentUFMI.IsEnabled = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
        #endregion
        #endregion

        #region 右鍵菜單的 多媒體檔屬性

        /// <summary>
        /// 多媒體屬性頁面, Property
        /// </summary>
        private void Property_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Null when nothing is selected; only the single SelectedItem is shown, even with
            // several items selected.
            MediaElement me = this.LV_FILE.SelectedItem as MediaElement;
            // SO-check before property-help
            if (!ContentListViewModel.Instance.CheckFileExist(me)) return;   // folder could be deleted in context list

            // Reached only when CheckFileExist accepted the item.
            Util.MediaPropertyHelper.Instance.ShowMediaInfo(me);
        }

        #endregion

        #region 右鍵菜單的 刪除清單內容

        /// <summary>
        /// 刪除這個folder，操作只限於界面操作，不改變文件系統上原有的事物
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The close button sits in a DockPanel inside the folder's Expander, and that
                // Expander is passed to DeleteFolder.
                Button currentBtn = sender as Button;
                if (currentBtn != null)
                {
                    DockPanel leftPanel = currentBtn.Parent as DockPanel;
                    if (leftPanel != null)
                    {
                        Expander el = leftPanel.Parent as Expander;
                        if (el != null)
                        {
                            ContentListViewModel.Instance.DeleteFolder(el);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }

        }

        #endregion


        #region 搜尋功能
        /// <summary>
        /// 點擊一鍵刪除
        /// </summary>
        private void ui_btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Setting the text afterwards also raises TextChanged, which collapses the button
            // again for the empty text.
            ui_btnClear.Visibility = Visibility.Collapsed;
            TB_SERACH.Text = "";
        }

        /// <summary>
        /// 根據文本框內容切換清除按鈕的顯示
        /// </summary>
        private void TB_SERACH_TextChanged(object sender, TextChangedEventArgs e)
        {
            // 過濾功能
            ui_btnClear.Visibility = (TB_SERACH.Text.Trim().Equals(string.Empty)) ? Visibility.Collapsed : Visibility.Visible;
        }
        #endregion

        #region Context Menu For Remote Device，譯參考 Local 的右鍵選單

        private void DownloadToLocalDeviceClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The view model performs the download for the current selection state.
            ContentListViewModel.Instance.DownloadToLocalDeviceClick();
        }

        #endregion

        #region 列表標頭重置功能

        /// <summary>
        /// Items of CM_HEADER from index 3 on are column toggles whose Tag holds a sort property
        /// name; the first three are skipped.
        /// </summary>
        public void InitListViewHeader()
        {
            int[] wArray = null;
            string[] nArray;

            //1. 讀取/預設SortProp、Width
            string strWidth = Global.GetVisibleColumnsWidth(DIRTYPE.UNKNOWN);
            string strSortProp = Global.GetVisibleColumns(DIRTYPE.UNKNOWN);

            //2. validation
            if (string.IsNullOrEmpty(strSortProp))
            {
                //預設值，標題並直接處理掉它們
                int menuCount = CM_HEADER.Items.Count - 3;

                // With nothing stored, every toggle's Tag is used, their checked states keep their
                // XAML values and wArray stays null.
                nArray = new string[menuCount];

                for (int i = 0; i < menuCount; i++)
                {
                    // Each entry from index 3 on must be a MenuItem, otherwise MI is null and the
                    // read throws.
                    MenuItem MI = CM_HEADER.Items[i + 3] as MenuItem;
                    nArray[i] = MI.Tag as string;
                }
            }
            else
            {
                // Stored values end in ';', so "Name;Size;" splits into "Name", "Size" and a
                // trailing empty string.
                nArray = strSortProp.Split(';');

                //set the checkbutton of header menu
                //here is the event sequence for InitResources() in ContentListViewModel and the xaml initialized here
                //InitializeComponent() [xaml] -> ContentListViewModel's constructor -> CallInitResourcesThread... -> InitResources(),
                int menuCount = CM_HEADER.Items.Count - 3;
                for (int i = 0; i < menuCount; i++)
                {
                    MenuItem MI = CM_HEADER.Items[i + 3] as MenuItem;

                    // A toggle is checked exactly when its Tag matches one stored name; stored
                    // names with no toggle are ignored.
                    MI.IsChecked = false;

                    for (int j = 0; j < nArray.Length; j++)
                    {
                        if (nArray[j].Equals(MI.Tag as string))
                        {
                            MI.IsChecked = true;
                            break;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(strWidth))
                {
                    string[] wStrArray = strWidth.Split(';');
                    wArray = new int[wStrArray.Length];
                    for (int i = 0; i < wStrArray.Length; i++)
                    {
                        // An entry that does not parse, such as the trailing empty one, stays 0:
                        // "200;80;" gives 200, 80, 0.
                        int w = 0;
                        if (int.TryParse(wStrArray[i], out w))
                        {
                            wArray[i] = w;
                        }
                    }
                }

            }




            // Column names and widths, or null widths, go to the view model under DIRTYPE.UNKNOWN,
            // the same key SaveListViewHeader writes.
            ContentListViewModel.Instance.InitListViewHeader(nArray, wArray, DIRTYPE.UNKNOWN);
        }

        /// <summary>
        /// Writes the columns in their current order with a trailing ';' after each, so
        /// InitListViewHeader can read them back.
        /// </summary>
        public void SaveListViewHeader()
        {
            // Nothing is saved unless LV_FILE currently uses a GridView.
            GridView gridView = LV_FILE.View as GridView;
            if (gridView != null)
            {
                GridViewColumnCollection columns;
                columns = gridView.Columns;
                string sortStr = "";
                string widthStr = "";

                for (int i = 0, totalCount = columns.Count; i < totalCount; i++)
                {
                    // Every column must be a GroupSortGridViewColumn; any other type leaves col
                    // null and the loop throws.
                    GroupSortGridViewColumn col = columns[i] as GroupSortGridViewColumn;

                    // Two columns "Name" and "Size" produce "Name;Size;".
                    sortStr += col.SortPropertyName;
                    sortStr += ";";
                    // Width is a double and may be NaN for auto-sized columns, while the reader
                    // parses ints, so the actual width is used then and the value is written whole.
                    widthStr += ((int)(double.IsNaN(col.Width) ? col.ActualWidth : col.Width)).ToString();
                    widthStr += ";";

                }
                // Names and widths are stored separately under DIRTYPE.UNKNOWN and matched by
                // position when read back.
                Global.SetVisibleColumns(sortStr, DIRTYPE.UNKNOWN);
                Global.SetVisibleColumnsWidth(widthStr, DIRTYPE.UNKNOWN);
            }

        }
        #endregion

        public void ClearBindins()
        {
            // Removes the close-button binding and detaches the list and the DataContext; the
            // NoItemVisibility path binding loses its source when DataContext becomes null.
            BindingOperations.ClearBinding(this, CloseBtnVisibilityProperty);
            this.LV_FILE.ItemsSource = null;
            this.DataContext = null;
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            Expander expd = sender as Expander;
            if (expd != null)
            {
                // Re-expands any folder group as soon as it collapses, so groups stay open.
                expd.IsExpanded = true;
            }
        }

        private void LV_FILEColumn_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            GridViewColumnHeader header = sender as GridViewColumnHeader;
            if (header != null)
            {
                // A column dragged below its MinWidth is reset to it: MinWidth 60 and a header now
                // 40 wide gives Width 60.
                if (header.Column is GridViewColumnControl && (header.Column as GridViewColumnControl).MinWidth > header.ActualWidth)
                {
                    (header.Column as GridViewColumnControl).Width = (header.Column as GridViewColumnControl).MinWidth;
                }
            }
        }

    }

    /// <summary>
    /// Grid column that carries the sort property name SaveListViewHeader writes, plus a
    /// DefaultWidth that nothing in this file reads.
    /// </summary>
    public class GroupSortGridViewColumn : GridViewColumnControl
    {
        #region Fields
        private string sortPropertyName;
        private int defaultWidth;

        #endregion
        #region Properties

        public string SortPropertyName
        {
            get { return sortPropertyName; }
            set { sortPropertyName = value; }
        }

        public int DefaultWidth
        {
            get { return defaultWidth; }
            set { defaultWidth = value; }
        }

        #endregion

    }
}
