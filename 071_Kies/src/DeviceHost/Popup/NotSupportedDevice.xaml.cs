/*
 * Popup control that moves keyboard focus to its confirm button once it is loaded.
 */
using System.Windows.Controls;
using System.Windows;

namespace DeviceHost.Popup
{
	public partial class NotSupportedDevice : UserControl
	{
		public NotSupportedDevice()
		{
			InitializeComponent();
			// Focus waits for Loaded, because the button cannot take focus before it joins the
			// visual tree.
			this.Loaded += NotSupportedDevice_Loaded;
		}

		private void NotSupportedDevice_Loaded(object sender, RoutedEventArgs e)
		{			
			btn_Confirm.Focus();
		}
	}
}
