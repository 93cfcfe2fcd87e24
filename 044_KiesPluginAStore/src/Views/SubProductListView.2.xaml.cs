/*
 * Resets the sub-product list to its top each time a new item collection is assigned. A
 * descriptor-based watcher on ui_listBox's ItemsSource is attached at construction, triggers the
 * scroll-to-home on the ancestor viewer, and is detached once when the control unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.ViewModels;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views
{
    using System.ComponentModel;

    /// <summary>
    /// SubProductListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubProductListView : UserControl
    {
        public SubProductListView()
        {
            InitializeComponent();
            // This watcher is kept alive by the descriptor's own registration, so it must be
            // paired with the RemoveValueChanged call in the Unloaded handler.
            TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].AddValueChanged(ui_listBox, ListView_ItemsSourceChanged);
            Unloaded += SubProductListView_Unloaded;
        }

        void SubProductListView_Unloaded(object sender, RoutedEventArgs e)
        {
            // The view removes itself from Unloaded first, so the cleanup runs once per instance.
            Unloaded -= SubProductListView_Unloaded;
            TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].RemoveValueChanged(ui_listBox, ListView_ItemsSourceChanged);
        }

        /// <summary>
        /// 리스트뷰 아이템 내용 변경 이벤트 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            var listbox = sender as ListBox;
            // The search walks up the visual tree by name, so the list must sit inside an element
            // named ui_scvMain for scrolling to happen.
            var scrollViewer = VisualTreeSearch.FindParentControlByName(listbox, "ui_scvMain") as ScrollViewer;
            
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToHome();
            }
        }
    }
}
