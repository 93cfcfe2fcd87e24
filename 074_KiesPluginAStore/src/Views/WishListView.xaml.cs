/*
 * Code-behind for the wish list table. It keeps the GridView column widths in the application
 * settings: they are restored on the first Loaded and saved on Unloaded and on application exit.
 * It also keeps a select-all header checkbox in step with the per-row checkboxes. Loaded runs the
 * one-time setup and then detaches itself. Unloaded releases the external hooks and arms
 * WishListView_Reloaded, which attaches them again the next time the view loads. Two flags stop
 * the header and row checkbox handlers from triggering each other.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Kies.MVVM.Simulator;
using Kies.Plugin.AStore.Controllers;
using Kies.UI.Util;
namespace Kies.Plugin.AStore.Views
{
    public partial class WishListView : UserControl
    {
        /// <summary>
        /// Assigned only in InitWishListView; SaveSetting iterates its columns, so it relies on the
        /// first Loaded having run.
        /// </summary>
        GridView _view;
        public WishListView()
        {
            this.InitializeComponent();
            // ItemsSource has no change event of its own, so the property descriptor is used to
            // observe it; the descriptor keeps a reference to the handler until
            // RemoveValueChanged, which Unloaded calls.
            TypeDescriptor.GetProperties(ui_lsvTableView)["ItemsSource"].AddValueChanged(
                    ui_lsvTableView, ListView_ItemsSourceChanged);
            this.Loaded += new RoutedEventHandler(WishListView_Loaded);
            this.Unloaded += new RoutedEventHandler(WishListView_Unloaded);
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            SaveSetting();
        }
        private void WishListView_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself so the column setup runs once; later loads go through
            // WishListView_Reloaded instead.
            this.Loaded -= new RoutedEventHandler(WishListView_Loaded);
            InitWishListView();
            // Saves the widths when the application closes while this view is still loaded.
            Application.Current.Exit += new ExitEventHandler(Current_Exit);
        }
        private void InitWishListView() 
        {
            // On the first run the setting has no list yet, so an empty one is created and filled
            // below.
            if (Properties.Settings.Default.WishListHeaderSize == null)
            {
                Properties.Settings.Default.WishListHeaderSize = new System.Collections.ArrayList();
            }
            this._view = this.ui_grvTableView;
            // With no saved widths, the designer widths of the columns that have a header are
            // recorded; SaveSetting later records every column.
            if (Properties.Settings.Default.WishListHeaderSize.Count == 0)
            {
                foreach (object o in _view.Columns)
                {
                    //if listview use checkbox
                    if ((o as GridViewColumn).Header != null)
                        Properties.Settings.Default.WishListHeaderSize.Add((o as GridViewColumn).Width);
                }
            }
            else
            {
                // Saved entry i is applied to column i, and each stored object is unboxed to
                // double.
                foreach (GridViewColumn itemCol in _view.Columns)
                {
                    int index = _view.Columns.IndexOf(itemCol);
                    itemCol.Width = (double)Properties.Settings.Default.WishListHeaderSize[index];
                }
            }
        }
        /// <summary>
        /// Saves the widths, then releases the exit and ItemsSource hooks and arms
        /// WishListView_Reloaded so the next Loaded attaches them again.
        /// </summary>
        private void WishListView_Unloaded(object sender, RoutedEventArgs e)
        {
            SaveSetting();
            Application.Current.Exit -= new ExitEventHandler(Current_Exit);
            this.Unloaded -= new RoutedEventHandler(WishListView_Unloaded);
            TypeDescriptor.GetProperties(ui_lsvTableView)["ItemsSource"].RemoveValueChanged(
                    ui_lsvTableView, ListView_ItemsSourceChanged);
            this.Loaded += new RoutedEventHandler(WishListView_Reloaded);
        }
        private void WishListView_Reloaded(object sender, RoutedEventArgs e)
        {
            // Restores the handlers released in Unloaded; column widths are not restored again.
            this.Loaded -= new RoutedEventHandler(WishListView_Reloaded);
            TypeDescriptor.GetProperties(ui_lsvTableView)["ItemsSource"].AddValueChanged(
                    ui_lsvTableView, ListView_ItemsSourceChanged);
            Application.Current.Exit += new ExitEventHandler(Current_Exit);
            // Each Unloaded and Reloaded pair attaches one handler per event, so the subscriptions
            // do not pile up over repeated load cycles.
            this.Unloaded += new RoutedEventHandler(WishListView_Unloaded);
        }
        private void SaveSetting()
        {
            // If the list was never created, nothing is saved.
            if (Properties.Settings.Default.WishListHeaderSize != null)
            {
                // The list is cleared and rebuilt from every column so its count and order match
                // the current columns.
                Properties.Settings.Default.WishListHeaderSize.Clear();
                foreach (object o in _view.Columns)
                {
                    GridViewColumn item = o as GridViewColumn;
                    if (item != null)
                    {
                        Properties.Settings.Default.WishListHeaderSize.Add(item.Width);
                    }
                }
                // A failed save is ignored; the widths stay only in the in-memory settings.
                try
                {
                    Properties.Settings.Default.Save();
                } catch {}
            }
        }
        /// <summary>
        /// When a new list is bound, the select-all header is cleared and the view scrolls to the
        /// first item, so the new list starts at the top with the header unchecked.
        /// </summary>
        private void ListView_ItemsSourceChanged(object sender, System.EventArgs e)
        {
            ListView lsv = sender as ListView;
            if (lsv != null)
            {
                CheckBox header = VisualTreeSearch.GetDescendantByName(lsv, "ui_chbColumnHeader") as CheckBox;
                if (header != null)
                {
                    header.IsChecked = false;
                }
                if (lsv.Items.Count > 0)
                    lsv.ScrollIntoView(lsv.Items[0]);
            }
        }

        /// <summary>
        /// IsItemUnChecked marks that a row cleared the header, so the header's Unchecked handler
        /// leaves the other rows alone. IsListHeaderUnChecking marks that the header is clearing
        /// all rows, so the row handlers do not touch the header.
        /// </summary>
        bool IsItemUnChecked = false;
        bool IsListHeaderUnChecking = false;
        /// <summary>
        /// Checks every row that has a generated container; ContainerFromItem returns null for rows
        /// that have no container yet, and those are skipped.
        /// </summary>
        private void OnColumnHeader_Checked(object sender, RoutedEventArgs e)
        {
            // Cleared here because a row may set the flag while the header is already unchecked;
            // that raises no Unchecked, so the flag would stay set until the header is next
            // checked.
            IsItemUnChecked = false;
            if (ui_lsvTableView == null) return;
            if (ui_lsvTableView.Items.Count == 0) return;
            foreach (object newItem in ui_lsvTableView.Items)
            {
                ListViewItem item = ui_lsvTableView.ItemContainerGenerator.ContainerFromItem(newItem) as ListViewItem;
                if (item != null)
                {
                    ((CheckBox)VisualTreeSearch.GetDescendantByType(item, typeof(CheckBox))).IsChecked = true;
                }
            }
        }
        private void OnColumnHeader_Unchecked(object sender, RoutedEventArgs e)
        {
            // For example, when the user unchecks one row, OnWishListUnchecked sets the flag and
            // clears the header; this handler then runs, resets the flag and returns, so the other
            // rows stay checked.
            if (IsItemUnChecked)
            {
                IsItemUnChecked = false;
                return;
            }
            if (ui_lsvTableView == null) return;
            if (ui_lsvTableView.Items.Count == 0) return;
            // Set for the whole loop so that each row's Unchecked handler returns at once.
            IsListHeaderUnChecking = true;
            foreach (object newItem in ui_lsvTableView.Items)
            {
                ListViewItem item = ui_lsvTableView.ItemContainerGenerator.ContainerFromItem(newItem) as ListViewItem;
                if (item != null)
                {
                    ((CheckBox)VisualTreeSearch.GetDescendantByType(item, typeof(CheckBox))).IsChecked = false;
                }
            }
            IsListHeaderUnChecking = false;
        }
        private void OnWishListUnchecked(object sender, RoutedEventArgs e)
        {
            // While the header is clearing all rows, the header is already unchecked and needs no
            // update.
            if (IsListHeaderUnChecking) return;
            IsItemUnChecked = true;
            // The header checkbox is found by name in the list's visual tree because it sits
            // inside the column header template.
            CheckBox header = VisualTreeSearch.GetDescendantByName(ui_lsvTableView, "ui_chbColumnHeader") as CheckBox;
            if (header != null)
            {
                header.IsChecked = false;
            }
        }
    }
}
