/*
 * Code-behind for a download status user control; it only loads its markup through
 * InitializeComponent and holds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using CalleVex.Widget.AStore.Controllers;

namespace CalleVex.Widget.AStore.Views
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
