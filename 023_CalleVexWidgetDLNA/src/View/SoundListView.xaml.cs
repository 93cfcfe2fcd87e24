/*
 * Drives a list of sound media items whose source, commands and data context all come from the
 * shared ContentListViewModel singleton. The constructor initializes that singleton for sound and
 * points it back at this view through its static soundList field, then restores saved column
 * choices from Global. SaveListViewHeader writes those choices back in the same
 * semicolon-separated form. Click handlers swap the list between a plain list style and a card
 * style, show one arrow for the last clicked column header, and route group (Expander) header
 * menus and buttons to view-model calls that play, download or delete a folder's items, or change
 * the selection. Right-click handlers track a scroll bar's context menu through the
 * bSystemMenuOpen flag, and ClearBindins detaches the view from the view model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using CalleVex.Widget.DLNA.ViewModels;
using CalleVex.Widget.DLNA.Util;

using CalleVex.Media;
using CalleVex.Common;
using CalleVex.UI.Common;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// SoundListView.xaml 的交互逻辑
    /// </summary>
    public partial class SoundListView : UserControl
    {
        /// <summary>
        /// Closeボタンの表示/非表示を制御する
        /// </summary>
        public Visibility CloseBtnVisibility
        {
            // The value comes from the binding the constructor sets to the view model's
            // CloseBtnVisibility; a direct set here replaces that binding with a local value.
            get { return (Visibility)GetValue(CloseBtnVisibilityProperty); }
            set { SetValue(CloseBtnVisibilityProperty, value); }
        }

        /// <summary>
        /// No Itemメーセージの表示/非表示の状態を取得する
        /// </summary>
        public Visibility NoItemVisibility
        {
            // The wrapper has no setter; the constructor's binding to the DataContext's
            // NoItemVisibility supplies the value.
            get { return (Visibility)GetValue(NoItemVisibilityProperty); }
        }

        /// <summary>
        /// Registered without metadata, so until the binding supplies a value it holds
        /// Visibility.Visible, the enum's zero value.
        /// </summary>
        public static readonly DependencyProperty CloseBtnVisibilityProperty =
            DependencyProperty.Register("CloseBtnVisibility", typeof(Visibility), typeof(SoundListView));
        /// <summary>
        /// Every change of this property runs OnNoItemVisibilityChanged, which adjusts the list's
        /// vertical scroll bar in icon view.
        /// </summary>
        public static readonly DependencyProperty NoItemVisibilityProperty = DependencyProperty.Register("NoItemVisibility", typeof(Visibility), typeof(SoundListView), new PropertyMetadata(OnNoItemVisibilityChanged));

        #region ListView Mouse Right Button(MouseRightButton) MouseInput

        /// <summary>
        /// NoItemメーセージを表里一体にためのプロパティ
        /// </summary>
        private static void OnNoItemVisibilityChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            // The callback does nothing unless the owner is a SoundListView whose LV_FILE exists
            // and which is currently in icon view; in list view the scroll bar setting is left as
            // it is.
            if ( null == dobj ) return;
            if ( !(dobj is SoundListView) ) return;
            if ( null == (dobj as SoundListView).LV_FILE ) return;
            if ( !(dobj as SoundListView).IsIconView ) return;

            // Takes the ScrollViewer found under LV_FILE in the visual tree; it is absent until
            // the list's template has been applied, and then the change is skipped.
            ScrollViewer lsvScroll = CalleVex.Common.Util.VisualTreeSearch.GetDescendantByType((dobj as SoundListView).LV_FILE, typeof(ScrollViewer)) as ScrollViewer;
            if ( null == lsvScroll ) return;
            if ( (Visibility)e.NewValue == Visibility.Visible )
            {
                // Windowsの縦スクロールバーを表示しないように
                lsvScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            }
            else
            {
                // Windowsの縦スクロールバーを表示するように
                lsvScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
        }
        #endregion

#region
        /// <summary>
        /// Maps each column's Header object to the direction last shown for that column, so each
        /// column keeps its own toggle state across clicks on other columns.
        /// </summary>
        private Hashtable LastSortDrections;

        /// <summary>
        /// True from the moment a scroll bar's context menu opens until its Closed event fires;
        /// read by LV_FILE_PreviewMouseRightButtonUp.
        /// </summary>
        private bool bSystemMenuOpen = false;

        /// <summary>
        /// ListHeader_Click overwrites this with the clicked column's stored direction before
        /// flipping it, so after a click it holds the direction shown before that click.
        /// </summary>
        public ListSortDirection LastDirection
        {
            get
            {
                return this._lastDirection;
            }
            set
            {
                this._lastDirection = value;
            }
        }
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;


        /// <summary>
        /// Header whose column currently carries the arrow template; ListHeader_Click clears that
        /// template when a different header is clicked.
        /// </summary>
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
        private GridViewColumnHeader _lastHeaderClicked = null;

        #endregion

        public SoundListView()
        {
            this.InitializeComponent();

            // Created here, before any header click can reach ListHeader_Click, which reads and
            // writes it.
            this.LastSortDrections = new Hashtable();

            // Insert code required on object creation below this point.
            this.LV_FILE.ItemsSource = ContentListViewModel.Instance.RootElement.SubElement;

            ContentListViewModel viewModel = ContentListViewModel.Instance;
            // Stores this instance in the view model's static soundList field, so the view model
            // reaches the most recently created sound view.
            ContentListViewModel.soundList = this;

            // Prepares the shared view model for sound media before the command binding, data
            // context and header setup below use it.
            ContentListViewModel.Instance.InitViewModel(Global._enumMediaType.MediaSound);
            // Lets commands routed from inside this control be handled by the view model's
            // cb_CONTENTS_PLAY_DEVICE binding.
            this.CommandBindings.Add(ContentListViewModel.Instance.cb_CONTENTS_PLAY_DEVICE);
            this.DataContext = ContentListViewModel.Instance;

            // バインド
            Binding bindCloseBtn = new Binding("CloseBtnVisibility");
            // The source is set explicitly to the singleton rather than left to the DataContext.
            bindCloseBtn.Source = ContentListViewModel.Instance;
            SetBinding(CloseBtnVisibilityProperty, bindCloseBtn);
            // This binding resolves against the DataContext assigned above, so the property
            // follows the view model's NoItemVisibility and triggers OnNoItemVisibilityChanged.
            SetBinding(NoItemVisibilityProperty, "NoItemVisibility");

            //ミニ機能画面関連
            this.LV_FILE.ContextMenuOpening += new ContextMenuEventHandler(LV_FILE_ContextMenuOpening);
            // Right-button release is watched in the preview phase, so this handler runs before
            // the list's own handling of the same mouse-up.
            this.LV_FILE.PreviewMouseRightButtonUp += new MouseButtonEventHandler(LV_FILE_PreviewMouseRightButtonUp);

            // Runs last because it hands the restored columns to the view model initialized above.
            InitListViewHeader();
        }

        private void LV_FILE_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the element under the mouse pointer to the nearest ScrollBar;
            // right-clicks elsewhere in the list are left alone.
            ScrollBar receiveSB = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType(System.Windows.Input.Mouse.DirectlyOver as DependencyObject, typeof(ScrollBar)) as ScrollBar;
            if (receiveSB != null)
            {
                // Acts only after a scroll bar menu was opened through LV_FILE_ContextMenuOpening:
                // the menu is closed and the ContextMenu property is reassigned from the value
                // ContextMenuService holds for that scroll bar.
                if (bSystemMenuOpen && receiveSB.ContextMenu != null)
                {
                    receiveSB.ContextMenu.IsOpen = false;
                    receiveSB.ContextMenu = System.Windows.Controls.ContextMenuService.GetContextMenu(receiveSB);
                }
            }
        }

        private void LV_FILE_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Uses the same upward search from the element under the pointer as the mouse-up
            // handler.
            ScrollBar receiveSB = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType(System.Windows.Input.Mouse.DirectlyOver as DependencyObject, typeof(ScrollBar)) as ScrollBar;
            if (receiveSB != null)
            {
                // Marking the event handled stops any context menu from opening for a right-click
                // on a scroll bar that has no menu of its own.
                if (receiveSB.ContextMenu == null)
                {
                    e.Handled = true;
                    return;
                }
                // Sets the flag and subscribes to the menu's Closed event, which resets it.
                bSystemMenuOpen = true;
                receiveSB.ContextMenu.Closed += new RoutedEventHandler(ContextMenu_Closed);
            }
        }
        void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            bSystemMenuOpen = false;
        }

        #region ListView View

        /// <summary>
        /// Both view flags start false, so the first click on either view button applies its style;
        /// afterwards a click on the button for the view already shown does nothing.
        /// </summary>
        private bool m_bList = false;
        private bool IsListView
        {
            get => m_bList;
            set => m_bList = value;
        }

        private bool m_bIcon = false;
        private bool IsIconView
        {
            get => m_bIcon;
            set => m_bIcon = value;
        }

        private void ListView_Click(object sender, RoutedEventArgs e)
        {
            if (!IsListView)
            {
                // Falls back to the style the current style is based on, so the style in use must
                // have a BasedOn; the item container style and group panel come from resources
                // found through FindResource.
                LV_FILE.Style = LV_FILE.Style.BasedOn;
                LV_FILE.ItemContainerStyle = this.FindResource("ui_stlLviSelectedWithUnderline") as Style;
                // GroupStyle[0] must exist, so the list needs at least one group style defined.
                LV_FILE.GroupStyle[0].Panel = this.FindResource("ui_vspListView") as ItemsPanelTemplate;
                // Horizontal scrolling is allowed in list view, so wide columns can be scrolled
                // into view.
                System.Windows.Controls.ScrollViewer.SetHorizontalScrollBarVisibility(LV_FILE, System.Windows.Controls.ScrollBarVisibility.Auto);

                LV_FILE.Background = null;
                IsListView = true;
                IsIconView = false;
            }
        }

        private void IconView_Click(object sender, RoutedEventArgs e)
        {
            if (!IsIconView)
            {
                // Card view uses its own list style, item style and group panel from resources,
                // with a white background where list view clears it.
                LV_FILE.Style = this.FindResource("ui_lsvCardView") as Style;
                LV_FILE.ItemContainerStyle = this.FindResource("ui_lviCardView") as Style;
                LV_FILE.GroupStyle[0].Panel = this.FindResource("ui_wplListView") as ItemsPanelTemplate;
                // Disabling horizontal scrolling gives the card panel the viewport width instead
                // of unlimited width.
                System.Windows.Controls.ScrollViewer.SetHorizontalScrollBarVisibility(LV_FILE, System.Windows.Controls.ScrollBarVisibility.Disabled);

                LV_FILE.Background = Brushes.White;
                IsIconView = true;
                IsListView = false;
            }
        }
        #endregion

        #region ListView Header
        private void ListHeader_Click(object sender, RoutedEventArgs e)
        {
            // Clicks on GridView headers bubble here; OriginalSource is the header itself, and any
            // other source is ignored.
            GridViewColumnHeader currentHeader = e.OriginalSource as GridViewColumnHeader;
            ListSortDirection direction = ListSortDirection.Ascending;

            if (currentHeader != null)
            {
                // The padding header fills the space to the right of the last column and has no
                // column, so it is skipped.
                if (currentHeader.Role == GridViewColumnHeaderRole.Padding)
                {
                    return;
                }

                string sortPropertyName = currentHeader.Column.Header as string;
                if (sortPropertyName == null)
                {
                    sortPropertyName = (string)((GridViewColumnHeader)currentHeader.Column.Header).Content;
                }

                // A column seen for the first time is stored as Descending, so its first click
                // flips to Ascending. Example: the first click stores Descending, shows the up
                // arrow and records Ascending; a second click reads Ascending, shows the down
                // arrow and records Descending.
                if (!this.LastSortDrections.Contains(currentHeader.Column.Header))
                {
                    this.LastSortDrections.Add(currentHeader.Column.Header, ListSortDirection.Descending);
                }
                this._lastDirection = (ListSortDirection)this.LastSortDrections[currentHeader.Column.Header];
                if (this._lastDirection == ListSortDirection.Ascending)
                {
                    direction = ListSortDirection.Descending;
                }
                else
                {
                    direction = ListSortDirection.Ascending;
                }

                // The arrow templates are looked up in this control's own Resources only; a
                // missing key yields null and the header shows no arrow.
                if (direction == ListSortDirection.Ascending)
                {
                    currentHeader.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                }
                else
                {
                    currentHeader.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                }

                // Only one column shows an arrow: the previously clicked column loses its
                // template, but its direction stays in LastSortDrections for its next click.
                if (this._lastHeaderClicked != null && this._lastHeaderClicked != currentHeader)
                {
                    this._lastHeaderClicked.Column.HeaderTemplate = null;
                }

                this._lastHeaderClicked = currentHeader;
                // Records the new direction for this column's next click.
                this.LastSortDrections[currentHeader.Column.Header] = direction;
            }
        }
        #endregion

        #region Folder(Expander)

        private void Folder_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                // The sender is the DockPanel used as a group header; menu entries are addressed
                // by fixed positions 1, 3, 4 and 9, so the XAML menu order must keep them there.
                DockPanel holder = sender as DockPanel;
                if (holder != null)
                {
                    MenuItem miPlayTo = holder.ContextMenu.Items[1] as MenuItem;
                    // The view model fills both target menus with the current device list before
                    // the menu is shown.
                    ContentListViewModel.Instance.SetAddToDeviceList(miPlayTo);

                    MenuItem miDownloadTo = holder.ContextMenu.Items[3] as MenuItem;
                    ContentListViewModel.Instance.SetAddToDeviceList(miDownloadTo);

                    MenuItem miDownloadToThisDevice = holder.ContextMenu.Items[4] as MenuItem;
                    MenuItem miSelectTo = holder.ContextMenu.Items[9] as MenuItem;

                    // With no DmsUDN, the download-to and select entries are shown and the
                    // download-to-this-device entry is hidden; with a DmsUDN set, the reverse.
                    if (string.IsNullOrEmpty(ContentListViewModel.Instance.DmsUDN))
                    {
                        miDownloadTo.IsEnabled = true;
                        miDownloadTo.Visibility = Visibility.Visible;

                        miDownloadToThisDevice.IsEnabled = false;
                        miDownloadToThisDevice.Visibility = Visibility.Collapsed;

                        miSelectTo.IsEnabled = true;
                        miSelectTo.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        miDownloadTo.IsEnabled = false;
                        miDownloadTo.Visibility = Visibility.Collapsed;

                        miDownloadToThisDevice.IsEnabled = true;
                        miDownloadToThisDevice.Visibility = Visibility.Visible;

                        miSelectTo.IsEnabled = false;
                        miSelectTo.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing entry or a wrong cast, is only logged, and the
                // menu still opens.
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// 所有ファイルのダウンロードボタンを押す、Proxy
        /// </summary>
        private void DownloadToLocalDeviceClick(object sender, RoutedEventArgs e)
        {
            // Forwards to the view model without looking at the sender.
            ContentListViewModel.Instance.DownloadToLocalDeviceClick();
        }

        private void Play_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem currenMenuItem = sender as MenuItem;
                if (currenMenuItem != null)
                {
                    // The menu's PlacementTarget tells group menus from others: a DockPanel target
                    // means a group header.
                    ContextMenu currenContextMenu = currenMenuItem.Parent as ContextMenu;
                    if (currenContextMenu != null)
                    {
                        DockPanel holder = currenContextMenu.PlacementTarget as DockPanel;
                        if (holder != null)
                        {
                            // For a group header inside an Expander, the group is the Expander's
                            // CollectionViewGroup and only its first item is played; an empty
                            // group plays nothing.
                            Expander ep = holder.Parent as Expander;
                            if (ep != null)
                            {
                                CollectionViewGroup groups = ep.DataContext as CollectionViewGroup;
                                if (groups != null)
                                {
                                    if (groups.Items.Count > 0)
                                    {
                                        ContentListViewModel.Instance.PlayListItem(groups.Items[0] as MediaElement); 
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any other placement plays the list's SelectedItem, which is passed
                            // on even when nothing is selected.
                            MediaElement item = LV_FILE.SelectedItem as MediaElement;
                            ContentListViewModel.Instance.PlayListItem(item);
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

        private void FolderDelete_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same chain as the play handler, from menu item to ContextMenu to its
            // DockPanel target to the parent Expander; a break anywhere ends the handler silently.
            MenuItem selected = sender as MenuItem;
            if (selected != null)
            {
                ContextMenu parent = selected.Parent as ContextMenu;
                if (parent != null)
                {
                    DockPanel holder = parent.PlacementTarget as DockPanel;
                    if (holder != null)
                    {
                        Expander ep = holder.Parent as Expander;
                        if (ep != null)
                        {
                            // The Expander itself, not its group, is handed to the view model.
                            ContentListViewModel.Instance.DeleteFolder(ep);
                        }
                    }
                }
            }
        }

        private void SelectFolder_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem selected = sender as MenuItem;
            if (selected != null)
            {
                ContextMenu parent = selected.Parent as ContextMenu;
                if (parent != null)
                {
                    DockPanel holder = parent.PlacementTarget as DockPanel;
                    if (holder != null)
                    {
                        Expander ep = holder.Parent as Expander;
                        if (ep != null)
                        {
                            CollectionViewGroup item = ep.DataContext as CollectionViewGroup;
                            if (item != null)
                            {
                                // Adds each item of the group to the list's selection, leaving
                                // other selected items as they are.
                                foreach (MediaElement me in item.Items)
                                    LV_FILE.SelectedItems.Add(me);

                                // Enables the entry directly after this one in the same menu,
                                // which must exist and be a MenuItem.
                                int index = parent.Items.IndexOf(selected);
                                index = index + 1;
                                MenuItem miSelected = parent.Items[index] as MenuItem;
                                miSelected.IsEnabled = true;
                            }
                        }
                    }
                }
            }
        }

        private void UnSelectFolder_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem selected = sender as MenuItem;
            if (selected != null)
            {
                ContextMenu parent = selected.Parent as ContextMenu;
                if (parent != null)
                {
                    DockPanel holder = parent.PlacementTarget as DockPanel;
                    if (holder != null)
                    {
                        Expander ep = holder.Parent as Expander;
                        if (ep != null)
                        {
                            CollectionViewGroup item = ep.DataContext as CollectionViewGroup;
                            if (item != null)
                            {
                                // Removes only this group's items from the selection.
                                foreach (MediaElement me in item.Items)
                                    LV_FILE.SelectedItems.Remove(me);

                                // Disables the entry that was clicked; SelectFolder_MenuItem_Click
                                // enables whichever entry follows the select entry.
                                selected.IsEnabled = false;
                            }
                        }
                    }
                }
            }
        }

        private void ItemsPresenter_Unselected(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reached when an item under a group's ItemsPresenter is unselected; the header
                // DockPanel is found through the parent Expander's Header rather than through a
                // menu's PlacementTarget.
                ItemsPresenter ip = sender as ItemsPresenter;
                if (ip != null)
                {
                    Expander ep = ip.Parent as Expander;
                    if (ep != null)
                    {
                        DockPanel holder = ep.Header as DockPanel;
                        if (holder != null)
                        {
                            // The entry at fixed position 7 of that header's menu is disabled on
                            // any unselection in the group, even if other items of the group stay
                            // selected.
                            MenuItem miSelected = holder.ContextMenu.Items[7] as MenuItem;
                            if (miSelected != null)
                                miSelected.IsEnabled = false;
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

        private void Property_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // With several items selected, SelectedItem is the first of them; the info window is
            // shown only when the view model confirms the file exists.
            MediaElement receiveME = LV_FILE.SelectedItem as MediaElement;
            if (!ContentListViewModel.Instance.CheckFileExist(receiveME)) return;

            CalleVex.Widget.DLNA.Util.MediaPropertyHelper.Instance.ShowMediaInfo(receiveME);
        }
		

        #region [划懇﹚砛ㄑ︽]
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The close button sits directly in the header DockPanel of an Expander; the group
                // is deleted through the same view-model call the folder delete menu uses.
                Button b = sender as Button;
                if (b != null)
                {
                    DockPanel d = b.Parent as DockPanel;
                    if (d != null)
                    {
                        Expander ep = d.Parent as Expander;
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
        #endregion

        #region 简筳秆笲Group

        private void ui_btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text also raises TextChanged, which collapses the button again.
            ui_btnClear.Visibility = Visibility.Collapsed;
            TB_SERACH.Text = String.Empty;
        }

        private void TB_SERACH_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text made only of white space counts as empty, so the clear button stays hidden.
            ui_btnClear.Visibility = TB_SERACH.Text.Trim().Equals(String.Empty) ? Visibility.Collapsed : Visibility.Visible;
        }

        #endregion


        #region Header

        public void InitListViewHeader()
        {
            // widthArray stays null unless a saved column list and a saved width list both exist.
            int[] widthArray = null;
            string[] hearderArray = null;
            string widthStr = Global.GetVisibleColumnsWidth(DIRTYPE.SOUND);
            string titleStr = Global.GetVisibleColumns(DIRTYPE.SOUND);
            int itemCount;
            int i;
            MenuItem tempMenuItem;
            if (String.IsNullOrEmpty(titleStr))
            {
                // The first three CM_HEADER entries are not columns; each entry from index 3 on
                // must be a MenuItem whose Tag names a column. With nothing saved, every column
                // from the menu is used in menu order.
                itemCount = CM_HEADER.Items.Count - 3;
                hearderArray = new string[itemCount];
                for (i = 0; i < itemCount; i++)
                {
                    tempMenuItem = (CM_HEADER.Items[i + 3] as MenuItem);
                    hearderArray[i] = tempMenuItem.Tag as string;
                }
            }
            else
            {
                // A list written by SaveListViewHeader ends with ';', so the split gives a
                // trailing empty entry, e.g. "A;B;" gives A, B and an empty string; the array is
                // passed on as it is.
                string[] tempStr = titleStr.Split(';');
                hearderArray = tempStr;
                itemCount = CM_HEADER.Items.Count - 3;
                for (i = 0; i < itemCount; i++)
                {
                    tempMenuItem = (CM_HEADER.Items[i + 3] as MenuItem);
                    // Each column menu item ends up checked only when its Tag appears in the saved
                    // list.
                    tempMenuItem.IsChecked = false;
                    for (int j = 0; j < tempStr.Length; j++)
                    {
                        if (tempStr[j].Equals(tempMenuItem.Tag as string))
                        {
                            tempMenuItem.IsChecked = true;
                            break;
                        }
                    }
                }
                if (!String.IsNullOrEmpty(widthStr))
                {
                    var widthStrs = widthStr.Split(';');
                    widthArray = new int[(widthStrs.Length)];
                    for (i = 0; i < widthStrs.Length; i++)
                    {
                        // An entry that does not parse, including the trailing empty one, stays 0:
                        // "120;80;" gives 120, 80, 0.
                        int tmpW = 0;
                        if (int.TryParse((widthStrs[i]), out tmpW))
                        {
                            widthArray[i] = tmpW;
                        }
                    }
                }
            }
            // The view model builds the columns from these names and widths.
            ContentListViewModel.Instance.InitListViewHeader(hearderArray, widthArray, DIRTYPE.SOUND);
        }

        public void SaveListViewHeader()
        {
            // Only a GridView layout has columns to save; otherwise the stored values are left
            // unchanged.
            if (LV_FILE.View is GridView)
            {
                GridView gs = (GridView)LV_FILE.View;
                GridViewColumnCollection gcc = gs.Columns;
                int itemCount = gcc.Count;
                string hearderArray = "";
                string widthArray = "";
                for (int i = 0; i < itemCount; i++)
                {
                    // Every column must be a GroupSortGridViewColumn; its SortPropertyName is what
                    // InitListViewHeader later matches against menu Tags.
                    var res = gcc[i] as GroupSortGridViewColumn;
                    hearderArray += res.SortPropertyName;
                    hearderArray += ";";
                    // An automatic width (NaN) is saved as the rendered width, truncated to whole
                    // units, e.g. 87.6 becomes 87; each name and width is followed by ';'.
                    widthArray += ((int)(double.IsNaN(res.Width) ? res.ActualWidth : res.Width)).ToString();
                    widthArray += ";";
                }
                Global.SetVisibleColumns(hearderArray, DIRTYPE.SOUND);
                Global.SetVisibleColumnsWidth(widthArray, DIRTYPE.SOUND);
            }
        }

        public void ClearBindins()
        {
            // Clears the explicit CloseBtnVisibility binding; bindings that rely on the
            // DataContext, such as NoItemVisibility, lose their source when it is set to null
            // below.
            BindingOperations.ClearBinding(this, CloseBtnVisibilityProperty);
            LV_FILE.ItemsSource = null;
            this.DataContext = null;
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            // Re-expanding on every collapse keeps each group open, so groups cannot be folded
            // away.
            Expander currenExpander = sender as Expander;
            if (currenExpander != null)
            {
                currenExpander.IsExpanded = true;// when collapsed, set to true.
            }
        }

        #endregion

        private void LV_FILEColumn_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            GridViewColumnHeader Column = sender as GridViewColumnHeader;
            if (Column != null)
            {
                // Only GridViewColumnControl columns are held at their MinWidth: with MinWidth 60,
                // a header dragged to 40 makes the column width 60 again.
                if ((Column.Column is CalleVex.UI.Controls.GridViewColumnControl)
                    && (Column.Column as CalleVex.UI.Controls.GridViewColumnControl).MinWidth > Column.ActualWidth)
                {
                    ((GridViewColumn)(Column.Column as CalleVex.UI.Controls.GridViewColumnControl)).Width = (Column.Column as CalleVex.UI.Controls.GridViewColumnControl).MinWidth;
                }
            }
        }
    }
}
