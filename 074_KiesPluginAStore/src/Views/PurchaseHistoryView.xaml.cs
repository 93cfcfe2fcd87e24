/*
 * Keeps the purchase history table's column widths across sessions in the
 * PurchaseHistoryHeaderSize application setting. On the first Loaded, the view subscribes to
 * application Exit, then restores the stored widths or seeds them from the markup. Unloaded saves
 * and detaches the Exit handler; Exit alone saves if the application closes while the view is
 * still open. SaveSetting depends on _view, which is assigned during load.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.Views
{
    public partial class PurchaseHistoryView : UserControl
    {
        private GridView _view;

        public PurchaseHistoryView()
        {
            InitializeComponent();
            Loaded += PurchaseHistoryView_Loaded;
            Unloaded += PurchaseHistoryView_Unloaded;
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            SaveSetting();
        }

        private void PurchaseHistoryView_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribing on Exit makes sure the widths are still written if the application
            // closes before this view is unloaded.
            Application.Current.Exit += Current_Exit;
            Loaded -= PurchaseHistoryView_Loaded;
            InitPurchaseHistoryView();
        }

        private void InitPurchaseHistoryView()
        {
            // A null setting is replaced with an empty list, so the count test below can tell a
            // first run apart from stored widths.
            if (Settings.Default.PurchaseHistoryHeaderSize == null)
            {
                Settings.Default.PurchaseHistoryHeaderSize = new ArrayList();
            }

            _view = ui_grvTableView;

            // On the first run, the markup widths of the headed columns are recorded, e.g. 90, 250
            // and 110 become [90, 250, 110] for the next load.
            if (Settings.Default.PurchaseHistoryHeaderSize.Count == 0)
            {
                foreach (GridViewColumn column in _view.Columns)
                {
                    if (column.Header != null)
                    {
                        Settings.Default.PurchaseHistoryHeaderSize.Add(column.Width);
                    }
                }
            }
            else
            {
                // Restoring goes by column index, so stored entry i is applied to column i and
                // must be a boxed double.
                foreach (GridViewColumn column in _view.Columns)
                {
                    int index = _view.Columns.IndexOf(column);
                    column.Width = (double)Settings.Default.PurchaseHistoryHeaderSize[index];
                }
            }
        }

        private void PurchaseHistoryView_Unloaded(object sender, RoutedEventArgs e)
        {
            // The widths are written while _view still holds the live columns, before the handlers
            // are removed.
            SaveSetting();
            Unloaded -= PurchaseHistoryView_Unloaded;
            Application.Current.Exit -= Current_Exit;
        }

        private void SaveSetting()
        {
            if (Settings.Default.PurchaseHistoryHeaderSize != null)
            {
                Settings.Default.PurchaseHistoryHeaderSize.Clear();
                foreach (GridViewColumn column in _view.Columns)
                {
                    if (column != null)
                    {
                        Settings.Default.PurchaseHistoryHeaderSize.Add(column.Width);
                    }
                }
                // If the settings cannot be saved, the error is swallowed, and only this session's
                // width changes are lost.
                try
                {
                    Settings.Default.Save();
                }
                catch
                {
                }
            }
        }
    }
}
