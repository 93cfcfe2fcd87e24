/*
 * Code-behind for a WPF user control whose constructor just calls InitializeComponent to build the
 * content declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace DeviceHost.Popup
{
    public partial class VideoAlert : UserControl
    {
        public VideoAlert()
        {
            InitializeComponent();
        }
    }
}
