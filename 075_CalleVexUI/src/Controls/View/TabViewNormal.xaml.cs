/*
 * A user control whose content is defined entirely in XAML and loaded by InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls.View
{
	public partial class TabViewNormal : UserControl
	{
		public TabViewNormal()
		{
			this.InitializeComponent();
		}
	}
}
