/*
 * Code-behind for the find-account page view; its constructor only loads the content defined in
 * XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// Interaction logic for FindAccountPageView.xaml
	/// </summary>
	public partial class FindAccountPageView : UserControl
	{
		#region Constructors
		public FindAccountPageView()
		{
			this.InitializeComponent();
		}
		#endregion
	}
}
