/*
 * Keeps the column widths of the purchase history table in the PurchaseHistoryHeaderSize setting.
 * On first load they are seeded from or applied to the columns, and on unload or application exit
 * they are saved back. Unlike the list view, it does not react to ItemsSource changes.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// PurchaseHistoryView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PurchaseHistoryView : UserControl
    {
        private GridView _view;

        public PurchaseHistoryView()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(PurchaseHistoryView_Loaded);
            this.Unloaded += new RoutedEventHandler(PurchaseHistoryView_Unloaded);
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            SaveSetting();
        }

        void PurchaseHistoryView_Loaded(object sender, RoutedEventArgs e)
        {
            // The exit hook is attached only after the view loads, so widths are also saved when
            // the application closes while this view is still shown.
            Application.Current.Exit += new ExitEventHandler(Current_Exit);
            this.Loaded -= new RoutedEventHandler(PurchaseHistoryView_Loaded);
			InitPurchaseHistoryView();
		}
		
        private void InitPurchaseHistoryView()
        {
            if (Settings.Default.PurchaseHistoryHeaderSize == null)
                Settings.Default.PurchaseHistoryHeaderSize = new ArrayList();

            _view = this.ui_grvTableView;

            // A count of zero seeds the list from columns that have a header. Otherwise widths are
            // applied by column index, which needs at least as many stored entries as columns.
            if (Settings.Default.PurchaseHistoryHeaderSize.Count == 0)
            {
                foreach (var item in _view.Columns)
                {
                    if ((item as GridViewColumn).Header != null)
                    {
                        Settings.Default.PurchaseHistoryHeaderSize.Add((item as GridViewColumn).Width);
                    }
                }
            }
            else
            {
                foreach (GridViewColumn item in _view.Columns)
                {
                    int col = _view.Columns.IndexOf(item);
                    // Entries are stored as boxed doubles, so the cast needs each stored value to
                    // be a double.
                    item.Width = (double)Settings.Default.PurchaseHistoryHeaderSize[col];
                }
            }
        }

        void PurchaseHistoryView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Saving here and then detaching the exit handler stops a second save when the
            // application exits after this view is gone.
            SaveSetting();
            this.Unloaded -= new RoutedEventHandler(PurchaseHistoryView_Unloaded);
            Application.Current.Exit -= new ExitEventHandler(Current_Exit);
        }

        private void SaveSetting()
        {
            try
            {
                if (Settings.Default.PurchaseHistoryHeaderSize != null)
                {
                    // Clearing and refilling replaces the old widths; the list is touched only if
                    // it exists, but Save runs either way.
                    Settings.Default.PurchaseHistoryHeaderSize.Clear();
                    foreach (var item in _view.Columns)
                    {
                        GridViewColumn gridViewColumn = item as GridViewColumn;

                        if (gridViewColumn != null)
                        {
                            Settings.Default.PurchaseHistoryHeaderSize.Add(gridViewColumn.Width);
                        }
                    }
                }

                Settings.Default.Save();
            }
            catch { }
        }

    }
}
