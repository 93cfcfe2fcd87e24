/*
 * Watches the list's ItemsSource so that each new source scrolls the enclosing main scroll viewer
 * back to the top. The constructor subscribes through the property descriptor. The Unloaded
 * handler removes both that subscription and itself.
 */
using System;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Item.List
{
    /// <summary>
    /// TopNormalList.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TopNormalList : UserControl
    {
        public TopNormalList()
        {
            InitializeComponent();

            // 목록이 변경될 때 ScrollViewer를 최상단으로 스크롤
            System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].AddValueChanged(this.ui_listBox, this.ListView_ItemsSourceChanged);
            this.Unloaded += new System.Windows.RoutedEventHandler(this.TopNormalListView_Unloaded);
        }

        private void TopNormalListView_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Unloaded -= new System.Windows.RoutedEventHandler(this.TopNormalListView_Unloaded);
            // Without this removal, the descriptor's value-changed registration keeps the control
            // referenced after it unloads.
            System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].RemoveValueChanged(this.ui_listBox, this.ListView_ItemsSourceChanged);
        }

        private void ListView_ItemsSourceChanged(object sender, EventArgs e)
        {
            ListBox lv = sender as ListBox;
            // Looks up a ScrollViewer named ui_scvMain; if none is found, nothing scrolls.
            System.Windows.Controls.ScrollViewer v = Kies.UI.Util.VisualTreeSearch.FindParentControlByName(lv, "ui_scvMain") as System.Windows.Controls.ScrollViewer;
            if (v != null)
            {
                v.ScrollToHome();
            }
        }
    }
}
