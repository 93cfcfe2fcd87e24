/*
 * Stores the purchase history table's column widths in application settings and returns the list
 * to its first item whenever its ItemsSource changes. On first load, widths are either seeded from
 * the columns or restored from settings. On unload or application exit, they are written back and
 * saved.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.Plugin.AStore.Properties;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// PurchaseHistoryListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PurchaseHistoryListView : UserControl
    {
        /// <summary>
        /// Assigned when the view first loads; SaveSetting reads its columns.
        /// </summary>
        private GridView _view;

        public PurchaseHistoryListView()
        {
            this.InitializeComponent();
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(ListView));
            if (dpd != null)
            {
                dpd.AddValueChanged(this.ui_lsvTableView, ListView_ItemsSourceChanged);
            }
            this.Loaded += new RoutedEventHandler(PurchaseHistoryListView_Loaded);
            this.Unloaded += new RoutedEventHandler(PurchaseHistoryListView_Unloaded);
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            SaveSetting();
        }

        void PurchaseHistoryListView_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(PurchaseHistoryListView_Loaded);
            InitPurchaseHistoryListView();

            Application.Current.Exit += new ExitEventHandler(Current_Exit);
        }

        private void InitPurchaseHistoryListView()
        {
            // Settings may hold no list yet, so an empty one is created before its count is read.
            if (Settings.Default.PurchaseHistoryListHeaderSize == null)
                Settings.Default.PurchaseHistoryListHeaderSize = new ArrayList();

            _view = this.ui_grvTableView;

            // An empty list means nothing is stored yet, so it is seeded with the width of each
            // column that has a header; headerless columns are left out.
            if (Settings.Default.PurchaseHistoryListHeaderSize.Count == 0)
            {
                foreach (var item in _view.Columns)
                {
                    if ((item as GridViewColumn).Header != null)
                    {
                        Settings.Default.PurchaseHistoryListHeaderSize.Add((item as GridViewColumn).Width);
                    }
                }
            }
            else
            {
                foreach (GridViewColumn item in _view.Columns)
                {
                    // Stored entries map to columns by position, so entry 2 sets the third column.
                    // The list needs at least as many entries as there are columns, and each entry
                    // must be a double.
                    int col = _view.Columns.IndexOf(item);
                    item.Width = (double)Settings.Default.PurchaseHistoryListHeaderSize[col];
                }
            }
        }

        void PurchaseHistoryListView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Widths are saved before the exit handler is removed, so a view closed before the
            // application exits still keeps its layout.
            SaveSetting();

            this.Unloaded -= new RoutedEventHandler(PurchaseHistoryListView_Unloaded);
            Application.Current.Exit -= new ExitEventHandler(Current_Exit);

            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(ListView));
            if (dpd != null)
            {
                dpd.RemoveValueChanged(this.ui_lsvTableView, ListView_ItemsSourceChanged);
            }
        }

        private void SaveSetting()
        {
            try
            {
                if (Settings.Default.PurchaseHistoryListHeaderSize != null)
                {
                    // The list is rebuilt with every GridViewColumn's width in column order,
                    // headerless columns included.
                    Settings.Default.PurchaseHistoryListHeaderSize.Clear();
                    foreach (var item in _view.Columns)
                    {
                        GridViewColumn gridViewColumn = item as GridViewColumn;

                        if (gridViewColumn != null)
                        {
                            Settings.Default.PurchaseHistoryListHeaderSize.Add(gridViewColumn.Width);
                        }
                    }
                }

                // Any exception while saving is swallowed, so closing or exiting goes on without
                // an error.
                Settings.Default.Save();
            }
            catch { }
        }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListView listView = sender as ListView;

            if (listView != null)
            {
                // Scrolling to the first item brings the list back to the top; an empty list is
                // left alone.
                if (listView.Items.Count > 0)
                {
                    listView.ScrollIntoView(listView.Items[0]);
                }
            }
        }
    }
}
