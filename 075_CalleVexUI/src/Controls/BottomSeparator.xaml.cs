/*
 * Code-behind that only loads the separator's XAML-defined layout.
 */
namespace CalleVex.UI.Controls
{
    using System.Windows.Controls;

    public partial class BottomSeparator : UserControl
    {
        public BottomSeparator()
        {
            this.InitializeComponent();
        }
    }
}
