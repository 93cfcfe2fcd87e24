/*
 * A user control that only loads its markup-defined layout when it is constructed and adds no
 * behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using Kies.Interface.Device;

namespace DeviceHost.Popup
{
	public partial class FunctionPatternLock : UserControl
	{
		public FunctionPatternLock()
		{
			this.InitializeComponent();
		}
	}
}
