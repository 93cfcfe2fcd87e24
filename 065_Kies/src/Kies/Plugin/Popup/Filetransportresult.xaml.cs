/*
 * Code-behind for a user control whose content comes entirely from its XAML.
 */
using System.Windows.Controls;

namespace Kies.Plugin.Popup
{
    public partial class FileTransportResult : UserControl
    {
        public FileTransportResult()
        {
            InitializeComponent();
        }
    }
}
