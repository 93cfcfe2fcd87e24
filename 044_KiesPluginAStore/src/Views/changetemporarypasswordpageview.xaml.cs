using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// Interaction logic for ChangeTemporaryPasswordPageView.xaml
	/// </summary>
	public partial class ChangeTemporaryPasswordPageView : UserControl
	{
		/// <summary>
		/// Code-behind holds no logic; the view is declared in XAML.
		/// </summary>
		public ChangeTemporaryPasswordPageView()
		{
			InitializeComponent();
		}
	}
}
