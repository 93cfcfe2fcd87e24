/*
 * Shows a channel's podcast posts in a list view and keeps the selection, the header select-all
 * checkbox and the context menu's enabled items in step with each other. Commands, playback and
 * send-to-device actions are passed to the enclosing MainView. On load the control finds its
 * MainView ancestor, subscribes to that view's events and reuses or creates the Channel page's
 * ListViewManager. On unload it drops those subscriptions and re-arms Loaded. The selection flows
 * out to the DataContext through a OneWayToSource binding. Several handlers call _mainView
 * directly, so they rely on OnLoaded having found it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Controls.Primitives;
using CalleVex.Widget.PodCast.Controls;
using System.Collections.Generic;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.Widget.PodCast;
using System.ComponentModel.Design;
using CalleVex.Widget.PodCast.Model;
using CalleVex.Widget.PodCast.Commands;
using CalleVex.Common;
using System.Windows.Resources;
using System.Windows.Media.Effects;
namespace CalleVex.Widget.PodCast.View
{
    /// <summary>
    /// ChannelView.xaml 的互動邏輯
    /// </summary>
    public partial class ChannelView : UserControl, ICommandView
    {
        /// <summary>
        /// Read-only from code: the CLR wrapper has no setter, and the value arrives only through
        /// the binding to the DataContext's PodCastCommand made in the constructor. The default is
        /// null.
        /// </summary>
        public static readonly DependencyProperty PodCastCommandProperty =
            DependencyProperty.Register(
                "PodCastCommand",
                typeof(ICommand),
                typeof(ChannelView),
                new PropertyMetadata(null)
            );
        /// <summary>
        /// Bound OneWayToSource, so each SetValue made in the SelectionChanged handler pushes the
        /// list's SelectedItems to the DataContext's SelectedPodCastItems; the view never reads the
        /// value back.
        /// </summary>
        public static readonly DependencyProperty SelectedPodCastItemsProperty =
            DependencyProperty.Register("SelectedPodCastItems", typeof(IList), typeof(ChannelView), new PropertyMetadata());



        /// <summary>
        /// Sort helper for the list. It is stored in MainView's ListViewMng under PageType.Channel,
        /// so later loads of this view reuse the same instance instead of building a new one. It
        /// stays null if no MainView ancestor was found.
        /// </summary>
        private ListViewManager _listViewMng;
        /// <summary>
        /// True only while the SelectionChanged handler unchecks the header checkbox, so that
        /// OnAllPostUnchecked leaves the user's partial selection in place.
        /// </summary>
        private bool _isSelectionHold;
        /// <summary>
        /// Set in OnLoaded and cleared in OnUnloaded.
        /// </summary>
        private MainView _mainView;
        public ChannelView()
        {
            this.InitializeComponent();
            // The path string is resolved against the DataContext.
            SetBinding(PodCastCommandProperty, "PodCastCommand");
            // The binding path is the property's own name, so the DataContext must expose a
            // writable SelectedPodCastItems property.
            Binding binding = new Binding(SelectedPodCastItemsProperty.Name)
            {
                Mode = BindingMode.OneWayToSource
            };
            this.SetBinding(SelectedPodCastItemsProperty, binding);
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
            // These same handlers are attached again in OnLoaded, which removes each one before
            // adding it, so each stays attached once.
            ui_lsvPost.SelectionChanged += ui_lsvPost_SelectionChanged;
            ui_lsvPost.PreviewMouseLeftButtonDown += ui_lsvPost_PreviewMouseLeftButtonDown;
            ui_lsvPost.MouseRightButtonDown += ui_lsvPost_MouseRightButtonDown;
            ui_lsvPost.ContextMenuOpening += ui_lsvPost_ContextMenuOpening;
            this.PreviewKeyUp += ChannelView_PreviewKeyUp;
        }

        public ICommand PodCastCommand
        {
            get { return (ICommand)GetValue(PodCastCommandProperty); }
        }

        public IList SelectedPodCastItems
        {
            get { return (IList)GetValue(SelectedPodCastItemsProperty); }
            set { SetValue(SelectedPodCastItemsProperty, value); }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            ui_lsvPost.SelectionChanged -= ui_lsvPost_SelectionChanged;
            ui_lsvPost.PreviewMouseLeftButtonDown -= ui_lsvPost_PreviewMouseLeftButtonDown;
            ui_lsvPost.MouseRightButtonDown -= ui_lsvPost_MouseRightButtonDown;
            ui_lsvPost.ContextMenuOpening -= ui_lsvPost_ContextMenuOpening;
            this.PreviewKeyUp -= ChannelView_PreviewKeyUp;
            ((INotifyCollectionChanged)ui_lsvPost.Items).CollectionChanged -= ui_lsvPost_CollectionChanged;
            this.Loaded -= OnLoaded;
            // Re-arms Loaded so that when the control re-enters the tree, OnLoaded rebuilds the
            // subscriptions and the MainView link.
            this.Loaded += OnLoaded;
            if (_mainView != null)
            {
                // Removing a freshly built delegate works because delegate equality compares
                // target and method, not instance.
                _mainView.IsSelectAllEvent -= new MainView.IsSelectAll(OnChannelViewIsSelectAllCheckEvent);
                _mainView.SelectAllEvent -= new MainView.SelectAll(OnChannelViewSelectAllEvent);
                _mainView.BottomButtonClickEvent -= new MainView.BottomButtonClick(OnBottomButtonClickEventEvent);
                _mainView.ChannelSelectionChangedEvent -= new MainView.ChannelSelectionChanged(view_ChannelSelectionChangedEvent);
                _mainView.IsListHasItemsEvent -= new MainView.IsListHasItems(_mainView_IsListHasItemsEvent);
                _mainView = null;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded detaches itself until the next Unloaded, so the subscriptions below are made
            // once per load.
            this.Loaded -= OnLoaded;
            // Remove-then-add keeps one subscription per handler, both on the first load after the
            // constructor and on every reload.
            ui_lsvPost.SelectionChanged -= ui_lsvPost_SelectionChanged;
            ui_lsvPost.SelectionChanged += ui_lsvPost_SelectionChanged;
            ui_lsvPost.PreviewMouseLeftButtonDown -= ui_lsvPost_PreviewMouseLeftButtonDown;
            ui_lsvPost.PreviewMouseLeftButtonDown += ui_lsvPost_PreviewMouseLeftButtonDown;
            ui_lsvPost.MouseRightButtonDown -= ui_lsvPost_MouseRightButtonDown;
            ui_lsvPost.MouseRightButtonDown += ui_lsvPost_MouseRightButtonDown;
            ui_lsvPost.ContextMenuOpening -= ui_lsvPost_ContextMenuOpening;
            ui_lsvPost.ContextMenuOpening += ui_lsvPost_ContextMenuOpening;
            this.PreviewKeyUp -= ChannelView_PreviewKeyUp;
            this.PreviewKeyUp += ChannelView_PreviewKeyUp;
            ((INotifyCollectionChanged)ui_lsvPost.Items).CollectionChanged -= ui_lsvPost_CollectionChanged;
            ((INotifyCollectionChanged)ui_lsvPost.Items).CollectionChanged += ui_lsvPost_CollectionChanged;   
            // If no MainView ancestor exists, nothing below is wired, and _listViewMng keeps
            // whatever value it had.
            _mainView = VisualTreeSearch.FindParentControlOfType(this, typeof(MainView)) as MainView;
            if (_mainView != null)
            {
                _mainView.IsSelectAllEvent += new MainView.IsSelectAll(OnChannelViewIsSelectAllCheckEvent);
                _mainView.SelectAllEvent += new MainView.SelectAll(OnChannelViewSelectAllEvent);
                _mainView.BottomButtonClickEvent += new MainView.BottomButtonClick(OnBottomButtonClickEventEvent);
               
                // Reports the current item state once at load; after that,
                // ui_lsvPost_CollectionChanged reports each change.
                _mainView.CurrentItemCheck(ui_lsvPost.HasItems);
                _mainView.ChannelSelectionChangedEvent += new MainView.ChannelSelectionChanged(view_ChannelSelectionChangedEvent);
                _mainView.IsListHasItemsEvent += new MainView.IsListHasItems(_mainView_IsListHasItemsEvent);
                // The first load builds the manager with the date column and the two arrow header
                // templates from this control's resources. Later loads hand the existing manager
                // this new list instance and call SetChangedColumn on it.
                if (!_mainView.ListViewMng.ContainsKey(PageType.Channel))
                {
                    _listViewMng = new ListViewManager(ui_lsvPost, ListViewManager.ListViewType.ChannelView, "ui_cvcDate", this.Resources["HeaderTemplateArrowUp"] as DataTemplate, this.Resources["HeaderTemplateArrowDown"] as DataTemplate);
                    _mainView.ListViewMng.Add(PageType.Channel, _listViewMng);
                }
                else
                {
                    _listViewMng = _mainView.ListViewMng[PageType.Channel];
                    _listViewMng.ListViewControl = ui_lsvPost;
                    _listViewMng.SetChangedColumn();
                }
            }
        }

        /// <summary>
        /// The SelectAll command only checks the header checkbox; its Checked handler,
        /// OnAllPostChecked, then selects every item. Every other command goes to MainView with
        /// either the hovered item's DataContext or the whole list as the target.
        /// </summary>
        private void ContextCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ContextCommands.SelectAll)
            {
                HeaderCheckBoxSelection(true);
            }
            else
            {
                if (e.OriginalSource is btnImgHandler)
                {
                    //因為listView item上有按鈕會造成mouse focus button，所以要抓mouse 滑鼠真正的DataContext
                    _mainView.ContextCommand_Executed(this, (Mouse.DirectlyOver as FrameworkElement).DataContext, e);
                }
                else
                {
                    _mainView.ContextCommand_Executed(this, ui_lsvPost, e);
                }
                // When a delete leaves the list empty, the header is unchecked so it doesn't stay
                // checked with nothing left to select.
                if (e.Command == ContextCommands.DeletePostItem)
                {
                    if (ui_lsvPost.HasItems == false)
                        HeaderCheckBoxSelection(false);
                }
            }
        }
        /// <summary>
        /// Whether a context command is available is decided wholly by MainView, with the list as
        /// the target.
        /// </summary>
        private void ContextCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            _mainView.ContextCommand_CanExecute(ui_lsvPost, e);
        }

        /// <summary>
        /// Answers MainView's IsListHasItems query.
        /// </summary>
        bool _mainView_IsListHasItemsEvent()
        {
            return ui_lsvPost.HasItems;
        }

        /// <summary>
        /// A right-click whose original source is the ScrollViewer landed on empty space, so the
        /// selection is cleared first. Focus then moves to the list so routed commands and keys
        /// target it.
        /// </summary>
        private void ui_lsvPost_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is ScrollViewer)
            {
                ui_lsvPost.UnselectAll();
            }
            ui_lsvPost.Focus();
        }

        /// <summary>
        /// Sets each menu item's IsEnabled before the menu shows, based on where the click landed
        /// and on the clicked post's Status. Items are matched by their RoutedUICommand name, so
        /// every MenuItem in the menu is expected to carry a RoutedUICommand.
        /// </summary>
        private void ui_lsvPost_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Gives the menu MainView's DataContext the first time it opens, so bindings inside
            // the menu resolve against it.
            if ((sender as ListView).ContextMenu.DataContext == null)
            {
                (sender as ListView).ContextMenu.DataContext = _mainView.DataContext;
            }
            // The click landed on empty space, so only Select All is enabled.
            if (e.OriginalSource is ScrollViewer)
            {
                foreach (Control item in ui_lsvPost.ContextMenu.Items)
                {
                    if (item is MenuItem)
                    {
                        RoutedUICommand routedUICommand = (RoutedUICommand)((item as MenuItem).Command);
                        if (routedUICommand.Name == ContextCommands.SelectAll.Name)
                        {
                            item.IsEnabled = true;
                        }
                        else
                        {
                            item.IsEnabled = false;
                        }
                    }
                }
            }
            else
            {
                // Otherwise the clicked element's DataContext is taken as the post. If it is not a
                // PodCastPostItem, the menu keeps whatever enabled state it had last.
                PodCastPostItem _item = (e.OriginalSource as FrameworkElement).DataContext as PodCastPostItem;
                if (_item != null)
                {
                    PodCastPostItemStatus itemStatus = _item.Status;
                    // With more than one item selected, the clicked item's status is ignored:
                    // everything is enabled except Send To Device, which also needs entries in its
                    // submenu.
                    if (ui_lsvPost.SelectedItems.Count > 1)
                    {
                        foreach (Control item in ui_lsvPost.ContextMenu.Items)
                        {
                            if (item is MenuItem)
                            {
                                RoutedUICommand routedUICommand = (RoutedUICommand)((item as MenuItem).Command);
                                if (routedUICommand.Name == ContextCommands.SendToDeviceItems.Name)
                                {
                                    if ((item as MenuItem).Items.Count > 0)
                                    {
                                        item.IsEnabled = true;
                                    }
                                    else
                                    {
                                        item.IsEnabled = false;
                                    }
                                }
                                else
                                {
                                    item.IsEnabled = true;
                                }
                            }
                        }
                    }
                    else if (itemStatus == PodCastPostItemStatus.NotDownloaded)
                    {
                        // Not downloaded: Download is enabled only if the media URL is non-empty
                        // (an empty Url turns it off), Select All and Delete are enabled, and
                        // every other item is disabled.
                        foreach (Control item in ui_lsvPost.ContextMenu.Items)
                        {
                            if (item is MenuItem)
                            {
                                RoutedUICommand routedUICommand = (RoutedUICommand)((item as MenuItem).Command);
                                if (routedUICommand.Name == ContextCommands.Download.Name)
                                {
                                    if (_item.Media.Url != null && _item.Media.Url.Length > 0)
                                    {
                                        item.IsEnabled = true;
                                    }
                                    else
                                    {
                                        item.IsEnabled = false;
                                    }

                                }
                                else if (routedUICommand.Name == ContextCommands.SelectAll.Name || routedUICommand.Name == ContextCommands.DeletePostItem.Name)
                                {
                                    item.IsEnabled = true;
                                }
                                else
                                {
                                    item.IsEnabled = false;
                                }
                            }
                        }
                    }
                    else if (itemStatus == PodCastPostItemStatus.Downloading)
                    {
                        // While downloading, only Select All, Delete and Cancel Download are
                        // enabled.
                        foreach (Control item in ui_lsvPost.ContextMenu.Items)
                        {
                            if (item is MenuItem)
                            {
                                RoutedUICommand routedUICommand = (RoutedUICommand)((item as MenuItem).Command);
                                if (routedUICommand.Name == ContextCommands.SelectAll.Name || routedUICommand.Name == ContextCommands.DeletePostItem.Name || routedUICommand.Name == ContextCommands.CancelDownload.Name)
                                {
                                    item.IsEnabled = true;
                                }
                                else
                                {
                                    item.IsEnabled = false;
                                }
                            }
                        }
                    }
                    else if (itemStatus == PodCastPostItemStatus.Downloaded || itemStatus == PodCastPostItemStatus.New)
                    {
                        // Downloaded or New: Download and Cancel are disabled, Send To Device
                        // depends on its submenu count, and the rest are enabled. The Read and
                        // UnRead checks below then override that result.
                        foreach (Control item in ui_lsvPost.ContextMenu.Items)
                        {
                            if (item is MenuItem)
                            {
                                RoutedUICommand routedUICommand = (RoutedUICommand)((item as MenuItem).Command);
                                if (routedUICommand.Name == ContextCommands.Download.Name || routedUICommand.Name == ContextCommands.CancelDownload.Name)
                                {
                                    item.IsEnabled = false;
                                }
                                else if (routedUICommand.Name == ContextCommands.SendToDeviceItems.Name)
                                {
                                    if ((item as MenuItem).Items.Count > 0)
                                    {
                                        item.IsEnabled = true;
                                    }
                                    else
                                    {
                                        item.IsEnabled = false;
                                    }
                                }
                                else
                                {
                                    item.IsEnabled = true;
                                }
                                // This second check runs after the if-chain above and overrides
                                // its "else enabled" result. For a Downloaded post, Read is off
                                // and UnRead is on; for a New post, it is the other way around.
                                if (routedUICommand.Name == ContextCommands.ReadContents.Name)
                                {
                                    if (itemStatus == PodCastPostItemStatus.Downloaded)
                                    {
                                        item.IsEnabled = false;
                                    }
                                    else
                                    {
                                        item.IsEnabled = true;
                                    }
                                }
                                else if (routedUICommand.Name == ContextCommands.UnReadContents.Name)
                                {
                                    if (itemStatus == PodCastPostItemStatus.Downloaded)
                                    {
                                        item.IsEnabled = true;
                                    }
                                    else
                                    {
                                        item.IsEnabled = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles MainView's select-all request. Unselecting raises SelectionChanged, which
        /// unchecks the header itself, so only the true branch sets the header directly.
        /// </summary>
        void OnChannelViewSelectAllEvent(bool isSelect)
        {
            if (isSelect)
            {
                ui_lsvPost.SelectAll();
                ui_lsvPost.Focus();
                HeaderCheckBoxSelection(true);
            }
            else
            {
                ui_lsvPost.UnselectAll();
            }
        }

        /// <summary>
        /// Tells MainView whether there is anything to select.
        /// </summary>
        bool OnChannelViewIsSelectAllCheckEvent()
        {
            if (ui_lsvPost.Items.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Hands MainView the list's current SelectedItems when a bottom button is clicked.
        /// </summary>
        IList OnBottomButtonClickEventEvent()
        {
            return ui_lsvPost.SelectedItems;
        }

        /// <summary>
        /// Clicks whose original source is not a GridViewColumnHeader are ignored. Sorting uses the
        /// manager set up in OnLoaded.
        /// </summary>
        private void ui_lsvPostColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader gvch = e.OriginalSource as GridViewColumnHeader;
            if (gvch != null)
            {
                _listViewMng.ListViewSort(gvch);
            }
        }

        /// <summary>
        /// When MainView's channel selection changes while the Channel page is showing, the shared
        /// manager is pointed back at this list.
        /// </summary>
        void view_ChannelSelectionChangedEvent()
        {
            if (_mainView != null)
            {
                if (_mainView.PageType == PageType.Channel)
                {
                    _listViewMng.ListViewControl = ui_lsvPost;
                }
            }
        }

        /// <summary>
        /// The header checkbox mirrors the selection. With more than one item, it is checked only
        /// when every item is selected. For example, with 5 items and 3 selected it is unchecked,
        /// and all 3 stay selected. With zero or one item, it is checked exactly when something is
        /// selected.
        /// </summary>
        private void ui_lsvPost_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListView)
            {
                ListView listview = (ListView)sender;
                SetValue(ChannelView.SelectedPodCastItemsProperty, listview.SelectedItems);
                if (listview.Items.Count > 1)
                {
                    if (listview.Items.Count == listview.SelectedItems.Count)
                    {
                        HeaderCheckBoxSelection(true);
                    }
                    else
                    {
                        // Unchecking raises Unchecked at once, and OnAllPostUnchecked would then
                        // clear the selection. The flag held around this call stops that.
                        _isSelectionHold = true;
                        HeaderCheckBoxSelection(false);
                        _isSelectionHold = false;
                    }
                }
                else
                {
                    if (listview.SelectedItem == null)
                    {
                        HeaderCheckBoxSelection(false);
                    }
                    else
                    {
                        HeaderCheckBoxSelection(true);
                    }
                }
            }
        }

        /// <summary>
        /// Also reached whenever HeaderCheckBoxSelection(true) checks the header, which is how the
        /// SelectAll command and a full selection end up selecting everything.
        /// </summary>
        private void OnAllPostChecked(object sender, RoutedEventArgs e)
        {
            ui_lsvPost.SelectAll();
        }

        /// <summary>
        /// Clears the selection only when the user or another code path unchecks the header, not
        /// while SelectionChanged is holding the selection.
        /// </summary>
        private void OnAllPostUnchecked(object sender, RoutedEventArgs e)
        {
            if (_isSelectionHold == false)
            {
                ui_lsvPost.UnselectAll();
            }
        }

        /// <summary>
        /// Plays the double-clicked post unless the pointer is over a CheckBox, so toggling a row's
        /// checkbox doesn't start playback. A sender that is not a ListViewItem is ignored.
        /// </summary>
        private void ui_lsvPostItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!(e.MouseDevice.DirectlyOver is CheckBox))
            {
                ListViewItem lvItem = sender as ListViewItem;
                if (lvItem != null)
                {
                    _mainView.PlayPostItem(this, lvItem, null);
                }
            }
        }
        /// <summary>
        /// Enter plays the selected post only when exactly one item is selected.
        /// </summary>
        private void ChannelView_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (ui_lsvPost.SelectedItem != null && ui_lsvPost.SelectedItems.Count == 1)
            {
                if (e.Key == Key.Enter || e.Key == Key.Return)
                {
                    //只支援單選
                    ListViewItem lvItem = ui_lsvPost.ItemContainerGenerator.ContainerFromIndex(ui_lsvPost.SelectedIndex) as ListViewItem;
                    // The container lookup returns null when no container exists for that index,
                    // such as a virtualized row out of view; then nothing plays.
                    if (lvItem != null)
                    {
                        _mainView.PlayPostItem(this, lvItem, null);
                    }
                }
            }            
        }
        /// <summary>
        /// Finds the first CheckBox inside the ui_cvcCheckBox element's visual tree and sets it. If
        /// none exists yet, nothing happens. Because setting IsChecked fires Checked or Unchecked,
        /// this call also changes the list's selection.
        /// </summary>
        private void HeaderCheckBoxSelection(bool isSection)
        {
            CheckBox header = VisualTreeSearch.GetDescendantByType(ui_cvcCheckBox, typeof(CheckBox)) as CheckBox;
            if (header != null)
            {
                header.IsChecked = isSection;
            }
        }

        /// <summary>
        /// Each change to the list's items is reported to MainView. A Remove that leaves zero
        /// items, or any Reset, unchecks the header. Add and Replace leave the header unchanged.
        /// </summary>
        private void ui_lsvPost_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _mainView.CurrentItemCheck(ui_lsvPost.HasItems);
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        if ((sender as ItemCollection).Count == 0)
                        {
                            HeaderCheckBoxSelection(false);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    {
                        HeaderCheckBoxSelection(false);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Send To Device submenu entries carry a DeviceItemMgr as their DataContext. The current
        /// selection and that device are packed into SendToDeviceArgs for MainView.CallCommand.
        /// Clicks on anything else do nothing.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if ((item != null) && (item.DataContext != null) && (item.DataContext is DeviceItemMgr))
            {
                DeviceItemMgr menuAttachData = (DeviceItemMgr)item.DataContext;
                SendToDeviceArgs e2 = new SendToDeviceArgs(ui_lsvPost.SelectedItems, menuAttachData);
                _mainView.CallCommand(this, e2);
            }
        }

        /// <summary>
        /// Focusing on the preview pass, before any button in a row handles the press, keeps
        /// keyboard input and routed commands aimed at the list.
        /// </summary>
        private void ui_lsvPost_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ui_lsvPost.Focus();
        }


    }
}
