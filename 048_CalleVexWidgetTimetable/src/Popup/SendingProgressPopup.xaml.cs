/*
 * Code-behind for a sending-progress popup user control. The constructor only calls
 * InitializeComponent to build the XAML-defined layout, and the class adds no logic or state of
 * its own.
 */
namespace CalleVex.Widget.Timetable.Popup
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using CalleVex.Common.Util;
    using CalleVex.UI.Controls;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using CalleVex.Services.DeviceDataServiceImpl;
    using System.Windows.Threading;

    /// <summary>
    /// SendingProgressPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SendingProgressPopup : UserControl
    {
        public SendingProgressPopup()
        {
            InitializeComponent();
        }
    }
}
