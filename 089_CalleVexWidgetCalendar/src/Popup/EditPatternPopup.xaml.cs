using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.Common.Const;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

using CalleVex.UI.Dialogs;

using CalleVex.Common.Log;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.VCalendar;
using CalleVex.UI.VCalendar.Schedule;
using System.Windows.Threading;

using System.Globalization;
using CalleVex.UI.Controls.MultiCalendar;
using System.ServiceModel;
using System.Windows.Markup;

using CalleVex.Common.Interfaces.Services.Database.DataBaseResponse;
using CalleVex.Common.Interfaces.Services.Database.DataBaseRequests;
using CalleVex.UI.Controls.MultiCalendar.Tools;
using CalleVex.UI.VCalendar.Base;
using CalleVex.UI.VCalendar.Base.Interface;
using CalleVex.UI.Events.PimsEvent;
using CalleVex.Widget.Calendar.ViewModel;

namespace CalleVex.Widget.Calendar.Popup
{
	public partial class EditPatternPopup : UserControl
	{
		/// <summary>
		/// Only builds the XAML; there are no handlers here.
		/// </summary>
		public EditPatternPopup()
		{
			this.InitializeComponent();
		}
	}
}
