/*
 * Keeps the search result list scrolled to the top whenever its items are replaced. The
 * constructor registers a watcher on the list box's ItemsSource property, the handler scrolls the
 * enclosing ui_scvMain viewer home, and Unloaded removes the watcher again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views
{
    using System.ComponentModel;

    /// <summary>
    /// SearchResultListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SearchResultListView : UserControl
    {
        public SearchResultListView()
        {
            InitializeComponent();
            // A value-changed handler added through a property descriptor stays referenced until
            // it is explicitly removed, which is why Unloaded undoes this.
            TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].AddValueChanged(ui_listBox, ListView_ItemsSourceChanged);
            Unloaded += SearchResultListView_Unloaded;
        }

        void SearchResultListView_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself, and only the constructor re-adds the watcher, so after
            // one unload the list no longer resets its scroll.
            Unloaded -= SearchResultListView_Unloaded;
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
            var scrollViewer = VisualTreeSearch.FindParentControlByName(listbox, "ui_scvMain") as ScrollViewer;

            // If no ancestor named ui_scvMain is a ScrollViewer, the scroll position is left
            // unchanged.
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToHome();
            }
        }
    }
}
