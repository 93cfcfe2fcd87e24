/*
 * Code-behind for the side menu control, which only loads its XAML-defined content through
 * InitializeComponent, so any behaviour comes from the markup and its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.Widget.AStore.ViewModels;
using CalleVex.Common.Resources;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Views.Controls;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Controllers.Commons;

namespace CalleVex.Widget.AStore.Views
{
    public partial class SideMenuView : UserControl
    {
        public SideMenuView()
        {
            InitializeComponent();
        }
    }
}
