/*
 * Keeps the widths of the ui_grvTableView columns in the ViewEligibleItemsHeaderSize application
 * setting. On the first Loaded it restores the saved widths or, when none are saved, seeds the
 * setting from the current widths. SaveSetting writes the widths back on Unloaded and on
 * application exit. The exit handler is attached at load and detached at unload, so it saves only
 * while the view is loaded.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.ControllerArgs;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Services.UrlService;
using Kies.Plugin.AStore.Views.Controls;
using Kies.Plugin.AStore.WebControllers;
using Kies.Plugin.AStore.WebModels;

namespace Kies.Plugin.AStore.Views
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class ViewEligibleItemsView : UserControl
    {
        private GridView _view = null;
        #region Public Methods

        public ViewEligibleItemsView()
        {
            InitializeComponent();

            Loaded += ViewEligibleItemsView_Loaded;
            Unloaded += ViewEligibleItemsView_Unloaded;
        }

        void Current_Exit(object sender, ExitEventArgs e)
        {
            SaveSetting();
        }

        private void ViewEligibleItemsView_Loaded(object sender, RoutedEventArgs e)
        {
            InitViewEligibleItemsView();

            // Unsubscribed after the first run, so loading the view again does not reapply the
            // saved widths.
            Loaded -= ViewEligibleItemsView_Loaded;

            Application.Current.Exit += Current_Exit;
        }

        private void InitViewEligibleItemsView()
        {
            if (Properties.Settings.Default.ViewEligibleItemsHeaderSize == null)
            {
                Properties.Settings.Default.ViewEligibleItemsHeaderSize = new ArrayList();
            }

            _view = ui_grvTableView;

            int nHeaderIndex;

            // An empty list means nothing has been saved yet; columns whose Header is null are
            // left out of the seed.
            if (Properties.Settings.Default.ViewEligibleItemsHeaderSize.Count == 0)
            {
                foreach (var item in _view.Columns)
                {
                    if ((item as GridViewColumn).Header != null)
                    {
                        Properties.Settings.Default.ViewEligibleItemsHeaderSize.Add((item as GridViewColumn).Width);
                    }
                }
            }
            else
            {
                foreach (GridViewColumn item in _view.Columns)
                {
                    nHeaderIndex = _view.Columns.IndexOf(item);
                    // Expects the saved list to hold a boxed double for every column index, as
                    // SaveSetting writes it.
                    item.Width = (double)Properties.Settings.Default.ViewEligibleItemsHeaderSize[nHeaderIndex];
                }
            }
        }

        private void ViewEligibleItemsView_Unloaded(object sender, RoutedEventArgs e)
        {
            SaveSetting();

            Unloaded -= ViewEligibleItemsView_Unloaded;

            Application.Current.Exit -= Current_Exit;
        }

        private void SaveSetting()
        {
            if (Properties.Settings.Default.ViewEligibleItemsHeaderSize != null)
            {
                // The list is rebuilt from scratch, with one width per column in column order.
                Properties.Settings.Default.ViewEligibleItemsHeaderSize.Clear();
                GridViewColumn view = null;
                foreach (object column in _view.Columns)
                {
                    view = column as GridViewColumn;
                    if (view != null)
                    {
                        Properties.Settings.Default.ViewEligibleItemsHeaderSize.Add(view.Width);
                    }
                }

                try
                {
                    // Any exception from writing the settings is swallowed, leaving the updated
                    // list only in memory.
                    Properties.Settings.Default.Save();
                }
                catch
                {
                }

            }
        }
        #endregion
    }
}
