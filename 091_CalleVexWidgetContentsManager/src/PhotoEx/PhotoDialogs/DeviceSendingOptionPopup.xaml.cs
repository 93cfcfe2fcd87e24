/*
 * Code-behind for a popup user control whose layout and behavior are defined wholly in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.ContentsManager.PhotoEx.PhotoDialogs
{
    public partial class DeviceSendingOptionPopup : UserControl
    {
        public DeviceSendingOptionPopup()
        {
            // Required to initialize variables
            InitializeComponent();
            
        }
    }

}
