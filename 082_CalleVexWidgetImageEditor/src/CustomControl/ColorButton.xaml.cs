/*
 * Code-behind for a user control whose constructor only loads its XAML layout; it adds no members
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    using Media = System.Windows.Media;
    /// <summary>
    /// Interaction logic for ColorButton.xaml
    /// </summary>
    public partial class ColorButton : UserControl
    {
        public ColorButton()
        {
            InitializeComponent();
        }
    }
}
