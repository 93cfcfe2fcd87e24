/*
 * Code-behind for the pattern-editing popup; it only loads the component tree defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

using CalleVex.UI.Dialogs;

using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using System.Windows.Threading;

using System.Globalization;
using System.Windows.Markup;

using CalleVex.Widget.Calendar.ViewModel;

namespace CalleVex.Widget.Calendar.Popup
{
	public partial class EditPatternPopup : UserControl
	{
		public EditPatternPopup()
		{
			this.InitializeComponent();
		}
	}
}
