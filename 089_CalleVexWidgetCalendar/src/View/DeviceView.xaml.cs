/*
 * Code-behind for the device tab view; pressing the group style button forwards to the workspace
 * view model's DelteItems(false).
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.Widget.Calendar.ViewModel;
using System.Windows.Input;

namespace CalleVex.Widget.Calendar.View
{
    public partial class DeviceView : UserControl
    {
		#region Constructor

		public DeviceView()
        {
            InitializeComponent();
        }

        #endregion Constructor

		private void btnGroupStyle_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// The Preview event tunnels, so this runs before the button handles the press; a
			// DataContext that is not a CalendarWorkSpaceViewModel leaves vm null here.
			CalendarWorkSpaceViewModel vm = this.DataContext as CalendarWorkSpaceViewModel;
			vm.DelteItems(false);
		}
    }
}
