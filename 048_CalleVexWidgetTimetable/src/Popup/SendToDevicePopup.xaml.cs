/*
 * Code-behind for a popup user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.UI.Common;
using CalleVex.UI.Events;

namespace CalleVex.Widget.Timetable.Popup
{
    public partial class SendToDevicePopup : UserControl
    {

        public SendToDevicePopup()
        {
            InitializeComponent();

        }


    }
}
