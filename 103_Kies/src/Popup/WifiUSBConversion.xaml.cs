using System.Windows.Controls;

namespace Kies.Popup
{
    /// <summary>
    /// Wi-Fi / USB 전환 안내
    /// </summary>
    public partial class WifiUSBConversion : UserControl
    {
        public WifiUSBConversion()
        {
            // A static guide with no behaviour of its own.
            InitializeComponent();
        }
    }
}
