using System.Windows.Controls;

namespace Kies.Plugin.DeviceCommonLib
{
    /// <summary>
    /// Tells that an item of the device list could not be handled; its DataContext is a
    /// DeleteFailDialogVM.
    /// </summary>
    public partial class DeleteFailDialog : UserControl
    {
        public DeleteFailDialog()
        {
            InitializeComponent();
        }
    }
}
