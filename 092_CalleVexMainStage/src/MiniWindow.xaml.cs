/*
 * Code-behind for a window whose content is defined entirely in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.MainStage
{
    public partial class MiniWindow : Window
    {
        public MiniWindow()
        {
            this.InitializeComponent();
        }
    }
}
