using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
	/// <summary>
	/// Interaction logic for PageFrameView.xaml
	/// </summary>
	public partial class PageFrameView : UserControl
	{
		/// <summary>
		/// Code-behind holds no logic; the view is declared in XAML.
		/// </summary>
		public PageFrameView()
		{
			InitializeComponent();
		}
	}
}
