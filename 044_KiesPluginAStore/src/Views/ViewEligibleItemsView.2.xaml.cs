/*
 * Keeps the column widths of the eligible-items grid view in user settings between sessions. On
 * the first Loaded event, the stored widths are applied to the columns, or seeded from the XAML
 * widths when none are stored, and an application Exit handler is attached. The widths are written
 * back and saved when the view unloads or the application exits, and Unloaded detaches both
 * handlers.
 */
using System.Windows.Controls;
using System.Collections;
using Kies.Plugin.AStore.Controllers.Commons;
using System;
using System.Windows;
using Kies.Plugin.AStore.Views.Controls;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.Views
{
    public partial class ViewEligibleItemsView : UserControl
    {
        public ViewEligibleItemsView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ViewEligibleItemsView_Loaded);
            this.Unloaded += new RoutedEventHandler(ViewEligibleItemsView_Unloaded);
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            // Saves the widths when the application shuts down while the view is still loaded.
            SaveSetting();
        }

        private void ViewEligibleItemsView_Loaded(object sender, RoutedEventArgs e)
        {
            InitViewEligibleItemsView();
            // Detaching after the first run means later Loaded events do not reapply the stored
            // widths.
            this.Loaded -= new RoutedEventHandler(ViewEligibleItemsView_Loaded);
            Application.Current.Exit += Current_Exit;

        }
        private GridView _view = null;

        private void InitViewEligibleItemsView()
        {
            // The setting may be null before anything has been saved, so an empty list is created
            // before use.
            if (Settings.Default.ViewEligibleItemsHeaderSize == null)
            {
                Settings.Default.ViewEligibleItemsHeaderSize = new System.Collections.ArrayList();
            }

            _view = ui_grvTableView;

            if (Settings.Default.ViewEligibleItemsHeaderSize.Count == 0)
            {
                foreach (var item in _view.Columns)
                {
                    // Seeding stores only the columns that have a header.
                    if ((item as GridViewColumn).Header != null)
                    {
                        Settings.Default.ViewEligibleItemsHeaderSize.Add((item as GridViewColumn).Width);
                    }
                }
            }
            else
            {
                foreach (GridViewColumn item in _view.Columns)
                {
                    int idx = _view.Columns.IndexOf(item);
                    // Stored widths are matched to columns by position, so the list needs at least
                    // as many entries as there are columns.
                    item.Width = (double)(Settings.Default.ViewEligibleItemsHeaderSize[idx]);
                }
            }
        }

        private void ViewEligibleItemsView_Unloaded(object sender, RoutedEventArgs e)
        {
            SaveSetting();
            this.Unloaded -= new RoutedEventHandler(ViewEligibleItemsView_Unloaded);
            // The Exit subscription holds a reference to this view, so unhooking it stops the
            // unloaded view from being kept alive and saved again at shutdown.
            Application.Current.Exit -= Current_Exit;
        }

        private void SaveSetting()
        {
            if (Settings.Default.ViewEligibleItemsHeaderSize != null)
            {
                // The list is rebuilt from every column's current width, headerless columns
                // included, rather than updated in place.
                Settings.Default.ViewEligibleItemsHeaderSize.Clear();

                GridViewColumn gridView;

                foreach (var item in _view.Columns)
                {
                    gridView = item as GridViewColumn;

                    if (gridView != null)
                    {
                        Settings.Default.ViewEligibleItemsHeaderSize.Add(gridView.Width);
                    }
                }
                try
                {
                    // Failures while persisting are swallowed so they do not interrupt unloading
                    // or exiting; the in-memory widths stay set.
                    Settings.Default.Save();
                }
                catch { }
            }
        }
    }
}
