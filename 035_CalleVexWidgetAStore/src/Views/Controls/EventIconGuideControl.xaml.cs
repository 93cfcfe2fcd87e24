/*
 * Code-behind for a XAML user control; its constructor only loads the markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public partial class EventIconGuideControl : UserControl
    {
        public EventIconGuideControl()
        {
            InitializeComponent();
        }
    }
}
