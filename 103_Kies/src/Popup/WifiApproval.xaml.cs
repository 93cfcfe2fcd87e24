/*
 * Wi-Fi approval notice that moves keyboard focus to its button once the control has loaded, so
 * the key can act on it directly.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Popup
{
    /// <summary>
    /// Wi-Fi 연결 승인 안내
    /// </summary>
    public partial class WifiApproval : UserControl
    {
        public WifiApproval()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(WifiApproval_Loaded);
        }

        private void WifiApproval_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btn.Focus();
        }
    }
}
