/*
 * A WPF user control that shows the photo content list of a shared view model singleton and lets
 * the user switch between a card-style icon layout and a column list layout. The constructor binds
 * the list and two dependency properties to that singleton and loads the saved column setup, and
 * the Loaded event then switches to the icon layout. Grouped folders appear as Expanders whose
 * DockPanel headers carry context menus; the handlers walk from the clicked item up to the
 * Expander and its CollectionViewGroup to act on that folder. Column order and widths are read
 * through Global in InitListViewHeader and written back by SaveListViewHeader, and ClearBindins
 * detaches the control from the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Markup;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.Widget.DLNA.ViewModels;
using CalleVex.UI.Controls;
using System.Windows.Media.Effects;
using CalleVex.Widget.DLNA.Util;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// ImageListView.xaml 的互動邏輯
    /// </summary>
    public partial class ImageListView : UserControl
    {
        /// <summary>
        /// Registered with null metadata, so it has no default and no change callback; its value
        /// comes from the binding to the view model's CloseBtnVisibility set in the constructor.
        /// </summary>
        public static readonly DependencyProperty CloseBtnVisibilityProperty =
            DependencyProperty.Register("CloseBtnVisibility", typeof(Visibility), typeof(ImageListView), null);
        /// <summary>
        /// The change callback adjusts the vertical scrollbar of the list when the control is in
        /// icon layout.
        /// </summary>
        public static readonly DependencyProperty NoItemVisibilityProperty =
            DependencyProperty.Register("NoItemVisibility", typeof(Visibility), typeof(ImageListView), new PropertyMetadata(OnNoItemVisibilityChanged));

        public Visibility CloseBtnVisibility
        {
            get { return (Visibility)GetValue(CloseBtnVisibilityProperty); }
            set { SetValue(CloseBtnVisibilityProperty, value); }
        }
        /// <summary>
        /// The wrapper has no setter; the value arrives only through the DataContext binding set in
        /// the constructor, which writes the dependency property directly.
        /// </summary>
        public Visibility NoItemVisibility
        {
            get { return (Visibility)GetValue(NoItemVisibilityProperty); }
        }

        /// <summary>
        /// Keyed by a column's Header object, and holds the ListSortDirection last applied to that
        /// column, so each column toggles its own direction independently.
        /// </summary>
        private Hashtable LastSortDrections;
        /// <summary>
        /// True while a scrollbar's own context menu is open; set in LV_FILE_ContextMenuOpening and
        /// cleared by ContextMenu_Closed.
        /// </summary>
        private bool bSystemMenuOpen = false;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        /// <summary>
        /// ListHeader_Click reads and writes the backing field directly, so these accessors only
        /// expose the state.
        /// </summary>
        public ListSortDirection LastDirection
        {
            get { return _lastDirection; }
            set { _lastDirection = value; }
        }
        private GridViewColumnHeader _lastHeaderClicked = null;
        public GridViewColumnHeader LastHeaderClicked
        {
            get { return _lastHeaderClicked; }
            set { _lastHeaderClicked = value; }
        }
      

        /// <summary>
        /// The order matters: InitializeComponent must run first because LV_FILE and CM_HEADER come
        /// from the XAML, and DataContext must be set before the path-only binding that resolves
        /// against it.
        /// </summary>
        public ImageListView()
        {
            this.InitializeComponent();
            LastSortDrections = new Hashtable();

            this.LV_FILE.ItemsSource = ContentListViewModel.Instance.RootElement.SubElement;
            // Hands this instance to the view model through a static field, so the view model can
            // reach the view.
            ContentListViewModel.imageList = this;
            ContentListViewModel.Instance.InitViewModel(Global._enumMediaType.MediaPhoto);
            // Adds the view model's command binding to this control, so that command is handled
            // when it is routed through this control.
            this.CommandBindings.Add(ContentListViewModel.Instance.cb_CONTENTS_PLAY_DEVICE);
            this.DataContext = ContentListViewModel.Instance;
            Binding binding = new Binding("CloseBtnVisibility");
            binding.Source = ContentListViewModel.Instance;
            this.SetBinding(CloseBtnVisibilityProperty, binding);
            // Uses a path with no explicit source, so it binds against the DataContext set a few
            // lines above.
            this.SetBinding(NoItemVisibilityProperty, "NoItemVisibility");

            LV_FILE.ContextMenuOpening += new ContextMenuEventHandler(LV_FILE_ContextMenuOpening);
            LV_FILE.PreviewMouseRightButtonUp += new MouseButtonEventHandler(LV_FILE_PreviewMouseRightButtonUp);
            // Reads the saved column settings and the CM_HEADER menu entries, then passes the
            // column setup to the view model.
            InitListViewHeader();

            this.Loaded += new RoutedEventHandler(ImageListView_Loaded);
        }

        void ImageListView_Loaded(object sender, RoutedEventArgs e)
        {
            // Both flags start false, so this call always applies the icon layout on the first
            // load; sender and args are not used by the handler.
            IconView_Click(null, null);
        }

        void LV_FILE_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Finds the ScrollBar, if any, that the mouse is over inside the list, so scrollbar
            // right-clicks are treated apart from item right-clicks.
            ScrollBar sb = VisualTreeSearch.FindParentControlOfType(Mouse.DirectlyOver, typeof(ScrollBar)) as ScrollBar;
            if (sb != null)
            {
                // When the scrollbar's menu is already open, it is closed and the scrollbar's
                // ContextMenu is set again from ContextMenuService.
                if (bSystemMenuOpen && sb.ContextMenu != null)
                {
                    sb.ContextMenu.IsOpen = false;
                    sb.ContextMenu = ContextMenuService.GetContextMenu(sb);
                }
            }
        }
        void LV_FILE_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ScrollBar sb = VisualTreeSearch.FindParentControlOfType(Mouse.DirectlyOver, typeof(ScrollBar)) as ScrollBar;
            if (sb != null)
            {
                // A scrollbar without its own menu marks the event handled, so no context menu
                // opens when right-clicking it.
                if (sb.ContextMenu == null)
                {
                    e.Handled = true;
                }
                else
                {
                    bSystemMenuOpen = true;
                    // Subscribes a Closed handler that clears bSystemMenuOpen when the scrollbar's
                    // menu closes.
                    sb.ContextMenu.Closed += new RoutedEventHandler(ContextMenu_Closed);
                }
            }
        }
        void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            bSystemMenuOpen = false;
        }

        /// <summary>
        /// The click handlers keep these two flags opposite; because both start false, whichever
        /// layout is requested first is applied.
        /// </summary>
        bool _isListView = false;
        bool _isIconView = false;
        bool IsListView { get { return _isListView; } set { _isListView = value; } }
        bool IsIconView { get { return _isIconView; } set { _isIconView = value; } }

        private void ListView_Click(object sender, RoutedEventArgs e)
        {
            if(!IsListView)
            {
                // Restores the style the current list style is based on, and uses a resource item
                // style instead of the card item style.
                LV_FILE.Style = LV_FILE.Style.BasedOn;
                LV_FILE.ItemContainerStyle = this.FindResource("ui_stlLviSelectedWithUnderline") as Style;
                // Relies on the XAML defining at least one GroupStyle; only the panel template
                // used inside each group is swapped.
                LV_FILE.GroupStyle[0].Panel = this.FindResource("ui_vspListView") as ItemsPanelTemplate;
                LV_FILE.Background = null;
                // List layout allows horizontal scrolling so wide columns can be reached; the icon
                // layout below disables it, so items are laid out against the visible width.
                ScrollViewer.SetHorizontalScrollBarVisibility(LV_FILE, ScrollBarVisibility.Auto);
                this.IsListView = true;
                this.IsIconView = false;
                
            }
        }

        private void IconView_Click(object sender, RoutedEventArgs e)
        {
            if(!IsIconView)
            {
                LV_FILE.Style = this.FindResource("ui_lsvCardView") as Style;
                LV_FILE.ItemContainerStyle = this.FindResource("ui_lviCardView") as Style;
                LV_FILE.GroupStyle[0].Panel = this.FindResource("ui_wplListView") as ItemsPanelTemplate;
                LV_FILE.Background = Brushes.White;
                ScrollViewer.SetHorizontalScrollBarVisibility(LV_FILE, ScrollBarVisibility.Disabled);
                this.IsListView = false;
                this.IsIconView = true;

                // Keeps the toggle button in step when icon layout is entered from code, such as
                // from the Loaded handler.
                if (ui_rdImageStyle.IsChecked == false)
                    ui_rdImageStyle.IsChecked = true;
            }
        }

        /// <summary>
        /// Toggles the sort direction and arrow template of the clicked column header; this handler
        /// changes only header templates and the stored direction, and does not reorder the items
        /// itself.
        /// </summary>
        private void ListHeader_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            System.ComponentModel.ListSortDirection direction = System.ComponentModel.ListSortDirection.Ascending;
            
            if (headerClicked != null)
            {
                // The padding header is the filler to the right of the last column and has no
                // column to sort, so it is ignored.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    string header = headerClicked.Column.Header as string ?? (string)((GridViewColumnHeader)headerClicked.Column.Header).Content;

                    // A column clicked for the first time is seeded as Descending so that the
                    // toggle below gives Ascending. Trace: first click stores Descending, flips to
                    // Ascending and shows the up arrow; second click flips to Descending and shows
                    // the down arrow.
                    if (!LastSortDrections.Contains(headerClicked.Column.Header))
                    {
                        LastSortDrections.Add(headerClicked.Column.Header, System.ComponentModel.ListSortDirection.Descending);
                    }
                    _lastDirection = (ListSortDirection)LastSortDrections[headerClicked.Column.Header];
                    if (_lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    // The arrow templates are looked up in this control's own Resources; a missing
                    // key gives a null template.
                    if (direction == ListSortDirection.Ascending)
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Remove arrow from previously sorted header
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    // Remembering the header lets the next click on a different column remove this
                    // column's arrow.
                    _lastHeaderClicked = headerClicked;
                    LastSortDrections[headerClicked.Column.Header] = direction;
                }
            }
        }

        /// <summary>
        /// Configures a folder header's context menu just before it opens, using fixed item
        /// positions 1, 3, 4 and 9 that must match the order of the menu items in the XAML. Any
        /// exception, such as a wrong index or a null item, is logged and the menu opens unchanged.
        /// </summary>
        private void Folder_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                DockPanel dp = sender as DockPanel;
                if (dp != null)
                {
                    // Items 1 and 3 are handed to the view model to be filled with the device
                    // targets.
                    MenuItem mi = dp.ContextMenu.Items[1] as MenuItem;
                    ContentListViewModel.Instance.SetAddToDeviceList(mi);

                    MenuItem miTest = dp.ContextMenu.Items[3] as MenuItem;
                    ContentListViewModel.Instance.SetAddToDeviceList(miTest);
                    
                    MenuItem miDownloadToLocal = dp.ContextMenu.Items[4] as MenuItem;
                    MenuItem miDownloadToLocal2 = dp.ContextMenu.Items[9] as MenuItem;

                    // With an empty DmsUDN, items 3 and 9 are shown and item 4 is hidden;
                    // otherwise item 4 is shown and items 3 and 9 are hidden. The hidden items are
                    // also disabled.
                    if (String.IsNullOrEmpty(ContentListViewModel.Instance.DmsUDN))
                    {
                        miTest.IsEnabled = true;
                        miTest.Visibility = Visibility.Visible;
                        miDownloadToLocal.IsEnabled = false;
                        miDownloadToLocal.Visibility = Visibility.Collapsed;
                        miDownloadToLocal2.IsEnabled = true;
                        miDownloadToLocal2.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        miTest.IsEnabled = false;
                        miTest.Visibility = Visibility.Collapsed;
                        miDownloadToLocal.IsEnabled = true;
                        miDownloadToLocal.Visibility = Visibility.Visible;
                        miDownloadToLocal2.IsEnabled = false;
                        miDownloadToLocal2.Visibility = Visibility.Collapsed;
                    }


                }
            }
            catch(Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        private void DownloadToLocalDeviceClick(object sender, RoutedEventArgs e)
        {
            ContentListViewModel.Instance.DownloadToLocalDeviceClick();
        }

        /// <summary>
        /// Walks from the clicked menu item to its ContextMenu and that menu's PlacementTarget to
        /// decide what to play.
        /// </summary>
        private void Play_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mi = sender as MenuItem;
                if (mi != null)
                {
                    ContextMenu cm = mi.Parent as ContextMenu;
                    if (cm != null)
                    {
                        // A DockPanel target is a folder header: the Expander it sits in has a
                        // CollectionViewGroup as its DataContext, and the first item of that group
                        // is played.
                        DockPanel dp = cm.PlacementTarget as DockPanel;
                        if (dp != null)
                        {
                            Expander ep = dp.Parent as Expander;
                            if (ep != null)
                            {
                                CollectionViewGroup cvg = ep.DataContext as CollectionViewGroup;
                                if (cvg != null)
                                {
                                    // An empty group plays nothing.
                                    if (cvg.Items.Count > 0)
                                    {
                                        ContentListViewModel.Instance.PlayListItem(cvg.Items[0] as MediaElement);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any other target means the menu came from the list itself, so the
                            // current selection is played.
                            MediaElement me = LV_FILE.SelectedItem as MediaElement;
                            ContentListViewModel.Instance.PlayListItem(me);
                        }
                    }
                }
            }
            catch(Exception ex)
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
        /// Uses the same walk from menu item to the folder's Expander, which the view model
        /// receives to delete that folder.
        /// </summary>
        private void FolderDelete_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                ContextMenu cm = mi.Parent as ContextMenu;
                if (cm != null)
                {
                    DockPanel dp = cm.PlacementTarget as DockPanel;
                    if (dp != null)
                    {
                        Expander ep = dp.Parent as Expander;
                        if (ep != null)
                        {
                            ContentListViewModel.Instance.DeleteFolder(ep);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds every item of the folder's group to the list selection, then enables the menu entry
        /// right after this one.
        /// </summary>
        private void SelectFolder_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mi = sender as MenuItem;
                if (mi != null)
                {
                    ContextMenu cm = mi.Parent as ContextMenu;
                    if (cm != null)
                    {
                        DockPanel dp = cm.PlacementTarget as DockPanel;
                        if (dp != null)
                        {
                            Expander ep = dp.Parent as Expander;
                            if (ep != null)
                            {
                                CollectionViewGroup cvg = ep.DataContext as CollectionViewGroup;
                                if (cvg != null)
                                {
                                    foreach (MediaElement me in cvg.Items)
                                    {
                                        LV_FILE.SelectedItems.Add(me);
                                    }

                                    // Relies on the counterpart unselect entry being the next item
                                    // in the same menu; if no item follows, the exception is
                                    // caught and logged.
                                    int index = cm.Items.IndexOf(mi) + 1;
                                    MenuItem miNext = cm.Items[index] as MenuItem;
                                    miNext.IsEnabled = true;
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

        /// <summary>
        /// Removes every item of the folder's group from the selection and disables this entry
        /// until SelectFolder enables it again.
        /// </summary>
        private void UnSelectFolder_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                ContextMenu cm = mi.Parent as ContextMenu;
                if (cm != null)
                {
                    DockPanel dp = cm.PlacementTarget as DockPanel;
                    if (dp != null)
                    {
                        Expander ep = dp.Parent as Expander;
                        if (ep != null)
                        {
                            CollectionViewGroup cvg = ep.DataContext as CollectionViewGroup;
                            if (cvg != null)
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
        /// Raised when an item inside a group's ItemsPresenter is unselected; it goes from the
        /// presenter to its Expander and the Expander's DockPanel header.
        /// </summary>
        private void ItemsPresenter_Unselected(object sender, RoutedEventArgs e)
        {
            try
            {
                ItemsPresenter ip = sender as ItemsPresenter;
                if (ip != null)
                {
                    Expander ep = ip.Parent as Expander;
                    if (ep != null)
                    {
                        DockPanel dp = ep.Header as DockPanel;
                        if (dp != null)
                        {
                            // Item 7 of the header menu is disabled by position, so this index
                            // must stay in step with the XAML menu order.
                            MenuItem mi = dp.ContextMenu.Items[7] as MenuItem;
                            if (mi != null)
                            {
                                mi.IsEnabled = false;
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

        /// <summary>
        /// The selected item is checked through the view model before its media info is shown; if
        /// the check fails nothing is shown.
        /// </summary>
        private void Property_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MediaElement me = LV_FILE.SelectedItem as MediaElement;
            if (!ContentListViewModel.Instance.CheckFileExist(me))
                return;

            MediaPropertyHelper.Instance.ShowMediaInfo(me);
        }

        /// <summary>
        /// The close button sits in the folder header's DockPanel, so its grandparent is the
        /// folder's Expander, and the folder is removed the same way as through the delete menu
        /// entry.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                if (btn != null)
                {
                    DockPanel dp = btn.Parent as DockPanel;
                    if (dp != null)
                    {
                        Expander ep = dp.Parent as Expander;
                        if (ep != null)
                        {
                            ContentListViewModel.Instance.DeleteFolder(ep);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        private void ui_btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text also raises TextChanged, which collapses the button again.
            ui_btnClear.Visibility = Visibility.Collapsed;
            TB_SERACH.Text = "";
        }

        private void TB_SERACH_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Whitespace-only text counts as empty, so the clear button appears only for real
            // input.
            ui_btnClear.Visibility = TB_SERACH.Text.Trim().Equals(string.Empty) ? Visibility.Collapsed : Visibility.Visible;
        }


        /// <summary>
        /// Builds the list of visible columns and their widths for the image list. The first three
        /// CM_HEADER entries are not column entries; each entry from index 3 on carries a column
        /// key in its Tag.
        /// </summary>
        public void InitListViewHeader()
        {
            int[] widths = null;
            string[] visibleColumns = null;
            string widthsTmp = Global.GetVisibleColumnsWidth(DIRTYPE.IMAGE);
            string visibleColumnsTmp = Global.GetVisibleColumns(DIRTYPE.IMAGE);
            // With no saved setting, every column entry is visible in menu order and widths stays
            // null.
            if (string.IsNullOrEmpty(visibleColumnsTmp))
            {
                int c = CM_HEADER.Items.Count - 3;
                visibleColumns = new string[c];
                for (int i = 0; i < c; i++)
                {
                    MenuItem mi = CM_HEADER.Items[i + 3] as MenuItem;
                    visibleColumns[i] = mi.Tag as string;
                }
            }
            else
            {
                // Saved values end with a trailing ';', so "Name;Size;" splits into Name, Size and
                // an empty entry, and the empty entry matches no Tag.
                visibleColumns = visibleColumnsTmp.Split(';');
                int c = CM_HEADER.Items.Count - 3;
                for (int i = 0; i < c; i++)
                {
                    MenuItem mi = CM_HEADER.Items[i + 3] as MenuItem;
                    // Each column entry is unchecked first, then checked again only if its Tag
                    // appears in the saved list.
                    mi.IsChecked = false;
                    for (int j = 0; j < visibleColumns.Length; j++)
                    {
                        if (visibleColumns[j].Equals(mi.Tag as string))
                        {
                            mi.IsChecked = true;
                            break;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(widthsTmp))
                {
                    // Unparseable entries keep their default of 0: "120;80;" becomes the widths
                    // 120, 80 and 0, because the empty last entry fails TryParse.
                    string[] widthsParse = widthsTmp.Split(';');
                    widths = new int[widthsParse.Length];
                    for (int i = 0; i < widthsParse.Length; i++)
                    {
                        int c2 = 0;
                        if (Int32.TryParse(widthsParse[i], out c2))
                        {
                            widths[i] = c2;
                        }
                    }
                }
            }
            ContentListViewModel.Instance.InitListViewHeader(visibleColumns, widths, DIRTYPE.IMAGE);
        }
        /// <summary>
        /// Saves the current column order and widths in the format InitListViewHeader reads, each
        /// value followed by ';'. It does nothing unless the list is in GridView mode, and every
        /// column is cast as GroupSortGridViewColumn.
        /// </summary>
        public void SaveListViewHeader()
        {
            GridView gv = LV_FILE.View as GridView;
            if (gv != null)
            {
                GridViewColumnCollection gvcc = gv.Columns;
                string visibleColumns = "";
                string widths = "";
                for (int i = 0, c = gvcc.Count; i < c; i++)
                {
                    GroupSortGridViewColumn gvcc1 = gvcc[i] as GroupSortGridViewColumn;
                    visibleColumns += gvcc1.SortPropertyName;
                    visibleColumns += ";";
                    
                    // An auto-sized column has a NaN Width, so its rendered ActualWidth is saved
                    // instead; for example an ActualWidth of 87.6 is saved as "88;".
                    widths += ((int)Math.Round(double.IsNaN(gvcc1.Width) ? gvcc1.ActualWidth : gvcc1.Width)).ToString();
                    widths += ";";
                }
                Global.SetVisibleColumns(visibleColumns, DIRTYPE.IMAGE);
                Global.SetVisibleColumnsWidth(widths,DIRTYPE.IMAGE);
            }
        }
        /// <summary>
        /// Detaches the control from the view model. Clearing DataContext also leaves the
        /// NoItemVisibility binding without a source, since that binding resolves against the
        /// DataContext.
        /// </summary>
        public void ClearBindins()
        {
            BindingOperations.ClearBinding(this, CloseBtnVisibilityProperty);
            LV_FILE.ItemsSource = null;
            this.DataContext = null;
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            Expander exp = sender as Expander;
            if (exp != null)
            {
                // Expanding again at once means folder groups can never stay collapsed.
                exp.IsExpanded = true;
            }
        }

        /// <summary>
        /// Acts only in icon layout: while the no-item indicator is visible the vertical scrollbar
        /// is hidden, otherwise it is set back to Auto.
        /// </summary>
        private static void OnNoItemVisibilityChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            if (dobj == null || !(dobj is ImageListView) || ((ImageListView)dobj).LV_FILE == null || !((ImageListView)dobj).IsIconView)
                return;
            // Uses the ScrollViewer found inside the list's visual tree; before the template is
            // applied none is found and the change is skipped.
            ScrollViewer scrollViewer = VisualTreeSearch.GetDescendantByType(((ImageListView)dobj).LV_FILE, typeof(ScrollViewer)) as ScrollViewer;
            if (scrollViewer == null)
                return;

            if ((Visibility)e.NewValue == Visibility.Visible)
            {
                scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            }
            else
            {
                scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
        }

        /// <summary>
        /// 處理標題列欄位寬度改變時，當小於元素本身的最小寬度時，用以保持元素本身的寬。
        /// </summary>
        private void LV_FILEColumn_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only headers whose column is a GridViewColumnControl are clamped to their MinWidth;
            // other columns can shrink freely.
            GridViewColumnHeader header = sender as GridViewColumnHeader;
            if (header != null)
            {
                // 如果為GridViewColumnControl，當小於元素本身的最寬時，用以保持元素本身的寬度。
                if (header.Column is GridViewColumnControl && (header.Column as GridViewColumnControl).MinWidth > header.ActualWidth)
                {
                    (header.Column as GridViewColumnControl).Width = (header.Column as GridViewColumnControl).MinWidth;
                }
            }
        }
    }
}
