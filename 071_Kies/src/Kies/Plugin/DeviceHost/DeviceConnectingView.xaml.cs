/*
 * Code-behind for the device-connecting view; it only loads the XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Kies.Plugin.DeviceHost
{
    public partial class DeviceConnectingView : UserControl
    {

        public DeviceConnectingView()
        {

                InitializeComponent();


        }
    }
}
