/*
 * Handles a disable click by finding the descendant ToggleButton named ui_btnOpenNClose and
 * unchecking it. If no such element exists, or it is not a ToggleButton, nothing changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// DetailInfoFrameView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class DetailInfoFrameView
	{

		private void Disable_Click(object sender, RoutedEventArgs e)
		{
			ToggleButton toggleButton = VisualTreeSearch.GetDescendantByName(this, "ui_btnOpenNClose") as ToggleButton;
			if (toggleButton != null)
			{
				toggleButton.IsChecked = new bool?(false);
			}
		}
	}
}
