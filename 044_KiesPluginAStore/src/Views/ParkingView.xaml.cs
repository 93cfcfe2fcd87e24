/*
 * WPF user control whose construction consists solely of loading its markup layout.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Views
{
    public partial class ParkingView : UserControl
    {
        #region constructor
        public ParkingView()
        {
            // Creates the elements declared in markup, which the control needs before it can
            // display anything.
            InitializeComponent();
        }
        #endregion constructor
    }
}
