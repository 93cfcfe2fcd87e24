/*
 * Keeps a header checkbox and the per-row checkboxes of a question list in step. Checking or
 * unchecking the header sets every realized row checkbox, while unchecking a single row clears the
 * header without clearing the other rows. Two flags stop these handlers from triggering each
 * other. An ItemsSource watcher, removed on Unloaded, resets the header and scrolls to the top
 * when the list is replaced.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Models;
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Views
{
    public partial class QnaListView : UserControl
    {
        /// <summary>
        /// Set when a row uncheck clears the header, so the header's Unchecked handler skips
        /// clearing all rows.
        /// </summary>
        private bool IsItemUnChecked = false;
        /// <summary>
        /// True while the header clears the rows, so each row's Unchecked event leaves the header
        /// alone.
        /// </summary>
        private bool IsListHeaderUnChecking = false;
        
        public QnaListView()
        {
            InitializeComponent();

            // The descriptor registration keeps a reference to the handler, so it is removed on
            // Unloaded.
            TypeDescriptor.GetProperties(ui_lsvMyQnaList)["ItemsSource"].AddValueChanged(ui_lsvMyQnaList, ListView_ItemsSourceChanged);
            this.Unloaded += QnaListView_Unloaded;
        }

        private void QnaListView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= QnaListView_Unloaded;
            TypeDescriptor.GetProperties(ui_lsvMyQnaList)["ItemsSource"].RemoveValueChanged(ui_lsvMyQnaList, ListView_ItemsSourceChanged);
        }
        

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            var listView = sender as ListView;

            var headCheckBox = (CheckBox)(VisualTreeSearch.GetDescendantByName(listView, "ui_chbColumnHeader"));
            if (headCheckBox != null)
            {
                headCheckBox.IsChecked = false;
            }
            
            if (listView != null && listView.Items.Count > 0)
            {
                listView.ScrollIntoView(listView.Items[0]);
            }
        }

        #region ListView_checked

        private void OnColumnHeader_Checked(object sender, RoutedEventArgs e)
        {
            // Resets the flag in case a row uncheck set it while the header was already unchecked
            // and no header event consumed it.
            IsItemUnChecked = false;

            if (ui_lsvMyQnaList == null)
            {
                return;
            }

            if (ui_lsvMyQnaList.Items.Count == 0)
            {
                return;
            }

            foreach (var item in ui_lsvMyQnaList.Items.Cast<Question>())
            {
                // ContainerFromItem gives null for items with no generated container, such as rows
                // virtualized out of view, so those rows are skipped.
                var listViewItem = ui_lsvMyQnaList.ItemContainerGenerator.ContainerFromItem(item as Question) as ListViewItem;

                if (listViewItem != null)
                {
                    var itemCheckBox = (CheckBox)(VisualTreeSearch.GetDescendantByType(listViewItem, typeof(CheckBox)));
                    itemCheckBox.IsChecked = true;
                }
            }
        }

        private void OnColumnHeader_Unchecked(object sender, RoutedEventArgs e)
        {
            // Example: with the header checked, the user unchecks row 3. OnQnaListUnchecked sets
            // the flag and clears the header, this handler consumes the flag and returns, and rows
            // 1, 2 and 4 stay checked.
            if (IsItemUnChecked)
            {
                IsItemUnChecked = false;
                return;
            }

            if (ui_lsvMyQnaList == null)
            {
                return;
            }

            if (ui_lsvMyQnaList.Items.Count == 0)
            {
                return;
            }
            
            
            IsListHeaderUnChecking = true;

                foreach (var item in ui_lsvMyQnaList.Items.Cast<Question>())
                {
                    var listViewItem =
                        ui_lsvMyQnaList.ItemContainerGenerator.ContainerFromItem(item as Question) as ListViewItem;
                    if (listViewItem != null)
                    {
                        var itemCheckBox = (CheckBox)(VisualTreeSearch.GetDescendantByType(listViewItem, typeof(CheckBox)));
                        itemCheckBox.IsChecked = false;
                    }
                }

            IsListHeaderUnChecking = false;
           
        }

        private void OnQnaListUnchecked(object sender, RoutedEventArgs e)
        {
            if (IsListHeaderUnChecking)
            {
                return;
            }

            IsItemUnChecked = true;

            var headCheckBox = (CheckBox)(VisualTreeSearch.GetDescendantByName(ui_lsvMyQnaList, "ui_chbColumnHeader"));
            if (headCheckBox != null)
            {
                headCheckBox.IsChecked = false;
            }
        }

        #endregion //-- ListView_Checked



    }
}
