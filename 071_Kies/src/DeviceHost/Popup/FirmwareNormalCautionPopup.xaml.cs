/*
 * Code-behind for a user control whose constructor builds the layout defined in its XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace DeviceHost.Popup
{
    public partial class FirmwareNormalCautionPopup : UserControl
    {
        public FirmwareNormalCautionPopup()
        {
            InitializeComponent();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
