/*
 * Code-behind for a video list control whose items come from a shared singleton view model, shown
 * grouped by folder in either a card (icon) layout or a column (grid) layout. The constructor
 * points the list at the view model's root element and makes the view model the DataContext;
 * Loaded then switches to the card layout. Header context menus and buttons walk up from the
 * clicked element to the group's Expander and pass it or its items to the view model. Column order
 * and widths are read back from and written to stored settings as semicolon-separated strings.
 */
using Microsoft.Win32;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.Widget.DLNA.ViewModels;
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// VideoListView.xaml 的互動邏輯
    /// </summary>
    public partial class VideoListView : UserControl
    {
        /// <summary>
        /// Maps each column's Header object to the direction last used for it; a header seen for
        /// the first time is stored as Descending, so its first click comes out Ascending.
        /// </summary>
        private Hashtable LastSortDrections;

        /// <summary>
        /// Runs whenever the bound NoItemVisibility changes. It only acts in card layout: while the
        /// placeholder is visible it hides the list's vertical scroll bar, and otherwise sets it
        /// back to Auto.
        /// </summary>
        private static void OnNoItemVisibilityChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            // Also returns when the list is in column layout, which leaves the scroll bar as that
            // layout set it.
            if (null == dobj || !(dobj is View.VideoListView)
                || null == (dobj as View.VideoListView).LV_FILE
                || !(dobj as View.VideoListView).IsIconView)
                return;

            // The ScrollViewer sits inside the ListView template, so a search of the visual tree
            // finds it; before the template is applied nothing is found and the change is ignored.
            ScrollViewer sv = VisualTreeSearch.GetDescendantByType((dobj as View.VideoListView).LV_FILE,
                typeof(ScrollViewer)) as ScrollViewer;
            if (null == sv)
                return;

            if ((Visibility)e.NewValue == Visibility.Visible)
            {
                sv.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            }
            else 
            {
                sv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
        }

        /// <summary>
        /// Has no change callback; its value comes from the binding to the view model's
        /// CloseBtnVisibility set in the constructor.
        /// </summary>
        public static readonly DependencyProperty CloseBtnVisibilityProperty =
            DependencyProperty.Register("CloseBtnVisibility",
            typeof(Visibility), typeof(VideoListView));

        public static readonly DependencyProperty NoItemVisibilityProperty =
            DependencyProperty.Register("NoItemVisibility",
            typeof(Visibility), typeof(VideoListView),
            new PropertyMetadata(OnNoItemVisibilityChanged));

        public Visibility CloseBtnVisibility
        {
            get { return (Visibility)GetValue(CloseBtnVisibilityProperty); }
            set { SetValue(CloseBtnVisibilityProperty, value); }
        }

        /// <summary>
        /// Has no setter, so the value only ever comes from the binding set up in the constructor.
        /// </summary>
        public Visibility NoItemVisibility
        {
            get { return (Visibility)GetValue(NoItemVisibilityProperty); }
        }

        /// <summary>
        /// Set while a scroll bar's own context menu is open and cleared when that menu closes, so
        /// a second right-click on the scroll bar can close it.
        /// </summary>
        bool bSystemMenuOpen = false;
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoListView"/> class.
        /// </summary>
        public VideoListView()
        {
            // InitializeComponent has to run first, because LV_FILE, CM_HEADER and the other named
            // elements are only assigned by it.
            InitializeComponent();

            this.LastSortDrections = new Hashtable();
            this.LV_FILE.ItemsSource = ContentListViewModel.Instance.RootElement.SubElement;
            ContentListViewModel c = ContentListViewModel.Instance;
            // Hands this view to the view model through its static field before the view model is
            // initialised for video content.
            ContentListViewModel.videoList = this;
            ContentListViewModel.Instance.InitViewModel(Global._enumMediaType.MediaVideo);
            CommandBindings.Add(ContentListViewModel.Instance.cb_CONTENTS_PLAY_DEVICE);
            // The NoItemVisibility binding below has a path but no source, so it resolves against
            // this DataContext and needs the DataContext to be set first.
            DataContext = ContentListViewModel.Instance;
            Binding bindingCloseBtnVisibility = new Binding("CloseBtnVisibility");
            bindingCloseBtnVisibility.Source = ContentListViewModel.Instance;
            this.SetBinding(CloseBtnVisibilityProperty, bindingCloseBtnVisibility);
            this.SetBinding(NoItemVisibilityProperty, "NoItemVisibility");
            LV_FILE.ContextMenuOpening += new ContextMenuEventHandler(LV_FILE_ContextMenuOpening);
            LV_FILE.PreviewMouseRightButtonUp += new MouseButtonEventHandler(LV_FILE_PreviewMouseRightButtonUp);
            // Runs after the view model is initialised, so stored column settings are applied to a
            // prepared view model.
            InitListViewHeader();
            // The layout switch waits for Loaded because it looks up resources and changes the
            // list's style and panel.
            this.Loaded += new RoutedEventHandler(VideoListView_Loaded);
        }

        /// <summary>
        /// Both layout flags start false, so this call always applies the card layout on the first
        /// load.
        /// </summary>
        void VideoListView_Loaded(object sender, RoutedEventArgs e)
        {
            IconView_Click(null, null);
        }

        /// <summary>
        /// When the scroll bar's own menu is already open (flag set by ContextMenuOpening),
        /// releasing the right button over the scroll bar closes it again.
        /// </summary>
        private void LV_FILE_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            ScrollBar scrollbar = VisualTreeSearch.FindParentControlOfType(Mouse.DirectlyOver,
                typeof(ScrollBar)) as ScrollBar;
            if (null != scrollbar)
            {
                if (bSystemMenuOpen && null != scrollbar.ContextMenu)
                {
                    scrollbar.ContextMenu.IsOpen = false;
                    scrollbar.ContextMenu = ContextMenuService.GetContextMenu(scrollbar);
                }
            }
        }

        /// <summary>
        /// Over a scroll bar that has no context menu, marking the event handled stops a menu from
        /// opening there; when it has one, the flag is raised and cleared again by
        /// ContextMenu_Closed.
        /// </summary>
        private void LV_FILE_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ScrollBar scrollbar = VisualTreeSearch.FindParentControlOfType(Mouse.DirectlyOver,
                typeof(ScrollBar)) as ScrollBar;
            if (null != scrollbar)
            {
                if (null == scrollbar.ContextMenu)
                    e.Handled = true;
                else
                {
                    bSystemMenuOpen = true;
                    scrollbar.ContextMenu.Closed += new RoutedEventHandler(ContextMenu_Closed);
                }
            }
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            bSystemMenuOpen = false;
        }

        /// <summary>
        /// Exposes the direction ListHeader_Click last read for the clicked column.
        /// </summary>
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        public ListSortDirection LastDirection
        {
            get { return _lastDirection; }
            set { _lastDirection = value; }
        }
        /// <summary>
        /// The header clicked last; ListHeader_Click removes its arrow template when a different
        /// header is clicked.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        public GridViewColumnHeader LastHeaderClicked
        {
            get
            {
                return _lastHeaderClicked;
            }
            set
            {
                _lastHeaderClicked = value;
            }
        }

        /// <summary>
        /// The two flags are kept mutually exclusive by the layout handlers; each handler does
        /// nothing when its own flag is already set.
        /// </summary>
        private bool IsListView = false; 
        private bool IsIconView = false;

        /// <summary>
        /// Column layout takes the BasedOn style of the current list style, an underlined item
        /// style and a vertical panel for the first group, lets the list scroll sideways and drops
        /// the white card background. GroupStyle must already hold at least one entry.
        /// </summary>
        private void ListView_Click(object sender, RoutedEventArgs e)
        {
            if (!IsListView)
            {
                this.LV_FILE.Style = LV_FILE.Style.BasedOn;
                this.LV_FILE.ItemContainerStyle = this.FindResource("ui_stlLviSelectedWithUnderline") as Style;
                this.LV_FILE.GroupStyle[0].Panel = this.FindResource("ui_vspListView") as ItemsPanelTemplate;
                ScrollViewer.SetHorizontalScrollBarVisibility(this.LV_FILE, ScrollBarVisibility.Auto);
                this.LV_FILE.Background = null;
                IsListView = true;
                IsIconView = false;
            }
        }
        /// <summary>
        /// Card layout swaps in card styles and a wrapping panel for the first group, turns
        /// sideways scrolling off so cards wrap, and paints a white background.
        /// </summary>
        private void IconView_Click(object sender, RoutedEventArgs e)
        {

            if (!IsIconView)
            {
                this.LV_FILE.Style = this.FindResource("ui_lsvCardView") as Style;
                this.LV_FILE.ItemContainerStyle = this.FindResource("ui_lviCardView") as Style;
                this.LV_FILE.GroupStyle[0].Panel = this.FindResource("ui_wplListView") as ItemsPanelTemplate;
                ScrollViewer.SetHorizontalScrollBarVisibility(this.LV_FILE, ScrollBarVisibility.Disabled);
                this.LV_FILE.Background = Brushes.White;
                IsIconView = true;
                IsListView = false;
                // Checks the card-mode radio button so the toggle matches the layout when this
                // handler is run from Loaded rather than from the button.
                if (ui_rdImagSytle.IsChecked == false)
                    ui_rdImagSytle.IsChecked = true;
            }

        }

        /// <summary>
        /// Toggles the stored direction for the clicked column and shows an up or down arrow
        /// template on it. For example, the first click on a header stores Descending, reads it,
        /// flips it to Ascending, shows the up arrow and saves Ascending; the next click gives
        /// Descending and the down arrow.
        /// </summary>
        private void ListHeader_Click(object sender, RoutedEventArgs e)
        {

            GridViewColumnHeader clickedHeader = e.OriginalSource as GridViewColumnHeader;
            ListSortDirection direction = ListSortDirection.Ascending;

            if (clickedHeader != null)
            {
                // Padding headers fill the space to the right of the last column and stand for no
                // column, so clicks on them are ignored.
                if (clickedHeader.Role != GridViewColumnHeaderRole.Padding)
                {
                    string propertyname = clickedHeader.Column.Header as string;

                    if (null == propertyname)
                    {
                        // A header that is itself a GridViewColumnHeader yields its Content as the
                        // name instead.
                        propertyname = (string)((GridViewColumnHeader)(clickedHeader.Column.Header)).Content;
                    }

                    if (!LastSortDrections.Contains(clickedHeader.Column.Header))
                    {
                        LastSortDrections.Add(clickedHeader.Column.Header,
                            ListSortDirection.Descending);
                    }

                    _lastDirection = (ListSortDirection)LastSortDrections[clickedHeader.Column.Header];

                    if (_lastDirection == ListSortDirection.Ascending)
                        direction = ListSortDirection.Descending;
                    else
                        direction = ListSortDirection.Ascending;

                    if (direction == ListSortDirection.Ascending)
                    {
                        clickedHeader.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        clickedHeader.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Only one column carries an arrow at a time: the previous header's template
                    // is removed when another column is clicked.
                    if (_lastHeaderClicked != null && _lastHeaderClicked != clickedHeader)
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    _lastHeaderClicked = clickedHeader;
                    LastSortDrections[clickedHeader.Column.Header] = direction; 
                }
            }

        }

        /// <summary>
        /// Adjusts the group header's menu before it opens. Items are found by position (1, 3, 4
        /// and 9), so the menu's item order must match. With an empty DmsUDN, item 3 and item 9 are
        /// shown and item 4 is hidden; otherwise item 4 is shown and items 3 and 9 are hidden. Any
        /// exception, such as a shorter menu, is logged and the menu still opens.
        /// </summary>
        private void Folder_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                DockPanel dp = sender as DockPanel;
                if (null != dp)
                {
                    // Items 1 and 3 both have their entries filled in by the view model before
                    // their visibility is decided.
                    MenuItem miSendToDLNADevice = dp.ContextMenu.Items[1] as MenuItem;
                    ContentListViewModel.Instance.SetAddToDeviceList(miSendToDLNADevice);

                    MenuItem miSendToDLNADevice2 = dp.ContextMenu.Items[3] as MenuItem;
                    ContentListViewModel.Instance.SetAddToDeviceList(miSendToDLNADevice2);
                    MenuItem miUploadFile = dp.ContextMenu.Items[4] as MenuItem;
                    MenuItem miAsReadOnly = dp.ContextMenu.Items[9] as MenuItem;

                    if (String.IsNullOrEmpty(ContentListViewModel.Instance.DmsUDN))
                    {
                        miSendToDLNADevice2.IsEnabled = true;
                        miSendToDLNADevice2.Visibility = Visibility.Visible;
                        miUploadFile.IsEnabled = false;
                        miUploadFile.Visibility = Visibility.Collapsed;
                        miAsReadOnly.IsEnabled = true;
                        miAsReadOnly.Visibility = Visibility.Visible;
                    }
                    else 
                    {
                        miSendToDLNADevice2.IsEnabled = false;
                        miSendToDLNADevice2.Visibility = Visibility.Collapsed;
                        miUploadFile.IsEnabled = true;
                        miUploadFile.Visibility = Visibility.Visible;
                        miAsReadOnly.IsEnabled = false;
                        miAsReadOnly.Visibility = Visibility.Collapsed;
                    }
                    
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

               
        /// <summary>
        /// Passes the request straight to the view model, which works out what to download.
        /// </summary>
        private void DownloadToLocalDeviceClick(object sender, RoutedEventArgs e)
        {
            ContentListViewModel.Instance.DownloadToLocalDeviceClick() ;
        }


        /// <summary>
        /// From a group header menu (placement target is the header DockPanel inside an Expander),
        /// the first item of that group is played. From any other placement target, the list's
        /// selected item is passed on, which is null when nothing is selected.
        /// </summary>
        private void Play_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mi = sender as MenuItem;
                if (null != mi)
                {
                    ContextMenu cm = mi.Parent as ContextMenu;
                    if (null != cm)
                    {
                        DockPanel dp = cm.PlacementTarget as DockPanel;
                        if (null != dp)
                        {
                            Expander ep = dp.Parent as Expander;
                            if (null != ep)
                            {
                                CollectionViewGroup cvg = ep.DataContext as CollectionViewGroup;
                                if (null != cvg)
                                {
                                    // An empty group plays nothing.
                                    if (cvg.Items.Count > 0)
                                    {
                                        ContentListViewModel.Instance.PlayListItem(
                                            cvg.Items[0] as MediaElement);
                                    }
                                }
                            }
                        }
                        else
                        {
                            MediaElement fitem = LV_FILE.SelectedItem as MediaElement;
                            ContentListViewModel.Instance.PlayListItem(fitem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        private void SelectAll_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            LV_FILE.SelectAll();
        }

        private void UnSelectAll_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            LV_FILE.UnselectAll();
        }

        /// <summary>
        /// Walks from the clicked item through its menu and the header DockPanel to the group's
        /// Expander, which the view model deletes.
        /// </summary>
        private void FolderDelete_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (null != mi)
            {
                ContextMenu cm = mi.Parent as ContextMenu;
                if (null != cm)
                {
                    DockPanel dp = cm.PlacementTarget as DockPanel;
                    if (null != dp)
                    {
                        Expander ep = dp.Parent as Expander;
                        if (null != ep)
                        {
                            ContentListViewModel.Instance.DeleteFolder(ep);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds every item of the group to the selection, then enables the menu item directly after
        /// this one; that next item must exist and be a MenuItem.
        /// </summary>
        private void SelectFolder_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (null != mi)
            {
                ContextMenu cm = mi.Parent as ContextMenu;
                if (null != cm)
                {
                    DockPanel dp = cm.PlacementTarget as DockPanel;
                    if (null != dp)
                    {
                        Expander ep = dp.Parent as Expander;
                        if (null != ep)
                        {
                            CollectionViewGroup cvg = ep.DataContext as CollectionViewGroup;
                            if (null != cvg)
                            {
                                foreach (MediaElement me in cvg.Items)
                                {
                                    LV_FILE.SelectedItems.Add(me);
                                }
                                // For example, when this item sits at position 6 of the menu,
                                // position 7 is enabled.
                                int index = cm.Items.IndexOf(mi) + 1;
                                MenuItem ni = cm.Items[index] as MenuItem;
                                ni.IsEnabled = true;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Removes the group's items from the selection and disables the clicked item itself.
        /// </summary>
        private void UnSelectFolder_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (null != mi)
            {
                ContextMenu cm = mi.Parent as ContextMenu;
                if (null != cm)
                {
                    DockPanel dp = cm.PlacementTarget as DockPanel;
                    if (null != dp)
                    {
                        Expander ep = dp.Parent as Expander;
                        if (null != ep)
                        {
                            CollectionViewGroup cvg = ep.DataContext as CollectionViewGroup;
                            if (null != cvg)
                            {
                                foreach (MediaElement me in cvg.Items)
                                {
                                    LV_FILE.SelectedItems.Remove(me);
                                }
                                mi.IsEnabled = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When a group's items presenter reports an unselect, the item at position 7 of the group
        /// header's menu is disabled; a missing menu or too few items ends up in the log.
        /// </summary>
        private void ItemsPresenter_Unselected(object sender, RoutedEventArgs e)
        {
            try
            {
                ItemsPresenter ip = sender as ItemsPresenter;
                if (null != ip)
                {
                    Expander ep = ip.Parent as Expander;
                    if (null != ep)
                    {
                        DockPanel dp = ep.Header as DockPanel;
                        if (null != dp)
                        {
                            MenuItem mis = dp.ContextMenu.Items[7] as MenuItem;
                            if (null != mis)
                            {
                                mis.IsEnabled = false;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Shows media details for the selected item only when the view model confirms its file
        /// exists.
        /// </summary>
        private void Property_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MediaElement item = LV_FILE.SelectedItem as MediaElement;
            if (!ContentListViewModel.Instance.CheckFileExist(item))
                return;
            CalleVex.Widget.DLNA.Util.MediaPropertyHelper.Instance.ShowMediaInfo(item);
        }        

        /// <summary>
        /// The close button lives in the header DockPanel, whose parent is the group's Expander;
        /// the whole group is handed to the view model for deletion.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (null != btn)
                {
                    DockPanel dp = btn.Parent as DockPanel;
                    if (null != dp)
                    {
                        Expander ep = dp.Parent as Expander;
                        if (null != ep)
                        {
                            ContentListViewModel.Instance.DeleteFolder(ep);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Clearing the text also raises TextChanged, which collapses the button again; the
        /// explicit collapse happens first either way.
        /// </summary>
        private void ui_btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.ui_btnClear.Visibility = Visibility.Collapsed;
            this.TB_SERACH.Text = "";
        }

        /// <summary>
        /// Text made only of whitespace counts as empty, so the clear button only appears once
        /// something visible has been typed.
        /// </summary>
        private void TB_SERACH_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(this.TB_SERACH.Text.Trim().Equals(string.Empty))
            {
                this.ui_btnClear.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ui_btnClear.Visibility = Visibility.Visible;
            }
        }
        
        /// <summary>
        /// Builds the list of visible columns and their widths from stored settings and hands both
        /// to the view model. The first three items of CM_HEADER are skipped; each later item's Tag
        /// names a column.
        /// </summary>
        public void InitListViewHeader()
        {
            int[] vwa = null;
            String[] vcola = null;
            string sVWA = Global.GetVisibleColumnsWidth(DIRTYPE.VIDEO);
            string sVCOLA = Global.GetVisibleColumns(DIRTYPE.VIDEO);
            // With no stored columns, every column menu item's tag is used and widths stay null,
            // so the view model gets no stored widths.
            if (string.IsNullOrEmpty(sVCOLA))
            {
                int count = this.CM_HEADER.Items.Count - 3;
                vcola = new string[count];

                for (int counter = 0; counter < count; counter++)
                {
                    MenuItem mi = CM_HEADER.Items[counter + 3] as MenuItem;
                    vcola[counter] = mi.Tag as string;
                }
            }
            else
            {
                // Stored strings end in ';' (see SaveListViewHeader), so splitting "Title;Size;"
                // yields "Title", "Size" and a final empty entry; a menu item is checked only when
                // its tag matches one of the entries.
                vcola = sVCOLA.Split(';');
                int count = this.CM_HEADER.Items.Count - 3;
                for (int counter = 0; counter < count; counter++)
                {
                    MenuItem mi = CM_HEADER.Items[counter + 3] as MenuItem;
                    mi.IsChecked = false;
                    for(int counter2 = 0 ; counter2 < vcola.Length ; counter2++)
                    {
                        if (vcola[counter2].Equals(mi.Tag as string))
                        {
                            mi.IsChecked = true;
                            break;
                        }
                    }
                }
                // Widths are read only when stored columns exist. Splitting "120;80;" gives three
                // entries and the array [120, 80, 0].
                if (!string.IsNullOrEmpty(sVWA))
                {
                    string[] svwa = sVWA.Split(';');
                    vwa = new int[svwa.Length];
                    for (int counter = 0; counter < svwa.Length; counter++)
                    {
                        int t = 0;
                        // A width that fails to parse leaves 0 in its slot rather than stopping
                        // the read.
                        if (int.TryParse(svwa[counter], out t))
                        {
                            vwa[counter] = t;
                        }
                    }
                }
            }
            ContentListViewModel.Instance.InitListViewHeader(vcola, vwa, DIRTYPE.VIDEO);
        }

        /// <summary>
        /// Writes column names and widths in the current column order, each followed by ';', in the
        /// form InitListViewHeader reads. Nothing is saved unless the list is showing a GridView.
        /// </summary>
        public void SaveListViewHeader()
        {
            GridView gview = LV_FILE.View as GridView;
            if (null != gview)
            {
                GridViewColumnCollection GridViewColumn = gview.Columns;
                string vcola = "";
                string vwa = "";
                int Count = GridViewColumn.Count;
                for (int i = 0; i < Count; i++)
                {
                    // Every column is read as a GroupSortGridViewColumn, and its sort property
                    // name is what gets stored.
                    GroupSortGridViewColumn gs = GridViewColumn[i] as GroupSortGridViewColumn;
                    vcola += gs.SortPropertyName;
                    vcola += ";";
                    // Width is a double and may be NaN when auto-sized, while the reader parses
                    // ints, so the actual width is used then and the value is written whole.
                    vwa += ((int)(double.IsNaN(gs.Width) ? gs.ActualWidth : gs.Width)).ToString();
                    vwa += ";";
                }
                // Names and widths are saved separately but in matching order, so the Nth width
                // belongs to the Nth name.
                Global.SetVisibleColumns(vcola, DIRTYPE.VIDEO);
                Global.SetVisibleColumnsWidth(vwa, DIRTYPE.VIDEO);
            }
        }

        /// <summary>
        /// Breaks the links to the shared view model: clears the close-button binding, the items
        /// source and the DataContext, which also leaves the NoItemVisibility binding with nothing
        /// to read from.
        /// </summary>
        public void ClearBindins()
        {
            BindingOperations.ClearBinding(this,CloseBtnVisibilityProperty);
            LV_FILE.ItemsSource = null;
            DataContext = null;
        }

        /// <summary>
        /// Re-expands any group right after it collapses, so every folder group stays open.
        /// </summary>
        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            Expander ep = sender as Expander;
            if(null != ep)
            {
                ep.IsExpanded = true;
            }
        }

        /// <summary>
        /// Enforces a column's MinWidth when its header gets narrower than that. For example, a
        /// column with MinWidth 60 dragged to 40 gets its Width set back to 60. Columns of any
        /// other type are left as they are.
        /// </summary>
        private void LV_FILEColumn_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            GridViewColumnHeader gch = sender as GridViewColumnHeader;

            if (null != gch)
            {
                if (gch.Column is UI.Controls.GridViewColumnControl
                    && (gch.Column as UI.Controls.GridViewColumnControl).MinWidth
                    > gch.ActualWidth)
                {
                    (gch.Column as UI.Controls.GridViewColumnControl).Width =
                        (gch.Column as UI.Controls.GridViewColumnControl).MinWidth;
                }

            }
        }
    }
}
