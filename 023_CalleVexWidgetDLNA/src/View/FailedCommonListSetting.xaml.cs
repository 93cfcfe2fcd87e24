/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.DLNA.View
{
	public partial class FailedCommonListSetting : UserControl
	{
		public FailedCommonListSetting()
		{
			InitializeComponent();
		}
	}
}
