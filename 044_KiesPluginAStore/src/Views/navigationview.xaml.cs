using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// Interaction logic for NavigationView.xaml
	/// </summary>
	public partial class NavigationView : UserControl
	{
		/// <summary>
		/// Code-behind holds no logic; the view is declared in XAML.
		/// </summary>
		public NavigationView()
		{
			InitializeComponent();
		}
	}
}
