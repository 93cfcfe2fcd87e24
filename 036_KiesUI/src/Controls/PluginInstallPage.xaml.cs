/*
 * Code-behind for a user control whose whole layout comes from XAML, loaded when it is
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace Kies.UI.Controls
{
    public partial class PluginInstallPage : UserControl
    {
        public PluginInstallPage()
        {
            InitializeComponent();
        }
    }
}
