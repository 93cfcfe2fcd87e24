/*
 * Code-behind for a coupon list shown in a GridView whose column widths persist in the user
 * settings. On first load it either seeds the settings from the XAML widths or applies saved
 * widths by column position. It rewrites the saved list on Unloaded and on application exit. It
 * also watches the list's ItemsSource so each newly assigned source scrolls back to its first
 * item. _view is set during Loaded, so saving relies on Loaded having run first.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Kies.Plugin.AStore.Controllers;
using System.Windows;
using Kies.Plugin.AStore.Controllers.Base;
using System.Resources;
using Kies.Plugin.AStore.Views.Base;
using Kies.UI.Controls;
using Kies.UI;
using Kies.Plugin.AStore.Controllers.Model;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// MyCouponListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MyCouponListView : UserControl
    {
        private GridView _view;
        #region Methods

        #region Constructor & Destructor
        public MyCouponListView()
        {
            InitializeComponent();

            // ListView exposes no public ItemsSource-changed event, so the property descriptor is
            // watched instead; Unloaded removes the watcher so the descriptor no longer references
            // this control.
            System.ComponentModel.TypeDescriptor.GetProperties(ui_lsvMyCouponList)["ItemsSource"].AddValueChanged(ui_lsvMyCouponList, new EventHandler(ListView_ItemsSourceChanged));

            this.Loaded += new RoutedEventHandler(MyCouponListView_Loaded);
            this.Unloaded += new RoutedEventHandler(MyCouponListView_Unloaded);

        }

        void Current_Exit(object sender, ExitEventArgs e)
        {
            SaveSetting();
        }

        /// <summary>
        /// Runs the setup once, then subscribes to application exit so widths are saved even if the
        /// control is never unloaded.
        /// </summary>
        void MyCouponListView_Loaded(object sender, RoutedEventArgs e)
        {
            InitMyCouponListView();
            this.Loaded -= new RoutedEventHandler(MyCouponListView_Loaded);
            Application.Current.Exit += new ExitEventHandler(Current_Exit);
        }

        private void InitMyCouponListView()
        {
            // A missing list, such as on first run, is replaced with an empty one.
            if (Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize == null)
            {
                Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize = new System.Collections.ArrayList();
            }

            _view = ui_grvTableView as GridView;

            // With an empty list, the current widths of headed columns are recorded so the next
            // load restores them.
            if (Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Count == 0)
            {
                foreach (GridViewColumn column in _view.Columns)
                {
                    if (column.Header != null)
                    {
                        Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Add((column as GridViewColumn).Width);
                    }
                }
            }
            else
            {
                // Widths are restored by position; columns beyond the saved list keep their XAML
                // widths.
                foreach (GridViewColumn column in _view.Columns)
                {
                    int index = _view.Columns.IndexOf(column);
                    if (index < Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Count)
                    {
                        // Entries are boxed doubles in the ArrayList, so the unboxing cast expects
                        // a double.
                        column.Width = (double)Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize[index];
                    }
                }
            }
        }

        /// <summary>
        /// Saves, then unhooks the exit handler, itself and the ItemsSource watcher; removal with a
        /// fresh delegate works because delegates for the same method and target are equal.
        /// </summary>
        void MyCouponListView_Unloaded(object sender, RoutedEventArgs e)
        {
            SaveSetting();
            Application.Current.Exit -= new ExitEventHandler(Current_Exit);
            this.Unloaded -= new RoutedEventHandler(MyCouponListView_Unloaded);
            System.ComponentModel.TypeDescriptor.GetProperties(ui_lsvMyCouponList)["ItemsSource"].RemoveValueChanged(ui_lsvMyCouponList, new EventHandler(ListView_ItemsSourceChanged));
        }

        private void SaveSetting()
        {
            if (Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize != null)
            {
                // The list is rebuilt from every column, headed or not, in column order.
                Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Clear();

                foreach (object CheckedItem in _view.Columns)
                {
                    GridViewColumn column = CheckedItem as GridViewColumn;
                    if (column != null)
                    {
                        Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Add(column.Width);
                    }
                }

                // A failed save is ignored, so the in-memory list keeps the widths for the rest of
                // the session.
                try
                {
                    Kies.Plugin.AStore.Properties.Settings.Default.Save();
                }
                catch
                {
                }
            }
        }



        #endregion

        #region Event handler
        private void OnRegistCoupon_Click(object sender, RoutedEventArgs e)
        {
            this.ui_ctlRegCouponCtl.Visibility = Visibility.Visible;
            this.ui_bdrCouponList.Visibility = Visibility.Visible;
        }
        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListView lstView = sender as ListView;
            if (lstView != null)
            {
                // An empty source leaves the scroll position as it is.
                if (lstView.Items.Count > 0)
                {
                    lstView.ScrollIntoView(lstView.Items[0]);
                }
            }
        }
        #endregion
        #endregion
    }

}
