/*
 * Keeps a header "select all" checkbox and the per-row checkboxes of the wish-list table in step.
 * The list's ItemsSource is watched so each new source resets the header and scrolls to the top.
 * Two flags stop the handlers from feeding back into each other: unchecking a row clears the
 * header without clearing every row, and clearing the header unchecks rows without each row
 * touching the header again.
 */
using CalleVex.UI.Common;

using System;

using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Views
{
    public partial class WishListView : UserControl
    {
        /// <summary>
        /// Set by a row uncheck just before it clears the header, so the header's Unchecked handler
        /// returns without clearing the other rows. Checking the header resets it.
        /// </summary>
        private bool IsItemUnChecked;
        /// <summary>
        /// True only while the header's Unchecked handler is looping over rows.
        /// </summary>
        private bool IsListHeaderUnChecking;

        public WishListView()
        {
            this.InitializeComponent();            
            // ItemsSource has no change event of its own, so the property descriptor's
            // AddValueChanged is used. It is removed in WishListView_Unloaded.
            TypeDescriptor.GetProperties(this.ui_lsvTableView)["ItemsSource"].AddValueChanged(this.ui_lsvTableView, new EventHandler(this.ListView_ItemsSourceChanged));
            this.Unloaded += new RoutedEventHandler(WishListView_Unloaded);
        }

        void WishListView_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself as well. RemoveValueChanged matches the new delegate
            // because it has the same target and method.
            this.Unloaded -= new RoutedEventHandler(WishListView_Unloaded);            
            TypeDescriptor.GetProperties(this.ui_lsvTableView)["ItemsSource"].RemoveValueChanged(this.ui_lsvTableView, new EventHandler(this.ListView_ItemsSourceChanged));
        }

        /// <summary>
        /// Event when listview source is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListView listView = sender as ListView;

            // The header checkbox is found by name in the list's visual tree, and is skipped if it
            // is not generated yet.
            CheckBox headerCheckBox = VisualTreeSearch.GetDescendantByName(listView, "ui_chbColumnHeader") as CheckBox;
            if (headerCheckBox != null)
                headerCheckBox.IsChecked = false;

            // Brings the first row of the new source into view.
            if (listView != null && listView.Items.Count > 0)
            {
                listView.ScrollIntoView(listView.Items[0]);
            }
        }

        /// <summary>
        /// Event handler when wishlist all checkbox is checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnColumnHeader_Checked(object sender, RoutedEventArgs e)
        {
            this.IsItemUnChecked = false;

            if (ui_lsvTableView == null)
                return;

            if (ui_lsvTableView.Items.Count == 0)
                return;

            ListViewItem myListViewItem;
            foreach (var item in ui_lsvTableView.Items)
            {
                // ContainerFromItem gives null for rows with no generated container, and those
                // rows are skipped.
                myListViewItem = (ListViewItem)(ui_lsvTableView.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem);
                if (myListViewItem != null)
                {
                    (VisualTreeSearch.GetDescendantByType(myListViewItem, typeof(CheckBox)) as CheckBox).IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Event handler when wishlist header checkbox is unchecked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnColumnHeader_Unchecked(object sender, RoutedEventArgs e)
        {
            // For example, a row is unchecked, the flag is set and the header is set false. This
            // handler then consumes the flag and leaves the other rows checked.
            if (this.IsItemUnChecked)
            {
                this.IsItemUnChecked = false;
                return;
            }

            if (ui_lsvTableView == null)
                return;

            if (ui_lsvTableView.Items.Count == 0)
                return;

            // While this is true, each row's Unchecked handler returns early instead of touching
            // the header.
            this.IsListHeaderUnChecking = true;

            ListViewItem myListViewItem;
            foreach (var item in ui_lsvTableView.Items)
            {
                myListViewItem = (ListViewItem)(ui_lsvTableView.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem);
                if (myListViewItem != null)
                {
                    (VisualTreeSearch.GetDescendantByType(myListViewItem, typeof(CheckBox)) as CheckBox).IsChecked = false;
                }
            }

            this.IsListHeaderUnChecking = false;
        }

        /// <summary>
        /// Event handler when wishlist is unchecked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnWishListUnchecked(object sender, RoutedEventArgs e)
        {
            // Row unchecks caused by the header loop are ignored.
            if (this.IsListHeaderUnChecking)
                return;

            // The flag must be set before the header is cleared, because clearing it may raise the
            // header's Unchecked handler.
            this.IsItemUnChecked = true;
            (VisualTreeSearch.GetDescendantByName(ui_lsvTableView, "ui_chbColumnHeader") as CheckBox).IsChecked = false;
        }
    }
}
