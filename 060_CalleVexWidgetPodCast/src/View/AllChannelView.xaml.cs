/*
 * Code-behind for the list of all podcast channels: it wires the list's mouse, context-menu and
 * collection events and binds the view's command and selected item to its data context. Once
 * loaded, it finds the enclosing MainView and answers that view's callbacks for selecting all,
 * reading the selection and reporting whether the list has items. It also shares a per-page
 * ListViewManager through MainView, which handles column sorting. Unloaded releases every
 * subscription and re-arms Loaded, so a view that is removed and shown again wires itself afresh
 * each time.
 */
namespace CalleVex.Widget.PodCast.View
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Threading;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Events;
    using CalleVex.Widget.PodCast.Commands;
    using CalleVex.Widget.PodCast.Controls;
    using System.Reflection;

    public partial class AllChannelView : UserControl, ICommandView
    {
        //listview helper
        ListViewManager _listViewMng = null;
        /// <summary>
        /// Parent view found by walking up the visual tree on load and cleared on unload; most
        /// handlers below go through it.
        /// </summary>
        MainView _mainView = null;

        public AllChannelView()
        {
            InitializeComponent();
            // Binds the read-only PodCastCommand to the PodCastCommand property of the current
            // data context.
            this.SetBinding(PodCastCommandProperty, "PodCastCommand");
            // Makes the channel list a drag source whose data carries the "PodCastAllChannel"
            // format.
            ui_lsvChannels.SetValue(DragDropManager.DragSourceProperty, new ChannelListDragSourceAdvisor { SupportedFormat = "PodCastAllChannel" });

            // Loaded wiring runs on every load, because OnUnloaded adds OnLoaded back after it has
            // removed it.
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
            // These subscriptions repeat the ones made in OnLoaded; OnLoaded removes each handler
            // before adding it, so none of them ends up attached twice.
            ui_lsvChannels.ContextMenuOpening += ui_lsvChannels_ContextMenuOpening;
            ui_lsvChannels.PreviewMouseLeftButtonDown += this.ui_lsvChannels_PreviewMouseLeftButtonDown;
            ui_lsvChannels.MouseRightButtonDown += this.ui_lsvChannels_MouseRightButtonDown;
        }

        public ICommand PodCastCommand
        {
            get { return (ICommand)GetValue(PodCastCommandProperty); }
        }

        public static readonly DependencyProperty PodCastCommandProperty =
          DependencyProperty.Register("PodCastCommand", typeof(ICommand), typeof(AllChannelView), new PropertyMetadata(null));

        public LibraryAreaItem SelectedItem
        {
            get { return (LibraryAreaItem)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>ListItem double click event</summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(LibraryAreaItem), typeof(AllChannelView));

        /// <summary>
        /// Undoes the wiring done in OnLoaded so MainView's events no longer reach a view that is
        /// out of the tree.
        /// </summary>
        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (null != _mainView)
            {
                _mainView.IsSelectAllEvent -= OnAllChannelViewIsSelectAllCheckEvent;
                _mainView.SelectAllEvent -= OnAllChannelViewSelectAllEvent;
                _mainView.BottomButtonClickEvent -= OnBottomButtonClickEventEvent;
                _mainView.ChannelSelectionChangedEvent -= view_ChannelSelectionChangedEvent;
                _mainView.IsListHasItemsEvent -= _mainView_IsListHasItemsEvent;
                // Clearing the reference makes the next OnLoaded search the visual tree again, in
                // case the view is placed under a different parent.
                _mainView = null;
            }

            ui_lsvChannels.ContextMenuOpening -= ui_lsvChannels_ContextMenuOpening;
            ui_lsvChannels.PreviewMouseLeftButtonDown -= this.ui_lsvChannels_PreviewMouseLeftButtonDown;
            ui_lsvChannels.MouseRightButtonDown -= this.ui_lsvChannels_MouseRightButtonDown;
            ((INotifyCollectionChanged)ui_lsvChannels.Items).CollectionChanged -= ui_lsvChannels_CollectionChanged;
            // Removing before adding leaves exactly one Loaded subscription, so the next time the
            // view is loaded OnLoaded runs and restores what was released here.
            this.Loaded -= OnLoaded;
            this.Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Detached until the next Unloaded, so the wiring below runs once per load.
            this.Loaded -= OnLoaded;
            // Each handler is removed before it is added, so whether it was attached by the
            // constructor or by an earlier load, it runs once per event.
            ui_lsvChannels.ContextMenuOpening -= ui_lsvChannels_ContextMenuOpening;
            ui_lsvChannels.ContextMenuOpening += ui_lsvChannels_ContextMenuOpening;
            ui_lsvChannels.PreviewMouseLeftButtonDown -= this.ui_lsvChannels_PreviewMouseLeftButtonDown;
            ui_lsvChannels.PreviewMouseLeftButtonDown += this.ui_lsvChannels_PreviewMouseLeftButtonDown;
            ui_lsvChannels.MouseRightButtonDown -= this.ui_lsvChannels_MouseRightButtonDown;
            ui_lsvChannels.MouseRightButtonDown += this.ui_lsvChannels_MouseRightButtonDown;

            ui_lsvChannels.Focus();
            // OneWayToSource pushes SelectedItem, set on double click, into the data context's
            // SelectedItem without reading it back.
            this.SetBinding(AllChannelView.SelectedItemProperty, new System.Windows.Data.Binding("SelectedItem") { Mode = System.Windows.Data.BindingMode.OneWayToSource });
            ((INotifyCollectionChanged)ui_lsvChannels.Items).CollectionChanged -= ui_lsvChannels_CollectionChanged;
            ((INotifyCollectionChanged)ui_lsvChannels.Items).CollectionChanged += ui_lsvChannels_CollectionChanged;

            if (_mainView == null)
            {
                _mainView = VisualTreeSearch.FindParentControlOfType(this, typeof(MainView)) as MainView;
            }


            if (_mainView != null)
            {
                _mainView.IsSelectAllEvent += OnAllChannelViewIsSelectAllCheckEvent;
                _mainView.SelectAllEvent += OnAllChannelViewSelectAllEvent;
                _mainView.BottomButtonClickEvent += OnBottomButtonClickEventEvent;
                // Reports the list's initial empty or non-empty state to MainView; afterwards only
                // a removal that empties the list is reported, from the collection-changed
                // handler.
                _mainView.CurrentItemCheck(ui_lsvChannels.HasItems);
                _mainView.ChannelSelectionChangedEvent += new MainView.ChannelSelectionChanged(view_ChannelSelectionChangedEvent);
                _mainView.IsListHasItemsEvent += _mainView_IsListHasItemsEvent;
                
                // One ListViewManager per page type is kept in MainView's dictionary. The first
                // load creates it with the group-name column and the arrow header templates, and
                // later loads reuse it and point it at this view's current list control.
                if (!_mainView.ListViewMng.ContainsKey(PageType.AllChannel))
                {
                    _listViewMng = new ListViewManager(this.ui_lsvChannels, ListViewManager.ListViewType.AllChannelView, "ui_gvcGroupName",
                                                        this.Resources["HeaderTemplateArrowUp"] as DataTemplate,
                                                        this.Resources["HeaderTemplateArrowDown"] as DataTemplate);
                    _mainView.ListViewMng.Add(PageType.AllChannel, _listViewMng);
                }
                else
                {
                    _listViewMng = _mainView.ListViewMng[PageType.AllChannel];
                    _listViewMng.ListViewControl = ui_lsvChannels;
                }
            }
            ui_lsvChannels.Measure(new Size(0, 0));
        }


        /// <summary>
        /// SelectAll is handled here; every other context command goes to MainView together with
        /// this list, so its selection is the target.
        /// </summary>
        void ContextCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ContextCommands.SelectAll)
            {
                SelectAllChannel();
                return;
            }

            _mainView.ContextCommand_Executed(this, this.ui_lsvChannels, e);
        }

        void ContextCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            _mainView.ContextCommand_CanExecute(this.ui_lsvChannels, e);
        }

        /// <summary>
        /// Answers MainView's query of whether this page's list has any rows.
        /// </summary>
        bool _mainView_IsListHasItemsEvent()
        {
            return ui_lsvChannels.HasItems;
        }

        /// <summary>
        /// A right click on the empty tile panel, rather than on an item, clears the selection
        /// before the menu opens; the opening handler then treats the click as one on empty space.
        /// </summary>
        private void ui_lsvChannels_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is VirtualizingTilePanel)
            {
                ui_lsvChannels.UnselectAll();
            }
            ui_lsvChannels.Focus();
        }

        /// <summary>
        /// Sets each context-menu entry's enabled state and visibility from what was clicked and
        /// how many channels are selected.
        /// </summary>
        void ui_lsvChannels_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The menu's DataContext is filled from MainView only when it is still empty, so its
            // bindings see MainView's data.
            if ((sender as ListView).ContextMenu.DataContext == null)
            {
                (sender as ListView).ContextMenu.DataContext = _mainView.DataContext;
            }

            // Clicking empty space enables only Select All, and it shows Subscribe in place of
            // Cancel Subscription.
            if (e.OriginalSource is VirtualizingTilePanel)
            {
                foreach (Control item in this.ui_lsvChannels.ContextMenu.Items)
                {
                    if (item is MenuItem)
                    {
                        RoutedUICommand command = (item as MenuItem).Command as RoutedUICommand;

                        if (command.Name == ContextCommands.SelectAll.Name)
                        {
                            item.IsEnabled = true;
                        }
                        else
                        {
                            item.IsEnabled = false;
                        }

                        if (command.Name == ContextCommands.CancelSubscriptionChannel.Name)
                            item.Visibility = Visibility.Collapsed;

                        else if (command.Name == ContextCommands.SubscriptionChannel.Name)
                            item.Visibility = Visibility.Visible;
                    }
                }
            }
            else if ((e.OriginalSource as FrameworkElement).DataContext.ToString().Contains("PodCastChannelInfo"))
            {
                PodCastChannelInfo channel = (e.OriginalSource as FrameworkElement).DataContext as PodCastChannelInfo;
                // With more than one channel selected, Send to Device, Burn CD and Channel Info
                // are disabled, all other entries are enabled, and Cancel Subscription is shown in
                // place of Subscribe; the clicked channel's own state is not checked.
                if (ui_lsvChannels.SelectedItems.Count > 1)
                {
                    foreach (Control item in this.ui_lsvChannels.ContextMenu.Items)
                    {
                        if (item is MenuItem)
                        {
                            RoutedUICommand command = (item as MenuItem).Command as RoutedUICommand;

                            if (command.Name == ContextCommands.SendToDeviceItems.Name ||
                               command.Name == ContextCommands.BurnCDItems.Name ||
                               command.Name == ContextCommands.ChannelInfoChannel.Name)
                            {
                                item.IsEnabled = false;
                            }
                            else
                            {
                                item.IsEnabled = true;
                            }
                            if (command.Name == ContextCommands.CancelSubscriptionChannel.Name)
                                item.Visibility = Visibility.Visible;

                            else if (command.Name == ContextCommands.SubscriptionChannel.Name)
                                item.Visibility = Visibility.Collapsed;
                        }
                    }
                }
                else if (channel != null && channel.InUpdateProcess)
                {
                    foreach (Control item in this.ui_lsvChannels.ContextMenu.Items)
                    {
                        if (item is MenuItem)
                        {
                            RoutedUICommand command = (item as MenuItem).Command as RoutedUICommand;

                            if (command.Name == ContextCommands.UpdateChannel.Name)
                            {
                                item.IsEnabled = false;
                            }
                            else if (command.Name == ContextCommands.SendToDeviceItems.Name)
                            {
                                // Send to Device is enabled only when its submenu holds at least
                                // one device entry.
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

                            // Only one of Subscribe and Cancel Subscription is visible, chosen by
                            // the channel's SubscriptChannel flag: subscribed channels show Cancel
                            // Subscription.
                            if (command.Name == ContextCommands.CancelSubscriptionChannel.Name)
                            {
                                if (channel.SubscriptChannel)
                                    item.Visibility = Visibility.Visible;
                                else
                                    item.Visibility = Visibility.Collapsed;
                            }
                            else if (command.Name == ContextCommands.SubscriptionChannel.Name)
                            {
                                if (!channel.SubscriptChannel)
                                    item.Visibility = Visibility.Visible;
                                else
                                    item.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                }
                else
                {
                    foreach (Control item in this.ui_lsvChannels.ContextMenu.Items)
                    {
                        if (item is MenuItem)
                        {
                            RoutedUICommand command = (item as MenuItem).Command as RoutedUICommand;

                            if (command.Name == ContextCommands.SendToDeviceItems.Name)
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

                            if (command.Name == ContextCommands.CancelSubscriptionChannel.Name)
                            {
                                if (channel.SubscriptChannel)
                                    item.Visibility = Visibility.Visible;
                                else
                                    item.Visibility = Visibility.Collapsed;
                            }
                            else if (command.Name == ContextCommands.SubscriptionChannel.Name)
                            {
                                if (!channel.SubscriptChannel)
                                    item.Visibility = Visibility.Visible;
                                else
                                    item.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                }
            }
            else
            {
                (sender as ListView).ContextMenu.IsOpen = false;
                // If the source is neither the tile panel nor a channel item, the menu is closed
                // and the event is marked handled, so nothing is shown.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns the list's SelectedItems collection, not a copy, so MainView sees later
        /// selection changes through it.
        /// </summary>
        IList OnBottomButtonClickEventEvent()
        {
            return this.ui_lsvChannels.SelectedItems;
        }

        void OnAllChannelViewSelectAllEvent(bool isSelect)
        {
            if (isSelect)
            {
                ui_lsvChannels.SelectAll();
                ui_lsvChannels.Focus();
            }
            else
            {
                ui_lsvChannels.UnselectAll();
            }
        }

        /// <summary>
        /// True whenever the list has at least one item, whether or not any are selected.
        /// </summary>
        bool OnAllChannelViewIsSelectAllCheckEvent()
        {
            if (this.ui_lsvChannels.Items.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces MainView's drag-source fields with this list's current selection. Any exception
        /// is logged and swallowed so a mouse press never fails.
        /// </summary>
        private void AllChannels_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (null != _mainView)
                {
                    _mainView._dragSource = null;
                    _mainView._channelDragSource = null;
                    _mainView._channelDragSource = ui_lsvChannels.SelectedItems;
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[AllChannels_PreviewMouseLeftButtonDown] Failed : " + ex.Message);
            }
        }

        private void ui_lsvChannels_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Compares the state of the button that changed with the left button's state
                // before acting.
                if (e.ButtonState == e.LeftButton)
                {
                    ListView listViewControl = sender as ListView;
                    if (listViewControl == null)
                        return;

                    // Finds the row under the pointer by hit test; a double click on empty space
                    // finds none and leaves SelectedItem as it was.
                    ListViewItem selectedListView = VisualTreeSearch.TryFindFromPoint<ListViewItem>(listViewControl,
                                                                                            e.GetPosition(listViewControl));
                    if (selectedListView == null)
                        return;

                    // Anything that is not a LibraryAreaItem becomes null; via the OneWayToSource
                    // binding the value reaches the data context.
                    SelectedItem = selectedListView.Content as LibraryAreaItem;
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[ui_lsvChannels_MouseDoubleClick] Failed : " + ex.Message);
            }
        }

        /// <summary>
        /// Submenu entries under Send to Device carry a DeviceItemMgr as their DataContext.
        /// Clicking one sends all selected channels to that device through MainView.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                if (mi.DataContext != null && mi.DataContext is DeviceItemMgr)
                {
                    DeviceItemMgr deviceItem = (DeviceItemMgr)mi.DataContext;
                    var args = new SendToDeviceArgs(this.ui_lsvChannels.SelectedItems, deviceItem);
                    _mainView.CallCommand(this, args);
                }
            }
        }

        private void ui_btnPopupGuide_Click(object sender, RoutedEventArgs e)
        {
            // Dispatcher.Invoke blocks this handler until the event has been raised on the
            // application dispatcher.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                PopupEasyGuideArgs args = new PopupEasyGuideArgs();
                // The widget is identified to the event agent by the simple name of the assembly
                // that defines this view's type.
                args.WidgetNamespace = Assembly.GetAssembly(this.GetType()).GetName().Name;
                args.EventName = WidgetEventName.ShowEasyGuide;
                args.Destination = WidgetEventDestination.ThisWidget;
                WidgetEventAgent.CallEvent(this, args);
            }));
        }

        private void ui_lsvChannels_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ui_lsvChannels.Focus();
        }

        private void SelectAllChannel()
        {
            ui_lsvChannels.SelectAll();
        }

        /// <summary>
        /// Only a removal that leaves the list empty is reported, so MainView can update for an
        /// empty page; additions are not reported here.
        /// </summary>
        void ui_lsvChannels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove && !this.ui_lsvChannels.HasItems)
            {
                _mainView.CurrentItemCheck(this.ui_lsvChannels.HasItems);
            }
        }

        /// <summary>
        /// Clicks that bubble up from something other than a column header are ignored; a header
        /// click is passed to the shared manager, which sorts the list.
        /// </summary>
        private void ui_lsvChannelsGridViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;

            if (null != header)
            {
                _listViewMng.ListViewSort(header);
            }
        }

        /// <summary>
        /// When MainView switches to the all-channels page, the shared ListViewManager is pointed
        /// back at this view's list, because another page may have retargeted it.
        /// </summary>
        void view_ChannelSelectionChangedEvent()
        {
            if (null != _mainView && _mainView.PageType == PageType.AllChannel)
            {
                _listViewMng.ListViewControl = this.ui_lsvChannels;
            }
        }
    }
}
