/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public partial class DetailTabEventView : UserControl
    {
        public DetailTabEventView()
        {
            InitializeComponent();
        }
    }
}
