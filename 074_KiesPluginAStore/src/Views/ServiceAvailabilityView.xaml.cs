/*
 * Code-behind whose constructor only loads the control's XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    public partial class ServiceAvailabilityView : UserControl
    {

        #region Public Methods

        public ServiceAvailabilityView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
