using System;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Item.List
{
    /// <summary>
    /// TopNormalList.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TopNormalList
    {

        private void TopNormalListView_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unhooks itself so that a later load and unload does not run this twice.
            this.Unloaded -= new System.Windows.RoutedEventHandler(this.TopNormalListView_Unloaded);
            System.ComponentModel.TypeDescriptor.GetProperties(ui_listBox)["ItemsSource"].RemoveValueChanged(this.ui_listBox, this.ListView_ItemsSourceChanged);
        }
    }
}
