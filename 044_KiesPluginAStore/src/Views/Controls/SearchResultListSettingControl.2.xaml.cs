/*
 * Code-behind for a list-settings control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.Views.Controls
{
	public partial class SearchResultListSettingControl : UserControl
	{
		public SearchResultListSettingControl()
		{
			this.InitializeComponent();
		}
	}
}
