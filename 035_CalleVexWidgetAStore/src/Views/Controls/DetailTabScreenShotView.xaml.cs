/*
 * Code-behind whose constructor only builds the layout declared in its XAML. The class holds no
 * fields, handlers or logic of its own.
 */
using System.Net.Cache;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// Interaction logic for DetailTabScreenShotView.xaml
    /// </summary>
    public partial class DetailTabScreenShotView : UserControl
    {
        public DetailTabScreenShotView()
        {
            InitializeComponent();
        }
    }
}
