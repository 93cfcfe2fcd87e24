/*
 * Code-behind for a user control whose content comes entirely from its XAML; the constructor only
 * loads that markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// DownloadStatusView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DownloadStatusView : UserControl
    {
        public DownloadStatusView()
        {
            InitializeComponent();
        }
    }
}
