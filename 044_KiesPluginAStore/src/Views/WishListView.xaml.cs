/*
 * Code-behind for a wish list whose grid column widths are kept in application settings and whose
 * header checkbox checks or clears the row checkboxes. On the first load, stored widths are
 * applied to the columns, or the current widths are recorded when the stored count does not match.
 * Each unload, and application exit while the view is shown, writes them back. Each load
 * re-attaches the exit and ItemsSource handlers that unload removes. Two flags coordinate the
 * header and row checkbox handlers, so unchecking one row clears the header without unchecking the
 * others, and clearing the header unchecks rows without feeding back into it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Views.Controls;
using System.ComponentModel;
using Kies.UI.Util;
using System.Collections;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.Views {
    /// <summary>
    /// WishListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WishListView : UserControl {
    #region Member field
        /// <summary>
        /// Grid view assigned on the first load; SaveSetting enumerates its columns.
        /// </summary>
        private GridView _view;
        /// <summary>
        /// Set when a row's uncheck clears the header, so the header's Unchecked handler skips
        /// unchecking every row; cleared by that handler or by the next header check.
        /// </summary>
        private bool IsItemUnChecked = false;
        /// <summary>
        /// True while the header is unchecking rows, so each row's Unchecked handler leaves the
        /// header alone.
        /// </summary>
        private bool IsListHeaderUnChecking = false;
    #endregion

    #region Constructors
        /// <summary>
        /// ItemsSource is watched from construction; the Loaded handlers run in the order attached,
        /// so initialization comes before re-attaching.
        /// </summary>
        public WishListView() {
            this.InitializeComponent();

            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(ui_lsvTableView);
            if (props != null) {
                props["ItemsSource"].AddValueChanged(ui_lsvTableView, ListView_ItemsSourceChanged);
            }

            Loaded += new RoutedEventHandler(WishListView_Loaded);
            Unloaded += new RoutedEventHandler(WishListView_Unloaded);
            Loaded += new RoutedEventHandler(ReattachOnLoaded);
        }
    #endregion

    #region private Method
        /// <summary>
        /// Resets the stored list when it is missing or its count differs from the column count,
        /// then either records the current widths or applies the stored ones by column index.
        /// </summary>
        private void InitWishListView() {
            _view = ui_grvTableView;

            if (Settings.Default.WishListHeaderSize == null || Settings.Default.WishListHeaderSize.Count != _view.Columns.Count) {
                Settings.Default.WishListHeaderSize = new ArrayList();
            }

            if (Settings.Default.WishListHeaderSize.Count == 0) {
                // Columns with a null header are skipped, so the list can be shorter than the
                // column count and be reset on the next initialization; SaveSetting records every
                // column.
                foreach(var gv in _view.Columns) {
                    if ((gv as GridViewColumn).Header != null) {
                        Settings.Default.WishListHeaderSize.Add((gv as GridViewColumn).Width);
                    }
                }
            } else {
                foreach (GridViewColumn gvc in _view.Columns) {
                    // The count check above ensures each index exists; entries are boxed doubles.
                    int index = _view.Columns.IndexOf(gvc);
                    gvc.Width = (double)Settings.Default.WishListHeaderSize[index];
                }
            }
        }

        #region Event Handler
        private void WishListView_Loaded(object sender, RoutedEventArgs e) {
            // Detaching itself limits reading stored widths to the first load.
            Loaded -= new RoutedEventHandler(WishListView_Loaded);

            InitWishListView();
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
        /// Saves before detaching the exit and ItemsSource handlers, which the next load attaches
        /// again.
        /// </summary>
        private void WishListView_Unloaded(object sender, RoutedEventArgs e) {
            SaveSetting();

            Application.Current.Exit -= new ExitEventHandler(Current_Exit);

            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(ui_lsvTableView);
            if (props != null) {
                props["ItemsSource"].RemoveValueChanged(ui_lsvTableView, ListView_ItemsSourceChanged);
            }
        }

        /// <summary>
        /// Resets the header checkbox for each new source; if it was checked, this runs the
        /// header's Unchecked handler over the realized rows. The list then scrolls to the first
        /// item when there is one.
        /// </summary>
        private void ListView_ItemsSourceChanged(object sender, EventArgs e) {
            ListView list = sender as ListView;
            if (list != null) {
                CheckBox chkColHeader = VisualTreeSearch.GetDescendantByName(list, "ui_chbColumnHeader") as CheckBox;
                if (chkColHeader != null) {
                    chkColHeader.IsChecked = false;
                }
                if (list.Items.Count > 0) {
                    list.ScrollIntoView(list.Items[0]);
                }
            }
        }

        /// <summary>
        /// Clears a leftover row flag: it stays set when a row is unchecked while the header was
        /// already unchecked, because no header Unchecked event then consumes it. Then checks the
        /// first CheckBox found in each row.
        /// </summary>
        private void OnColumnHeader_Checked(object sender, RoutedEventArgs e) {
            IsItemUnChecked = false;

            if (ui_lsvTableView == null) {
                return;
            }

            if (ui_lsvTableView.Items.Count == 0) {
                return;
            }

            foreach (object item in ui_lsvTableView.Items) {
                // Rows without a generated container yield null and are skipped, so only realized
                // rows are changed.
                ListViewItem lvItem = ui_lsvTableView.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;
                if (lvItem != null) {
                    CheckBox chkColHeader = VisualTreeSearch.GetDescendantByType(lvItem, typeof(CheckBox)) as CheckBox;
                    if (chkColHeader != null) {
                        chkColHeader.IsChecked = true;
                    }
                }
            }
        }

        private void OnColumnHeader_Unchecked(object sender, RoutedEventArgs e) {
            // An uncheck started by a single row consumes the flag and returns, so the other rows
            // keep their state.
            if (IsItemUnChecked) {
                IsItemUnChecked = false;
                return;
            }
            
            if (ui_lsvTableView == null) {
                return;
            }

            if (ui_lsvTableView.Items.Count == 0) {
                return;
            }

            // Raised while the loop runs, so each row's Unchecked handler returns at once instead
            // of touching the header again.
            IsListHeaderUnChecking = true;
            foreach (object item in ui_lsvTableView.Items) {
                ListViewItem lvItem = ui_lsvTableView.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;
                if (lvItem != null) {
                    CheckBox chkColHeader = VisualTreeSearch.GetDescendantByType(lvItem, typeof(CheckBox)) as CheckBox;
                    if (chkColHeader != null) {
                        chkColHeader.IsChecked = false;
                    }
                }
            }
            IsListHeaderUnChecking = false;
        }

        /// <summary>
        /// Runs for each row uncheck and returns early when the header loop caused it. Example:
        /// with the header and three rows checked, unchecking row two sets the flag and unchecks
        /// the header. The header's handler sees the flag and returns, so rows one and three stay
        /// checked.
        /// </summary>
        private void OnWishListUnchecked(object sender, RoutedEventArgs e) {
            if (IsListHeaderUnChecking) {
                return;
            }

            IsItemUnChecked = true;

            CheckBox chkColHeader = VisualTreeSearch.GetDescendantByName(ui_lsvTableView, "ui_chbColumnHeader") as CheckBox;
            if (chkColHeader != null) {
                chkColHeader.IsChecked = false;
            }
        }

        private void Current_Exit(object sender, ExitEventArgs e) {
            SaveSetting();
        }

        /// <summary>
        /// Stored widths are rewritten from every column, and saving attempted, only when the list
        /// exists; a failed save is ignored.
        /// </summary>
        private void SaveSetting() {
            if (Settings.Default.WishListHeaderSize != null) {
                Settings.Default.WishListHeaderSize.Clear();

                foreach (var gv in _view.Columns) {
                    GridViewColumn gvColumn = gv as GridViewColumn;
                    if (gvColumn != null) {
                        Settings.Default.WishListHeaderSize.Add(gvColumn.Width);
                    }
                }

                try {
                    Settings.Default.Save();
                } catch {
                }
            }
        }
        #endregion
    #endregion
    }
}
