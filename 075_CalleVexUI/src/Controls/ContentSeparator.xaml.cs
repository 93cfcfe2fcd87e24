/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Interaction logic for ContentSeparator.xaml
    /// </summary>
    public partial class ContentSeparator : UserControl
    {
        public ContentSeparator()
        {
            InitializeComponent();
        }
    }
}
