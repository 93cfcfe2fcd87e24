/*
 * Code-behind whose constructor only loads the XAML-defined service-availability view; all content
 * comes from the markup.
 */
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// Interaction logic for ServiceAvailabilityView.xaml
    /// </summary>
    public partial class ServiceAvailabilityView : UserControl
    {
        public ServiceAvailabilityView()
        {
            InitializeComponent();
        }
    }
}
