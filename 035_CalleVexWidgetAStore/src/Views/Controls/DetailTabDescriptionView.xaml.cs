/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.AStore.Views.Controls
{
	public partial class DetailTabDescriptionView : UserControl
	{
		public DetailTabDescriptionView()
		{
			this.InitializeComponent();
		}
	}
}
