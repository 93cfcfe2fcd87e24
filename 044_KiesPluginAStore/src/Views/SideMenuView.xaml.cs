/*
 * Code-behind for the side menu view; the constructor only loads the XAML-defined content and adds
 * no handlers or state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Kies.Plugin.AStore.ViewModels;
using Kies.UI;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// SideMenuView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SideMenuView : UserControl
    {
        public SideMenuView()
        {
            InitializeComponent();
        }
    }
}
