/*
 * Code-behind for a popup user control; its constructor only loads the content defined in its
 * XAML.
 */
using System.Windows.Controls;
using CalleVex.Common;
using CalleVex.FirmwareUpdate.Common;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for FileProcessResultPopup.xaml
    /// </summary>
    public partial class FileProcessResultPopup : UserControl
    {
        public FileProcessResultPopup()
        {
            InitializeComponent();
        }
    }
}
