/*
 * Code-behind for a device backup view. The constructor builds the view's XAML-defined content
 * through InitializeComponent, and two click handlers cover the check-all box and the per-content
 * check boxes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Kies.Plugin.DeviceHost;
using Kies.Locale;

namespace DeviceHost.Views
{
    /// <summary>
    /// DeviceBackupView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DeviceBackupView : UserControl
    {
        public DeviceBackupView()
        {
            InitializeComponent();
        }

        private void OnCheckAllItemClick(object sender, RoutedEventArgs e)
        {
        }

        private void OnContentCheckBoxClick(object sender, RoutedEventArgs e)
        {
        }
    }
}
