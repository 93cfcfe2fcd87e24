/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.Widget.DLNA.Util;

namespace CalleVex.Widget.DLNA
{
    public partial class MiniVolumeSlider : UserControl
    {
        public MiniVolumeSlider()
        {
            InitializeComponent();
        }
    }
}
