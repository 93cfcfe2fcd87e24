/*
 * Keeps the column widths of the purchase history table across sessions through the
 * PurchaseHistoryListHeaderSize application setting, and jumps back to the first row when the list
 * gets new items. Loaded runs once: it restores or seeds the widths and subscribes to application
 * Exit. Both Exit and Unloaded write the current widths back, so they are saved whether the view
 * closes first or the whole application does. SaveSetting reads _view, which is assigned only in
 * InitPurchaseHistoryListView, so Loaded must have run before either save path fires.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.Views
{
    public partial class PurchaseHistoryListView : UserControl
    {
        private GridView _view;

        public PurchaseHistoryListView()
        {
            InitializeComponent();
            // ItemsSource has no change event of its own, so a property-descriptor listener is
            // used; it is removed again in the Unloaded handler.
            TypeDescriptor.GetProperties(ui_lsvTableView)["ItemsSource"].AddValueChanged(ui_lsvTableView, ListView_ItemsSourceChanged);
            Loaded += PurchaseHistoryListView_Loaded;
            Unloaded += PurchaseHistoryListView_Unloaded;
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            SaveSetting();
        }

        private void PurchaseHistoryListView_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= PurchaseHistoryListView_Loaded;
            InitPurchaseHistoryListView();
            // Saving on exit covers the case where the application shuts down while this view is
            // still shown.
            Application.Current.Exit += Current_Exit;
        }

        private void InitPurchaseHistoryListView()
        {
            // A null list means the setting was never stored; an empty list is created so the
            // count check below can run.
            if (Settings.Default.PurchaseHistoryListHeaderSize == null)
            {
                Settings.Default.PurchaseHistoryListHeaderSize = new ArrayList();
            }

            _view = ui_grvTableView;

            // An empty list marks the first run and stores the markup widths. For example, headed
            // columns of 200, 100 and 80 give [200, 100, 80]. Columns with a null header are not
            // recorded here.
            if (Settings.Default.PurchaseHistoryListHeaderSize.Count == 0)
            {
                foreach (GridViewColumn column in _view.Columns)
                {
                    if (column.Header != null)
                    {
                        Settings.Default.PurchaseHistoryListHeaderSize.Add(column.Width);
                    }
                }
            }
            else
            {
                // Widths are restored by position: stored entry i goes to column i. The stored
                // order must match the column order, and each entry must be a boxed double for the
                // cast.
                foreach (GridViewColumn column in _view.Columns)
                {
                    int index = _view.Columns.IndexOf(column);
                    column.Width = (double)Settings.Default.PurchaseHistoryListHeaderSize[index];
                }
            }
        }

        private void PurchaseHistoryListView_Unloaded(object sender, RoutedEventArgs e)
        {
            // The widths are saved before the Exit handler is detached, so that closing the view
            // keeps any resizing the user did.
            SaveSetting();
            Application.Current.Exit -= Current_Exit;
            Unloaded -= PurchaseHistoryListView_Unloaded;
            TypeDescriptor.GetProperties(ui_lsvTableView)["ItemsSource"].RemoveValueChanged(ui_lsvTableView, ListView_ItemsSourceChanged);
        }

        private void SaveSetting()
        {
            if (Settings.Default.PurchaseHistoryListHeaderSize != null)
            {
                Settings.Default.PurchaseHistoryListHeaderSize.Clear();
                foreach (GridViewColumn column in _view.Columns)
                {
                    if (column != null)
                    {
                        Settings.Default.PurchaseHistoryListHeaderSize.Add(column.Width);
                    }
                }
                // If writing the settings fails, the exception is swallowed and the view keeps
                // running, so the widths from this session are not kept.
                try
                {
                    Settings.Default.Save();
                }
                catch
                {
                }
            }
        }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListView listView = sender as ListView;
            // An empty list is left alone; otherwise the first item is brought into view.
            if (listView != null && listView.Items.Count > 0)
            {
                listView.ScrollIntoView(listView.Items[0]);
            }
        }
    }
}
