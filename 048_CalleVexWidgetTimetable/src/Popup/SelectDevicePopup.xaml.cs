/*
 * Code-behind for a popup user control whose constructor only loads its XAML layout through
 * InitializeComponent, so any behaviour comes from the markup and its bindings.
 */
namespace CalleVex.Widget.Timetable.Popup
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using CalleVex.UI.Controls;
    using CalleVex.Common.Util;
    using CalleVex.Services.DeviceDataServiceImpl;
    using CalleVex.Common.Resources;
    using System.Windows.Threading;


    /// <summary>
    /// SelectDevicePopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectDevicePopup : UserControl
    {
        public SelectDevicePopup()
        {
            InitializeComponent();
        }
    }
}
