/*
 * Hosts a progress popup whose content comes entirely from its XAML; the constructor only loads
 * that markup.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Dialogs
{
    public partial class FileProcessProgressPopup : UserControl
    {
        public FileProcessProgressPopup()
        {
            InitializeComponent();
        }
    }
}
