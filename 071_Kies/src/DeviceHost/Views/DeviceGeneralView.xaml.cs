/*
 * On load, counts the Wi-Fi options that are both checked and visible, and stores that count in
 * the view model's WifiSelectedCount.
 */
using System.Windows.Controls;
using Kies.Plugin.DeviceHost;
using System.Windows;

namespace DeviceHost.Views
{
    public partial class DeviceGeneralView : UserControl
    {
        public DeviceGeneralView()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(DeviceGeneralView_Loaded);
        }

        void DeviceGeneralView_Loaded(object sender, RoutedEventArgs e)
        {
            int count = 0;
            // Every item must be a ListBoxItem whose content is a CheckBox, or the cast chain
            // throws. Checked but collapsed items are skipped, so three checked items with one
            // collapsed give 2.
            foreach (var listBoxItem in ui_LstBoxViaWifi.Items)
            {
                if (((listBoxItem as ListBoxItem).Content as CheckBox).IsChecked == true && (Visibility)(listBoxItem as ListBoxItem).Visibility == Visibility.Visible)
                {
                    count++;
                }
            }

            var viewModel = this.DataContext as DeviceHostVM;
            if (viewModel != null)
            {
                viewModel.WifiSelectedCount = count;
            }
        }
    }
}
