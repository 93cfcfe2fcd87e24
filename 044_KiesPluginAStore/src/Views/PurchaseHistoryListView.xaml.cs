/*
 * Code-behind for a purchase-history list that keeps its grid column widths in application
 * settings and tracks which row's detail and content toggles are checked. On the first load, saved
 * widths are applied to the columns, or the current widths are recorded when none fit. Every
 * unload, and application exit while the view is shown, writes the widths back and saves settings.
 * Each load re-attaches the exit and ItemsSource handlers that unload removes, and every new
 * ItemsSource scrolls the list to its first item. The detail toggle handler and the context menu
 * share one remembered content toggle, so checking a new one unchecks the previous one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Kies.Plugin.AStore.Views.Controls;
using Kies.UI.Util;
using System.ComponentModel;
using System.Collections;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.Views {
    /// <summary>
    /// PurchaseHistoryListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PurchaseHistoryListView : UserControl {
    #region Field members
        /// <summary>
        /// Set from the grid view on the first load; SaveSetting enumerates its columns.
        /// </summary>
        private GridView _view;
        /// <summary>
        /// Content toggle last checked by either the context menu or the detail toggle; it is
        /// unchecked before another one is checked.
        /// </summary>
        private ToggleButton _previewToggleButton;
        /// <summary>
        /// Detail toggle of the row whose detail was last opened; it is unchecked when another
        /// row's detail opens and forgotten when a detail closes.
        /// </summary>
        private ToggleButton _preItemToggleButton;
    #endregion

    #region Constructors
        /// <summary>
        /// ItemsSource is watched from construction, so a source set before the first load also
        /// scrolls to the top. Loaded handlers run in the order attached, so initialization comes
        /// before re-attaching.
        /// </summary>
        public PurchaseHistoryListView() {
            InitializeComponent();

            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(ui_lsvTableView);
            if (props != null) {
                props["ItemsSource"].AddValueChanged(ui_lsvTableView, ListView_ItemsSourceChanged);
            }

            // Unloaded saves the widths and detaches the handlers that ReattachOnLoaded adds again
            // on the next load.
            Loaded += new RoutedEventHandler(PurchaseHistoryListView_Loaded);
            Unloaded += new RoutedEventHandler(PurchaseHistoryListView_Unloaded);
            Loaded += new RoutedEventHandler(ReattachOnLoaded);
        }
    #endregion

    #region Event Handler
        private void PurchaseHistoryListView_Loaded(object sender, RoutedEventArgs e) {
            // Detaching itself means saved widths are read only on the first load; later loads
            // keep the widths already on the columns.
            this.Loaded -= new RoutedEventHandler(PurchaseHistoryListView_Loaded);

            InitPurchaseHistoryListView();
        }

        private void ReattachOnLoaded(object sender, RoutedEventArgs e) {
            // Every load, the first included, attaches the handlers that Unloaded removes, once
            // each; saving on Exit covers shutdown while the view is still shown.
            Application.Current.Exit -= new ExitEventHandler(Current_Exit);
            Application.Current.Exit += new ExitEventHandler(Current_Exit);
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(ui_lsvTableView);
            if (props != null) {
                props["ItemsSource"].RemoveValueChanged(ui_lsvTableView, ListView_ItemsSourceChanged);
                props["ItemsSource"].AddValueChanged(ui_lsvTableView, ListView_ItemsSourceChanged);
            }
        }

        /// <summary>
        /// Saving comes first so widths changed since loading are kept; the exit and ItemsSource
        /// handlers are then detached, so the view stops reacting to them while unloaded.
        /// </summary>
        private void PurchaseHistoryListView_Unloaded(object sender, RoutedEventArgs e) {
            SaveSetting();

            Application.Current.Exit -= new ExitEventHandler(Current_Exit);

            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(ui_lsvTableView);
            if (props != null) {
                props["ItemsSource"].RemoveValueChanged(ui_lsvTableView, ListView_ItemsSourceChanged);
            }
        }

        /// <summary>
        /// Each time a new source is set, the list scrolls back to its first item; an empty source
        /// leaves the scroll position unchanged.
        /// </summary>
        private void ListView_ItemsSourceChanged(object sender, EventArgs e) {
            ListView list = sender as ListView;
            if (list != null) {
                if (list.Items.Count > 0) {
                    list.ScrollIntoView(list.Items[0]);
                }
            }
        }

        /// <summary>
        /// Marks the right-click handled so it goes no further, then opens the border's own context
        /// menu placed on the border. MenuItem_Click later reads the border back through
        /// PlacementTarget.
        /// </summary>
        private void Border_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e) {
            e.Handled = true;

            Border border = sender as Border;
            {
                border.ContextMenu.PlacementTarget = border;
                border.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Walks from the clicked item to its ContextMenu and to the Border it was opened on, then
        /// finds that row's toggle named toggleButton in the border's name scope. It moves the
        /// checked state from the remembered toggle to that one and then runs the item's command
        /// with its parameter; nothing happens if any link in the chain is missing.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e) {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null) {
                ContextMenu contextMenu = menuItem.Parent as ContextMenu;
                if (contextMenu == null) return;
                Border border = contextMenu.PlacementTarget as Border;
                if (border != null) {
                    ToggleButton toggleButton = border.FindName("toggleButton") as ToggleButton;
                    if (toggleButton != null) {
                        if (_previewToggleButton != null) {
                            _previewToggleButton.IsChecked = false;
                        }
                        toggleButton.IsChecked = true;
                        _previewToggleButton = toggleButton;

                        menuItem.Command.Execute(menuItem.CommandParameter);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the detail toggle's new state and finds the row's content toggle. Checking hides
        /// and checks the content toggle, shows and unchecks the previously remembered one, and
        /// unchecks the previous row's detail toggle. Unchecking shows and unchecks the content
        /// toggle and forgets the detail toggle.
        /// </summary>
        private void ui_btnPurchaseDetail_Click(object sender, RoutedEventArgs e) {
            ToggleButton _currentToggleButton = sender as ToggleButton;
            bool newBoolValue = _currentToggleButton.IsChecked.Value;
            ListViewItem item = VisualTreeSearch.FindByParentType(sender as ToggleButton, typeof(ListViewItem)) as ListViewItem;
            if (item != null) {
                ToggleButton contentToggleButton = VisualTreeSearch.GetDescendantByName(item, "toggleButton") as ToggleButton;
                if (contentToggleButton != null) {
                    if (newBoolValue) {
                        contentToggleButton.Visibility = Visibility.Hidden;

                        if (_previewToggleButton != null) {
                            // When the same content toggle is reopened it stays hidden; it is
                            // unchecked here and checked again just below.
                            if (_previewToggleButton != contentToggleButton) {
                                _previewToggleButton.Visibility = Visibility.Visible;
                            }
                            _previewToggleButton.IsChecked = false;
                        }
                        contentToggleButton.IsChecked = true;
                        _previewToggleButton = contentToggleButton;

                        if (_preItemToggleButton != null) {
                            _preItemToggleButton.IsChecked = false;
                        }
                        _preItemToggleButton = _currentToggleButton;
                    } else {
                        contentToggleButton.Visibility = Visibility.Visible;
                        contentToggleButton.IsChecked = false;

                        if (_preItemToggleButton != null) {
                            _preItemToggleButton = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the widths when the application exits while this view is still attached.
        /// </summary>
        private void Current_Exit(object sender, ExitEventArgs e) {
            SaveSetting();
        }
    #endregion

    #region Private Methods
        /// <summary>
        /// Resets the stored list when it is missing or its count differs from the column count,
        /// then either records the current widths or applies the stored ones by column index.
        /// Example: with 4 columns and 3 stored widths, the list is replaced with an empty one and
        /// refilled from the columns.
        /// </summary>
        private void InitPurchaseHistoryListView() {
            _view = ui_grvTableView;

            if (Settings.Default.PurchaseHistoryListHeaderSize == null || Settings.Default.PurchaseHistoryListHeaderSize.Count != _view.Columns.Count) {
                Settings.Default.PurchaseHistoryListHeaderSize = new ArrayList();
            }

            if (Settings.Default.PurchaseHistoryListHeaderSize.Count == 0) {
                // Columns with a null header are not recorded, so the list can end up shorter than
                // the column count and be reset again on the next initialization; SaveSetting
                // records every column.
                foreach (var gv in _view.Columns) {
                    if ((gv as GridViewColumn).Header != null) {
                        Settings.Default.PurchaseHistoryListHeaderSize.Add((gv as GridViewColumn).Width);
                    }
                }
            } else {
                foreach (GridViewColumn gvc in _view.Columns) {
                    // Entries are boxed doubles read by the column's position; the count check
                    // above ensures each index exists.
                    int index = _view.Columns.IndexOf(gvc);
                    gvc.Width = (double)Settings.Default.PurchaseHistoryListHeaderSize[index];
                }
            }
        }

        /// <summary>
        /// Replaces the stored widths with the current width of every column, then saves settings.
        /// If the list is null, nothing is written but saving is still attempted; any exception is
        /// swallowed, so unload and exit carry on.
        /// </summary>
        private void SaveSetting() {
            try {
                if (Settings.Default.PurchaseHistoryListHeaderSize != null) {
                    Settings.Default.PurchaseHistoryListHeaderSize.Clear();

                    foreach (var gv in _view.Columns) {
                        GridViewColumn gvColumn = gv as GridViewColumn;
                        if (gvColumn != null) {
                            Settings.Default.PurchaseHistoryListHeaderSize.Add(gvColumn.Width);
                        }
                    }
                }

                Settings.Default.Save();
            } catch {
            }
        }
    #endregion
    }
}
