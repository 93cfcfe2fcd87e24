/*
 * Code-behind for a list of podcast posts that works together with an enclosing MainView. On load
 * it finds the MainView ancestor and subscribes to its events. It also shares a sorting
 * ListViewManager with it, stored under PageType.DownloadContents. On unload it removes those
 * subscriptions and drops the reference. Selection in ui_lsvPosts and a checkbox in the column
 * header are kept in step in both directions. Execution of commands, playback and sending to
 * devices is handed to MainView. This control itself enables context-menu entries based on where
 * the click landed and the clicked post's Status.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using CalleVex.Widget.PodCast.Commands;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.Widget.PodCast.Controls;
using CalleVex.Common;

namespace CalleVex.Widget.PodCast.View
{
    /// <summary>
    /// DownloadBox.xaml の相互作用ロジック
    /// </summary>
    public partial class DownloadBox : UserControl, ICommandView
    {
        #region Fields

        /// <summary>
        /// Sorting helper shared through MainView.ListViewMng. It is assigned only in OnLoaded, and
        /// only when a MainView ancestor is found.
        /// </summary>
        private ListViewManager _listViewMng;
        /// <summary>
        /// True only while OnPostSelectionChanged unchecks the header box, so that
        /// OnAllPostUnchecked leaves the current partial selection alone.
        /// </summary>
        private bool _isSelectionHold;
        /// <summary>
        /// Found in the visual tree in OnLoaded and cleared in OnUnloaded. It is null while the
        /// control is not loaded under a MainView.
        /// </summary>
        private MainView _mainView;

        #endregion

        #region Construct/Destruct
        public DownloadBox()
        {
           InitializeComponent();

           // Binds the dependency property to a PodCastCommand property on the DataContext, so the
           // command comes from whatever object is assigned as DataContext.
           SetBinding(PodCastCommandProperty, "PodCastCommand");
           // OnLoaded removes itself after running. OnUnloaded adds it back, so each later load
           // repeats the setup.
           this.Loaded += OnLoaded;
           this.Unloaded += OnUnloaded;

            //item select
           ui_lsvPosts.SelectionChanged += OnPostSelectionChanged;
           ui_lsvPosts.PreviewMouseLeftButtonDown += ui_lsvPosts_PreviewMouseLeftButtonDown;
           ui_lsvPosts.MouseRightButtonDown += ui_lsvPosts_MouseRightButtonDown;
           ui_lsvPosts.ContextMenuOpening += ui_lsvPosts_ContextMenuOpening;

        }
        #endregion

        #region Properties

        /// <summary>
        /// Registered without a default value. The CLR wrapper only reads it, and the value comes
        /// from the binding set in the constructor.
        /// </summary>
        public static readonly DependencyProperty PodCastCommandProperty =
          DependencyProperty.Register("PodCastCommand", typeof(ICommand), typeof(DownloadBox));

        public ICommand PodCastCommand
        {
            get { return (ICommand)GetValue(PodCastCommandProperty); }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Control Loaded Event
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= OnLoaded;

            //item select
            ui_lsvPosts.SelectionChanged -= OnPostSelectionChanged;
            // Each handler is removed before it is added, so the subscriptions made in the
            // constructor are not doubled on the first load or on reloads.
            ui_lsvPosts.SelectionChanged += OnPostSelectionChanged;
            ui_lsvPosts.PreviewMouseLeftButtonDown -= ui_lsvPosts_PreviewMouseLeftButtonDown;
            ui_lsvPosts.PreviewMouseLeftButtonDown += ui_lsvPosts_PreviewMouseLeftButtonDown;
            ui_lsvPosts.MouseRightButtonDown -= ui_lsvPosts_MouseRightButtonDown;
            ui_lsvPosts.MouseRightButtonDown += ui_lsvPosts_MouseRightButtonDown;
            ui_lsvPosts.ContextMenuOpening -= ui_lsvPosts_ContextMenuOpening;
            ui_lsvPosts.ContextMenuOpening += ui_lsvPosts_ContextMenuOpening;

            ((INotifyCollectionChanged)ui_lsvPosts.Items).CollectionChanged += ui_lsvPosts_CollectionChanged;

            // Nothing below runs when no MainView ancestor exists, which leaves _mainView and
            // _listViewMng null.
            if ((_mainView = VisualTreeSearch.FindParentControlOfType(this, typeof(MainView)) as MainView) != null)
            {
                _mainView.BottomButtonClickEvent += OnBottomButtonClickEventEvent;
                _mainView.SelectAllEvent += OnDownloadViewSelectAllEvent;

                // Tells MainView at once whether the list has items. ui_lsvPosts_CollectionChanged
                // keeps it informed afterwards.
                _mainView.CurrentItemCheck(ui_lsvPosts.HasItems);

                _mainView.ChannelSelectionChangedEvent += view_ChannelSelectionChangedEvent;

                _mainView.IsListHasItemsEvent += _mainView_IsListHasItemsEvent;

                // The manager is created once per MainView for the download page and reused on
                // later loads. When reused, it is pointed at this control's list and
                // SetChangedColumn is called.
                if (!_mainView.ListViewMng.ContainsKey(PageType.DownloadContents))
                {
                    // A new manager starts with the ui_cvcDate column and takes its up-arrow and
                    // down-arrow header templates from this control's resources.
                    _listViewMng = new ListViewManager(ui_lsvPosts, ListViewManager.ListViewType.DownloadBox, "ui_cvcDate", Resources["HeaderTemplateArrowUp"] as DataTemplate, Resources["HeaderTemplateArrowDown"] as DataTemplate);
                    _mainView.ListViewMng.Add(PageType.DownloadContents, _listViewMng);
                }
                else
                {
                    _listViewMng = _mainView.ListViewMng[PageType.DownloadContents];
                    _listViewMng.ListViewControl = ui_lsvPosts;
                    _listViewMng.SetChangedColumn();
                }
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            //item select
            ui_lsvPosts.SelectionChanged -= OnPostSelectionChanged;
            ui_lsvPosts.PreviewMouseLeftButtonDown -= ui_lsvPosts_PreviewMouseLeftButtonDown;
            ui_lsvPosts.MouseRightButtonDown -= ui_lsvPosts_MouseRightButtonDown;
            ui_lsvPosts.ContextMenuOpening -= ui_lsvPosts_ContextMenuOpening;

            ((INotifyCollectionChanged)ui_lsvPosts.Items).CollectionChanged -= ui_lsvPosts_CollectionChanged;
            this.Loaded -= OnLoaded;
            // Removed first and then added, so exactly one Loaded handler is attached, ready for
            // the next load.
            this.Loaded += OnLoaded;
            if (_mainView != null)
            {
                _mainView.BottomButtonClickEvent -= OnBottomButtonClickEventEvent;
                _mainView.SelectAllEvent -= OnDownloadViewSelectAllEvent;

                _mainView.ChannelSelectionChangedEvent -= view_ChannelSelectionChangedEvent;

                _mainView.IsListHasItemsEvent -= _mainView_IsListHasItemsEvent;

                // Clearing the reference after unsubscribing means MainView events no longer reach
                // this control and no stale MainView is used on the next load.
                _mainView = null;
            }
        }

        private void ContextCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Select All is handled here by checking the header checkbox. Every other command goes
            // to MainView together with this list, and after a delete that leaves the list empty
            // the header box is also cleared.
            if (e.Command.Equals(ContextCommands.SelectAll))
            {
                this.HeaderCheckBoxSelection(true);
            }
            else
            {
                _mainView.ContextCommand_Executed(this, ui_lsvPosts, e);
                if (e.Command.Equals(ContextCommands.DeletePostItem))
                {
                    if (!ui_lsvPosts.HasItems) this.HeaderCheckBoxSelection(false);
                }
            }
        }

        private void ContextCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Whether a context command can run is decided entirely by MainView for this list.
            _mainView.ContextCommand_CanExecute(ui_lsvPosts, e);
        }

        // MainView Method

        private bool _mainView_IsListHasItemsEvent()
        {
            // Answers MainView's IsListHasItemsEvent query with the list's current state.
            return ui_lsvPosts.HasItems;
        }

        private void OnDownloadViewSelectAllEvent(bool isSelect)
        {
            // Selecting all also focuses the list and checks the header box. Deselecting only
            // clears the selection, and the header then follows through OnPostSelectionChanged.
            if (isSelect)
            {
                this.ui_lsvPosts.SelectAll();
                this.ui_lsvPosts.Focus();
                HeaderCheckBoxSelection(true);
            }
            else
            {
                this.ui_lsvPosts.UnselectAll();
            }
        }

        private void ui_lsvPosts_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right-click on empty space, where the ScrollViewer itself is the source rather
            // than an item, clears the selection. The list takes focus in both cases.
            if (e.OriginalSource is ScrollViewer)
                ui_lsvPosts.UnselectAll();
            ui_lsvPosts.Focus();
        }

        private void ui_lsvPosts_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // If the context menu has no DataContext of its own when it opens, it gets MainView's
            // DataContext.
            if ((sender as ListView).ContextMenu.DataContext == null)
                (sender as ListView).ContextMenu.DataContext = _mainView.DataContext;

            // Menu opened on empty space: only the Select All entry stays enabled and every other
            // MenuItem is disabled.
            if (e.OriginalSource is ScrollViewer)
            {
                foreach (var it in ui_lsvPosts.ContextMenu.Items)
                {
                    if (it is MenuItem)
                    {
                        var routedUICommand = (it as MenuItem).Command as RoutedUICommand;
                        // Entries are matched by the Name of their RoutedUICommand.
                        if (routedUICommand.Name == ContextCommands.SelectAll.Name)
                        {
                            (it as Control).IsEnabled = true;
                        }
                        else
                        {
                            (it as Control).IsEnabled = false;
                        }
                    }
                }
            }
            else
            {
                var flEle = e.OriginalSource as FrameworkElement;
                var item = flEle.DataContext as PodCastPostItem;

                // For a New item, Read is enabled and Unread is disabled; a Downloaded item gets
                // the reverse. Any other status, or no post under the cursor, falls to the else
                // branch, where every entry except Send to device is enabled.
                if (item != null &&
                    (item.Status == PodCastPostItemStatus.Downloaded
                    || item.Status == PodCastPostItemStatus.New))
                {
                    var itemStatus = item.Status;
                    foreach (var it in ui_lsvPosts.ContextMenu.Items)
                    {
                        if (it is MenuItem)
                        {
                            var cmd = (it as MenuItem).Command as RoutedUICommand;
                            if (cmd.Name == ContextCommands.ReadContents.Name)
                            {
                                if (itemStatus == PodCastPostItemStatus.Downloaded)
                                {
                                    (it as Control).IsEnabled = false;
                                }
                                else
                                {
                                    (it as Control).IsEnabled = true;
                                }
                            }
                            else if (cmd.Name == ContextCommands.UnReadContents.Name)
                            {
                                if (itemStatus == PodCastPostItemStatus.Downloaded)
                                {
                                    (it as Control).IsEnabled = true;
                                }
                                else
                                {
                                    (it as Control).IsEnabled = false;
                                }
                            }
                            else if (cmd.Name == ContextCommands.SendToDeviceItems.Name)
                            {
                                // Send to device is enabled only when its submenu holds at least
                                // one device entry.
                                if ((it as MenuItem).Items.Count > 0)
                                {
                                    (it as Control).IsEnabled = true;
                                }
                                else
                                {
                                    (it as Control).IsEnabled = false;
                                }
                            }
                            else
                            {
                                (it as Control).IsEnabled = true;
                            }
                        }
                    }
                }
                else
                {
                    foreach (var it in ui_lsvPosts.ContextMenu.Items)
                    {
                        if (it is MenuItem)
                        {
                            var cmd = (it as MenuItem).Command as RoutedUICommand;
                            if (cmd.Name == ContextCommands.SendToDeviceItems.Name)
                            {
                                if ((it as MenuItem).Items.Count > 0)
                                {
                                    (it as Control).IsEnabled = true;
                                }
                                else
                                {
                                    (it as Control).IsEnabled = false;
                                }
                            }
                            else
                            {
                                (it as Control).IsEnabled = true;
                            }
                        }
                    }
                }
            }
        }

        private IList OnBottomButtonClickEventEvent()
        {
            // Hands MainView the list's SelectedItems when it asks on a bottom-button click.
            return this.ui_lsvPosts.SelectedItems;
        }

        private void ui_lsvPostsColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            // Clicks whose source is not a GridViewColumnHeader are ignored. Header clicks are
            // sorted through the shared manager.
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
            if (header != null)
                _listViewMng.ListViewSort(header);
        }

        private void view_ChannelSelectionChangedEvent()
        {
            // Rebinds the shared manager to this list only when MainView is on the download page.
            if ((this._mainView != null) && _mainView.PageType == PageType.DownloadContents)
            {
                _listViewMng.ListViewControl = this.ui_lsvPosts;
            }

        }

        private void OnPostSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListView)
            {
                ListView lsvPosts = (ListView)sender;

                // Example with 5 items: selecting all 5 checks the header. Selecting 3 unchecks it
                // while _isSelectionHold is true, so the 3 stay selected.
                if (lsvPosts.Items.Count > 1)
                {
                    if (lsvPosts.Items.Count == lsvPosts.SelectedItems.Count)
                    {
                        this.HeaderCheckBoxSelection(true);
                    }
                    else
                    {
                        _isSelectionHold = true;
                        this.HeaderCheckBoxSelection(false);
                        _isSelectionHold = false;
                    }
                }
                else
                {
                    // With zero or one item, the header simply mirrors whether anything is
                    // selected.
                    if (lsvPosts.SelectedItem == null)
                    {
                        this.HeaderCheckBoxSelection(false);
                    }
                    else
                    {
                        this.HeaderCheckBoxSelection(true);
                    }
                }
            }
        }

        private void OnAllPostChecked(object sender, RoutedEventArgs e)
        {
            ui_lsvPosts.SelectAll();
        }

        private void OnAllPostUnchecked(object sender, RoutedEventArgs e)
        {
            // Skipped while OnPostSelectionChanged is syncing the header; otherwise unchecking the
            // header would clear the partial selection.
            if (_isSelectionHold) return;
            ui_lsvPosts.UnselectAll();
        }

        private void ui_lsvPostItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double clicks that land directly on a CheckBox are ignored, so ticking a row does
            // not trigger playback. Any other double click passes the row to
            // MainView.PlayPostItem.
            if (!(e.MouseDevice.DirectlyOver is CheckBox))
            {
                ListViewItem lvItem = sender as ListViewItem;
                if (lvItem != null)
                {
                    _mainView.PlayPostItem(this, lvItem, null);
                }
            }
        }

        private void HeaderCheckBoxSelection(bool isSection)
        {
            // Takes the first CheckBox found inside the header column. If none is found, nothing
            // changes.
            CheckBox cb = VisualTreeSearch.GetDescendantByType(ui_cvcPostCheckBoxHeader, typeof(CheckBox)) as CheckBox;
            if (cb != null)
                cb.IsChecked = isSection;
        }

        /// <summary>
        /// Send To Device
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            // Device submenu entries carry a DeviceItemMgr as their DataContext. Clicks on
            // anything else do nothing.
            if (mi != null && mi.DataContext != null && mi.DataContext is DeviceItemMgr)
            {
                var di = (DeviceItemMgr)mi.DataContext;

                // The current selection and the chosen device are packed into SendToDeviceArgs and
                // passed to MainView.CallCommand.
                var arg = new SendToDeviceArgs(ui_lsvPosts.SelectedItems, di);
                this._mainView.CallCommand(this, arg);
            }
        }

        private void ui_lsvPosts_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Gives the list keyboard focus on every left press, before the clicked item handles
            // it.
            this.ui_lsvPosts.Focus();
        }

        private void ui_lsvPosts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Runs after every add, remove or reset of the items, so MainView's has-items state
            // follows the list.
            _mainView.CurrentItemCheck(ui_lsvPosts.HasItems);
        }
        #endregion
    }
}
