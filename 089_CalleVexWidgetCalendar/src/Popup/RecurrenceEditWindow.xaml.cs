/*
 * Loads the control's XAML content via InitializeComponent; the code-behind adds no behavior.
 */
using System.Windows.Controls;

namespace CalleVex.Widget.Calendar.Popup
{
	public partial class RecurrenceEditWindow : UserControl
	{
		public RecurrenceEditWindow()
		{
			this.InitializeComponent();
		}
	}
}
