/*
 * Loads its XAML-defined layout and adds no code-behind behavior of its own.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Dialogs
{
    public partial class SelectDevicePopup : UserControl
    {
        public SelectDevicePopup()
        {
            InitializeComponent();
        }
    }
}
