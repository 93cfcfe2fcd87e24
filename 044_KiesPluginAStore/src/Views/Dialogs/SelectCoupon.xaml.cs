/*
 * Code-behind for a coupon selection control. Each time the control becomes visible, it clears the
 * coupon list selection and unchecks the direct-input option. The direct-input button and text box
 * are shown only while that option is checked.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    public partial class SelectCoupon : UserControl
    {
        public SelectCoupon()
        {
            InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                // A SelectedIndex of -1 means no item is selected, so a reopened dialog starts
                // with no coupon chosen.
                ui_lsvCoupons.SelectedIndex = -1;
                ui_rdbDirectInput.IsChecked = false;
            }
        }

        private void DirectInput_Checked(object sender, RoutedEventArgs e)
        {
            ui_btnInput.Visibility = Visibility.Visible;
            ui_tbxDirectInput.Visibility = Visibility.Visible;
        }

        private void DirectInput_Unchecked(object sender, RoutedEventArgs e)
        {
            ui_btnInput.Visibility = Visibility.Collapsed;
            ui_tbxDirectInput.Visibility = Visibility.Collapsed;
        }
    }
}
