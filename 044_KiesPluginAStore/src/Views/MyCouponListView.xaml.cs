/*
 * Shows the user's coupon list in a grid and keeps its column widths across sessions in the
 * plugin's user settings. On the first load the stored widths are applied to the columns, or the
 * XAML widths are recorded when none fit. On unload and on application exit, the current widths
 * are written back and saved. A watcher on the list's ItemsSource scrolls back to the first row
 * whenever a new source is bound.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Kies.Plugin.AStore.ViewModels;
using Kies.UI.Util;
using Kies.Plugin.AStore.Views.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// My Coupon 리스트 뷰 유저 컨트롤
    /// </summary>
    public partial class MyCouponListView : UserControl
    {
        /// <summary>
        /// Set by InitMyCouponListView on the first load; SaveSetting reads its columns, so it must
        /// be set before any save runs.
        /// </summary>
        private GridView _view;

        public MyCouponListView()
        {
            InitializeComponent();
            System.ComponentModel.PropertyDescriptorCollection temp = System.ComponentModel.TypeDescriptor.GetProperties(ui_lsvMyCouponList);
            // ItemsSource raises no change event of its own, so it is watched through its property
            // descriptor; Unloaded removes this watcher.
            if (temp != null) temp["ItemsSource"].AddValueChanged(ui_lsvMyCouponList, ListView_ItemsSourceChanged);

            Loaded += new RoutedEventHandler(MyCouponListView_Loaded);
            Unloaded += new RoutedEventHandler(MyCouponListView_Unloaded);
            Loaded += new RoutedEventHandler(ReattachOnLoaded);
           
        }

        private void InitMyCouponListView()
        {
            _view = ui_grvTableView;
            // A missing list, or one whose length differs from the column count (say 2 stored
            // widths for 3 columns), is replaced by an empty one so stale widths are never
            // applied.
            if (Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize == null ||
                Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Count != _view.Columns.Count)
            {
                Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize = new System.Collections.ArrayList();
            }

            if (Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Count == 0)
            {
                // On the first run, record the widths declared in XAML, skipping columns without a
                // header.
                foreach (var column in _view.Columns)
                {
                    if ((column as GridViewColumn).Header != null) 
                        Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Add((column as GridViewColumn).Width);
                }
            }
            else
            {
                foreach (GridViewColumn column in _view.Columns)
                {
                    // Entry i holds column i's width, so stored [120, 80, 200] gives the second
                    // column 80; the cast needs each entry to be a boxed double.
                    int i = _view.Columns.IndexOf(column);
                    column.Width = (double)Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize[i];
                }
            }
        }

        void MyCouponListView_Loaded(object sender, RoutedEventArgs e)
        {
            InitMyCouponListView();
            // Removing itself means widths are restored only once per instance, not on each
            // reload.
            Loaded -= new RoutedEventHandler(MyCouponListView_Loaded);
        }

        void ReattachOnLoaded(object sender, RoutedEventArgs e)
        {
            // Every load, the first included, attaches the handlers that Unloaded removes, once
            // each; saving on Exit covers shutdown while the view is still shown.
            Application.Current.Exit -= new ExitEventHandler(Current_Exit);
            Application.Current.Exit += new ExitEventHandler(Current_Exit);
            System.ComponentModel.PropertyDescriptorCollection temp = System.ComponentModel.TypeDescriptor.GetProperties(ui_lsvMyCouponList);
            if (temp != null) temp["ItemsSource"].RemoveValueChanged(ui_lsvMyCouponList, ListView_ItemsSourceChanged);
            if (temp != null) temp["ItemsSource"].AddValueChanged(ui_lsvMyCouponList, ListView_ItemsSourceChanged);
        }

        void MyCouponListView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Saving here keeps widths changed while the view was shown, and dropping the Exit
            // handler stops a later exit from saving for a view that is no longer loaded.
            SaveSetting();
            Application.Current.Exit -= new ExitEventHandler(Current_Exit);

            System.ComponentModel.PropertyDescriptorCollection temp = System.ComponentModel.TypeDescriptor.GetProperties(ui_lsvMyCouponList);
            if (temp != null) temp["ItemsSource"].RemoveValueChanged(ui_lsvMyCouponList, ListView_ItemsSourceChanged);
        }

        private void OnRegistCoupon_Click(object sender, RoutedEventArgs e)
        {
            ui_ctlRegCouponCtl.Visibility = Visibility.Visible;
            ui_bdrCouponList.Visibility = Visibility.Visible;
        }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListView sourceListView = sender as ListView;
            // An empty new source leaves the scroll position alone.
            if (sourceListView != null && sourceListView.Items.Count > 0)
            {
                sourceListView.ScrollIntoView(sourceListView.Items[0]);
            }
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            SaveSetting();
        }

        private void SaveSetting()
        {
            // With no stored list nothing is written; otherwise the list is rebuilt in column
            // order, one width per GridViewColumn.
            if (Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize != null)
            {
                Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Clear();
                foreach (var column in _view.Columns)
                {
                    GridViewColumn target = column as GridViewColumn;
                    if (target != null) Kies.Plugin.AStore.Properties.Settings.Default.MyCouponListHeaderSize.Add(target.Width);
                }
                // A failure to persist is ignored, so unload and exit carry on.
                try
                {
                    Kies.Plugin.AStore.Properties.Settings.Default.Save();
                }
                catch
                {
                }
            }
        }
    }
}
