/*
 * User control for the test widget's main window; its constructor builds the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget
{
    /// <summary>
    /// TestWidgetMainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class TestWidgetMainWindow : UserControl
    {
        public TestWidgetMainWindow()
        {
            InitializeComponent();
        }
    }
}
